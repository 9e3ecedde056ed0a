/*
 * Loads images by drag-drop or from saved BMP groups under recoverpath\StudioBMPs, saves
 * recoloured copies back to those groups, and lays out the window around the visible panels. Each
 * loaded image is redrawn into a new Bitmap, passed through CheckColors, stored in DefaultBmp, and
 * then ReplaceColors is called to show it. The group and file lists are rebuilt from the folder
 * contents, and selecting a group in LB_BitMapDir fills LB_BMPs through its change handler.
 * Toggling the paint-code list or the BMP panel saves the settings and calls PlacePaintBMPs, which
 * moves the panels and then calls ResizeForm.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.IO;
using Microsoft.VisualBasic;
using System.Drawing;

namespace ColourStudio {
	public partial class Form1 : System.Windows.Forms.Form {
		
		private void MI_Scramble1_Click(object sender, System.EventArgs e)
		{
			// After scrambling, TB_PaintCode is rebuilt from the sixteen LabNo labels: labels 0 to
			// 14 are each followed by a space and label 15 is not, so the text has single
			// separators and no trailing space.
			Scramble(0);
			TB_PaintCode.Text = "";
			int i;
			for (i = 0; i <= 14; i++)
				TB_PaintCode.AppendText(LabNo[i].Text + " ");
			TB_PaintCode.AppendText(LabNo[15].Text);
			ReplaceColors();
		}
		private void MI_Scramble2_Click(object sender, System.EventArgs e)
		{
			Scramble(1);
			TB_PaintCode.Text = "";
			int i;
			for (i = 0; i <= 14; i++)
				TB_PaintCode.AppendText(LabNo[i].Text + " ");
			TB_PaintCode.AppendText(LabNo[15].Text);
			ReplaceColors();
		}
		private void MI_Scramble3_Click(object sender, System.EventArgs e)
		{
			Scramble(2);
			TB_PaintCode.Text = "";
			int i;
			for (i = 0; i <= 14; i++)
				TB_PaintCode.AppendText(LabNo[i].Text + " ");
			TB_PaintCode.AppendText(LabNo[15].Text);
			ReplaceColors();
		}
		
		/// <summary>
		/// The drop is offered as a copy only when files are dragged; for any other data the effect
		/// is left unchanged.
		/// </summary>
		private void PictureBox1_DragEnter(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop)) {
				e.Effect = DragDropEffects.Copy;
			}
		}
		
		private void PictureBox1_DragDrop(object sender, DragEventArgs e)
		{
			try
			{
				// Only the first dropped file is used; any further files are ignored.
				Image Dropped = Image.FromFile(((Array)(e.Data.GetData(DataFormats.FileDrop))).GetValue(0).ToString());
				Bitmap OldBmp = new Bitmap(Dropped);
				// The image is copied into a Bitmap and then disposed, which releases the lock
				// that Image.FromFile holds on the source file.
				Dropped.Dispose();
				// Redrawing into a new Bitmap of the same size gives a bitmap that does not depend
				// on the loaded file's pixel format.
				Bitmap NewBmp = new Bitmap(OldBmp.Width, OldBmp.Height);
				Graphics End = Graphics.FromImage(NewBmp);
				End.DrawImage(OldBmp, 0, 0);
				End.Dispose();
				OldBmp.Dispose();
				// CheckColors gets true for dropped images here and false for images picked from
				// the saved list.
				DefaultBmp = CheckColors(NewBmp, true);
				ReplaceColors();
			}
			catch (Exception)
			{
				// Every failure, including a drop without file data, shows this same message.
				MessageBox.Show("Error: Invalid Picture Format");
			}
		}

		
		//CM_Zoom
		private void CM_Zoom_SelectedIndexChanged(object sender, EventArgs e)
		{
			ReplaceColors();
		}
		

		
		/// <summary>
		/// Every key press is marked handled, so typing cannot change the zoom selection.
		/// </summary>
		private void CM_Zoom_CtrlZ(object sender, KeyPressEventArgs e)
		{
			e.Handled = true;
		}
		
		/// <summary>
		/// Both lists are cleared first. If the folder is missing they stay empty. Selecting group
		/// 0 raises LB_BitMapDir_SelectedIndexChanged, which fills LB_BMPs for that group.
		/// </summary>
		private object RefreshBMPlist(){
			LB_BitMapDir.Items.Clear();
			LB_BMPs.Items.Clear();
			
			if(System.IO.Directory.Exists(recoverpath + "\\StudioBMPs")) {
				DirectoryInfo BMPDir = new DirectoryInfo(recoverpath + "\\StudioBMPs");
				DirectoryInfo[] TDir = BMPDir.GetDirectories("*.*");
				foreach (DirectoryInfo Dir in TDir)
				{
					LB_BitMapDir.Items.Add(Dir.Name);
				}
				if(LB_BitMapDir.Items.Count > 0) LB_BitMapDir.SelectedIndex = 0;
			}
			
			return null;
		}
		
		/// <summary>
		/// Lists the .bmp files of the selected group without their extension. LB_BMPs_Click adds
		/// ".bmp" back to rebuild the path.
		/// </summary>
		private object ListBMPs(){
			LB_BMPs.Items.Clear();
			if (LB_BitMapDir.SelectedIndex > -1) {
				if(Directory.Exists(recoverpath + "\\StudioBMPs")) {
					DirectoryInfo SelectedDir = new DirectoryInfo(recoverpath + "\\StudioBMPs\\" + LB_BitMapDir.SelectedItem.ToString());
					FileInfo[] bmpfiles = SelectedDir.GetFiles("*.bmp");
					foreach (FileInfo bmpfile in bmpfiles)
					{
						LB_BMPs.Items.Add(Path.GetFileNameWithoutExtension(bmpfile.Name));
					}
				}
			}
			return null;
		}
		
		private void LB_BitMapDir_SelectedIndexChanged(object sender, EventArgs e)
		{
			ListBMPs();
		}
		
		//LB_BMPs
		private void LB_BMPs_Click(object sender, EventArgs e)
		{
			if(LB_BitMapDir.SelectedIndex > -1 & LB_BMPs.SelectedIndex > -1){
				try
				{
					// The path is built with backslashes and then converted to the platform
					// separator.
					Bitmap OldBmp = new Bitmap((recoverpath + "\\StudioBMPs\\" + LB_BitMapDir.SelectedItem.ToString() + "\\" + LB_BMPs.SelectedItem.ToString() + ".bmp").Replace('\\', Path.DirectorySeparatorChar));
					Bitmap NewBmp = new Bitmap(OldBmp.Width, OldBmp.Height);
					Graphics End = Graphics.FromImage(NewBmp);
					End.DrawImage(OldBmp, 0, 0);
					End.Dispose();
					OldBmp.Dispose();
					DefaultBmp = CheckColors(NewBmp, false);
					ReplaceColors();
				}
				catch (Exception)
				{
					MessageBox.Show("Error: Invalid Picture Format");
				}
			}
		}
		
		private void Button_AddBMP_Click(object sender, EventArgs e)
		{
			BmpFile bmpFile = new BmpFile(this, LB_BitMapDir);
			bmpFile.Show();
			this.Enabled = false;
		}
		
		/// <summary>
		/// Writes DefaultBmp, recoloured when required, to
		/// recoverpath\StudioBMPs\DirName\BMPName.bmp. It creates the group folder when needed,
		/// asks before overwriting, and returns null on every path.
		/// </summary>
		public object AddBmpToList(string DirName, string BMPName){
				String BmpPath = recoverpath + "\\StudioBMPs\\" + DirName + "\\" + BMPName + ".bmp";
				if (File.Exists(BmpPath))
				{
					if (Interaction.MsgBox("BMP already in list with the name '" + BMPName + "'" + "\r\n" + "Do you wish to overwrite ?", MsgBoxStyle.YesNo, null) != MsgBoxResult.Yes)
					{
						return null;
					}
				}
				
				if (!System.IO.Directory.Exists(recoverpath + "\\StudioBMPs\\" + DirName))
				System.IO.Directory.CreateDirectory(recoverpath + "\\StudioBMPs\\" + DirName);
				
				
				Bitmap RetBmp;
				// Recolouring happens only in advanced mode with the default-code box unchecked;
				// otherwise an unchanged copy of DefaultBmp is saved.
				if (MI_Advanced.Checked & !CB_DefaultCode.Checked) 
				{
				Color col;
				int i;
				int j;
				int Index1;
				int Index2;
				string Code;
				Color PaletteCol;
				RetBmp = new Bitmap(DefaultBmp.Size.Width, DefaultBmp.Size.Height);
				Code = CheckValidCode(TB_ReplaceCode.Text);
				// A validated code of four characters or fewer counts as no code, so the blank
				// bitmap is replaced by a plain copy.
				if (Code.Length > 4) {
					SetPaintCode(Code);
						for (i = 0; i <= DefaultBmp.Size.Width-1; i++) {
							for (j = 0; j <= DefaultBmp.Size.Height-1; j++) {
							
								col = DefaultBmp.GetPixel(i, j);
								// Each pixel is looked up in the palette, remapped by
								// ReturnColor2, and written back as the matching VzPallet colour.
								Index1 = VzPalIndex(col);
								Index2 = ReturnColor2(Index1);
								PaletteCol = VzPallet[Index2];
								RetBmp.SetPixel(i, j, PaletteCol);
							}
						}
					}
					else
					{
					RetBmp.Dispose();
					RetBmp = new Bitmap(DefaultBmp);
				}
				}
				else
				{
					RetBmp = new Bitmap(DefaultBmp);
				}
				
				//CheckConvert
				int i1;
				int j1;
				Color col1;
				int Index;
				// Any pixel whose palette index is 0 is set to VzPallet[234] before saving.
				for (i1 = 0; i1 <= RetBmp.Size.Width-1; i1++) {
					for (j1 = 0; j1 <= RetBmp.Size.Height-1; j1++) {
						col1 = RetBmp.GetPixel(i1, j1);
						Index = VzPalIndex(col1);
						if (Index == 0) RetBmp.SetPixel(i1, j1, VzPallet[234]);
					}
				}
				
				RetBmp.Save(BmpPath.Replace('\\', Path.DirectorySeparatorChar),  System.Drawing.Imaging.ImageFormat.Bmp);	
				// From here DefaultBmp refers to the saved bitmap, so the display shows what was
				// written to disk.
				DefaultBmp = RetBmp;
				ReplaceColors();			
			
			//List Bmps
			LB_BitMapDir.Items.Clear();
			LB_BMPs.Items.Clear();
			if(System.IO.Directory.Exists(recoverpath + "\\StudioBMPs")) {
				DirectoryInfo BMPDir = new DirectoryInfo(recoverpath + "\\StudioBMPs");
				DirectoryInfo[] TDir = BMPDir.GetDirectories("*.*");
				foreach (DirectoryInfo Dir in TDir)
				{
					LB_BitMapDir.Items.Add(Dir.Name);
				}
				// Selecting DirName raises the change handler, which fills LB_BMPs. The BMPName
				// lookup below depends on that. If the group is not found, LB_BMPs stays empty and
				// nothing is selected.
				int index = LB_BitMapDir.Items.IndexOf(DirName);
				if (index > -1) {
				LB_BitMapDir.SelectedIndex = index;
				LB_BitMapDir.TopIndex = LB_BitMapDir.SelectedIndex;
				}
				index = LB_BMPs.Items.IndexOf(BMPName);
				if (index > -1) {
				LB_BMPs.SelectedIndex = index;
				LB_BMPs.TopIndex = LB_BMPs.SelectedIndex;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Maps a palette index to 239 plus its first position in RepaintCodeArr, or returns the
		/// index unchanged if it is absent. For example, an index found at position 2 returns 241.
		/// </summary>
		private int ReturnColor2(int VzIndex){
			if (Array.IndexOf(RepaintCodeArr, VzIndex) > -1) {
			int i = Array.IndexOf(RepaintCodeArr, VzIndex);
			i = i + 239;
			return i;
			}
			else
			{
				return VzIndex;
			}
			
		}
		
		
		//Button_DeleteBMP
		private void Button_DeleteBMP_Click(object sender, EventArgs e)
		{
			if (LB_BitMapDir.SelectedIndex == -1 | LB_BMPs.SelectedIndex == -1)
				Interaction.MsgBox("Error, no BMP Selected", MsgBoxStyle.OkOnly, null);
			else
			{
				int Index = LB_BMPs.SelectedIndex;
				if (Interaction.MsgBox("Are you sure you want to delete '" + LB_BMPs.Items[Index].ToString() + "' from the BMP list ?", MsgBoxStyle.YesNo, null) == MsgBoxResult.Yes)
				{
					try
					{
						// Any error is shown with the full exception text, and the file list is
						// refreshed either way.
						System.IO.File.Delete(recoverpath + "\\StudioBMPs\\" + LB_BitMapDir.SelectedItem.ToString() + "\\" + LB_BMPs.SelectedItem.ToString() + ".bmp");
					}
					catch (Exception ex)
					{
						Interaction.MsgBox(ex.ToString(), MsgBoxStyle.OkOnly, null);
					}
					
					ListBMPs();
				}
			}
		}
		
		private void Button_DeleteDIR_Click(object sender, EventArgs e)
		{
			if (LB_BitMapDir.SelectedIndex == -1)
				Interaction.MsgBox("Error, no Group Selected", MsgBoxStyle.OkOnly, null);
			else
			{
				int Index = LB_BitMapDir.SelectedIndex;
				if (Interaction.MsgBox("Are you sure you want to delete '" + LB_BitMapDir.Items[Index].ToString() + "' from the Group list ?" + "\r\n" + "All BMPs in that group will also be deleted !!", MsgBoxStyle.YesNo, null) == MsgBoxResult.Yes)
				{
					try
					{
						// The delete is recursive, so every BMP in the group is removed.
						// RefreshBMPlist then selects the first remaining group.
						System.IO.Directory.Delete(recoverpath + "\\StudioBMPs\\" + LB_BitMapDir.SelectedItem.ToString(), true);
					}
					catch (Exception ex)
					{
						Interaction.MsgBox(ex.ToString(), MsgBoxStyle.OkOnly, null);
					}
					
					RefreshBMPlist();
				}
			}
		}
		
		
		//MI_PaintCodes
		private void MI_PaintCodes_Click(object sender, EventArgs e)
		{
			if (MI_PaintCodes.Checked == true)
			{
				MI_PaintCodes.Checked = false;
				LV_PaintCodes.Visible = false;
			}
			else
			{
				MI_PaintCodes.Checked = true;
				LV_PaintCodes.Visible = true;
			}
			SaveSettings();
			// Placement runs after saving because the list's visibility changes where the BMP
			// panel goes.
			PlacePaintBMPs();
		}
		
		//MI_BMPfiles
		private void MI_BMPfiles_Click(object sender, EventArgs e)
		{
			if (MI_BMPfiles.Checked == true)
			{
				MI_BMPfiles.Checked = false;
				Panel_BMPFiles.Visible = false;
			}
			else
			{
				MI_BMPfiles.Checked = true;
				Panel_BMPFiles.Visible = true;
			}
			SaveSettings();
			PlacePaintBMPs();
			// The lists are reloaded on every toggle, including when the panel is being hidden.
			RefreshBMPlist();
		}
		
		/// <summary>
		/// The paint-code list takes the spot of Label_AdLoc in advanced mode and of TB_ReplaceCode
		/// otherwise. The BMP panel goes 3 pixels below the list when the list is shown, or takes
		/// the list's position when it is not.
		/// </summary>
		private object PlacePaintBMPs(){
			if (MI_Advanced.Checked) {
				LV_PaintCodes.Location = Label_AdLoc.Location;
			} else {
				LV_PaintCodes.Location = TB_ReplaceCode.Location;
			}
			if (MI_PaintCodes.Checked) {
			Panel_BMPFiles.Location = new Point(0, LV_PaintCodes.Location.Y + LV_PaintCodes.Height + 3);
			} else {
			Panel_BMPFiles.Location = LV_PaintCodes.Location;
			}
			
			ResizeForm();
			return null;
		}
		
		private object ResizeForm(){
			//Do not rearrange, Alot of clashing between what component is highest
			int WidthRight = PictureBox1.Width + PictureBox1.Location.X + 3;
			int Height1 = PictureBox1.Height + PictureBox1.Location.Y + 3;
			int Height2;
			if(MI_BMPfiles.Checked){			//<-- Highest, I.E. in any given circumstance comes out on top in the ordered statement
			Height2 = Panel_BMPFiles.Height + Panel_BMPFiles.Location.Y + 3;
			}else{
			if(MI_PaintCodes.Checked){
			Height2 = LV_PaintCodes.Height + LV_PaintCodes.Location.Y + 3;
			}else{
			if(MI_Advanced.Checked){
			Height2 = Label_AdLoc.Location.Y + 3;
			}else{
			//<-- Lowest, I.E. in any given circumstance comes out on bottom in the ordered statement
			Height2 = TB_ReplaceCode.Location.Y + 3;}}}
			if (Height2 > Height1)
			{
				// For example, a picture at Y=10 with height 300 gives 313, and a BMP panel at
				// Y=200 with height 150 gives 353, so the client height becomes 353.
				ClientSize = new Size(WidthRight, Height2);
			}
			else
			{
				ClientSize = new Size(WidthRight, Height1);
			}
			
			return null;
		}
		
	}
}
