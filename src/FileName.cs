/*
 * Borderless dialog that asks for a type and a name for a paint code handed in by the calling
 * form. OK checks both boxes, passes type, name and code to the caller's AddCodeToList by late
 * binding, then closes. Cancel just closes. Closing by either button re-enables the caller and
 * brings it to the front, and loading centres the dialog over the caller.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace ColourStudio
{
public class FileName : Form
{
    private Button Button_OK;
    private Button Button_Cancel;
    private TextBox TB_CodeType;
    private TextBox TB_CodeName;
    private Label Label1;
    private Label Label2;
    private Label Label_Border;

    private object CallingForm;
    /// <summary>
    /// Received at construction and passed on unchanged as the third argument of AddCodeToList.
    /// </summary>
    private string PaintCode;

    public FileName(object caller, string Code)
    {
        Closing += FileName_Closing;
        Load += new EventHandler(FileName_Load);
        InitializeComponent();
        this.CallingForm = caller;
        this.PaintCode = Code;
    }

    private void InitializeComponent()
    {
        Label1 = new Label();
        Label2 = new Label();
        TB_CodeType = new TextBox();
        TB_CodeName = new TextBox();
        Button_OK = new Button();
        Button_Cancel = new Button();
        Label_Border = new Label();
        SuspendLayout();
        //
        //Label1
        //
        Label1.Location = new Point(8, 16);
        Label1.Name = "Label1";
        Label1.Size = new Size(64, 16);
        Label1.Text = "Code Type";
        Label1.TextAlign = ContentAlignment.MiddleLeft;
        //
        //Label2
        //
        Label2.Location = new Point(8, 40);
        Label2.Name = "Label2";
        Label2.Size = new Size(64, 16);
        Label2.Text = "Code Name";
        Label2.TextAlign = ContentAlignment.MiddleLeft;
        //
        //TB_CodeType
        //
        TB_CodeType.Location = new Point(72, 16);
        TB_CodeType.Name = "TB_CodeType";
        TB_CodeType.Size = new Size(192, 20);
        TB_CodeType.TabIndex = 5;
        //
        //TB_CodeName
        //
        TB_CodeName.Location = new Point(72, 40);
        TB_CodeName.Name = "TB_CodeName";
        TB_CodeName.Size = new Size(192, 20);
        TB_CodeName.TabIndex = 6;
        //
        //Button_OK
        //
        Button_OK.Location = new Point(56, 64);
        Button_OK.Name = "Button_OK";
        Button_OK.TabIndex = 7;
        Button_OK.Text = "OK";
        Button_OK.Click += new EventHandler(Button_OK_Click);
        //
        //Button_Cancel
        //
        Button_Cancel.Location = new Point(160, 64);
        Button_Cancel.Name = "Button_Cancel";
        Button_Cancel.TabIndex = 8;
        Button_Cancel.Text = "Cancel";
        Button_Cancel.Click += new EventHandler(Button_Cancel_Click);
        //
        //Label_Border
        //
        Label_Border.BorderStyle = BorderStyle.FixedSingle;
        Label_Border.Location = new Point(0, 0);
        Label_Border.Name = "Label_Border";
        //
        //FileName
        //
        AutoScaleBaseSize = new Size(5, 13);
        BackColor = Color.Silver;
        ClientSize = new Size(272, 96);
        Controls.Add(Label1);
        Controls.Add(Label2);
        Controls.Add(TB_CodeType);
        Controls.Add(TB_CodeName);
        Controls.Add(Button_OK);
        Controls.Add(Button_Cancel);
        Controls.Add(Label_Border);
        FormBorderStyle = FormBorderStyle.None;
        Name = "FileName";
        Text = "FileName";
        ResumeLayout(false);
    }

    private void FileName_Closing(object sender, CancelEventArgs e)
    {
        NewLateBinding.LateSet(CallingForm, null, "enabled", new object[] { true }, null, null);
        NewLateBinding.LateCall(CallingForm, null, "bringtofront", new object[0], null, null, null, true);
    }

    private void Button_OK_Click(object sender, EventArgs e)
    {
        // An empty box, or one holding a single space, is refused with a message and the dialog
        // stays open for another try; the type is checked before the name.
        if (TB_CodeType.Text != "" & TB_CodeType.Text != " ")
        {
            if (TB_CodeName.Text != "" & TB_CodeName.Text != " ")
            {
                NewLateBinding.LateCall(CallingForm, null, "AddCodeToList", new object[] { TB_CodeType.Text, TB_CodeName.Text, PaintCode }, null, null, null, true);
                Close();
            }
            else
            {
                Interaction.MsgBox("Error, Invalid Code Name");
            }
        }
        else
        {
            Interaction.MsgBox("Error, Invalid Type Name");
        }
    }

    private void Button_Cancel_Click(object sender, EventArgs e)
    {
        Close();
    }

    // This code calculates the size and position to move the form to
    private void FileName_Load(object sender, EventArgs e)
    {
        // The caller is typed as object, so its location and size are read by late binding.
        int x = Conversions.ToInteger(NewLateBinding.LateGet(NewLateBinding.LateGet(CallingForm, null, "location", new object[0], null, null, null), null, "x", new object[0], null, null, null));
        int y = Conversions.ToInteger(NewLateBinding.LateGet(NewLateBinding.LateGet(CallingForm, null, "location", new object[0], null, null, null), null, "y", new object[0], null, null, null));
        int W = Conversions.ToInteger(NewLateBinding.LateGet(CallingForm, null, "width", new object[0], null, null, null));
        int H = Conversions.ToInteger(NewLateBinding.LateGet(CallingForm, null, "height", new object[0], null, null, null));
        // Math.Round rounds halves to even: a width gap of 129 gives 64.5 and so 64, and the left
        // edge becomes the caller's x plus 64.
        int i = Convert.ToInt32(Math.Round((W - this.Width) / 2.0));
        int j = Convert.ToInt32(Math.Round((H - this.Height) / 2.0));
        Location = new Point(i + x, j + y);
        // The form has no border of its own, so this single-line label stretched to the form's
        // size draws the frame.
        Label_Border.Size = Size;
    }
}
}
