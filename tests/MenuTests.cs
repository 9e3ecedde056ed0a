/*
 * Exercises the menus and buttons around the sixteen-swatch strip: random and shuffled codes, undo
 * and redo, zoom, loading and saving pictures, copying and pasting code text, advanced mode,
 * hiding the list and BMP panel, and exit. Counting gives each strip position its own number, so
 * any change stands out against it. Labels returns the strip's number labels from first to last
 * inclusive.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ColourStudio.Tests
{
	public class MenuTests
	{
		const string Counting = "1 2 3 4 5 6 7 8 9 10 11 12 13 14 15 16";

		static string[] Labels(Studio studio, int first, int last)
		{
			// With first 5 and last 9, five labels are taken: positions 5 to 9.
			return studio.Form.LabNo.Skip(first).Take(last - first + 1).Select(l => l.Text).ToArray();
		}

		[Fact]
		public void GeeFillsTheStripAndGeeGroupsChangeOnlyTheirLabels()
		{
			using (var studio = new Studio())
			{
				var form = studio.Form;
				form.Button_Gee.PerformClick();
				// Gee fills every position with a number from 1 to 238 and copies the result into
				// the code text box.
				Assert.All(form.LabNo, l => Assert.InRange(int.Parse(l.Text), 1, 238));
				Assert.Equal(studio.Code, form.TB_PaintCode.Text);
				// Gee1 to Gee3 cover five positions each and Gee4 only the last. Each run starts
				// from Counting, so labels outside the group must still match it.
				foreach (var group in new[] { new { Item = form.MI_Gee1, First = 0, Last = 4 }, new { Item = form.MI_Gee2, First = 5, Last = 9 }, new { Item = form.MI_Gee3, First = 10, Last = 14 }, new { Item = form.MI_Gee4, First = 15, Last = 15 } })
				{
					studio.Apply(Counting);
					group.Item.PerformClick();
					Assert.Equal(Labels(studio, 0, group.First - 1), Counting.Split(' ').Take(group.First));
					Assert.Equal(Labels(studio, group.Last + 1, 15), Counting.Split(' ').Skip(group.Last + 1));
					Assert.All(Labels(studio, group.First, group.Last), n => Assert.InRange(int.Parse(n), 1, 238));
					// The group's first swatch is recoloured to match its new number.
					Assert.Equal(form.VzPallet[int.Parse(form.LabNo[group.First].Text)], form.LabCode[group.First].BackColor);
				}
			}
		}

		[Fact]
		public void ScrambleShufflesEachGroupOfFiveWithinItself()
		{
			using (var studio = new Studio())
			{
				var form = studio.Form;
				studio.Apply(Counting);
				// Scramble permutes positions 0–4, 5–9 and 10–14 each within itself, so sorting a
				// group gives back its Counting numbers, and position 15 stays 16.
				form.Button_Scramble.PerformClick();
				for (int group = 0; group < 3; group++)
					Assert.Equal(Counting.Split(' ').Skip(group * 5).Take(5), Labels(studio, group * 5, group * 5 + 4).OrderBy(int.Parse));
				Assert.Equal("16", form.LabNo[15].Text);
				Assert.Equal(studio.Code, form.TB_PaintCode.Text);
				studio.Apply(Counting);
				// Scramble2 shuffles only positions 5 to 9.
				form.MI_Scramble2.PerformClick();
				Assert.Equal(new[] { "6", "7", "8", "9", "10" }, Labels(studio, 5, 9).OrderBy(int.Parse));
				Assert.Equal(Counting.Split(' ').Take(5).Concat(Counting.Split(' ').Skip(10)), Labels(studio, 0, 4).Concat(Labels(studio, 10, 15)));
			}
		}

		[Fact]
		public void UndoRedoAndClearUndoStepThroughAppliedCodes()
		{
			using (var studio = new Studio())
			{
				var form = studio.Form;
				studio.Apply(Counting);
				// Two applies make the menu show an undo count of two.
				studio.Apply("2 2 3 4 5 6 7 8 9 10 11 12 13 14 15 16");
				Assert.True(form.MI_Undo.Enabled);
				Assert.Equal("Clear Undo (2)", form.MI_ClearUndo.Text);
				form.MI_Undo.PerformClick();
				Assert.Equal(Counting, studio.Code);
				// Ctrl+Z undoes like the menu. After the second undo the history is used up, so
				// Undo is disabled and a further click changes nothing.
				Studio.Raise(form, "OnKeyDown", new KeyEventArgs(Keys.Control | Keys.Z));
				Assert.Equal(Studio.DefaultCode, studio.Code);
				Assert.False(form.MI_Undo.Enabled);
				form.MI_Undo.PerformClick();
				Assert.Equal(Studio.DefaultCode, studio.Code);
				// Ctrl+Shift+Z redoes. Applying a new code then empties the redo side, so the Redo
				// click below leaves the code as it is.
				Studio.Raise(form, "OnKeyDown", new KeyEventArgs(Keys.Control | Keys.Shift | Keys.Z));
				Assert.Equal(Counting, studio.Code);
				Assert.True(form.MI_Redo.Enabled);
				studio.Apply("3 2 3 4 5 6 7 8 9 10 11 12 13 14 15 16");
				Assert.False(form.MI_Redo.Enabled);
				form.MI_Redo.PerformClick();
				Assert.Equal("3 2 3 4 5 6 7 8 9 10 11 12 13 14 15 16", studio.Code);
				// Clearing asks first, resets the count to zero and leaves Undo nothing to go back
				// to.
				form.MI_ClearUndo.PerformClick();
				Assert.Equal(new[] { "Are you sure you want to purge the undo list ?" }, studio.Messages);
				Assert.Equal("Clear Undo (0)", form.MI_ClearUndo.Text);
				form.MI_Undo.PerformClick();
				Assert.Equal("3 2 3 4 5 6 7 8 9 10 11 12 13 14 15 16", studio.Code);
			}
		}

		[Fact]
		public void ZoomDrawsEachPixelAsABlockAndIgnoresTyping()
		{
			using (var studio = new Studio())
			{
				var form = studio.Form;
				studio.DropPicture(form.VzPallet[3], form.VzPallet[5]);
				// Zoom index 1 doubles the two-colour picture to 4x4, so x 0–1 show the first
				// colour and x 2–3 the second.
				form.CM_Zoom.SelectedIndex = 1;
				Assert.Equal(new Size(4, 4), studio.Picture.Size);
				Assert.Equal(form.VzPallet[3].ToArgb(), studio.Picture.GetPixel(1, 3).ToArgb());
				Assert.Equal(form.VzPallet[5].ToArgb(), studio.Picture.GetPixel(2, 0).ToArgb());
				var typing = new KeyPressEventArgs('3');
				// Typing into the zoom box is swallowed.
				Studio.Raise(form.CM_Zoom, "OnKeyPress", typing);
				Assert.True(typing.Handled);
			}
		}

		[Fact]
		public void PictureWithoutPaintableColoursOffersTheAlternativeCode()
		{
			using (var studio = new Studio())
			{
				// Colour 9 stands second in the alternative code, so it is repainted like slot 240.
				studio.DropPicture(studio.Form.VzPallet[9]);
				// The single message is the offer of the alternative code; the pixel check shows
				// it was taken up.
				Assert.Single(studio.Messages);
				Assert.Equal(studio.Form.VzPallet[223].ToArgb(), studio.Picture.GetPixel(0, 0).ToArgb());
			}
		}

		[Fact]
		public void LoadBitmapFromFileSnapsItToThePalette()
		{
			using (var studio = new Studio())
			{
				studio.FileAnswer = Path.Combine(studio.Folder, "in.bmp");
				using (var bit = new Bitmap(3, 1))
				{
					bit.SetPixel(0, 0, Color.FromArgb(44, 46, 70));
					bit.Save(studio.FileAnswer);
				}
				// The three-by-one file keeps its size, and its off-palette pixel comes back as
				// palette entry 9.
				studio.Form.MI_LoadBitmap.PerformClick();
				Assert.Equal(new Size(3, 1), studio.Picture.Size);
				Assert.Equal(studio.Form.VzPallet[9].ToArgb(), studio.Picture.GetPixel(0, 0).ToArgb());
				Assert.Empty(studio.Messages);
			}
		}

		[Fact]
		public void SaveAsWritesTheZoomedPictureAndTheBackgroundAsEntry0()
		{
			using (var studio = new Studio())
			{
				var form = studio.Form;
				studio.DropPicture(form.VzPallet[239], form.VzPallet[3]);
				form.CM_Zoom.SelectedIndex = 1;
				// Advanced mode shows NUD_BackCol. Setting it to 3 makes pixels of colour 3 save
				// as palette entry 0.
				form.MI_Advanced.PerformClick();
				form.NUD_BackCol.Value = 3;
				studio.FileAnswer = Path.Combine(studio.Folder, "out.bmp");
				// Saving while enlarged asks first. The file keeps the 4x4 zoomed size, with the
				// slot-239 block written as colour 9 and the colour-3 block as entry 0.
				form.MI_SaveAs.PerformClick();
				Assert.Equal(new[] { "Picture is set to Enlarged, are you sure you wish to save it as such ?" }, studio.Messages);
				using (var saved = new Bitmap(studio.FileAnswer))
				{
					Assert.Equal(new Size(4, 4), saved.Size);
					Assert.Equal(form.VzPallet[9].ToArgb(), saved.GetPixel(1, 1).ToArgb());
					Assert.Equal(form.VzPallet[0].ToArgb(), saved.GetPixel(3, 3).ToArgb());
				}
				// File type 2 writes a JPEG, whose data begins with byte 0xFF.
				studio.FileType = 2;
				studio.FileAnswer = Path.Combine(studio.Folder, "out.jpg");
				form.MI_SaveAs.PerformClick();
				using (var stream = File.OpenRead(studio.FileAnswer))
					Assert.Equal(0xFF, stream.ReadByte());
			}
		}

		[Fact]
		public void PaintCodeTextIsCopiedAndPastedWholeOrBySelection()
		{
			using (var studio = new Studio())
			{
				var form = studio.Form;
				form.MI_CopyCode.PerformClick();
				form.TB_PaintCode.Text = "";
				form.MI_PasteCode.PerformClick();
				Assert.Equal(Studio.DefaultCode, form.TB_PaintCode.Text);
				// From "9 223 224", characters 2 to 4 are "223"; pasting them over the leading "9"
				// gives "223 223 224".
				form.TB_PaintCode.Select(2, 3);
				form.MI_CopySel.PerformClick();
				form.TB_PaintCode.Select(0, 1);
				form.MI_PasteSel.PerformClick();
				Assert.StartsWith("223 223 224", form.TB_PaintCode.Text);
			}
		}

		[Fact]
		public void AdvancedModeRepaintsThroughTheReplaceCodeAndIsRemembered()
		{
			using (var studio = new Studio())
			{
				var form = studio.Form;
				studio.DropPicture(form.VzPallet[239], form.VzPallet[3]);
				form.MI_Advanced.PerformClick();
				Assert.True(form.TB_ReplaceCode.Visible && form.CB_DefaultCode.Visible && form.NUD_BackCol.Visible && form.MI_Repaint.Visible);
				Assert.Equal(form.Label_AdLoc.Location, form.LV_PaintCodes.Location);
				form.CB_DefaultCode.Checked = false;
				form.TB_ReplaceCode.Text = "3 2 3 4 5 6 7 8 9 10 11 12 13 14 15 16";
				// Leaving the replace box applies it. Colour 3 stands first in this replace code,
				// so it is repainted like slot 239, with the paint code's first colour, 9.
				Studio.Raise(form.TB_ReplaceCode, "OnLeave", System.EventArgs.Empty);
				Assert.Equal(form.VzPallet[9].ToArgb(), studio.Picture.GetPixel(1, 0).ToArgb());
				// With CB_MakeBitmap checked, the paint code box is disabled and the picture shows
				// the slot colours themselves.
				form.CB_MakeBitmap.Checked = true;
				Assert.False(form.TB_PaintCode.Enabled);
				Assert.Equal(form.VzPallet[239].ToArgb(), studio.Picture.GetPixel(1, 0).ToArgb());
				form.MI_DefaultIW.PerformClick();
				Assert.Equal("9 223 224 127 128 129 130 131 132 133 1 219 217 215 210 39", form.TB_ReplaceCode.Text);
				form.LV_PaintCodes.Items.Add("Blue").SubItems.AddRange(new[] { "Sky", "5 6 7 8 9 10 11 12 13 14 15 16 17 18 19 20" });
				form.LV_PaintCodes.Items[0].Selected = true;
				// Repaint copies the selected list row's code into the replace box.
				form.MI_Repaint.PerformClick();
				Assert.Equal("5 6 7 8 9 10 11 12 13 14 15 16 17 18 19 20", form.TB_ReplaceCode.Text);
				Clipboard.SetDataObject("7 7 7", true);
				form.MI_Paste.PerformClick();
				Assert.Equal("7 7 7", form.TB_ReplaceCode.Text);
				form.TB_ReplaceCode.Select(0, 1);
				// PasteSelRe replaces the selected first character with "7 7 7", giving five
				// sevens.
				form.MI_PasteSelRe.PerformClick();
				Assert.Equal("7 7 7 7 7", form.TB_ReplaceCode.Text);
				Assert.Contains("Advanced = True", File.ReadAllText(Path.Combine(studio.Folder, "ColourStudio.hsf")));
			}
		}

		[Fact]
		public void HidingTheListOrThePanelMovesTheOtherAndIsRemembered()
		{
			using (var studio = new Studio())
			{
				var form = studio.Form;
				int height = form.ClientSize.Height;
				// Hiding the list moves the BMP panel into its place and shrinks the window.
				// Showing the list again puts the panel 3 pixels below it.
				form.MI_PaintCodes.PerformClick();
				Assert.False(form.LV_PaintCodes.Visible);
				Assert.Equal(form.LV_PaintCodes.Location, form.Panel_BMPFiles.Location);
				Assert.True(form.ClientSize.Height < height);
				form.MI_BMPfiles.PerformClick();
				Assert.False(form.Panel_BMPFiles.Visible);
				form.MI_PaintCodes.PerformClick();
				Assert.Equal(form.LV_PaintCodes.Bottom + 3, form.Panel_BMPFiles.Top);
				Assert.Contains("PaintCodes = True\r\nBMPs = False", File.ReadAllText(Path.Combine(studio.Folder, "ColourStudio.hsf")));
				// A settings file held by another reader is written once it is let go.
				var held = new FileStream(Path.Combine(studio.Folder, "ColourStudio.hsf"), FileMode.Open, FileAccess.Read, FileShare.None);
				// The handle is released on another thread after half a second, so the click below
				// must wait for it.
				System.Threading.Tasks.Task.Delay(500).ContinueWith(t => held.Dispose());
				form.MI_BMPfiles.PerformClick();
				Assert.Contains("BMPs = True", File.ReadAllText(Path.Combine(studio.Folder, "ColourStudio.hsf")));
			}
		}

		[Fact]
		public void ExitClosesTheProgram()
		{
			using (var studio = new Studio())
			{
				studio.Form.MI_Exit.PerformClick();
				Assert.True(studio.Form.IsDisposed);
			}
		}
	}
}
