/*
 * Sets up the main window of a palette colour editor. On load it binds the designer's labels and
 * menu items into arrays, lays out 256 palette swatches in a 16 by 16 grid, wires their mouse and
 * drag events, and applies a default code string. It then restores saved codes, the image list and
 * settings from files under the working directory. VzPalIndex maps any Color to a palette index,
 * trying an exact "R,G,B" text match first and falling back to FindNearest. Setarray must run
 * before the layout loops in Form1_Load, because those loops index LabPal, LabCode and MIGrad.
 */
using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Media;

namespace ColourStudio
{
	public partial class Form1 : System.Windows.Forms.Form
	{
		// ==========Constructors etc==========
		private void Form1_Load(object sender, System.EventArgs e)
		{
			Setvzpal();
			// Setarray fills LabPal, LabCode, LabNo and MIGrad. Every loop below reads those
			// arrays, so moving this call after them would leave null entries where controls are
			// expected.
			Setarray();
			SetVzPal2();
			//Backup path
			recoverpath = Microsoft.VisualBasic.FileSystem.CurDir();
			PictureBox1.AllowDrop = true;
			this.Text = this.Text + version_no.ToString();

			// Swatch x + 16*y goes to column x, row y. For example, with 20-pixel labels, index 35
			// (x=3, y=2) lands at (57, 38). Stepping by Width-1 and Height-1 makes neighbouring
			// swatches overlap by one pixel. Every swatch is positioned using the size of
			// LabPal[0].
			int x = 0;
			do
			{
				int y = 0;
				do
				{
					LabPal[x + 16 * y].Location = new Point(x * (LabPal[0].Width - 1), y * (LabPal[0].Height - 1));
					y = y + 1;
				} while (y <= 15);
				// Both do-while loops count from 0 to 15, so exactly 256 swatches are placed.
				x = x + 1;
			} while (x <= 15);
			//setup the vzpal
			for (x = 0; x <= 255; x++)
			{
				// Each swatch's colour, array index and tooltip code number are the same value, so
				// a swatch's position in LabPal doubles as its palette code.
				LabPal[x].BackColor = VzPallet[x];
				ToolTip1.SetToolTip(LabPal[x], "Code " + x.ToString());
				this.Controls.Add(LabPal[x]);
				LabPal[x].MouseDown += VzPal_MouseDown;
				// for drag drop image....
				LabPal[x].DragEnter += VzPal_DragEnter;
			}
			//Setup the codes 
			for (x = 0; x <= 15; x++)
			{
				this.Controls.Add(LabCode[x]);
				LabCode[x].MouseDown += LabCode_Click;
				//for dragdrop
				LabCode[x].DragEnter += VzCode_DragEnter;
				LabCode[x].DragDrop += VzCode_DragDrop;
				// Code labels are raised in z-order so they draw above any swatch they overlap.
				LabCode[x].BringToFront();
			}
			//Setup menu items for gradients
			for (x = 2; x <= 16; x++)
				MIGrad[x].Click += MI_Grad_Click;
			// load default image
			DefaultBmp = (Bitmap)PictureBox1.Image;
			// DefaultBmp comes from a cast of the designer image. PictureBox1.Image must therefore
			// be a non-null Bitmap, or the cast or the Width read throws.
			PictureBox1.Size = new Size(DefaultBmp.Width, DefaultBmp.Height);
			CM_Zoom.SelectedIndex = 0;
			TB_PaintCode.Select();
			TB_PaintCode.SelectionLength = 0;
			ProgLoaded = true;
			// The default string holds sixteen space-separated numbers, one for each of the
			// sixteen LabCode slots. It is applied after ProgLoaded is set and before any saved
			// codes are loaded.
			ApplyCode("9 223 224 127 128 129 130 131 132 133 221 219 217 215 210 39");
			PlacePaintBMPs();
			ResizeForm();
			// CurrentlySelected indexes LabPal, so it must stay within 0..255. The selected swatch
			// is brought to front because its neighbours overlap its one-pixel border.
			LabPal[CurrentlySelected].BorderStyle = BorderStyle.Fixed3D;
			LabPal[CurrentlySelected].BringToFront();
			// All three files and the folder are looked up under recoverpath, captured as the
			// working directory when the form loads. Saved paint codes are read only after the
			// default code string has been applied.
			if (File.Exists(recoverpath + @"\ColourStudio.txt"))
				LoadPaintCodes(recoverpath + @"\ColourStudio.txt");
			// Only when the StudioBMPs folder is absent is the default image added under "Misc"
			// before the list is refreshed.
			if (! Directory.Exists(recoverpath + @"\StudioBMPs"))
				AddBmpToList("Misc", "Default BMP");
			RefreshBMPlist();
			// Settings are read last, after layout, codes and the image list are in place.
			if (File.Exists(recoverpath + @"\ColourStudio.hsf"))
				LoadSettings();
		}

