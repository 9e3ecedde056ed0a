/*
 * Manages the sixteen colour slots of a paint code and the saved list of codes in LV_PaintCodes. A
 * code is sixteen space-separated palette numbers. CheckValidCode normalises typed or stored text
 * and rejects bad input before it reaches ApplyCode, and the LabNo and LabCode labels hold each
 * slot's number and its VzPallet colour. Most changes to the list (add, delete, clear, reorder,
 * import) end in RunPaintBackup, which rewrites a recovery file under recoverpath. Drag and drop
 * carries palette numbers from LabPal into slots, and a slot source travels as (index+1)*1000 so a
 * drop can tell the two apart; undo and redo step through the LB_UndoBox entries.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing.Imaging;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.IO;

namespace ColourStudio
{
	public partial class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Writes a run of consecutive palette numbers into the code labels, starting at label
		/// LabNumber. The run length is the checked MIGrad entry from 2 to 16, or 2 if none is
		/// checked.
		/// </summary>
		private object DoGradMode(int LabNumber, int PaintCodeNo)
        {
            int step;
            int steps = 2;
            // Setting step to 17 ends the search at the first checked entry, so MIGrad[5] checked
            // gives steps 5; with none checked steps stays 2.
            for (step = 2; step <= 16; step++)
            {
                if (this.MIGrad[step].Checked)
                {
                    steps = step;
                    step = 17;
                }
            }
            if (!this.MI_DownGrad.Checked)
            {
                // Rising run: with LabNumber 14, PaintCodeNo 237 and steps 4, label 14 gets 237
                // and label 15 gets 238, then step is forced to 17 because label 15 is the last.
                for (step = 0; step <= steps - 1; step++)
                {
                    this.LabNo[LabNumber].Text = Conversions.ToString(PaintCodeNo);
                    this.LabCode[LabNumber].BackColor = this.VzPallet[PaintCodeNo];
                    if (LabNumber < 15)
                    {
                        LabNumber++;
                    }
                    else
                    {
                        step = 17;
                    }
                    // The number stops rising at 238, so any labels still left in the run repeat
                    // 238.
                    if (PaintCodeNo < 238)
                    {
                        PaintCodeNo++;
                    }
                }
            }
            else
            {
                // Falling run, chosen when MI_DownGrad is checked; it also stops at label 15.
                for (step = 0; step <= steps - 1; step++)
                {
                    this.LabNo[LabNumber].Text = Conversions.ToString(PaintCodeNo);
                    this.LabCode[LabNumber].BackColor = this.VzPallet[PaintCodeNo];
                    if (LabNumber < 15)
                    {
                        LabNumber++;
                    }
                    else
                    {
                        step = 17;
                    }
                    // The number stops falling at 1, so starting at 2 with 4 steps writes 2, 1, 1,
                    // 1.
                    if (PaintCodeNo > 1)
                    {
                        PaintCodeNo--;
                    }
                }
            }
            return null;
        }

		/// <summary>
		/// Writes each list row as "type: code: name" from subitems 1, 2 and 0, one per CRLF line,
		/// creating or overwriting FileName. With BackupYN true it writes even an empty list and
		/// shows no messages, which lets the recovery file follow a cleared list.
		/// </summary>
		private object SavePaintCodes(string FileName, bool BackupYN)
        {
            // A list with no rows is written only as a backup; a user save of an empty list gets a
            // message instead.
            if (this.LV_PaintCodes.Items.Count > 0 | BackupYN)
	        {
	            string text = "";
	            int lastIndex = this.LV_PaintCodes.Items.Count - 1;
	            for (int i = 0; i <= lastIndex; i++)
	            {
	                // A row named Car, typed Other, with code "5 6" becomes "Other: 5 6: Car".
	                text = text + this.LV_PaintCodes.Items[i].SubItems[1].Text + ": ";
	                text = text + this.LV_PaintCodes.Items[i].SubItems[2].Text + ": ";
	                text += this.LV_PaintCodes.Items[i].SubItems[0].Text;
	                text += "\r\n";
	            }
	            try
	            {
	                FileStream fileStream = new FileStream(FileName, FileMode.Create);
	                StreamWriter streamWriter = new StreamWriter(fileStream);
	                // WriteLine adds a CRLF after the last row's own CRLF, and the loaders
	                // collapse the resulting blank line.
	                streamWriter.WriteLine(text);
	                streamWriter.Close();
	                fileStream.Close();
	            }
	            catch (Exception ex)
	            {
	                // Write failures are swallowed; only a non-backup save reports them to the
	                // user.
	                ProjectData.SetProjectError(ex);
	                if (!BackupYN)
	                {
	                    Interaction.MsgBox("Error saving file, please try again", MsgBoxStyle.OkOnly, null);
	                }
	                ProjectData.ClearProjectError();
	            }
	        }
	        else
	        {
	            if (!BackupYN)
	            {
	                Interaction.MsgBox("Error, no codes to save", MsgBoxStyle.OkOnly, null);
	            }
	        }
        	return null;
        }

		/// <summary>
		/// Reads a file in the layout SavePaintCodes writes and rebuilds the list from it, dropping
		/// any rows the list held before.
		/// </summary>
		private object LoadPaintCodes(string FileName)
        {
            FileStream fileStream = new FileStream(FileName, FileMode.Open);
            StreamReader streamReader = new StreamReader(fileStream);
		    string text = streamReader.ReadToEnd();
		    streamReader.Close();
		    fileStream.Close();
		    this.LV_PaintCodes.Items.Clear();
		    // Text of ten characters or fewer leaves the list empty.
		    if (text.Length > 10)
		     {
		     	// Collapsing every doubled CRLF, repeatedly, removes blank lines so each remaining
		     	// line is one row.
		     	while (Strings.InStr(text, "\r\n\r\n", CompareMethod.Binary) > 0)
		     	{
		     		text = Strings.Replace(text, "\r\n\r\n", "\r\n", 1, -1, CompareMethod.Binary);
		     	}
		     	// Positions are 1-based, as Strings.InStr and Strings.Mid count them.
		     	int start = 1;
		     	int lineEnd = Strings.InStr(start, text, "\r\n", CompareMethod.Binary);
		     	while (lineEnd > 0)
		     	{
		     		// The placeholder text is replaced by the name once the third field is
		     		// located.
		     		this.LV_PaintCodes.Items.Add("BLANK");
		     		int colon = Strings.InStr(start, text, ":", CompareMethod.Binary);
		     		// For "Other: 5 6: Car" the first colon is at 6, so the type is Mid(1, 5) =
		     		// "Other"; start moves to 8, the next colon is at 11, giving code Mid(8, 3) =
		     		// "5 6"; start moves to 13 and the name runs to the CRLF at 16, giving "Car".
		     		this.LV_PaintCodes.Items[this.LV_PaintCodes.Items.Count - 1].SubItems.Add(Strings.Mid(text, start, colon - start));
		     		// Adding 2 skips the colon and the space that SavePaintCodes writes after it.
		     		start = colon + 2;
		     		colon = Strings.InStr(start, text, ":", CompareMethod.Binary);
		     		this.LV_PaintCodes.Items[this.LV_PaintCodes.Items.Count - 1].SubItems.Add(Strings.Mid(text, start, colon - start));
		     		start = colon + 2;
		     		this.LV_PaintCodes.Items[this.LV_PaintCodes.Items.Count - 1].SubItems[0].Text = Strings.Mid(text, start, lineEnd - start);
		     		start = lineEnd + 2;
		     		// Only lines ended by a CRLF are turned into rows.
		     		lineEnd = Strings.InStr(start, text, "\r\n", CompareMethod.Binary);
		     	}
		     }
		    
        	return null;
        }

		/// <summary>
		/// Imports a plain file holding one code per line. It names the rows "PaintCode 1",
		/// "PaintCode 2" and so on, types each one Other, replaces the list and then rewrites the
		/// backup. Lines are not validated here; LV_PaintSelect checks a code when its row is
		/// selected.
		/// </summary>
		private object LoadPaintCodes2(string FileName)
		{
		    FileStream fileStream = new FileStream(FileName, FileMode.Open);
		    StreamReader streamReader = new StreamReader(fileStream);
		    string text = streamReader.ReadToEnd();
		    streamReader.Close();
		    fileStream.Close();
		    this.LV_PaintCodes.Items.Clear();
		    // The appended CRLF lets a final line without one be read, and if the file already
		    // ended in CRLF the collapse loop below removes the doubling.
		    text += "\r\n";
		    
		    if (text.Length > 10)
		    {
		    	while (Strings.InStr(text, "\r\n\r\n", CompareMethod.Binary) > 0)
		    	{
		    		text = Strings.Replace(text, "\r\n\r\n", "\r\n", 1, -1, CompareMethod.Binary);
		    	}
		    	int start = 1;
		    	int lineEnd = Strings.InStr(start, text, "\r\n", CompareMethod.Binary);
		    	while (lineEnd > 0)
		    	{
		    		// count is taken before the add, so with two rows already present the new row
		    		// is named "PaintCode 3".
		    		int count = this.LV_PaintCodes.Items.Count;
		    		this.LV_PaintCodes.Items.Add("PaintCode " + (count + 1));
		    		this.LV_PaintCodes.Items[this.LV_PaintCodes.Items.Count - 1].SubItems.Add("Other");
		    		this.LV_PaintCodes.Items[this.LV_PaintCodes.Items.Count - 1].SubItems.Add(Strings.Mid(text, start, lineEnd - start));
		    		start = lineEnd + 2;
		    		lineEnd = Strings.InStr(start, text, "\r\n", CompareMethod.Binary);
		    	}
		    }
		    this.RunPaintBackup();
		    return null;
		}

		private void Button_AddToList_Click(object sender, EventArgs e)
		{
		    // Only a code accepted by CheckValidCode opens the FileName window, which receives the
		    // normalised text; this form is disabled once it is shown.
		    string text = this.CheckValidCode(this.TB_PaintCode.Text);
		    if (text.Length > 0)
		    {
		        FileName fileName = new FileName(this, text);
		        fileName.Show();
		        Enabled = false;
		    }
		    else
		    {
		        Interaction.MsgBox("Error, Invalid PaintCode", MsgBoxStyle.OkOnly, null);
		    }
		}

		/// <summary>
		/// Returns the code as sixteen numbers joined by single spaces with no trailing space, or
		/// "" when any token is out of range or fewer than sixteen are found. For example "  5  12
		/// ..." holding sixteen numbers comes back as "5 12 ...".
		/// </summary>
		private string CheckValidCode(string PaintCode)
		{
			string text = "";
			bool valid = true;
			int position = 1;
			// The added space ends every token, the last included, in a space, so each one can be
			// cut out by finding the next space.
			PaintCode += " ";
			// Runs of spaces shrink to one, so at most a single leading space remains for the
			// check below to drop.
			while (Strings.InStr(PaintCode, "  ", CompareMethod.Binary) > 0)
			{
				PaintCode = Strings.Replace(PaintCode, "  ", " ", 1, -1, CompareMethod.Binary);
			}
			if (Strings.Mid(PaintCode, 1, 1) == " ")
			{
				PaintCode = Strings.Mid(PaintCode, 2);
			}
			int count = 0;
			// The loop stops after sixteen numbers, so any tokens past the sixteenth are ignored
			// rather than rejected.
			while (position < PaintCode.Length && count < 16 && position > 0)
			{
				int spaceAt = Strings.InStr(position, PaintCode, " ", CompareMethod.Binary);
				// A space found at or before position means no token was found there, and the text
				// is marked invalid.
				if (spaceAt > position)
				{
					int value = this.MakeNumber2(Strings.Mid(PaintCode, position, spaceAt - position));
					// The usual range is 1 to 238; when MI_Advanced is checked and SuperAdvanced
					// is set, 0 to 255 is accepted as well.
					if ((this.MI_Advanced.Checked && this.SuperAdvanced && value > -1 && value < 256) || (value > 0 && value < 239))
					{
						// The sixteenth number is appended without a trailing space.
						if (count == 15)
						{
							text += Conversions.ToString(value);
						}
						else
						{
							text = text + Conversions.ToString(value) + " ";
						}
						count++;
						position = spaceAt + 1;
					}
					else
					{
						valid = false;
						// Moving position past the end stops the loop, so one bad token rejects
						// the whole code.
						position = PaintCode.Length + 1;
					}
				}
				else
				{
					valid = false;
					position = PaintCode.Length + 1;
				}
			}
			// A code with fewer than sixteen numbers is rejected even if every token is valid.
			if (!valid || count < 16)
			{
				text = "";
			}
			
			return text;
			
		}

		/// <summary>
		/// Appends a row whose text is the name, with Type and PaintCode as subitems 1 and 2,
		/// matching the columns SavePaintCodes reads. It then scrolls to the row and rewrites the
		/// backup. An empty name adds nothing.
		/// </summary>
		public object AddCodeToList(string Type, string ItemName, string PaintCode)
        {
            if (ItemName.Length > 0)
            {
                // count taken before the add is the index the new row receives.
                int count = this.LV_PaintCodes.Items.Count;
                this.LV_PaintCodes.Items.Add(ItemName);
                this.LV_PaintCodes.Items[count].SubItems.Add(Type);
                this.LV_PaintCodes.Items[count].SubItems.Add(PaintCode);
                this.LV_PaintCodes.Items[count].EnsureVisible();
                this.RunPaintBackup();
            }
            return null;
        }

		private object RunPaintBackup()
		{
		    // Backup mode writes even an empty list and shows no messages.
		    this.SavePaintCodes(this.recoverpath + "\\ColourStudio.txt", true);
		    return null;
		}

		private void ListView1_ItemDrag(object sender, ItemDragEventArgs e)
		{
		    // The selected-items collection itself is the drag payload; ListView1_DragEnter
		    // recognises it by its type name.
		    LV_PaintCodes.DoDragDrop(LV_PaintCodes.SelectedItems, DragDropEffects.Move);
		}

		private void ListView1_DragEnter(object sender, DragEventArgs e)
		{
		    // Move is offered only when one of the formats is the full name of
		    // SelectedListViewItemCollection, so drops of other data get no effect.
		    int lastFormat = e.Data.GetFormats().Length - 1;
		    for (int i = 0; i <= lastFormat; i++)
		    {
		        if (e.Data.GetFormats()[i].Equals(typeof(ListView.SelectedListViewItemCollection).FullName))
		        {
		            e.Effect = DragDropEffects.Move;
		        }
		    }
		}

		/// <summary>
		/// Moves the selected rows to the row under the drop point, or to the last row when dropped
		/// on empty space. Each row is moved by inserting a clone and then removing the original,
		/// and the backup is rewritten afterwards.
		/// </summary>
		private void ListView1_DragDrop(object sender, DragEventArgs e)
		{
		    if (LV_PaintCodes.SelectedItems.Count == 0)
		    {
		        return;
		    }
		    Point point = LV_PaintCodes.PointToClient(new Point(e.X, e.Y));
		    ListViewItem itemAt = LV_PaintCodes.GetItemAt(point.X, point.Y);
		    int targetIndex;
		    if (itemAt == null)
		    {
		        targetIndex = LV_PaintCodes.Items.Count - 1;
		    }
		    else
		    {
		        targetIndex = itemAt.Index;
		    }
		    // Copying the selection into an array first keeps the move loop from reading
		    // SelectedItems while rows are being inserted and removed.
		    ListViewItem[] selected = new ListViewItem[LV_PaintCodes.SelectedItems.Count + 1];
		    int lastSelected = LV_PaintCodes.SelectedItems.Count - 1;
		    for (int j = 0; j <= lastSelected; j++)
		    {
		        selected[j] = LV_PaintCodes.SelectedItems[j];
		    }
		    int lastMoved = LV_PaintCodes.SelectedItems.Count - 1;
		    for (int j = 0; j <= lastMoved; j++)
		    {
		        ListViewItem listViewItem = selected[j];
		        int insertAt = targetIndex;
		        // Dropping a row onto its own position ends the whole move, and no backup is
		        // written.
		        if (insertAt == listViewItem.Index)
		        {
		            return;
		        }
		        // A row moving down goes one past the target, because removing the original then
		        // shifts it up; row 1 dropped on row 3 is inserted at 4 and ends at 3.
		        if (listViewItem.Index < insertAt)
		        {
		            insertAt++;
		        }
		        else
		        {
		            // Rows moving up go to target plus their place in the selection, which keeps
		            // their order: rows 3 and 4 dropped on row 1 end at 1 and 2.
		            insertAt = targetIndex + j;
		        }
		        ListViewItem value = (ListViewItem) listViewItem.Clone();
		        LV_PaintCodes.Items.Insert(insertAt, value);
		        LV_PaintCodes.Items.Remove(listViewItem);
		    }
		    this.RunPaintBackup();
		}

		private void MI_DeleteCode_Click(object sender, EventArgs e)
		{
		    // Only the first selected row is deleted, and only after the user confirms by its
		    // name.
		    if (this.LV_PaintCodes.SelectedIndices.Count > 0)
		    {
		        int index = this.LV_PaintCodes.SelectedIndices[0];
		        if (Interaction.MsgBox("Are you sure you want to Delete " + this.LV_PaintCodes.Items[index].SubItems[0].Text + " ?", MsgBoxStyle.YesNo, null) == MsgBoxResult.Yes)
		        {
		            this.LV_PaintCodes.Items.RemoveAt(index);
		            this.RunPaintBackup();
		        }
		    }
		}

		private void MI_ClearAllCodes_Click(object sender, EventArgs e)
		{
		    // Clearing also rewrites the backup, so the recovery file ends up empty too.
		    if (Interaction.MsgBox("Are you sure you want to clear the list ?", MsgBoxStyle.YesNo, null) == MsgBoxResult.Yes)
		    {
		        this.LV_PaintCodes.Items.Clear();
		        this.RunPaintBackup();
		    }
		}

		private void MI_JustPaintCodes_Click(object sender, EventArgs e)
		{
		    OpenFileDialog openFileDialog = new OpenFileDialog();
		    openFileDialog.DefaultExt = "*.txt";
		    openFileDialog.Filter = "Paint Codes|*.txt";
		    // The chosen file replaces the whole list through LoadPaintCodes2.
		    if (openFileDialog.ShowDialog() == DialogResult.OK && openFileDialog.FileName.Length > 0)
		    {
		        this.LoadPaintCodes2(openFileDialog.FileName);
		    }
		}

		/// <summary>
		/// Both the selection change and a click reselect, so clicking a row that is already
		/// selected applies its code again.
		/// </summary>
		private void LV_PaintCodes_SelectedIndexChanged(object sender, EventArgs e)
		{
		    this.LV_PaintSelect();
		}

		private void LV_PaintCodes_Click(object sender, EventArgs e)
		{
		    this.LV_PaintSelect();
		}

		/// <summary>
		/// Shows the first selected row's code in TB_PaintCode as stored, even when invalid, but
		/// passes it to ApplyCode only if CheckValidCode accepts it, and then in its normalised
		/// form.
		/// </summary>
		private object LV_PaintSelect()
		{
		    if (LV_PaintCodes.SelectedIndices.Count > 0)
		    {
		        int index = LV_PaintCodes.SelectedIndices[0];
		        string text = LV_PaintCodes.Items[index].SubItems[2].Text;
		        this.TB_PaintCode.Text = text;
		        text = this.CheckValidCode(text);
		        if (text.Length > 0)
		        {
		            this.ApplyCode(text);
		        }
		    }
		    return null;
		}

		private void Button_Gee_Click(object sender, EventArgs e)
		{
		   // All sixteen slots get new random numbers.
		   this.GeeGroups(0, 15);
		   this.ApplyCode(this.TB_PaintCode.Text);
		}

		/// <summary>
		/// Fills labels StartLab to endLab with random palette numbers from 1 to 238, since Next
		/// excludes its upper bound. It then rebuilds TB_PaintCode from all sixteen labels, so
		/// slots outside the range keep their numbers in the code.
		/// </summary>
		private object GeeGroups(int StartLab, int endLab)
		{
			Random random = new Random();
		    for (int i = StartLab; i <= endLab; i++)
		    {
		        int colourNo = random.Next(1, 239);
		        this.LabNo[i].Text = colourNo.ToString();
		        this.LabCode[i].BackColor = this.VzPallet[colourNo];
		    }
		    this.TB_PaintCode.Text = "";
		    // Labels 0 to 14 are followed by a space and label 15 is not, giving the same layout
		    // that CheckValidCode returns.
		    int j = 0;
		    while (j <= 14)
		    {
		        this.TB_PaintCode.AppendText(this.LabNo[j].Text + " ");
		        j++;
		    }
		    this.TB_PaintCode.AppendText(this.LabNo[15].Text);
		    
		    return null;
		}

		private void MI_Gee1_Click(object sender, EventArgs e)
		{
		   // Only slots 0 to 4 are randomised; the other Gee items cover 5 to 9, 10 to 14 and 15
		   // alone.
		   this.GeeGroups(0, 4);
		   this.ApplyCode(this.TB_PaintCode.Text);
		}

		private void MI_Gee2_Click(object sender, EventArgs e)
		{
		   this.GeeGroups(5, 9);
		   this.ApplyCode(this.TB_PaintCode.Text);
		}

		private void MI_Gee3_Click(object sender, EventArgs e)
		{
		   this.GeeGroups(10, 14);
		   this.ApplyCode(this.TB_PaintCode.Text);
		}

		private void MI_Gee4_Click(object sender, EventArgs e)
		{
		   this.GeeGroups(15, 15);
		   this.ApplyCode(this.TB_PaintCode.Text);
		}

		/// <summary>
		/// Toggles advanced mode, showing or hiding the replace-code box, the repaint item, the
		/// background-colour controls and the two checkboxes. Either way it re-places the paint
		/// bitmaps, saves settings and repaints. Leaving the mode also unchecks CB_MakeBitmap,
		/// which raises its CheckedChanged handler if the box was checked.
		/// </summary>
		private void MI_Advanced_Click(object sender, EventArgs e)
		{
		    if (this.MI_Advanced.Checked)
		    {
		        this.MI_Advanced.Checked = false;
		        this.TB_ReplaceCode.Visible = false;
		        this.PlacePaintBMPs();
		        this.MI_Sep.Visible = false;
		        this.MI_Repaint.Visible = false;
		        this.Label_BackCol.Visible = false;
		        this.NUD_BackCol.Visible = false;
		        this.CB_MakeBitmap.Visible = false;
		        this.CB_DefaultCode.Visible = false;
		        this.CB_MakeBitmap.Checked = false;
		    }
		    else
		    {
		        this.MI_Advanced.Checked = true;
		        this.TB_ReplaceCode.Visible = true;
		        this.PlacePaintBMPs();
		        this.MI_Sep.Visible = true;
		        this.MI_Repaint.Visible = true;
		        this.Label_BackCol.Visible = true;
		        this.NUD_BackCol.Visible = true;
		        this.CB_MakeBitmap.Visible = true;
		        this.CB_DefaultCode.Visible = true;
		    }
		    this.SaveSettings();
		    this.ReplaceColors();
		}

		private void MI_DefaultIW_Click(object sender, EventArgs e)
		{
		    // Loads a fixed sixteen-number replacement code and repaints with it.
		    this.TB_ReplaceCode.Text = "9 223 224 127 128 129 130 131 132 133 1 219 217 215 210 39";
		    this.ReplaceColors();
		}

		private void MI_Paste_Click(object sender, EventArgs e)
		{
		    IDataObject dataObject = Clipboard.GetDataObject();
		    if (dataObject.GetDataPresent(DataFormats.Text))
		    {
		        // Replaces the whole replacement code with clipboard text and repaints.
		        this.TB_ReplaceCode.Text = Conversions.ToString(dataObject.GetData(DataFormats.Text));
		        this.ReplaceColors();
		    }
		}

		private void MI_PasteSelRe_Click(object sender, EventArgs e)
		{
		    IDataObject dataObject = Clipboard.GetDataObject();
		    if (dataObject.GetDataPresent(DataFormats.Text))
		    {
		        // Pasted text replaces only the selected part of the replacement code before the
		        // repaint.
		        this.TB_ReplaceCode.SelectedText = Conversions.ToString(dataObject.GetData(DataFormats.Text));
		        this.ReplaceColors();
		    }
		}

		private void MI_CopyCode_Click(object sender, EventArgs e)
		{
		    // Passing true asks for the text to stay on the clipboard after the program exits.
		    Clipboard.SetDataObject(this.TB_PaintCode.Text, true);
		}

		private void MI_PasteCode_Click(object sender, EventArgs e)
		{
		    IDataObject dataObject = Clipboard.GetDataObject();
		    if (dataObject.GetDataPresent(DataFormats.Text))
		    {
		        // The paint code is pasted without being applied.
		        this.TB_PaintCode.Text = Conversions.ToString(dataObject.GetData(DataFormats.Text));
		    }
		}

		private void MI_CopySel_Click(object sender, EventArgs e)
		{
		    Clipboard.SetDataObject(this.TB_PaintCode.SelectedText, true);
		}

		private void MI_PasteSel_Click(object sender, EventArgs e)
		{
		    IDataObject dataObject = Clipboard.GetDataObject();
		    if (dataObject.GetDataPresent(DataFormats.Text))
		    {
		        this.TB_PaintCode.SelectedText = Conversions.ToString(dataObject.GetData(DataFormats.Text));
		    }
		}

		private void VzPal_ItemDrag(object sender, ItemDragEventArgs e)
		{
		    LV_PaintCodes.DoDragDrop(LV_PaintCodes.SelectedItems, DragDropEffects.Move);
		}

		/// <summary>
		/// The palette label's number is read from its control name. Outside 1 to 238 the press is
		/// ignored unless MI_Advanced is checked and SuperAdvanced is set. The old selection gets a
		/// flat border and moves back, the new one gets a 3D border in front, and its number is
		/// then dragged as text.
		/// </summary>
		private void VzPal_MouseDown(object sender, MouseEventArgs e)
		{
			int val = MakeNumber(((Control)sender).Name);
			if ((MI_Advanced.Checked && SuperAdvanced) || (val > 0 && val < 239)) 
			{
				LabPal[CurrentlySelected].BorderStyle = BorderStyle.FixedSingle;
				LabPal[CurrentlySelected].SendToBack();
				CurrentlySelected = val;
				LabPal[CurrentlySelected].BorderStyle = BorderStyle.Fixed3D;
				LabPal[CurrentlySelected].BringToFront();
				LabPal[CurrentlySelected].DoDragDrop(val.ToString(), DragDropEffects.Copy);
			} 
		}

		private void VzCode_DragEnter(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(typeof(string)))
			{
				int val = MakeNumber(e.Data.GetData(DataFormats.Text).ToString());
				// Accepts palette numbers from 1 to 238, any number in advanced mode with
				// SuperAdvanced, and values above 999, which LabCode_Click sends for slot-to-slot
				// drags.
				if (MI_Advanced.Checked && SuperAdvanced || (val > 0 && val < 239) || val > 999)
				{
					e.Effect = DragDropEffects.Copy;
				}
			}
		}

		/// <summary>
		/// Decodes a drop onto a slot and hands the slot index and palette number to LabCodeClick.
		/// Values above 999 name a source slot: 6000 gives slot 5. A slot dropped onto itself takes
		/// CurrentlySelected, and otherwise the source slot's number is copied. Smaller values are
		/// palette numbers and are used as given.
		/// </summary>
		private void VzCode_DragDrop(object sender, DragEventArgs e)
		{
			int LabNumber = MakeNumber(((Control)sender).Name);
			int val = MakeNumber(e.Data.GetData(DataFormats.Text).ToString());
			int PaintCodeNo = 0;
			if (val > 999)
			{
				val = (int)Math.Round(val/1000d-1d);
				if (LabNumber == val) PaintCodeNo = CurrentlySelected; else
				{
					PaintCodeNo = Conversions.ToInteger(LabNo[val].Text);
				}
			} else PaintCodeNo = val;
			LabCodeClick(LabNumber, PaintCodeNo);
		}

		/// <summary>
		/// A right click makes this slot's palette number the selected palette label. Any other
		/// button starts a drag carrying (index+1)*1000, so slot 0 sends 1000 and every slot value
		/// is above 999, which keeps it apart from palette numbers.
		/// </summary>
		private void LabCode_Click(object sender, MouseEventArgs e)
		{
			int val = MakeNumber(((Control)sender).Name);
			if (e.Button == MouseButtons.Right)
			{
				int NewSel = Conversions.ToInteger(LabNo[val].Text);
				LabPal[CurrentlySelected].BorderStyle = BorderStyle.FixedSingle;
				LabPal[CurrentlySelected].SendToBack();
				CurrentlySelected = NewSel;
				LabPal[CurrentlySelected].BorderStyle = BorderStyle.Fixed3D;
				LabPal[CurrentlySelected].BringToFront();
			} else {
				LabCode[val].DoDragDrop(((val+1)*1000).ToString(), DragDropEffects.Copy);
			}
		}

		private void VzPal_DragEnter(object sender, DragEventArgs e)
		{
			// Any string is accepted here, whatever its value.
			if (e.Data.GetDataPresent(typeof(string)))
			{
				e.Effect = DragDropEffects.Copy;
			}
		}

		private void TB_ReplaceCode_Leave(object sender, EventArgs e)
		{
			// The replacement code is reapplied whenever its box loses focus.
			ReplaceColors();
		}

		private void MI_Repaint_Click(object sender, EventArgs e)
		{
		    if (this.LV_PaintCodes.SelectedIndices.Count > 0)
		    {
		        int index = this.LV_PaintCodes.SelectedIndices[0];
		        // The first selected row's stored code becomes the replacement code, unvalidated.
		        this.TB_ReplaceCode.Text = this.LV_PaintCodes.Items[index].SubItems[2].Text;
		        this.ReplaceColors();
		    }
		}

		private void MI_PasteImage_Click(object sender, EventArgs e)
		{
		    IDataObject dataObject = Clipboard.GetDataObject();
		    if (dataObject.GetDataPresent(DataFormats.Bitmap))
		    {
		        
		        // A pasted bitmap goes through CheckColors with false before it becomes DefaultBmp
		        // and is repainted.
		        this.DefaultBmp = this.CheckColors((Bitmap) dataObject.GetData(DataFormats.Bitmap), false);
		        this.ReplaceColors();
		    }
		}

		private void MI_CopyImage_Click(object sender, EventArgs e)
		{
		    Clipboard.SetDataObject(this.PictureBox1.Image, true);
		}

		private void CB_DefaultCodeChanged(object sender, EventArgs e)
		{
		    // While the default code is in use, the replacement code box is locked.
		    if (CB_DefaultCode.Checked)
		    {
		        TB_ReplaceCode.Enabled = false;
		    }
		    else
		    {
		        TB_ReplaceCode.Enabled = true;
		    }
		    ReplaceColors();
		}

		private void CB_MakeBitmap_CheckedChanged(object sender, EventArgs e)
		{
		    // While bitmap making is on, the paint code box is locked.
		    if (CB_MakeBitmap.Checked)
		    {
		        TB_PaintCode.Enabled = false;
		    }
		    else
		    {
		        TB_PaintCode.Enabled = true;
		    }
		    this.ReplaceColors();
		}

		private void MI_Exit_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void Keypress_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+Shift+Z is tested first because the Ctrl+Z test alone would also match it.
            if (e.Shift & e.Control & e.KeyCode == Keys.Z)
            {
                this.RedoColour();
            }
            else
            {
                if (e.Control & e.KeyCode == Keys.Z)
                {
                    this.UndoColour();
                }
            }
        }

        private void MI_Grad_Click(object sender, EventArgs e)
        {
            // The step count is the number in the clicked item's text, read through late binding.
            // An item captioned "5" clears entries 2 to 16 and then checks MIGrad[5], so exactly
            // one step entry stays checked.
            int val = this.MakeNumber(NewLateBinding.LateGet(sender, null, "text", new object[0], null, null, null).ToString());
            for (int i = 2; i <= 16; i++)
            {
                this.MIGrad[i].Checked = false;
            }
            this.MIGrad[val].Checked = true;
        }

        private void MI_NoGrad_Click(object sender, EventArgs e)
        {
            // The three gradient modes act as one choice, and the step entries are hidden when no
            // gradient is used.
            MI_NoGrad.Checked = true;
            MI_UpGrad.Checked = false;
            MI_DownGrad.Checked = false;
            MI_GradSep.Visible = false;
            
            for (int i = 2; i <= 16; i++)
            {
                MIGrad[i].Visible = false;
            }
        }

        private void MI_UpGrad_Click(object sender, EventArgs e)
        {
            MI_NoGrad.Checked = false;
            MI_UpGrad.Checked = true;
            MI_DownGrad.Checked = false;
            // Step entries are shown for rising and falling modes alike.
            MI_GradSep.Visible = true;
            
            for (int i = 2; i <= 16; i++)
            {
                MIGrad[i].Visible = true;
            }
        }

        private void MI_DownGrad_Click(object sender, EventArgs e)
        {
            MI_NoGrad.Checked = false;
            MI_UpGrad.Checked = false;
            MI_DownGrad.Checked = true;
            MI_GradSep.Visible = true;
            
            for (int i = 2; i <= 16; i++)
            {
                MIGrad[i].Visible = true;
            }
        }

        private void MI_Undo_Click(object sender, EventArgs e)
        {
            this.UndoColour();
        }

		/// <summary>
		/// Entry 0 is the oldest in LB_UndoBox, so undo moves the selection down one and disables
		/// itself on reaching 0. Undoing stays true while ApplyCode runs with the stored code, and
		/// redo becomes available.
		/// </summary>
		private object UndoColour()
		{
		    if (this.LB_UndoBox.SelectedIndex > 0)
		    {
		        this.Undoing = true;
		        this.LB_UndoBox.SelectedIndex--;
		        this.TB_PaintCode.Text = Conversions.ToString(this.LB_UndoBox.Items[this.LB_UndoBox.SelectedIndex]);
		        this.ApplyCode(this.TB_PaintCode.Text);
		        this.MI_Redo.Enabled = true;
		        if (this.LB_UndoBox.SelectedIndex < 1)
		        {
		            this.MI_Undo.Enabled = false;
		        }
		        this.Undoing = false;
		    }
		    return null;
		}

		/// <summary>
		/// Moves the selection up one entry and reapplies it, with Undoing set the same way as in
		/// UndoColour; redo is disabled on reaching the newest entry.
		/// </summary>
		private object RedoColour()
		{
		    if (LB_UndoBox.SelectedIndex < LB_UndoBox.Items.Count - 1)
		    {
		        this.Undoing = true;
		        this.LB_UndoBox.SelectedIndex++;
		        this.TB_PaintCode.Text = Conversions.ToString(this.LB_UndoBox.Items[this.LB_UndoBox.SelectedIndex]);
		        this.ApplyCode(this.TB_PaintCode.Text);
		        if (this.LB_UndoBox.SelectedIndex == this.LB_UndoBox.Items.Count - 1)
		        {
		            this.MI_Redo.Enabled = false;
		        }
		        this.MI_Undo.Enabled = true;
		        this.Undoing = false;
		    }
		    return null;
		}

		private void MI_Redo_Click(object sender, EventArgs e)
		{
		    this.RedoColour();
		}

        /// <summary>
        /// After confirmation, replaces the history with a single entry built from the sixteen
        /// current labels. Undo and redo both start disabled and the counter text shows 0.
        /// </summary>
        private void MI_ClearUndo_Click(object sender, EventArgs e)
        {
            if (Interaction.MsgBox("Are you sure you want to purge the undo list ?", MsgBoxStyle.YesNo, null) == MsgBoxResult.Yes)
            {
                LB_UndoBox.Items.Clear();
                string text = "";
                int i = 0;
                do
                {
                    text = text + this.LabNo[i].Text + " ";
                    i++;
                }
                while (i <= 14);
                text += this.LabNo[15].Text;
                LB_UndoBox.Items.Add(text);
                LB_UndoBox.SelectedIndex = this.LB_UndoBox.Items.Count - 1;
                MI_ClearUndo.Text = "Clear Undo (0)";
                MI_Redo.Enabled = false;
                MI_Undo.Enabled = false;
            }
        }

		private void MI_HowToMakeBits_Click(object sender, EventArgs e)
		{
		  string page = "http://www.colourtools.example/utils/colourstudio/makebitmaps/index.html";
		  // Mono's shell execute does not open an address itself; the desktop's opener does.
		  try { Process.Start(page); }
		  catch (System.ComponentModel.Win32Exception) { Process.Start("xdg-open", page); }
		}

		private void MI_About_Click(object sender, EventArgs e)
		{
		    // This form is disabled once the About window is shown.
		    About about = new About(this);
		    about.Show();
		    Enabled = false;
		}

		/// <summary>
		/// Shuffles the numbers within each of the first three groups of five slots, leaving slot
		/// 15 in place. It then rebuilds TB_PaintCode in the usual layout and repaints.
		/// </summary>
		private void Button_Scramble_Click(object sender, EventArgs e)
		{
		    this.Scramble(0);
		    this.Scramble(1);
		    this.Scramble(2);
		    TB_PaintCode.Text = "";
			for (int i = 0; i <= 14; i++)
			{
			    TB_PaintCode.AppendText(LabNo[i].Text + " ");
			}
		    this.TB_PaintCode.AppendText(this.LabNo[15].Text);
		    this.ReplaceColors();
		}

		// One generator serves every Scramble call, so the groups that one click scrambles do not
		// share a clock seed and the same order.
		private readonly Random random = new Random();

		/// <summary>
		/// Shuffles group GroupNo, which covers slots 5*GroupNo to 5*GroupNo+4, so group 1 is slots
		/// 5 to 9. Each number is placed in a random cell of slots and redrawn while that cell is
		/// taken, with 0 marking an empty cell. The labels are then rewritten in cell order with
		/// their VzPallet colours.
		/// </summary>
		private object Scramble(int GroupNo)
		{
			int[] slots = new int[5];
			for (int i = 0; i <= 4; i++)
			{
			int slot = random.Next(0, 5);
			while (slots[slot] != 0) slot = random.Next(0, 5);
			int LabC = Conversions.ToInteger(LabNo[i+5*GroupNo].Text);
			slots[slot] = LabC;
			}
			for (int i = 0; i <= 4; i++)
			{
				int val = slots[i];
				LabNo[i+5*GroupNo].Text = Conversions.ToString(val);
				LabCode[i+5*GroupNo].BackColor = VzPallet[val];
			}
			return null;
		}
	}
}
