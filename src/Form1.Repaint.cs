/*
 * Recolours a loaded bitmap through a palette. Each pixel is matched to a palette index by
 * VzPalIndex. Indexes found in the active repaint code are swapped for the indexes held in sixteen
 * label slots, and the result is drawn at the selected zoom. Paint codes are strings of sixteen
 * space-separated numbers: ApplyCode and LabCodeClick move them between the text box and the
 * LabNo/LabCode slots, SetPaintCode fills RepaintCodeArr from them, and ReplaceColors calls
 * ReturnColor for every pixel and then records the paint code text in the undo list. Loading a
 * bitmap runs CheckColors before ReplaceColors, and saving can overwrite one chosen source index
 * with palette entry 0. Three menu check states are kept in a small text settings file that
 * SaveSettings writes and LoadSettings reads.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace ColourStudio
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Fills VzPalletText with one comma-separated number triple for each index from 0 through
        /// 255 and returns null. Entries 239 to 254 are the sixteen indexes named by the default
        /// repaint code in ReplaceColors, and CheckColors treats the same range as paintable. The
        /// array must hold at least 256 elements, or the last assignment throws
        /// IndexOutOfRangeException.
        /// </summary>
        private object SetVzPal2()
        {
            VzPalletText[0] = "255,255,255";
            VzPalletText[1] = "7,0,0";
            VzPalletText[2] = "251,255,255";
            VzPalletText[3] = "255,0,0";
            VzPalletText[4] = "111,0,139";
            VzPalletText[5] = "0,0,255";
            VzPalletText[6] = "0,159,0";
            VzPalletText[7] = "255,255,0";
            VzPalletText[8] = "255,111,0";
            VzPalletText[9] = "15,15,15";
            VzPalletText[10] = "255,255,235";
            VzPalletText[11] = "255,255,215";
            VzPalletText[12] = "255,251,195";
            VzPalletText[13] = "255,251,175";
            VzPalletText[14] = "255,247,151";
            VzPalletText[15] = "255,247,99";
            VzPalletText[16] = "255,243,47";
            VzPalletText[17] = "255,223,43";
            VzPalletText[18] = "255,207,43";
            VzPalletText[19] = "255,191,39";
            VzPalletText[20] = "255,175,39";
            VzPalletText[21] = "255,147,31";
            VzPalletText[22] = "255,119,23";
            VzPalletText[23] = "255,91,19";
            VzPalletText[24] = "255,63,11";
            VzPalletText[25] = "255,31,7";
            VzPalletText[26] = "255,219,219";
            VzPalletText[27] = "255,199,199";
            VzPalletText[28] = "255,179,179";
            VzPalletText[29] = "255,163,163";
            VzPalletText[30] = "255,143,143";
            VzPalletText[31] = "255,127,127";
            VzPalletText[32] = "255,107,107";
            VzPalletText[33] = "255,91,91";
            VzPalletText[34] = "247,59,59";
            VzPalletText[35] = "243,27,27";
            VzPalletText[36] = "239,0,0";
            VzPalletText[37] = "223,0,0";
            VzPalletText[38] = "203,0,0";
            VzPalletText[39] = "183,0,0";
            VzPalletText[40] = "163,0,0";
            VzPalletText[41] = "143,0,0";
            VzPalletText[42] = "123,0,0";
            VzPalletText[43] = "99,0,0";
            VzPalletText[44] = "75,0,0";
            VzPalletText[45] = "51,0,0";
            VzPalletText[46] = "83,11,0";
            VzPalletText[47] = "99,23,0";
            VzPalletText[48] = "115,35,7";
            VzPalletText[49] = "131,51,7";
            VzPalletText[50] = "143,67,19";
            VzPalletText[51] = "159,83,35";
            VzPalletText[52] = "175,103,51";
            VzPalletText[53] = "191,123,75";
            VzPalletText[54] = "195,135,91";
            VzPalletText[55] = "203,147,107";
            VzPalletText[56] = "211,163,123";
            VzPalletText[57] = "219,179,143";
            VzPalletText[58] = "227,191,163";
            VzPalletText[59] = "235,207,183";
            VzPalletText[60] = "243,223,203";
            VzPalletText[61] = "251,239,227";
            VzPalletText[62] = "255,247,243";
            VzPalletText[63] = "255,239,231";
            VzPalletText[64] = "251,231,215";
            VzPalletText[65] = "251,223,203";
            VzPalletText[66] = "251,219,191";
            VzPalletText[67] = "251,211,179";
            VzPalletText[68] = "251,203,167";
            VzPalletText[69] = "251,195,155";
            VzPalletText[70] = "255,187,143";
            VzPalletText[71] = "255,179,131";
            VzPalletText[72] = "255,159,99";
            VzPalletText[73] = "235,139,79";
            VzPalletText[74] = "219,123,63";
            VzPalletText[75] = "203,111,47";
            VzPalletText[76] = "183,95,31";
            VzPalletText[77] = "167,83,19";
            VzPalletText[78] = "151,71,11";
            VzPalletText[79] = "131,51,11";
            VzPalletText[80] = "111,35,15";
            VzPalletText[81] = "155,31,7";
            VzPalletText[82] = "191,63,15";
            VzPalletText[83] = "223,91,19";
            VzPalletText[84] = "255,119,23";
            VzPalletText[85] = "203,87,35";
            VzPalletText[86] = "211,103,55";
            VzPalletText[87] = "227,143,95";
            VzPalletText[88] = "235,163,119";
            VzPalletText[89] = "219,143,107";
            VzPalletText[90] = "203,127,95";
            VzPalletText[91] = "187,111,79";
            VzPalletText[92] = "175,95,67";
            VzPalletText[93] = "159,75,55";
            VzPalletText[94] = "143,59,43";
            VzPalletText[95] = "127,43,31";
            VzPalletText[96] = "115,23,19";
            VzPalletText[97] = "119,35,35";
            VzPalletText[98] = "135,47,47";
            VzPalletText[99] = "151,63,63";
            VzPalletText[100] = "171,79,79";
            VzPalletText[101] = "187,95,95";
            VzPalletText[102] = "203,115,115";
            VzPalletText[103] = "219,139,139";
            VzPalletText[104] = "227,143,139";
            VzPalletText[105] = "219,111,123";
            VzPalletText[106] = "211,87,119";
            VzPalletText[107] = "203,63,123";
            VzPalletText[108] = "255,151,159";
            VzPalletText[109] = "239,115,135";
            VzPalletText[110] = "223,75,111";
            VzPalletText[111] = "207,39,87";
            VzPalletText[112] = "191,0,63";
            VzPalletText[113] = "131,0,135";
            VzPalletText[114] = "155,19,155";
            VzPalletText[115] = "175,47,175";
            VzPalletText[116] = "195,83,195";
            VzPalletText[117] = "215,123,215";
            VzPalletText[118] = "235,167,235";
            VzPalletText[119] = "243,211,251";
            VzPalletText[120] = "207,171,215";
            VzPalletText[121] = "187,139,211";
            VzPalletText[122] = "155,107,179";
            VzPalletText[123] = "127,79,151";
            VzPalletText[124] = "99,55,123";
            VzPalletText[125] = "71,27,95";
            VzPalletText[126] = "43,0,67";
            VzPalletText[127] = "39,43,71";
            VzPalletText[128] = "55,59,95";
            VzPalletText[129] = "71,75,111";
            VzPalletText[130] = "83,91,123";
            VzPalletText[131] = "99,107,135";
            VzPalletText[132] = "119,123,147";
            VzPalletText[133] = "143,139,159";
            VzPalletText[134] = "163,155,167";
            VzPalletText[135] = "183,171,179";
            VzPalletText[136] = "207,187,191";
            VzPalletText[137] = "207,159,159";
            VzPalletText[138] = "175,127,127";
            VzPalletText[139] = "143,95,95";
            VzPalletText[140] = "119,75,75";
            VzPalletText[141] = "95,59,59";
            VzPalletText[142] = "99,39,15";
            VzPalletText[143] = "131,83,47";
            VzPalletText[144] = "131,111,35";
            VzPalletText[145] = "147,139,55";
            VzPalletText[146] = "159,163,79";
            VzPalletText[147] = "167,179,103";
            VzPalletText[148] = "175,195,135";
            VzPalletText[149] = "195,215,171";
            VzPalletText[150] = "171,123,67";
            VzPalletText[151] = "167,151,75";
            VzPalletText[152] = "159,159,99";
            VzPalletText[153] = "183,167,91";
            VzPalletText[154] = "191,183,99";
            VzPalletText[155] = "215,207,123";
            VzPalletText[156] = "235,231,159";
            VzPalletText[157] = "247,243,151";
            VzPalletText[158] = "235,211,115";
            VzPalletText[159] = "219,179,79";
            VzPalletText[160] = "207,147,43";
            VzPalletText[161] = "191,123,35";
            VzPalletText[162] = "179,103,27";
            VzPalletText[163] = "0,0,95";
            VzPalletText[164] = "7,7,135";
            VzPalletText[165] = "11,11,175";
            VzPalletText[166] = "27,27,219";
            VzPalletText[167] = "39,47,219";
            VzPalletText[168] = "55,67,223";
            VzPalletText[169] = "71,83,227";
            VzPalletText[170] = "87,103,231";
            VzPalletText[171] = "103,123,231";
            VzPalletText[172] = "119,139,235";
            VzPalletText[173] = "135,155,239";
            VzPalletText[174] = "151,171,243";
            VzPalletText[175] = "167,191,243";
            VzPalletText[176] = "187,203,247";
            VzPalletText[177] = "203,219,251";
            VzPalletText[178] = "223,235,255";
            VzPalletText[179] = "231,243,255";
            VzPalletText[180] = "251,251,255";
            VzPalletText[181] = "219,255,255";
            VzPalletText[182] = "163,239,239";
            VzPalletText[183] = "115,223,223";
            VzPalletText[184] = "71,211,211";
            VzPalletText[185] = "31,195,195";
            VzPalletText[186] = "0,183,183";
            VzPalletText[187] = "11,11,107";
            VzPalletText[188] = "27,31,127";
            VzPalletText[189] = "43,51,147";
            VzPalletText[190] = "31,71,127";
            VzPalletText[191] = "47,67,111";
            VzPalletText[192] = "23,51,71";
            VzPalletText[193] = "27,63,71";
            VzPalletText[194] = "27,71,67";
            VzPalletText[195] = "43,87,63";
            VzPalletText[196] = "47,103,75";
            VzPalletText[197] = "51,123,83";
            VzPalletText[198] = "79,135,95";
            VzPalletText[199] = "99,155,111";
            VzPalletText[200] = "91,167,123";
            VzPalletText[201] = "111,175,135";
            VzPalletText[202] = "159,195,115";
            VzPalletText[203] = "127,171,67";
            VzPalletText[204] = "99,151,27";
            VzPalletText[205] = "79,167,31";
            VzPalletText[206] = "59,183,35";
            VzPalletText[207] = "43,199,51";
            VzPalletText[208] = "87,211,51";
            VzPalletText[209] = "139,227,63";
            VzPalletText[210] = "195,239,75";
            VzPalletText[211] = "235,255,107";
            VzPalletText[212] = "163,243,43";
            VzPalletText[213] = "107,231,27";
            VzPalletText[214] = "55,219,11";
            VzPalletText[215] = "0,207,0";
            VzPalletText[216] = "7,187,0";
            VzPalletText[217] = "7,167,0";
            VzPalletText[218] = "7,147,0";
            VzPalletText[219] = "7,127,0";
            VzPalletText[220] = "7,107,0";
            VzPalletText[221] = "7,87,0";
            VzPalletText[222] = "7,67,0";
            VzPalletText[223] = "19,19,19";
            VzPalletText[224] = "31,31,31";
            VzPalletText[225] = "47,47,47";
            VzPalletText[226] = "63,63,63";
            VzPalletText[227] = "79,79,79";
            VzPalletText[228] = "95,95,95";
            VzPalletText[229] = "111,111,111";
            VzPalletText[230] = "127,127,127";
            VzPalletText[231] = "143,143,143";
            VzPalletText[232] = "159,159,159";
            VzPalletText[233] = "175,175,175";
            VzPalletText[234] = "191,191,191";
            VzPalletText[235] = "207,207,207";
            VzPalletText[236] = "223,223,223";
            VzPalletText[237] = "235,235,235";
            VzPalletText[238] = "247,247,247";
            VzPalletText[239] = "43,47,71";
            VzPalletText[240] = "63,67,87";
            VzPalletText[241] = "83,87,107";
            VzPalletText[242] = "103,107,127";
            VzPalletText[243] = "123,127,147";
            VzPalletText[244] = "143,147,167";
            VzPalletText[245] = "159,163,187";
            VzPalletText[246] = "179,183,207";
            VzPalletText[247] = "199,203,223";
            VzPalletText[248] = "219,223,243";
            VzPalletText[249] = "39,59,59";
            VzPalletText[250] = "71,91,91";
            VzPalletText[251] = "103,127,127";
            VzPalletText[252] = "135,159,159";
            VzPalletText[253] = "171,191,191";
            VzPalletText[254] = "47,75,75";
            VzPalletText[255] = "0,0,0";
            return null;
        }

        /// <summary>
        /// Writes a header line plus one "Name = True/False" line per menu option to
        /// ColourStudio.hsf under recoverpath, replacing any existing file. Each setting line is
        /// preceded by the CRLF that ends the line before it, which lets LoadSettings search for
        /// "\r\nName = Value\r\n". WriteLine adds one more CRLF after the CRLF already ending the
        /// BMPs line, so that pattern also matches for the last setting.
        /// </summary>
        private object SaveSettings()
        {
            string fil = recoverpath + "\\ColourStudio.hsf";
            bool finis = false;
            FileStream fs = null;
            string strOut = "Colour Studio Settings File\r\n";
            strOut = strOut + "Advanced = " + MI_Advanced.Checked.ToString() + "\r\n";
            strOut = strOut + "PaintCodes = " + MI_PaintCodes.Checked.ToString() + "\r\n";
            strOut = strOut + "BMPs = " + MI_BMPfiles.Checked.ToString() + "\r\n";
            finis = false;
            System.IO.StreamWriter strwrite = null;
            // The write is retried until it succeeds. On any exception the writer and stream are
            // closed, the thread sleeps 10 ms and the whole file is created and written again, so
            // the method returns only after a complete successful write.
            while (!finis)
            {
                try
                {
                    fs = new FileStream(fil, FileMode.Create);
                    strwrite = new System.IO.StreamWriter(fs);
                    strwrite.WriteLine(strOut);
                    strwrite.Close();
                    fs.Close();
                    finis = true;
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    // Either object may still be null if the exception came from its constructor,
                    // hence the checks before closing.
                    if (strwrite != null)
                        strwrite.Close();
                    if (fs != null)
                        fs.Close();
                    Thread.Sleep(10);
                    finis = false;
                    ProjectData.ClearProjectError();
                }
            }

            return null;
        }

        /// <summary>
        /// Reads the whole settings file and acts on only three cases. Advanced = True shows the
        /// advanced controls, PaintCodes = False hides the paint-code list, and BMPs = False hides
        /// the bitmap panel. Any other value, or a missing line, leaves those controls as they
        /// already are. PlacePaintBMPs runs last, whatever was read.
        /// </summary>
        private object LoadSettings()
        {
            string fil = recoverpath + "\\ColourStudio.hsf";
            FileStream fs = null;
            string answer = null;
            System.IO.StreamReader strread = null;
            // If the file is missing or unreadable, the exception is swallowed and answer stays
            // null. Strings.InStr returns 0 for a null string, so none of the branches below run
            // and the form keeps its current state.
            try
            {
                fs = new FileStream(fil, FileMode.Open);
                strread = new System.IO.StreamReader(fs);
                answer = strread.ReadToEnd();
                strread.Close();
                fs.Close();
            }
            catch (System.Exception ex) 
            {
                ProjectData.SetProjectError(ex);
                if (strread != null)
                    strread.Close();
                if (fs != null)
                    fs.Close();
                ProjectData.ClearProjectError();
            }

            // The pattern includes the CRLF before and after the line, so a match needs the exact
            // text SaveSettings writes. Binary comparison makes it case-sensitive: "\r\nAdvanced =
            // true\r\n" would not match.
            if (Strings.InStr(answer, "\r\nAdvanced = True\r\n", CompareMethod.Binary) > 0)
            {
                MI_Advanced.Checked = true;
                TB_ReplaceCode.Visible = true;
                MI_Sep.Visible = true;
                MI_Repaint.Visible = true;
                Label_BackCol.Visible = true;
                NUD_BackCol.Visible = true;
                CB_MakeBitmap.Visible = true;
                CB_DefaultCode.Visible = true;
            }

            if (Strings.InStr(answer, "\r\nPaintCodes = False\r\n", CompareMethod.Binary) > 0)
            {
                MI_PaintCodes.Checked = false;
                LV_PaintCodes.Visible = false;
            }

            if (Strings.InStr(answer, "\r\nBMPs = False\r\n", CompareMethod.Binary) > 0)
            {
                MI_BMPfiles.Checked = false;
                Panel_BMPFiles.Visible = false;
            }

            PlacePaintBMPs();
            return null;
        }

        private void Button_Enlarge_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// An empty result from CheckValidCode is treated as invalid. Only a non-empty result is
        /// applied; otherwise a message box is shown and nothing changes.
        /// </summary>
        private void Button_ApplyCode_Click(object sender, EventArgs e)
        {
            string s = CheckValidCode(TB_PaintCode.Text);
            if (s.Length > 0)
                ApplyCode(s);
            else
                 Interaction.MsgBox("Error, Invalid Paint Code");
        }

        /// <summary>
        /// Splits Paintcode on single spaces into at most sixteen tokens and writes each token's
        /// digits as a number into LabNo. It then colours every LabCode slot from VzPallet using
        /// its label and repaints through ReplaceColors.
        /// </summary>
        private object ApplyCode(string Paintcode)
        {
            int i = 0;
            // The trailing space gives the last token a terminator, so the loop finds it like the
            // others. Example: "5 12 7" becomes "5 12 7 ", R starts at 2 and Mid(1, 1) yields "5";
            // then l = 3, R = 5 and Mid(3, 2) yields "12".
            Paintcode = Paintcode + " ";
            int R = Strings.InStr(Paintcode, " ", default);
            int l = 1;
            // Stops after sixteen tokens or when no space remains. With fewer than sixteen tokens,
            // the remaining LabNo labels keep their previous text. Two spaces in a row give an
            // empty token, which MakeNumber turns into 0.
            while (i < 16 & R > 0)
            {
                LabNo[i].Text = StringType.FromInteger(MakeNumber(Strings.Mid(Paintcode, l, R - l)));
                i += 1;
                l = R + 1;
                R = Strings.InStr(l, Paintcode, " ", default);
            }

            // All sixteen labels are read back, including any not set above. Each LabNo text must
            // therefore parse as an integer that is a valid VzPallet index, or this loop throws.
            for (i = 0; i <= 15; i++)
            {
                R = Conversions.ToInteger(LabNo[i].Text);
                LabCode[i].BackColor = VzPallet[R];
            }

            ReplaceColors();
            return null;
        }

        /// <summary>
        /// Keeps only characters with codes 48 to 57, the ASCII digits, and joins them, so "a1-2"
        /// yields 12 and a sign or decimal point is dropped rather than honoured. A word with no
        /// digits leaves temp null, which StrCmp treats as equal to the empty string, so the result
        /// is 0. A run of digits too large for an int makes Conversions.ToInteger throw.
        /// </summary>
        private int MakeNumber(string word)
        {
            int i, W;
            string temp = null;
            for (i = 1; i <= word.Length; i++)
            {
                W = Strings.Asc(Strings.Mid(word, i, 1));
                if (47 < W & W < 58)
                    temp = temp + Strings.Mid(word, i, 1);
            }

            if (StringType.StrCmp(temp, "", false) == 0)
                return 0;
            else
                return Conversions.ToInteger(temp);
        }

        /// <summary>
        /// Same digit filter as MakeNumber, but a word with no digits yields -1 instead of 0. A
        /// caller can therefore tell an absent number from a real 0.
        /// </summary>
        private int MakeNumber2(string word)
        {
            int i, W;
            string temp = null;
            for (i = 1; i <= word.Length; i++)
            {
                W = Strings.Asc(Strings.Mid(word, i, 1));
                if (47 < W & W < 58)
                    temp = temp + Strings.Mid(word, i, 1);
            }

            if (StringType.StrCmp(temp, "", false) == 0)
                return -1;
            else
                return Conversions.ToInteger(temp);
        }

        /// <summary>
        /// Fills RepaintCodeArr slots 0 to 14 from the first fifteen space-separated tokens, and
        /// slot 15 from everything after the fifteenth space, each through MakeNumber. The string
        /// must contain at least fifteen spaces; with fewer, InStr returns 0, j - i goes negative
        /// and Mid throws ArgumentException. Any extra tokens after the sixteenth land in slot 15,
        /// where MakeNumber joins all their digits, so "254 300" becomes 254300.
        /// </summary>
        private object SetPaintCode(string paintcode)
        {
            int i = 1;
            int j;
            int l = 0;
            do
            {
                j = Strings.InStr(i, paintcode, " ", default);
                RepaintCodeArr.SetValue(MakeNumber(Strings.Mid(paintcode, i, j - i)), l);
                i = j + 1;
                l = l + 1;
            }
            while (l <= 14);
            RepaintCodeArr.SetValue(MakeNumber(Strings.Mid(paintcode, i)), 15);
            return null;
        }

        /// <summary>
        /// Rebuilds the displayed picture from DefaultBmp. It picks the repaint code, loads it into
        /// RepaintCodeArr, and maps every source pixel through VzPalIndex and ReturnColor to a
        /// VzPallet colour. Each pixel is drawn as an n by n block, where n is the zoom list index
        /// plus 1. Unless an undo is in progress, it then records TB_PaintCode.Text in the undo
        /// list. Nothing happens before ProgLoaded is set.
        /// </summary>
        private object ReplaceColors()
        {
            if (ProgLoaded)
            {
                string s;
                // The typed replace code is used only in Advanced mode with the default box
                // unchecked; otherwise the fixed code for indexes 239 to 254 applies. If the typed
                // code comes back empty or too short, the Length > 4 test skips the whole repaint,
                // including the undo update.
                if (MI_Advanced.Checked & CB_DefaultCode.Checked == false)
                    s = CheckValidCode(TB_ReplaceCode.Text);
                else
                    s = "239 240 241 242 243 244 245 246 247 248 249 250 251 252 253 254";
                if (s.Length > 4)
                {
                    SetPaintCode(s);
                    int i, j, Z, l, VzIndex, a;
                    // The checked keyword makes an overflowing width-times-zoom product throw
                    // OverflowException instead of wrapping to a wrong bitmap size.
                    int W = checked(DefaultBmp.Size.Width * (CM_Zoom.SelectedIndex + 1));
                    Bitmap bit2 = new Bitmap(W, checked(DefaultBmp.Size.Height * (CM_Zoom.SelectedIndex + 1)));
                    Color col, col2;
                    int n;
                    checked
                    {
                        n = CM_Zoom.SelectedIndex + 1;
                        int widthEnd = DefaultBmp.Size.Width - 1;
                        for (i = 0; i <= widthEnd; i++)
                        {
                            int heightEnd = DefaultBmp.Size.Height - 1;
                            for (j = 0; j <= heightEnd; j++)
                            {
                                col2 = DefaultBmp.GetPixel(i, j);
                                VzIndex = VzPalIndex(col2);
                                Z = ReturnColor(VzIndex);
                                col = VzPallet[Z];
                                int zoomEndX = CM_Zoom.SelectedIndex;
                                // Example: with zoom index 2, n is 3, and source pixel (4, 1)
                                // fills the block x 12 to 14, y 3 to 5 of bit2.
                                for (l = 0; l <= zoomEndX; l++)
                                {
                                    int zoomEndY = CM_Zoom.SelectedIndex;
                                    for (a = 0; a <= zoomEndY; a++)
                                    {
                                        bit2.SetPixel(i * n + l, j * n + a, col);
                                    }
                                }
                            }
                        }
                    }

                    // Entries after the selected one are dropped, then the current paint code is
                    // appended if it differs from the selected entry. Example: with five entries
                    // and index 2 selected, index 3 is removed twice, because each RemoveAt shifts
                    // the next entry down; three entries remain. If nothing is selected, a is 0
                    // and every entry is removed.
                    if (Undoing == false)
                    {
                        a = checked(LB_UndoBox.SelectedIndex + 1);
                        int firstRemoved = checked(LB_UndoBox.SelectedIndex + 1);
                        int lastRemoved = checked(LB_UndoBox.Items.Count - 1);
                        for (i = firstRemoved; i <= lastRemoved; i++)
                            LB_UndoBox.Items.RemoveAt(a);
                        // The || short-circuits, so Items is indexed only when an entry is
                        // selected. Applying the same code as the selected entry adds nothing.
                        if (LB_UndoBox.SelectedIndex == -1 || StringType.StrCmp(TB_PaintCode.Text, LB_UndoBox.Items[LB_UndoBox.SelectedIndex].ToString(), false) != 0)
                        {
                            LB_UndoBox.Items.Add(TB_PaintCode.Text);
                            LB_UndoBox.SelectedIndex = checked(LB_UndoBox.Items.Count - 1);
                        }

                        // Undo is enabled only when there are at least two entries, and the Clear
                        // Undo caption shows the entry count less one. Redo is always disabled
                        // here, since the entries after the selection were just removed.
                        if (LB_UndoBox.Items.Count > 1)
                            MI_Undo.Enabled = true;
                        else
                            MI_Undo.Enabled = false;
                        MI_Redo.Enabled = false;
                        MI_ClearUndo.Text = "Clear Undo (" + checked(LB_UndoBox.Items.Count - 1).ToString() + ")";
                    }

                    // The box is resized to the zoomed bitmap before ResizeForm runs, so the form
                    // layout follows the new picture size.
                    PictureBox1.Image = bit2;
                    PictureBox1.Size = new Size(bit2.Width, bit2.Height);
                    ResizeForm();
                }
            }

            return null;
        }

        /// <summary>
        /// Maps a source palette index to the index to paint. If VzIndex appears in RepaintCodeArr,
        /// its first position j picks the result: 239 + j when Make Bitmap and Advanced are both
        /// checked, otherwise the number in label LabNo[j]. An index not in the code is returned
        /// unchanged. Example: with the default code 239 to 254 and VzIndex 241, j is 2, giving 241
        /// in the first mode or LabNo[2]'s value otherwise.
        /// </summary>
        private int ReturnColor(int VzIndex)
        {
            if (Array.IndexOf(RepaintCodeArr, VzIndex) > -1)
            {
                int j;
                checked
                {
                    j = Array.IndexOf(RepaintCodeArr, VzIndex);
                    if (CB_MakeBitmap.Checked && MI_Advanced.Checked)
                        j += 239;
                    else
                        j = Conversions.ToInteger(LabNo[j].Text);
                }

                return j;
            }
            else
            {
                return VzIndex;
            }
        }

        /// <summary>
        /// Loads a .bmp file, copies it into memory, snaps it to the palette with CheckColors and
        /// repaints. Any exception along the way is reported as an invalid picture format.
        /// </summary>
        private void MI_LoadBitmap_Click(object sender, EventArgs e)
        {
            OpenFileDialog of = new OpenFileDialog();
            of.DefaultExt = "*.bmp";
            of.Filter = "Bmp File|*.bmp";
            if (of.ShowDialog() == DialogResult.OK & of.FileName.Length > 0)
            {
                try
                {
                    // Image.FromFile keeps the file open while the Image lives, so copying into a
                    // new Bitmap and disposing the Image releases the file. Drawing onto a blank
                    // Bitmap of the same size then gives CheckColors an image in that Bitmap's
                    // default pixel format instead of the file's.
                    Image img = Image.FromFile(of.FileName);
                    Bitmap bit0 = new Bitmap(img);
                    img.Dispose();
                    Bitmap bit = new Bitmap(bit0.Width, bit0.Height);
                    var g = Graphics.FromImage(bit);
                    g.DrawImage(bit0, 0, 0);
                    g.Dispose();
                    bit0.Dispose();
                    DefaultBmp = CheckColors(bit, true);
                    ReplaceColors();
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    MessageBox.Show("Error: Invalid Picture Format");
                    ProjectData.ClearProjectError();
                }
            }
        }

        /// <summary>
        /// Saves the displayed picture as BMP or JPEG. The || shows the confirmation prompt only
        /// when the zoom is above the first entry; declining it cancels the save.
        /// </summary>
        private void MI_SaveAs_Click(object sender, EventArgs e)
        {

            SaveFileDialog sf;
            Bitmap bit;
            int i, j, Vz;
            Color col;
            int l, a, n;
            if (CM_Zoom.SelectedIndex == 0 || Interaction.MsgBox("Picture is set to Enlarged, are you sure you wish to save it as such ?", MsgBoxStyle.YesNo) == MsgBoxResult.Yes)
            {
                sf = new System.Windows.Forms.SaveFileDialog();
                sf.DefaultExt = "*.bmp";
                sf.Filter = "Bitmap Picture *.bmp|*.bmp|Jpeg Picture *.jpg|*.jpg";
                if (sf.ShowDialog() == DialogResult.OK & sf.FileName.Length > 0)
                {
                    bit = new Bitmap(PictureBox1.Image);
                    if (MI_Advanced.Checked)
                    {
                        // In Advanced mode, a positive NUD_BackCol value names a source palette
                        // index. Every DefaultBmp pixel with that index has its whole zoomed block
                        // set to VzPallet[0] in the saved copy, whatever colour it was repainted
                        // to. A value of 0 skips this pass. The picture box keeps its image
                        // because new Bitmap(image) made bit a separate bitmap.
                        if (decimal.Compare(NUD_BackCol.Value, 0m) > 0)
                        {
                            checked
                            {
                                n = CM_Zoom.SelectedIndex + 1;
                                int widthEnd = DefaultBmp.Size.Width - 1;
                                for (i = 0; i <= widthEnd; i++)
                                {
                                    int heightEnd = DefaultBmp.Size.Height - 1;
                                    for (j = 0; j <= heightEnd; j++)
                                    {
                                        col = DefaultBmp.GetPixel(i, j);
                                        Vz = VzPalIndex(col);
                                        if (decimal.Compare(new decimal(Vz), NUD_BackCol.Value) == 0)
                                        {
                                            int zoomEndX = CM_Zoom.SelectedIndex;
                                            for (l = 0; l <= zoomEndX; l++)
                                            {
                                                int zoomEndY = CM_Zoom.SelectedIndex;
                                                for (a = 0; a <= zoomEndY; a++)
                                                {
                                                    bit.SetPixel(i * n + l, j * n + a, VzPallet[0]);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // FilterIndex is 1-based and follows the order of entries in Filter, so 1 is
                    // the bitmap entry and 2 the JPEG one. The extension in the typed name does
                    // not change the format written.
                    switch (sf.FilterIndex)
                    {
                        case 1:
                            {
                                bit.Save(sf.FileName, System.Drawing.Imaging.ImageFormat.Bmp);
                                break;
                            }

                        case 2:
                            {
                                bit.Save(sf.FileName, System.Drawing.Imaging.ImageFormat.Jpeg);
                                break;
                            }
                    }
                }
            }
        }

        private void MI_SavePaintCodes_Click(object sender, EventArgs e)
        {
            // Passes the chosen .txt path to SavePaintCodes, with false as its second argument,
            // only when the dialog returns OK with a file name.
            SaveFileDialog sf = new System.Windows.Forms.SaveFileDialog();
            sf.DefaultExt = "*.txt";
            sf.Filter = "PaintCodes *.txt|*.txt";
            if (sf.ShowDialog() == DialogResult.OK & sf.FileName.Length > 0)
                SavePaintCodes(sf.FileName, false);
        }

        /// <summary>
        /// Runs only when the dialog returns OK with a file name; LoadPaintCodes reads the chosen
        /// file before RunPaintBackup runs.
        /// </summary>
        private void MI_LoadPaintCodes_Click(object sender, EventArgs e)
        {
            OpenFileDialog of = new OpenFileDialog();
            of.DefaultExt = "*.txt";
            of.Filter = "Paint Codes|*.txt";
            if (of.ShowDialog() == DialogResult.OK & of.FileName.Length > 0)
            {
                LoadPaintCodes(of.FileName);
                RunPaintBackup();
            }
        }

        /// <summary>
        /// Returns a copy of InBit with every pixel replaced by the VzPallet colour of its
        /// VzPalIndex. Ques stays true only if no pixel falls in indexes 239 to 254, the range the
        /// default repaint code targets. In that case, when called from a load and the user agrees,
        /// the copy is rebuilt with each index passed through ReturnColor2, after RepaintCodeArr is
        /// set to the alternative code.
        /// </summary>
        private Bitmap CheckColors(Bitmap InBit, bool FromLoad)
        {
            int i, j, Vzindex;
            bool Ques = true;
            Bitmap bit = new Bitmap(InBit.Width, InBit.Height);
            Color col;
            int v1, N;
            checked
            {
                v1 = InBit.Size.Width - 1;
                for (i = 0; i <= v1; i++)
                {
                    N = InBit.Size.Height - 1;
                    for (j = 0; j <= N; j++)
                    {
                        col = InBit.GetPixel(i, j);
                        Vzindex = VzPalIndex(col);
                        // The & evaluates both comparisons. The bounds are exclusive, so 239 to
                        // 254 count as paintable while 238 and 255 do not.
                        if (Vzindex > 238 & Vzindex < 255)
                            Ques = false;
                        bit.SetPixel(i, j, VzPallet[Vzindex]);
                    }
                }
            }

            if (Ques)
            {
                if (FromLoad && Interaction.MsgBox("No Paintable colours found, would you like to try the Alternative Repaint code ?", MsgBoxStyle.YesNo) == MsgBoxResult.Yes)
                {
                    // ReplaceColors calls SetPaintCode with its own code each time it repaints, so
                    // this value of RepaintCodeArr lasts only until the next repaint.
                    SetPaintCode("1 9 223 127 128 129 130 131 132 133 221 219 6 215 210 39");
                    checked
                    {
                        v1 = InBit.Size.Width - 1;
                        for (i = 0; i <= v1; i++)
                        {
                            N = InBit.Size.Height - 1;
                            for (j = 0; j <= N; j++)
                            {
                                col = InBit.GetPixel(i, j);
                                Vzindex = VzPalIndex(col);
                                Vzindex = ReturnColor2(Vzindex);
                                bit.SetPixel(i, j, VzPallet[Vzindex]);
                            }
                        }
                    }
                }
            }

            return bit;
        }

        /// <summary>
        /// Sets slot LabNumber to palette index PaintCodeNo, then rebuilds the paint code text from
        /// all sixteen labels and repaints.
        /// </summary>
        private object LabCodeClick(int LabNumber, int PaintCodeNo)
        {
            // The | evaluates both operands. Slot 15 is always set directly, and the other slots
            // are set directly only when MI_NoGrad is checked; otherwise they go through
            // DoGradMode.
            if (MI_NoGrad.Checked | LabNumber == 15)
            {
                LabNo[LabNumber].Text = Conversions.ToString(PaintCodeNo);
                LabCode[LabNumber].BackColor = VzPallet[PaintCodeNo];
            }
            else
            {
                DoGradMode(LabNumber, PaintCodeNo);
            }

            // Rebuilds the code as labels 0 to 14, each followed by one space, then label 15 with
            // no trailing space. This gives exactly the sixteen single-space-separated tokens that
            // SetPaintCode and ApplyCode read. ReplaceColors then repaints and adds this text to
            // the undo list.
            TB_PaintCode.Text = "";
            int i = 0;
            do
            {
                TB_PaintCode.AppendText(LabNo[i].Text + " ");
                i = checked(i + 1);
            }
            while (i <= 14);
            TB_PaintCode.AppendText(LabNo[15].Text);
            ReplaceColors();
            return null;
        }
    }
}