		private int VzPalIndex(Color InCol)
		{
			//return the closest index to the colour passed
			// An exact match needs VzPalletText to hold entries as "R,G,B" decimal text in the
			// same order as VzPallet, so the index found here is also a palette index.
			int a = Array.IndexOf(VzPalletText, System.Convert.ToString(InCol.R) + "," + System.Convert.ToString(InCol.G) + "," + System.Convert.ToString(InCol.B));
			// IndexOf returns -1 when no entry matches the text exactly. Either way the result is
			// an index into VzPallet.
			if (a == -1)
				a = FindNearest(InCol);
			return a;
		}

		/// <summary>
		/// Returns the palette index with the smallest summed per-channel difference. Sqrt of a
		/// square is the absolute value, so this is the RGB Manhattan distance, ranging from 0 to
		/// 765. For example, input (100,50,200) against palette (90,60,180) gives 10+10+20 = 40.
		/// </summary>
		private int FindNearest(Color InCol)
		{
			int x;
			int distnce;
			// The start value of 1000 is above the largest possible distance of 765, so the first
			// entry is always accepted. If VzPallet is empty, the loop does not run and 0 is
			// returned.
			int dst = 1000;
			int posit = 0;
			int r;
			int g;
			int b;
			r = InCol.R;
			g = InCol.G;
			b = InCol.B;
			//Generate distance from each colour in the palet to find nearest match
			int r1; int g1; int b1;
			for (x = 0; x <= VzPallet.Length - 1; x++)
			{
				r1 = VzPallet[x].R;
				g1 = VzPallet[x].G;
				b1 = VzPallet[x].B;
				// Each term is the square root of an integer square, so rounding and converting
				// leave the integer unchanged.
				distnce = System.Convert.ToInt32(Math.Round(Math.Sqrt((r1 - r) * (r1 - r))));
				distnce = System.Convert.ToInt32(Math.Round(distnce + Math.Sqrt((g1 - g) * (g1 - g))));
				distnce = System.Convert.ToInt32(Math.Round(distnce + Math.Sqrt((b1 - b) * (b1 - b))));
				// The comparison is strict, so on a tie the earliest palette index is kept.
				if (distnce < dst)
				{
					dst = distnce;
					posit = x;
				}
			}
			return posit;
		}

