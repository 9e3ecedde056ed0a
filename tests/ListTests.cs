/*
 * Covers the paint code list: naming the current code through the FileName dialog, input checks,
 * selecting, dragging, deleting and clearing entries, saving and loading list files, and the
 * backup file ColourStudio.txt that a restart reads back. Items flattens each row into the same
 * type: code: name order the files use. Name opens the dialog from the main window, then fills and
 * confirms it.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ColourStudio.Tests
{
	public class ListTests
	{
		static string[] Items(Studio studio)
		{
			// Sub-item 0 is the name, 1 the type and 2 the code.
			return studio.Form.LV_PaintCodes.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text + ": " + i.SubItems[2].Text + ": " + i.SubItems[0].Text).ToArray();
		}

		static void Name(Studio studio, string type, string name)
		{
			studio.Form.Button_AddToList.PerformClick();
			var dialog = studio.Open<FileName>();
			Assert.False(studio.Form.Enabled);
			dialog.Controls["TB_CodeType"].Text = type;
			dialog.Controls["TB_CodeName"].Text = name;
			((Button)dialog.Controls["Button_OK"]).PerformClick();
			Application.DoEvents();
		}

		[Fact]
		public void AddToListNamesTheCodeBacksItUpAndTheNextStartRestoresIt()
		{
			using (var studio = new Studio())
			{
				Name(studio, "Greys", "Default");
				Assert.True(studio.Form.Enabled);
				// OK closes the dialog once the entry is added.
				Assert.Empty(Application.OpenForms.OfType<FileName>());
				Assert.Equal(new[] { "Greys: " + Studio.DefaultCode + ": Default" }, Items(studio));
				// The entry is already in the backup file, which is why the restart below finds
				// it.
				Assert.StartsWith("Greys: " + Studio.DefaultCode + ": Default\r\n", File.ReadAllText(Path.Combine(studio.Folder, "ColourStudio.txt")));
				studio.Restart();
				Assert.Equal(new[] { "Greys: " + Studio.DefaultCode + ": Default" }, Items(studio));
			}
		}

		[Fact]
		public void AnEmptyTypeOrNameAddsNothingAndCancelGivesTheWindowBack()
		{
			using (var studio = new Studio())
			{
				// The type is checked first, so the first call fails on the empty name and the
				// second on the lone-space type. Neither dialog closes, so both are cancelled
				// afterwards.
				Name(studio, "Greys", "");
				Name(studio, " ", "Default");
				Assert.Equal(new[] { "Error, Invalid Code Name", "Error, Invalid Type Name" }, studio.Messages);
				Assert.Empty(Items(studio));
				foreach (FileName dialog in Application.OpenForms.OfType<FileName>().ToList())
					((Button)dialog.Controls["Button_Cancel"]).PerformClick();
				Assert.True(studio.Form.Enabled);
			}
		}

		[Fact]
		public void SelectingAppliesDraggingMovesDeleteAndClearAllRemove()
		{
			using (var studio = new Studio())
			{
				var list = studio.Form.LV_PaintCodes;
				studio.Form.AddCodeToList("A", "One", "1 2 3 4 5 6 7 8 9 10 11 12 13 14 15 16");
				studio.Form.AddCodeToList("B", "Two", "2 2 3 4 5 6 7 8 9 10 11 12 13 14 15 16");
				studio.Form.AddCodeToList("C", "Three", "3 2 3 4 5 6 7 8 9 10 11 12 13 14 15 16");
				list.Items[1].Selected = true;
				// Selecting a row applies its code, so strip swatch 0 takes palette colour 2, the
				// code's first number.
				Assert.Equal("2 2 3 4 5 6 7 8 9 10 11 12 13 14 15 16", studio.Code);
				Assert.Equal(studio.Form.VzPallet[2], studio.Form.LabCode[0].BackColor);
				// Dropping the selected row just inside the third row's corner moves Two after
				// Three, and the backup file follows the new order.
				var target = list.PointToScreen(list.Items[2].Bounds.Location);
				Studio.Drop(list, new DataObject(list.SelectedItems), target.X + 2, target.Y + 2);
				Assert.Equal(new[] { "One", "Three", "Two" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));
				Assert.Contains("C: 3 2 3 4 5 6 7 8 9 10 11 12 13 14 15 16: Three\r\nB:", File.ReadAllText(Path.Combine(studio.Folder, "ColourStudio.txt")));
				list.Items[0].Selected = true;
				studio.Answer = "No";
				// Row 0 is One. Declining keeps all three rows; accepting removes only One.
				studio.Form.MI_DeleteCode.PerformClick();
				Assert.Equal(3, list.Items.Count);
				studio.Answer = "Yes";
				studio.Form.MI_DeleteCode.PerformClick();
				Assert.Equal(new[] { "Three", "Two" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));
				studio.Form.MI_ClearAllCodes.PerformClick();
				Assert.Empty(Items(studio));
				Assert.Equal(new[] { "Are you sure you want to Delete One ?", "Are you sure you want to Delete One ?", "Are you sure you want to clear the list ?" }, studio.Messages);
				// After clearing, the backup file holds a single empty line.
				Assert.Equal("\n", File.ReadAllText(Path.Combine(studio.Folder, "ColourStudio.txt")).Replace("\r", ""));
			}
		}

		[Fact]
		public void SavedListLoadsBackAndAPlainListLoadsAsNumberedCodes()
		{
			using (var studio = new Studio())
			{
				studio.FileAnswer = Path.Combine(studio.Folder, "codes.txt");
				studio.Form.MI_SavePaintCodes.PerformClick();
				Assert.Equal(new[] { "Error, no codes to save" }, studio.Messages);
				studio.Form.AddCodeToList("A", "One", "1 2 3 4 5 6 7 8 9 10 11 12 13 14 15 16");
				studio.Form.AddCodeToList("Sky blue", "Two words", "2 2 3 4 5 6 7 8 9 10 11 12 13 14 15 16");
				string[] saved = Items(studio);
				studio.Form.MI_SavePaintCodes.PerformClick();
				// The saved file is the rows joined by CRLF, then one more CRLF, then the platform
				// newline.
				Assert.Equal(string.Join("\r\n", saved) + "\r\n" + System.Environment.NewLine, File.ReadAllText(studio.FileAnswer));
				studio.Form.MI_ClearAllCodes.PerformClick();
				studio.Form.MI_LoadPaintCodes.PerformClick();
				Assert.Equal(saved, Items(studio));
				// A plain code file has no type or name. The blank line is skipped, each code
				// becomes type Other named PaintCode 1, 2 and so on, and the result survives a
				// restart.
				File.WriteAllText(studio.FileAnswer, "1 2 3 4 5 6 7 8 9 10 11 12 13 14 15 16\r\n\r\n5 6 7 8 9 10 11 12 13 14 15 16 17 18 19 20");
				studio.Form.MI_JustPaintCodes.PerformClick();
				Assert.Equal(new[] { "Other: 1 2 3 4 5 6 7 8 9 10 11 12 13 14 15 16: PaintCode 1", "Other: 5 6 7 8 9 10 11 12 13 14 15 16 17 18 19 20: PaintCode 2" }, Items(studio));
				studio.Restart();
				Assert.Equal("Other: 5 6 7 8 9 10 11 12 13 14 15 16 17 18 19 20: PaintCode 2", Items(studio)[1]);
			}
		}
	}
}
