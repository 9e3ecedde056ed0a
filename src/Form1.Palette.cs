/*
 * Fills the form's VzPallet array with a fixed table of 256 opaque colours, one for each index
 * from 0 to 255, by writing each slot in turn from a literal red, green and blue triple. Nothing
 * is computed, so changing a colour means editing its literal. Setvzpal works only through this
 * shared array, which must already exist with at least 256 elements before it runs, and it hands
 * back null rather than the array. Every call overwrites slots 0 to 255, so any changes made to
 * those entries since the previous call are lost.
 */
using Microsoft.VisualBasic;
using System.Drawing;
using System.Windows.Forms;

namespace ColourStudio
{
	public partial class Form1 : Form
	{
		/// <summary>
		/// Writes the entries in index order and then returns null, so a caller reads VzPallet
		/// itself afterwards. If VzPallet is null, the first assignment throws
		/// NullReferenceException. If it has fewer than 256 elements, the first write past its end
		/// throws IndexOutOfRangeException, and the lower slots have already been replaced by then.
		/// Any elements beyond 255 keep whatever they held.
		/// </summary>
		private object Setvzpal()
		{
			// The three-argument Color.FromArgb sets alpha to 255, so every entry is fully opaque.
			// Each argument must lie in 0 to 255 or the call throws ArgumentException. Slot 0 is
			// (255, 255, 255), and slot 255, the last write, is (0, 0, 0).
			VzPallet[0] = Color.FromArgb(255, 255, 255);
			// Slots 1 and 2 differ from slots 255 and 0 by a few units in one or two channels, so
			// their ARGB values stay distinct from pure black and pure white.
			VzPallet[1] = Color.FromArgb(7, 0, 0);
			VzPallet[2] = Color.FromArgb(251, 255, 255);
			VzPallet[3] = Color.FromArgb(255, 0, 0);
			VzPallet[4] = Color.FromArgb(111, 0, 139);
			VzPallet[5] = Color.FromArgb(0, 0, 255);
			VzPallet[6] = Color.FromArgb(0, 159, 0);
			VzPallet[7] = Color.FromArgb(255, 255, 0);
			VzPallet[8] = Color.FromArgb(255, 111, 0);
			VzPallet[9] = Color.FromArgb(15, 15, 15);
			// Slots 10 to 25 keep red at 255 while green falls from 255 to 31 and blue falls from
			// 235 to 7. Slot 16 (255, 243, 47) to slot 17 (255, 223, 43) shows a typical green
			// step of 20.
			VzPallet[10] = Color.FromArgb(255, 255, 235);
			VzPallet[11] = Color.FromArgb(255, 255, 215);
			VzPallet[12] = Color.FromArgb(255, 251, 195);
			VzPallet[13] = Color.FromArgb(255, 251, 175);
			VzPallet[14] = Color.FromArgb(255, 247, 151);
			VzPallet[15] = Color.FromArgb(255, 247, 99);
			VzPallet[16] = Color.FromArgb(255, 243, 47);
			VzPallet[17] = Color.FromArgb(255, 223, 43);
			VzPallet[18] = Color.FromArgb(255, 207, 43);
			VzPallet[19] = Color.FromArgb(255, 191, 39);
			VzPallet[20] = Color.FromArgb(255, 175, 39);
			VzPallet[21] = Color.FromArgb(255, 147, 31);
			VzPallet[22] = Color.FromArgb(255, 119, 23);
			VzPallet[23] = Color.FromArgb(255, 91, 19);
			VzPallet[24] = Color.FromArgb(255, 63, 11);
			VzPallet[25] = Color.FromArgb(255, 31, 7);
			// Slots 26 to 35 keep green and blue equal within each slot, falling together from 219
			// to 27, while red stays at or near the top.
			VzPallet[26] = Color.FromArgb(255, 219, 219);
			VzPallet[27] = Color.FromArgb(255, 199, 199);
			VzPallet[28] = Color.FromArgb(255, 179, 179);
			VzPallet[29] = Color.FromArgb(255, 163, 163);
			VzPallet[30] = Color.FromArgb(255, 143, 143);
			VzPallet[31] = Color.FromArgb(255, 127, 127);
			VzPallet[32] = Color.FromArgb(255, 107, 107);
			VzPallet[33] = Color.FromArgb(255, 91, 91);
			VzPallet[34] = Color.FromArgb(247, 59, 59);
			VzPallet[35] = Color.FromArgb(243, 27, 27);
			// Slots 36 to 45 hold green and blue at 0. Red drops by 16 from slot 36 to slot 37,
			// then by 20 per slot to 123 at slot 42, then by 24 per slot to 51 at slot 45.
			VzPallet[36] = Color.FromArgb(239, 0, 0);
			VzPallet[37] = Color.FromArgb(223, 0, 0);
			VzPallet[38] = Color.FromArgb(203, 0, 0);
			VzPallet[39] = Color.FromArgb(183, 0, 0);
			VzPallet[40] = Color.FromArgb(163, 0, 0);
			VzPallet[41] = Color.FromArgb(143, 0, 0);
			VzPallet[42] = Color.FromArgb(123, 0, 0);
			VzPallet[43] = Color.FromArgb(99, 0, 0);
			VzPallet[44] = Color.FromArgb(75, 0, 0);
			VzPallet[45] = Color.FromArgb(51, 0, 0);
			// From slot 46 red climbs again, from 83 up to 255 by slot 62, with green and blue
			// rising behind it. The table is therefore several runs placed back to back, not one
			// ramp, and index order does not follow brightness.
			VzPallet[46] = Color.FromArgb(83, 11, 0);
			VzPallet[47] = Color.FromArgb(99, 23, 0);
			VzPallet[48] = Color.FromArgb(115, 35, 7);
			VzPallet[49] = Color.FromArgb(131, 51, 7);
			VzPallet[50] = Color.FromArgb(143, 67, 19);
			VzPallet[51] = Color.FromArgb(159, 83, 35);
			VzPallet[52] = Color.FromArgb(175, 103, 51);
			VzPallet[53] = Color.FromArgb(191, 123, 75);
			VzPallet[54] = Color.FromArgb(195, 135, 91);
			VzPallet[55] = Color.FromArgb(203, 147, 107);
			VzPallet[56] = Color.FromArgb(211, 163, 123);
			VzPallet[57] = Color.FromArgb(219, 179, 143);
			VzPallet[58] = Color.FromArgb(227, 191, 163);
			VzPallet[59] = Color.FromArgb(235, 207, 183);
			VzPallet[60] = Color.FromArgb(243, 223, 203);
			VzPallet[61] = Color.FromArgb(251, 239, 227);
			VzPallet[62] = Color.FromArgb(255, 247, 243);
			VzPallet[63] = Color.FromArgb(255, 239, 231);
			VzPallet[64] = Color.FromArgb(251, 231, 215);
			VzPallet[65] = Color.FromArgb(251, 223, 203);
			VzPallet[66] = Color.FromArgb(251, 219, 191);
			VzPallet[67] = Color.FromArgb(251, 211, 179);
			VzPallet[68] = Color.FromArgb(251, 203, 167);
			VzPallet[69] = Color.FromArgb(251, 195, 155);
			VzPallet[70] = Color.FromArgb(255, 187, 143);
			VzPallet[71] = Color.FromArgb(255, 179, 131);
			VzPallet[72] = Color.FromArgb(255, 159, 99);
			VzPallet[73] = Color.FromArgb(235, 139, 79);
			VzPallet[74] = Color.FromArgb(219, 123, 63);
			VzPallet[75] = Color.FromArgb(203, 111, 47);
			VzPallet[76] = Color.FromArgb(183, 95, 31);
			VzPallet[77] = Color.FromArgb(167, 83, 19);
			VzPallet[78] = Color.FromArgb(151, 71, 11);
			VzPallet[79] = Color.FromArgb(131, 51, 11);
			VzPallet[80] = Color.FromArgb(111, 35, 15);
			VzPallet[81] = Color.FromArgb(155, 31, 7);
			VzPallet[82] = Color.FromArgb(191, 63, 15);
			VzPallet[83] = Color.FromArgb(223, 91, 19);
			// Slot 84 repeats slot 22 exactly, (255, 119, 23), so a search from colour back to
			// index over this array would find that colour at two indices.
			VzPallet[84] = Color.FromArgb(255, 119, 23);
			VzPallet[85] = Color.FromArgb(203, 87, 35);
			VzPallet[86] = Color.FromArgb(211, 103, 55);
			VzPallet[87] = Color.FromArgb(227, 143, 95);
			VzPallet[88] = Color.FromArgb(235, 163, 119);
			VzPallet[89] = Color.FromArgb(219, 143, 107);
			VzPallet[90] = Color.FromArgb(203, 127, 95);
			VzPallet[91] = Color.FromArgb(187, 111, 79);
			VzPallet[92] = Color.FromArgb(175, 95, 67);
			VzPallet[93] = Color.FromArgb(159, 75, 55);
			VzPallet[94] = Color.FromArgb(143, 59, 43);
			VzPallet[95] = Color.FromArgb(127, 43, 31);
			VzPallet[96] = Color.FromArgb(115, 23, 19);
			VzPallet[97] = Color.FromArgb(119, 35, 35);
			VzPallet[98] = Color.FromArgb(135, 47, 47);
			VzPallet[99] = Color.FromArgb(151, 63, 63);
			VzPallet[100] = Color.FromArgb(171, 79, 79);
			VzPallet[101] = Color.FromArgb(187, 95, 95);
			VzPallet[102] = Color.FromArgb(203, 115, 115);
			VzPallet[103] = Color.FromArgb(219, 139, 139);
			VzPallet[104] = Color.FromArgb(227, 143, 139);
			VzPallet[105] = Color.FromArgb(219, 111, 123);
			VzPallet[106] = Color.FromArgb(211, 87, 119);
			VzPallet[107] = Color.FromArgb(203, 63, 123);
			VzPallet[108] = Color.FromArgb(255, 151, 159);
			VzPallet[109] = Color.FromArgb(239, 115, 135);
			VzPallet[110] = Color.FromArgb(223, 75, 111);
			VzPallet[111] = Color.FromArgb(207, 39, 87);
			VzPallet[112] = Color.FromArgb(191, 0, 63);
			// Slots 113 to 126 keep green as the lowest channel. The run brightens up to (243,
			// 211, 251) at slot 119, then darkens again down to (43, 0, 67) at slot 126.
			VzPallet[113] = Color.FromArgb(131, 0, 135);
			VzPallet[114] = Color.FromArgb(155, 19, 155);
			VzPallet[115] = Color.FromArgb(175, 47, 175);
			VzPallet[116] = Color.FromArgb(195, 83, 195);
			VzPallet[117] = Color.FromArgb(215, 123, 215);
			VzPallet[118] = Color.FromArgb(235, 167, 235);
			VzPallet[119] = Color.FromArgb(243, 211, 251);
			VzPallet[120] = Color.FromArgb(207, 171, 215);
			VzPallet[121] = Color.FromArgb(187, 139, 211);
			VzPallet[122] = Color.FromArgb(155, 107, 179);
			VzPallet[123] = Color.FromArgb(127, 79, 151);
			VzPallet[124] = Color.FromArgb(99, 55, 123);
			VzPallet[125] = Color.FromArgb(71, 27, 95);
			VzPallet[126] = Color.FromArgb(43, 0, 67);
			VzPallet[127] = Color.FromArgb(39, 43, 71);
			VzPallet[128] = Color.FromArgb(55, 59, 95);
			VzPallet[129] = Color.FromArgb(71, 75, 111);
			VzPallet[130] = Color.FromArgb(83, 91, 123);
			VzPallet[131] = Color.FromArgb(99, 107, 135);
			VzPallet[132] = Color.FromArgb(119, 123, 147);
			VzPallet[133] = Color.FromArgb(143, 139, 159);
			VzPallet[134] = Color.FromArgb(163, 155, 167);
			VzPallet[135] = Color.FromArgb(183, 171, 179);
			VzPallet[136] = Color.FromArgb(207, 187, 191);
			VzPallet[137] = Color.FromArgb(207, 159, 159);
			VzPallet[138] = Color.FromArgb(175, 127, 127);
			VzPallet[139] = Color.FromArgb(143, 95, 95);
			VzPallet[140] = Color.FromArgb(119, 75, 75);
			VzPallet[141] = Color.FromArgb(95, 59, 59);
			VzPallet[142] = Color.FromArgb(99, 39, 15);
			VzPallet[143] = Color.FromArgb(131, 83, 47);
			VzPallet[144] = Color.FromArgb(131, 111, 35);
			VzPallet[145] = Color.FromArgb(147, 139, 55);
			VzPallet[146] = Color.FromArgb(159, 163, 79);
			VzPallet[147] = Color.FromArgb(167, 179, 103);
			VzPallet[148] = Color.FromArgb(175, 195, 135);
			VzPallet[149] = Color.FromArgb(195, 215, 171);
			VzPallet[150] = Color.FromArgb(171, 123, 67);
			VzPallet[151] = Color.FromArgb(167, 151, 75);
			VzPallet[152] = Color.FromArgb(159, 159, 99);
			VzPallet[153] = Color.FromArgb(183, 167, 91);
			VzPallet[154] = Color.FromArgb(191, 183, 99);
			VzPallet[155] = Color.FromArgb(215, 207, 123);
			VzPallet[156] = Color.FromArgb(235, 231, 159);
			VzPallet[157] = Color.FromArgb(247, 243, 151);
			VzPallet[158] = Color.FromArgb(235, 211, 115);
			VzPallet[159] = Color.FromArgb(219, 179, 79);
			VzPallet[160] = Color.FromArgb(207, 147, 43);
			VzPallet[161] = Color.FromArgb(191, 123, 35);
			VzPallet[162] = Color.FromArgb(179, 103, 27);
			// Slots 163 to 180 form one run in which blue climbs from 95 to 255. Red and green
			// rise from 0 and stay equal through slot 166. Green then stays above red until slot
			// 180, where both reach 251.
			VzPallet[163] = Color.FromArgb(0, 0, 95);
			VzPallet[164] = Color.FromArgb(7, 7, 135);
			VzPallet[165] = Color.FromArgb(11, 11, 175);
			VzPallet[166] = Color.FromArgb(27, 27, 219);
			VzPallet[167] = Color.FromArgb(39, 47, 219);
			VzPallet[168] = Color.FromArgb(55, 67, 223);
			VzPallet[169] = Color.FromArgb(71, 83, 227);
			VzPallet[170] = Color.FromArgb(87, 103, 231);
			VzPallet[171] = Color.FromArgb(103, 123, 231);
			VzPallet[172] = Color.FromArgb(119, 139, 235);
			VzPallet[173] = Color.FromArgb(135, 155, 239);
			VzPallet[174] = Color.FromArgb(151, 171, 243);
			VzPallet[175] = Color.FromArgb(167, 191, 243);
			VzPallet[176] = Color.FromArgb(187, 203, 247);
			VzPallet[177] = Color.FromArgb(203, 219, 251);
			VzPallet[178] = Color.FromArgb(223, 235, 255);
			VzPallet[179] = Color.FromArgb(231, 243, 255);
			VzPallet[180] = Color.FromArgb(251, 251, 255);
			// Slots 181 to 186 keep green and blue equal while red falls faster, going from (219,
			// 255, 255) to (0, 183, 183).
			VzPallet[181] = Color.FromArgb(219, 255, 255);
			VzPallet[182] = Color.FromArgb(163, 239, 239);
			VzPallet[183] = Color.FromArgb(115, 223, 223);
			VzPallet[184] = Color.FromArgb(71, 211, 211);
			VzPallet[185] = Color.FromArgb(31, 195, 195);
			VzPallet[186] = Color.FromArgb(0, 183, 183);
			VzPallet[187] = Color.FromArgb(11, 11, 107);
			VzPallet[188] = Color.FromArgb(27, 31, 127);
			VzPallet[189] = Color.FromArgb(43, 51, 147);
			VzPallet[190] = Color.FromArgb(31, 71, 127);
			VzPallet[191] = Color.FromArgb(47, 67, 111);
			VzPallet[192] = Color.FromArgb(23, 51, 71);
			VzPallet[193] = Color.FromArgb(27, 63, 71);
			VzPallet[194] = Color.FromArgb(27, 71, 67);
			VzPallet[195] = Color.FromArgb(43, 87, 63);
			VzPallet[196] = Color.FromArgb(47, 103, 75);
			VzPallet[197] = Color.FromArgb(51, 123, 83);
			VzPallet[198] = Color.FromArgb(79, 135, 95);
			VzPallet[199] = Color.FromArgb(99, 155, 111);
			VzPallet[200] = Color.FromArgb(91, 167, 123);
			VzPallet[201] = Color.FromArgb(111, 175, 135);
			VzPallet[202] = Color.FromArgb(159, 195, 115);
			VzPallet[203] = Color.FromArgb(127, 171, 67);
			VzPallet[204] = Color.FromArgb(99, 151, 27);
			VzPallet[205] = Color.FromArgb(79, 167, 31);
			VzPallet[206] = Color.FromArgb(59, 183, 35);
			VzPallet[207] = Color.FromArgb(43, 199, 51);
			VzPallet[208] = Color.FromArgb(87, 211, 51);
			VzPallet[209] = Color.FromArgb(139, 227, 63);
			VzPallet[210] = Color.FromArgb(195, 239, 75);
			VzPallet[211] = Color.FromArgb(235, 255, 107);
			VzPallet[212] = Color.FromArgb(163, 243, 43);
			VzPallet[213] = Color.FromArgb(107, 231, 27);
			VzPallet[214] = Color.FromArgb(55, 219, 11);
			// Slots 215 to 222 hold blue at 0. After (0, 207, 0), red stays at 7 and green drops
			// by 20 per slot, from 187 to 67.
			VzPallet[215] = Color.FromArgb(0, 207, 0);
			VzPallet[216] = Color.FromArgb(7, 187, 0);
			VzPallet[217] = Color.FromArgb(7, 167, 0);
			VzPallet[218] = Color.FromArgb(7, 147, 0);
			VzPallet[219] = Color.FromArgb(7, 127, 0);
			VzPallet[220] = Color.FromArgb(7, 107, 0);
			VzPallet[221] = Color.FromArgb(7, 87, 0);
			VzPallet[222] = Color.FromArgb(7, 67, 0);
			// Slots 223 to 238 are greys with all three channels equal. The value steps by 12 at
			// both ends and by 16 in between, for example 31, 47, 63 across slots 224 to 226, and
			// ends at 247 in slot 238.
			VzPallet[223] = Color.FromArgb(19, 19, 19);
			VzPallet[224] = Color.FromArgb(31, 31, 31);
			VzPallet[225] = Color.FromArgb(47, 47, 47);
			VzPallet[226] = Color.FromArgb(63, 63, 63);
			VzPallet[227] = Color.FromArgb(79, 79, 79);
			VzPallet[228] = Color.FromArgb(95, 95, 95);
			VzPallet[229] = Color.FromArgb(111, 111, 111);
			VzPallet[230] = Color.FromArgb(127, 127, 127);
			VzPallet[231] = Color.FromArgb(143, 143, 143);
			VzPallet[232] = Color.FromArgb(159, 159, 159);
			VzPallet[233] = Color.FromArgb(175, 175, 175);
			VzPallet[234] = Color.FromArgb(191, 191, 191);
			VzPallet[235] = Color.FromArgb(207, 207, 207);
			VzPallet[236] = Color.FromArgb(223, 223, 223);
			VzPallet[237] = Color.FromArgb(235, 235, 235);
			VzPallet[238] = Color.FromArgb(247, 247, 247);
			// Slots 239 to 248 are blue-tinted greys in which green is 4 above red and blue is 24
			// or 28 above red. Slot 240, for example, is (63, 67, 87).
			VzPallet[239] = Color.FromArgb(43, 47, 71);
			VzPallet[240] = Color.FromArgb(63, 67, 87);
			VzPallet[241] = Color.FromArgb(83, 87, 107);
			VzPallet[242] = Color.FromArgb(103, 107, 127);
			VzPallet[243] = Color.FromArgb(123, 127, 147);
			VzPallet[244] = Color.FromArgb(143, 147, 167);
			VzPallet[245] = Color.FromArgb(159, 163, 187);
			VzPallet[246] = Color.FromArgb(179, 183, 207);
			VzPallet[247] = Color.FromArgb(199, 203, 223);
			VzPallet[248] = Color.FromArgb(219, 223, 243);
			// Slots 249 to 254 keep green and blue equal, sitting 20 to 28 above red. Slot 254,
			// (47, 75, 75), is darker than slot 253, so this run is not in brightness order
			// either.
			VzPallet[249] = Color.FromArgb(39, 59, 59);
			VzPallet[250] = Color.FromArgb(71, 91, 91);
			VzPallet[251] = Color.FromArgb(103, 127, 127);
			VzPallet[252] = Color.FromArgb(135, 159, 159);
			VzPallet[253] = Color.FromArgb(171, 191, 191);
			VzPallet[254] = Color.FromArgb(47, 75, 75);
			// Each line is a plain store, so if two lines named the same index, only the later
			// value would remain.
			VzPallet[255] = Color.FromArgb(0, 0, 0);
			// Null is returned on the only path, so the declared object result tells the caller
			// nothing. The filled array is the method's only output.
			return null;
		}
	}
}