		/// <summary>
		/// Binds designer controls to arrays by position: LabPal[n] to Labeln, and LabCode[i] to
		/// LabelCodei for i from 0 to 15. It returns null, and Form1_Load ignores the result.
		/// </summary>
		object Setarray()
		{
			//Setup the label arrays
			LabPal[0] = Label0;
			LabPal[1] = Label1;
			LabPal[2] = Label2;
			LabPal[3] = Label3;
			LabPal[4] = Label4;
			LabPal[5] = Label5;
			LabPal[6] = Label6;
			LabPal[7] = Label7;
			LabPal[8] = Label8;
			LabPal[9] = Label9;
			LabPal[10] = Label10;
			LabPal[11] = Label11;
			LabPal[12] = Label12;
			LabPal[13] = Label13;
			LabPal[14] = Label14;
			LabPal[15] = Label15;
			LabPal[16] = Label16;
			LabPal[17] = Label17;
			LabPal[18] = Label18;
			LabPal[19] = Label19;
			LabPal[20] = Label20;
			LabPal[21] = Label21;
			LabPal[22] = Label22;
			LabPal[23] = Label23;
			LabPal[24] = Label24;
			LabPal[25] = Label25;
			LabPal[26] = Label26;
			LabPal[27] = Label27;
			LabPal[28] = Label28;
			LabPal[29] = Label29;
			LabPal[30] = Label30;
			LabPal[31] = Label31;
			LabPal[32] = Label32;
			LabPal[33] = Label33;
			LabPal[34] = Label34;
			LabPal[35] = Label35;
			LabPal[36] = Label36;
			LabPal[37] = Label37;
			LabPal[38] = Label38;
			LabPal[39] = Label39;
			LabPal[40] = Label40;
			LabPal[41] = Label41;
			LabPal[42] = Label42;
			LabPal[43] = Label43;
			LabPal[44] = Label44;
			LabPal[45] = Label45;
			LabPal[46] = Label46;
			LabPal[47] = Label47;
			LabPal[48] = Label48;
			LabPal[49] = Label49;
			LabPal[50] = Label50;
			LabPal[51] = Label51;
			LabPal[52] = Label52;
			LabPal[53] = Label53;
			LabPal[54] = Label54;
			LabPal[55] = Label55;
			LabPal[56] = Label56;
			LabPal[57] = Label57;
			LabPal[58] = Label58;
			LabPal[59] = Label59;
			LabPal[60] = Label60;
			LabPal[61] = Label61;
			LabPal[62] = Label62;
			LabPal[63] = Label63;
			LabPal[64] = Label64;
			LabPal[65] = Label65;
			LabPal[66] = Label66;
			LabPal[67] = Label67;
			LabPal[68] = Label68;
			LabPal[69] = Label69;
			LabPal[70] = Label70;
			LabPal[71] = Label71;
			LabPal[72] = Label72;
			LabPal[73] = Label73;
			LabPal[74] = Label74;
			LabPal[75] = Label75;
			LabPal[76] = Label76;
			LabPal[77] = Label77;
			LabPal[78] = Label78;
			LabPal[79] = Label79;
			LabPal[80] = Label80;
			LabPal[81] = Label81;
			LabPal[82] = Label82;
			LabPal[83] = Label83;
			LabPal[84] = Label84;
			LabPal[85] = Label85;
			LabPal[86] = Label86;
			LabPal[87] = Label87;
			LabPal[88] = Label88;
			LabPal[89] = Label89;
			LabPal[90] = Label90;
			LabPal[91] = Label91;
			LabPal[92] = Label92;
			LabPal[93] = Label93;
			LabPal[94] = Label94;
			LabPal[95] = Label95;
			LabPal[96] = Label96;
			LabPal[97] = Label97;
			LabPal[98] = Label98;
			LabPal[99] = Label99;
			LabPal[100] = Label100;
			LabPal[101] = Label101;
			LabPal[102] = Label102;
			LabPal[103] = Label103;
			LabPal[104] = Label104;
			LabPal[105] = Label105;
			LabPal[106] = Label106;
			LabPal[107] = Label107;
			LabPal[108] = Label108;
			LabPal[109] = Label109;
			LabPal[110] = Label110;
			LabPal[111] = Label111;
			LabPal[112] = Label112;
			LabPal[113] = Label113;
			LabPal[114] = Label114;
			LabPal[115] = Label115;
			LabPal[116] = Label116;
			LabPal[117] = Label117;
			LabPal[118] = Label118;
			LabPal[119] = Label119;
			LabPal[120] = Label120;
			LabPal[121] = Label121;
			LabPal[122] = Label122;
			LabPal[123] = Label123;
			LabPal[124] = Label124;
			LabPal[125] = Label125;
			LabPal[126] = Label126;
			LabPal[127] = Label127;
			LabPal[128] = Label128;
			LabPal[129] = Label129;
			LabPal[130] = Label130;
			LabPal[131] = Label131;
			LabPal[132] = Label132;
			LabPal[133] = Label133;
			LabPal[134] = Label134;
			LabPal[135] = Label135;
			LabPal[136] = Label136;
			LabPal[137] = Label137;
			LabPal[138] = Label138;
			LabPal[139] = Label139;
			LabPal[140] = Label140;
			LabPal[141] = Label141;
			LabPal[142] = Label142;
			LabPal[143] = Label143;
			LabPal[144] = Label144;
			LabPal[145] = Label145;
			LabPal[146] = Label146;
			LabPal[147] = Label147;
			LabPal[148] = Label148;
			LabPal[149] = Label149;
			LabPal[150] = Label150;
			LabPal[151] = Label151;
			LabPal[152] = Label152;
			LabPal[153] = Label153;
			LabPal[154] = Label154;
			LabPal[155] = Label155;
			LabPal[156] = Label156;
			LabPal[157] = Label157;
			LabPal[158] = Label158;
			LabPal[159] = Label159;
			LabPal[160] = Label160;
			LabPal[161] = Label161;
			LabPal[162] = Label162;
			LabPal[163] = Label163;
			LabPal[164] = Label164;
			LabPal[165] = Label165;
			LabPal[166] = Label166;
			LabPal[167] = Label167;
			LabPal[168] = Label168;
			LabPal[169] = Label169;
			LabPal[170] = Label170;
			LabPal[171] = Label171;
			LabPal[172] = Label172;
			LabPal[173] = Label173;
			LabPal[174] = Label174;
			LabPal[175] = Label175;
			LabPal[176] = Label176;
			LabPal[177] = Label177;
			LabPal[178] = Label178;
			LabPal[179] = Label179;
			LabPal[180] = Label180;
			LabPal[181] = Label181;
			LabPal[182] = Label182;
			LabPal[183] = Label183;
			LabPal[184] = Label184;
			LabPal[185] = Label185;
			LabPal[186] = Label186;
			LabPal[187] = Label187;
			LabPal[188] = Label188;
			LabPal[189] = Label189;
			LabPal[190] = Label190;
			LabPal[191] = Label191;
			LabPal[192] = Label192;
			LabPal[193] = Label193;
			LabPal[194] = Label194;
			LabPal[195] = Label195;
			LabPal[196] = Label196;
			LabPal[197] = Label197;
			LabPal[198] = Label198;
			LabPal[199] = Label199;
			LabPal[200] = Label200;
			LabPal[201] = Label201;
			LabPal[202] = Label202;
			LabPal[203] = Label203;
			LabPal[204] = Label204;
			LabPal[205] = Label205;
			LabPal[206] = Label206;
			LabPal[207] = Label207;
			LabPal[208] = Label208;
			LabPal[209] = Label209;
			LabPal[210] = Label210;
			LabPal[211] = Label211;
			LabPal[212] = Label212;
			LabPal[213] = Label213;
			LabPal[214] = Label214;
			LabPal[215] = Label215;
			LabPal[216] = Label216;
			LabPal[217] = Label217;
			LabPal[218] = Label218;
			LabPal[219] = Label219;
			LabPal[220] = Label220;
			LabPal[221] = Label221;
			LabPal[222] = Label222;
			LabPal[223] = Label223;
			LabPal[224] = Label224;
			LabPal[225] = Label225;
			LabPal[226] = Label226;
			LabPal[227] = Label227;
			LabPal[228] = Label228;
			LabPal[229] = Label229;
			LabPal[230] = Label230;
			LabPal[231] = Label231;
			LabPal[232] = Label232;
			LabPal[233] = Label233;
			LabPal[234] = Label234;
			LabPal[235] = Label235;
			LabPal[236] = Label236;
			LabPal[237] = Label237;
			LabPal[238] = Label238;
			LabPal[239] = Label239;
			LabPal[240] = Label240;
			LabPal[241] = Label241;
			LabPal[242] = Label242;
			LabPal[243] = Label243;
			LabPal[244] = Label244;
			LabPal[245] = Label245;
			LabPal[246] = Label246;
			LabPal[247] = Label247;
			LabPal[248] = Label248;
			LabPal[249] = Label249;
			LabPal[250] = Label250;
			LabPal[251] = Label251;
			LabPal[252] = Label252;
			LabPal[253] = Label253;
			LabPal[254] = Label254;
			LabPal[255] = Label255;
			LabCode[0] = LabelCode0;
			LabCode[1] = LabelCode1;
			LabCode[2] = LabelCode2;
			LabCode[3] = LabelCode3;
			LabCode[4] = LabelCode4;
			LabCode[5] = LabelCode5;
			LabCode[6] = LabelCode6;
			LabCode[7] = LabelCode7;
			LabCode[8] = LabelCode8;
			LabCode[9] = LabelCode9;
			LabCode[10] = LabelCode10;
			LabCode[11] = LabelCode11;
			LabCode[12] = LabelCode12;
			LabCode[13] = LabelCode13;
			LabCode[14] = LabelCode14;
			LabCode[15] = LabelCode15;
			// LabNo is offset by sixteen: LabNo[i] holds LabelCode(i+16), so LabNo[0] is
			// LabelCode16 and LabNo[15] is LabelCode31.
			LabNo[0] = LabelCode16;
			LabNo[1] = LabelCode17;
			LabNo[2] = LabelCode18;
			LabNo[3] = LabelCode19;
			LabNo[4] = LabelCode20;
			LabNo[5] = LabelCode21;
			LabNo[6] = LabelCode22;
			LabNo[7] = LabelCode23;
			LabNo[8] = LabelCode24;
			LabNo[9] = LabelCode25;
			LabNo[10] = LabelCode26;
			LabNo[11] = LabelCode27;
			LabNo[12] = LabelCode28;
			LabNo[13] = LabelCode29;
			LabNo[14] = LabelCode30;
			LabNo[15] = LabelCode31;
			// MIGrad is filled from index 2 to 16, leaving slots 0 and 1 unset. The Form1_Load
			// loop that attaches MI_Grad_Click likewise starts at 2, so it never touches those
			// empty slots.
			MIGrad[2] = MI_Grad2;
			MIGrad[3] = MI_Grad3;
			MIGrad[4] = MI_Grad4;
			MIGrad[5] = MI_Grad5;
			MIGrad[6] = MI_Grad6;
			MIGrad[7] = MI_Grad7;
			MIGrad[8] = MI_Grad8;
			MIGrad[9] = MI_Grad9;
			MIGrad[10] = MI_Grad10;
			MIGrad[11] = MI_Grad11;
			MIGrad[12] = MI_Grad12;
			MIGrad[13] = MI_Grad13;
			MIGrad[14] = MI_Grad14;
			MIGrad[15] = MI_Grad15;
			MIGrad[16] = MI_Grad16;
            // For the object return type, default is null.
            return default;
		}
    }
}
