/*
 * Exercises the BMP library of the main window: adding a picture under a group and name through
 * the BmpFile dialog, the overwrite prompt and input checks, repainting through an advanced
 * replace code, and loading and deleting BMPs and groups. AddBmp drives the dialog. Pixel reads
 * the top-left pixel of the file saved under StudioBMPs.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ColourStudio.Tests
{
	public class BmpTests
	{
		static void AddBmp(Studio studio, string group, string name)
		{
			studio.Form.Button_AddBMP.PerformClick();
			var dialog = studio.Open<BmpFile>();
			Assert.False(studio.Form.Enabled);
			dialog.CB_BMPGroup.Text = group;
			dialog.TB_BMPName.Text = name;
			dialog.Button_OK.PerformClick();
			// Processes pending window messages before the caller goes on to assert.
			Application.DoEvents();
		}

		static Color Pixel(Studio studio, string group, string name)
		{
			// The Bitmap is disposed at once so the file is not left locked for later overwrite or
			// delete steps.
			using (var saved = new Bitmap(Path.Combine(studio.Folder, "StudioBMPs", group, name + ".bmp")))
				return saved.GetPixel(0, 0);
		}

		[Fact]
		public void AddBmpSavesThePictureInItsGroupSelectsItAndAsksBeforeOverwriting()
		{
			using (var studio = new Studio())
			{
				var form = studio.Form;
				studio.DropPicture(Color.White, form.VzPallet[239]);
				form.Button_AddBMP.PerformClick();
				var dialog = studio.Open<BmpFile>();
				Assert.Equal(new[] { "Misc" }, dialog.CB_BMPGroup.Items.Cast<string>());
				// One pixel either way is allowed because the centring offset is rounded.
				int centred = form.Left + (form.Width - dialog.Width) / 2;
				Assert.InRange(dialog.Left, centred - 1, centred + 1);
				dialog.Button_Cancel.PerformClick();
				Assert.True(form.Enabled);
				AddBmp(studio, "Sky", "One");
				Assert.True(form.Enabled);
				Assert.Equal(form.VzPallet[234].ToArgb(), Pixel(studio, "Sky", "One").ToArgb());
				Assert.Equal("Sky", form.LB_BitMapDir.SelectedItem);
				Assert.Equal("One", form.LB_BMPs.SelectedItem);
				studio.DropPicture(form.VzPallet[241]);
				// Declining the overwrite prompt leaves the first saved picture in place, as the
				// next pixel check shows.
				studio.Answer = "No";
				AddBmp(studio, "Sky", "One");
				Assert.Equal(form.VzPallet[234].ToArgb(), Pixel(studio, "Sky", "One").ToArgb());
				// An empty group and a name of a single space each get their own message, and no
				// file is written for the blank name.
				AddBmp(studio, "", "Two");
				AddBmp(studio, "Sky", " ");
				Assert.Equal(new[] { "BMP already in list with the name 'One'\r\nDo you wish to overwrite ?", "Error, Invalid Group Name", "Error, Invalid BMP Name" }, studio.Messages);
				Assert.False(File.Exists(Path.Combine(studio.Folder, "StudioBMPs", "Sky", " .bmp")));
			}
		}

		[Fact]
		public void InAdvancedModeTheReplaceCodeRepaintsTheSavedBmpIntoTheSlots()
		{
			using (var studio = new Studio())
			{
				var form = studio.Form;
				studio.DropPicture(form.VzPallet[3], form.VzPallet[5]);
				form.MI_Advanced.PerformClick();
				form.CB_DefaultCode.Checked = false;
				// Colour 3 stands third in this replace code, so it is saved like slot 241.
				form.TB_ReplaceCode.Text = "1 2 3 4 5 6 7 8 9 10 11 12 13 14 15 16";
				AddBmp(studio, "Misc", "Slots");
				Assert.Equal(form.VzPallet[241].ToArgb(), Pixel(studio, "Misc", "Slots").ToArgb());
			}
		}

		[Fact]
		public void PickingABmpLoadsItAndDeleteRemovesTheBmpOrTheGroup()
		{
			using (var studio = new Studio())
			{
				var form = studio.Form;
				studio.DropPicture(form.VzPallet[240]);
				AddBmp(studio, "Sky", "One");
				studio.DropPicture(form.VzPallet[245]);
				form.LB_BitMapDir.SelectedItem = "Misc";
				Assert.Equal(new[] { "Default BMP" }, form.LB_BMPs.Items.Cast<string>());
				form.LB_BitMapDir.SelectedItem = "Sky";
				// The click is raised directly after selecting. The picture then shows what One
				// was saved with, not the picture dropped just before.
				form.LB_BMPs.SelectedIndex = 0;
				Studio.Raise(form.LB_BMPs, "OnClick", System.EventArgs.Empty);
				Assert.Equal(form.VzPallet[223].ToArgb(), studio.Picture.GetPixel(0, 0).ToArgb());
				form.Button_DeleteBMP.PerformClick();
				Assert.False(File.Exists(Path.Combine(studio.Folder, "StudioBMPs", "Sky", "One.bmp")));
				Assert.Empty(form.LB_BMPs.Items);
				// With the list now empty, this delete only reports that no BMP is selected. The
				// group delete then removes the Sky folder and its list entry.
				form.Button_DeleteBMP.PerformClick();
				form.Button_DeleteDIR.PerformClick();
				Assert.False(Directory.Exists(Path.Combine(studio.Folder, "StudioBMPs", "Sky")));
				Assert.Equal(new[] { "Misc" }, form.LB_BitMapDir.Items.Cast<string>());
				// With no group selected, the group delete reports an error instead.
				form.LB_BitMapDir.SelectedIndex = -1;
				form.Button_DeleteDIR.PerformClick();
				Assert.Equal(new[] { "Are you sure you want to delete 'One' from the BMP list ?", "Error, no BMP Selected", "Are you sure you want to delete 'Sky' from the Group list ?\r\nAll BMPs in that group will also be deleted !!", "Error, no Group Selected" }, studio.Messages);
			}
		}
	}
}
