/*
 * Checks that the About menu item opens the dialog with the main window disabled, that the label
 * shows name and version, and that OK closes it and re-enables the window.
 */
using System.Windows.Forms;
using Xunit;

namespace ColourStudio.Tests
{
	public class AboutTests
	{
		[Fact]
		public void AboutShowsNameAndVersionAndOkGivesTheWindowBack()
		{
			using (var studio = new Studio())
			{
				studio.Form.MI_About.PerformClick();
				var about = studio.Open<About>();
				Assert.False(studio.Form.Enabled);
				Assert.Equal("Colour Studio\r\nVersion " + studio.Form.version_no, about.Controls["Label_Name"].Text);
				((Button)about.Controls["Button_OK"]).PerformClick();
				Assert.True(about.IsDisposed);
				Assert.True(studio.Form.Enabled);
			}
		}
	}
}
