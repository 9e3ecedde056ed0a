/*
 * Checks how the strip of sixteen swatches takes colours: a drag from the palette, a drag from
 * another swatch, a right click that selects the matching palette swatch, and gradients that fill
 * the following swatches. It also checks that an opened picture is snapped to the palette.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace ColourStudio.Tests
{
	public class StripTests
	{
		[Fact]
		public void PaletteAndStripDragsAndRightClickPutColoursOnTheStrip()
		{
			using (var studio = new Studio())
			{
				var form = studio.Form;
				// A palette drag carries the colour number, 57, and changes only strip position 2.
				Studio.Drop(form.LabCode[2], "57");
				Assert.Equal("9 223 57 127 128 129 130 131 132 133 221 219 217 215 210 39", studio.Code);
				Assert.Equal(studio.Code, form.TB_PaintCode.Text);
				Assert.Equal(form.VzPallet[57], form.LabCode[2].BackColor);
				// A drag from strip swatch 0 carries 1000.
				Studio.Drop(form.LabCode[15], "1000");
				Assert.Equal("9", form.LabNo[15].Text);
				// Right-clicking swatch 4, which holds 128, selects palette colour 128 and raises
				// its border.
				Studio.Raise(form.LabCode[4], "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
				Assert.Equal(128, form.CurrentlySelected);
				Assert.Equal(BorderStyle.Fixed3D, form.LabPal[128].BorderStyle);
				// A strip swatch dropped on itself takes the selected palette colour.
				Studio.Drop(form.LabCode[0], "1000");
				Assert.Equal("128", form.LabNo[0].Text);
			}
		}

		[Fact]
		public void GradientRunsUpOrDownAndStopsAtTheLastSwatch()
		{
			using (var studio = new Studio())
			{
				var form = studio.Form;
				// An up gradient over 8 swatches, dropped as 237 on swatch 12, adds one per
				// swatch, caps at 238 and ends at swatch 15.
				form.MI_UpGrad.PerformClick();
				form.MIGrad[8].PerformClick();
				Assert.True(form.MIGrad[8].Checked && !form.MIGrad[2].Checked && form.MIGrad[16].Visible);
				Studio.Drop(form.LabCode[12], "237");
				Assert.Equal("9 223 224 127 128 129 130 131 132 133 221 219 237 238 238 238", studio.Code);
				form.MI_DownGrad.PerformClick();
				// A down gradient over 3 swatches from 2 gives 2, 1, then 1 again, since it stays
				// at 1 or above; swatch 3 keeps 127.
				form.MIGrad[3].PerformClick();
				Studio.Drop(form.LabCode[0], "2");
				Assert.Equal("2 1 1 127", string.Join(" ", form.LabNo[0].Text, form.LabNo[1].Text, form.LabNo[2].Text, form.LabNo[3].Text));
				// With no gradient, only the dropped swatch changes and the gradient sizes are
				// hidden.
				form.MI_NoGrad.PerformClick();
				Assert.False(form.MIGrad[8].Visible);
				Studio.Drop(form.LabCode[5], "50");
				Assert.Equal("50 130", form.LabNo[5].Text + " " + form.LabNo[6].Text);
			}
		}

		[Fact]
		public void OpenedPictureIsSnappedToTheNearestPaletteColour()
		{
			using (var studio = new Studio())
			{
				// The alternative code offer is declined, so the snapped colours stay as they are.
				studio.Answer = "No";
				studio.DropPicture(Color.FromArgb(250, 2, 2), Color.FromArgb(20, 20, 18));
				Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), studio.Picture.GetPixel(0, 0).ToArgb());
				Assert.Equal(Color.FromArgb(19, 19, 19).ToArgb(), studio.Picture.GetPixel(1, 1).ToArgb());
				Assert.Equal(new[] { "No Paintable colours found, would you like to try the Alternative Repaint code ?" }, studio.Messages);
			}
		}
	}
}
