/*
 * Checks the main window at start and when a code is applied. This covers the 256 palette swatches
 * and their tooltips, the default strip and picture, the default BMP, settings and list entries
 * restored from files in the working folder, and the rules a typed paint code must meet.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;

namespace ColourStudio.Tests
{
	public class MainWindowTests
	{
		[Fact]
		public void StartShowsPaletteStripPictureAndCreatesTheDefaultBmp()
		{
			using (var studio = new Studio())
			{
				var form = studio.Form;
				// Only swatches parented directly to the form are counted.
				Assert.Equal(256, form.LabPal.Count(l => l.Parent == form));
				Assert.Equal("Code 57", form.ToolTip1.GetToolTip(form.LabPal[57]));
				Assert.Equal(form.VzPallet[57], form.LabPal[57].BackColor);
				Assert.Equal(Studio.DefaultCode, studio.Code);
				// Strip swatch 1 shows the default code's second number, 223.
				Assert.Equal(form.VzPallet[223], form.LabCode[1].BackColor);
				Assert.EndsWith(typeof(Form1).Assembly.GetName().Version.ToString(), form.Text);
				Assert.Equal(studio.Picture.Size, form.PictureBox1.Size);
				Assert.True(File.Exists(Path.Combine(studio.Folder, "StudioBMPs", "Misc", "Default BMP.bmp")));
			}
		}

		[Fact]
		public void StartRestoresSavedCodesAndSettings()
		{
			// A fresh temporary folder is seeded with a one-entry backup list and a settings file
			// before the window starts.
			string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
			File.WriteAllText(Path.Combine(folder, "ColourStudio.txt"), "Sky: 1 2 3 4 5 6 7 8 9 10 11 12 13 14 15 16: Blue\r\n");
			File.WriteAllText(Path.Combine(folder, "ColourStudio.hsf"), "Colour Studio Settings File\r\nAdvanced = True\r\nPaintCodes = True\r\nBMPs = False\r\n");
			using (var studio = new Studio(folder))
			{
				var item = studio.Form.LV_PaintCodes.Items.Cast<System.Windows.Forms.ListViewItem>().Single();
				// Sub-items run name, type, code, while the backup line runs type: code: name.
				Assert.Equal(new[] { "Blue", "Sky", "1 2 3 4 5 6 7 8 9 10 11 12 13 14 15 16" }, item.SubItems.Cast<System.Windows.Forms.ListViewItem.ListViewSubItem>().Select(s => s.Text));
				Assert.True(studio.Form.MI_Advanced.Checked);
				// Advanced = True shows the advanced controls. BMPs = False leaves the BMP menu
				// item unchecked and the panel hidden.
				Assert.True(studio.Form.TB_ReplaceCode.Visible);
				Assert.False(studio.Form.MI_BMPfiles.Checked);
				Assert.False(studio.Form.Panel_BMPFiles.Visible);
			}
		}

		[Fact]
		public void ApplyRepaintsStripAndPicture()
		{
			using (var studio = new Studio())
			{
				// Pixels in slots 239 and 254 take the colours of the code's first and sixteenth
				// numbers, 100 and 160, while the pixel in colour 3 keeps it.
				studio.DropPicture(studio.Form.VzPallet[239], studio.Form.VzPallet[254], studio.Form.VzPallet[3]);
				studio.Apply("100 2 3 4 5 6 7 8 9 10 11 12 13 14 15 160");
				Assert.Equal("100 2 3 4 5 6 7 8 9 10 11 12 13 14 15 160", studio.Code);
				Assert.Equal(studio.Form.VzPallet[100], studio.Form.LabCode[0].BackColor);
				Assert.Equal(studio.Form.VzPallet[100].ToArgb(), studio.Picture.GetPixel(0, 0).ToArgb());
				Assert.Equal(studio.Form.VzPallet[160].ToArgb(), studio.Picture.GetPixel(1, 0).ToArgb());
				Assert.Equal(studio.Form.VzPallet[3].ToArgb(), studio.Picture.GetPixel(2, 0).ToArgb());
				Assert.Empty(studio.Messages);
			}
		}

		/// <summary>
		/// Rejected cases are a 0, a 239, only fifteen numbers, or a non-number; each gives one
		/// message and keeps the default code. The accepted case shows that extra spaces are
		/// ignored and a seventeenth number is dropped, leaving 1 to 15 and 238.
		/// </summary>
		[Theory]
		[InlineData("0 2 3 4 5 6 7 8 9 10 11 12 13 14 15 16", false)]
		[InlineData("1 2 3 4 5 6 7 8 9 10 11 12 13 14 15 239", false)]
		[InlineData("1 2 3 4 5 6 7 8 9 10 11 12 13 14 15", false)]
		[InlineData("1 2 3 4 5 6 7 8 x 10 11 12 13 14 15 16", false)]
		[InlineData("  1 2 3  4 5 6 7 8 9 10 11 12 13 14 15 238 77", true)]
		public void ApplyAcceptsOnlySixteenNumbersFrom1To238(string code, bool valid)
		{
			using (var studio = new Studio())
			{
				studio.Apply(code);
				if (valid)
				{
					Assert.Empty(studio.Messages);
					Assert.Equal("1 2 3 4 5 6 7 8 9 10 11 12 13 14 15 238", studio.Code);
				}
				else
				{
					Assert.Equal(new[] { "Error, Invalid Paint Code" }, studio.Messages);
					Assert.Equal(Studio.DefaultCode, studio.Code);
				}
			}
		}
	}
}
