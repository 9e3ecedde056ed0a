/*
 * Shows a fixed dialog with the program name and the assembly version. Whenever it closes, the
 * form that opened it is enabled again and brought to the front.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace ColourStudio
{
public class About : Form
{
    private Label Label_Name;
    private Button Button_OK;

    private object CallingForm;

    public About(object caller)
    {
        Closing += About_Closing;
        InitializeComponent();
        this.CallingForm = caller;
    }

    private void InitializeComponent()
    {
        Label_Name = new Label();
        Button_OK = new Button();
        SuspendLayout();
        //
        //Label_Name
        //
        Label_Name.Location = new Point(8, 16);
        Label_Name.Name = "Label_Name";
        Label_Name.Size = new Size(256, 32);
        Label_Name.Text = "Colour Studio" + "\r\n" + "Version " + typeof(About).Assembly.GetName().Version.ToString();
        Label_Name.TextAlign = ContentAlignment.MiddleCenter;
        //
        //Button_OK
        //
        Button_OK.Location = new Point(100, 56);
        Button_OK.Name = "Button_OK";
        Button_OK.Text = "OK";
        Button_OK.Click += new EventHandler(Button_OK_Click);
        //
        //About
        //
        AutoScaleBaseSize = new Size(5, 13);
        BackColor = Color.Silver;
        ClientSize = new Size(272, 88);
        Controls.Add(Label_Name);
        Controls.Add(Button_OK);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        Name = "About";
        StartPosition = FormStartPosition.CenterScreen;
        Text = "About";
        ResumeLayout(false);
    }

    private void About_Closing(object sender, CancelEventArgs e)
    {
        // The caller is held only as an object, so it is reached by Visual Basic late binding,
        // which matches member names regardless of case.
        NewLateBinding.LateSet(CallingForm, null, "enabled", new object[] { true }, null, null);
        NewLateBinding.LateCall(CallingForm, null, "bringtofront", new object[0], null, null, null, true);
    }

    private void Button_OK_Click(object sender, EventArgs e)
    {
        Close();
    }
}
}
