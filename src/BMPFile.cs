/*
 * A borderless dialog that collects a group, picked from the entries of a supplied ListBox, and a
 * name, then passes both to the form that opened it through late-bound calls. The two-argument
 * constructor stores the caller and the list. Load copies the list into the combo box and centres
 * the dialog over the caller. OK checks both fields, calls the caller's AddBmpToList and closes.
 * Closing, by either button, sets the caller's enabled property back to true and brings it to the
 * front.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace ColourStudio
{
public class BmpFile : Form
{

    /// <summary>
    /// Backing fields for the control properties below. Only the two button setters attach event
    /// handlers.
    /// </summary>
    [AccessedThroughProperty("Button_OK")]
    private Button _Button_OK;
    [AccessedThroughProperty("TB_BMPName")]
    private TextBox _TB_BMPName;
    [AccessedThroughProperty("Label1")]
    private Label _Label1;
    [AccessedThroughProperty("CB_BMPGroup")]
    private ComboBox _CB_BMPGroup;
    [AccessedThroughProperty("Label_Border")]
    private Label _Label_Border;
    [AccessedThroughProperty("Button_Cancel")]
    private Button _Button_Cancel;
    [AccessedThroughProperty("Label2")]
    private Label _Label2;

    /// <summary>
    /// Reached only through late binding. It must have location, width, height, enabled,
    /// bringtofront and AddBmpToList members at run time, or those calls throw.
    /// </summary>
    private object CallingForm;
    /// <summary>
    /// Its items are copied into CB_BMPGroup each time the form loads.
    /// </summary>
    private ListBox DIRs;

    public BmpFile()
    {
        Closing += BMPFile_Closing;
        Load += new EventHandler(BMPFile_Load);
        InitializeComponent();
    }

    //Form overrides dispose to clean up the component list.
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if ((components != null))
            {
                components.Dispose();
            }
        }
        base.Dispose(disposing);
    }

    internal virtual Label Label2
    {
        get
        {
            return _Label2;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            if (_Label2 != null)
            {
            }
            _Label2 = value;
            if (_Label2 != null)
            {
            }
        }
    }


    internal virtual Button Button_OK
    {
        get
        {
            return _Button_OK;
        }
        // Removing Click from the old button before adding it to the new one means a replaced
        // button keeps no stale handler and a new one never gets it twice.
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            if (_Button_OK != null)
                _Button_OK.Click -= Button_OK_Click;
            _Button_OK = value;
            if (_Button_OK != null)
                _Button_OK.Click += Button_OK_Click;
        }
    }


    internal virtual Button Button_Cancel
    {
        get
        {
            return _Button_Cancel;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            if (_Button_Cancel != null)
                _Button_Cancel.Click -= Button_Cancel_Click;
            _Button_Cancel = value;
            if (_Button_Cancel != null)
                _Button_Cancel.Click += Button_Cancel_Click;
        }
    }


    internal virtual Label Label1
    {
        get
        {
            return _Label1;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            if (_Label1 != null)
            {
            }
            _Label1 = value;
            if (_Label1 != null)
            {
            }
        }
    }


    internal virtual Label Label_Border
    {
        get
        {
            return _Label_Border;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            if (_Label_Border != null)
            {
            }
            _Label_Border = value;
            if (_Label_Border != null)
            {
            }
        }
    }

    internal virtual ComboBox CB_BMPGroup
    {
        get
        {
            return _CB_BMPGroup;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            if (_CB_BMPGroup != null)
            {
            }
            _CB_BMPGroup = value;
            if (_CB_BMPGroup != null)
            {
            }
        }
    }

    internal virtual TextBox TB_BMPName
    {
        get
        {
            return _TB_BMPName;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            if (_TB_BMPName != null)
            {
            }
            _TB_BMPName = value;
            if (_TB_BMPName != null)
            {
            }
        }
    }
    //Required by the Windows Form Designer
    private IContainer components;

    //NOTE: The following procedure is required by the Windows Form Designer
    //It can be modified using the Windows Form Designer.  
    //Do not modify it using the code editor.
    [DebuggerStepThrough()]
    private void InitializeComponent()
    {
        Label2 = new Label();
        Button_OK = new Button();
        CB_BMPGroup = new ComboBox();
        TB_BMPName = new TextBox();
        Button_Cancel = new Button();
        Label1 = new Label();
        Label_Border = new Label();
        SuspendLayout();
        //
        //Label2
        //
        Label2.Location = new Point(8, 40);
        Label2.Name = "Label2";
        Label2.Size = new Size(64, 16);
        Label2.TabIndex = 11;
        Label2.Text = "BMP Name";
        Label2.TextAlign = ContentAlignment.MiddleLeft;
        //
        //Button_OK
        //
        Button_OK.Location = new Point(56, 64);
        Button_OK.Name = "Button_OK";
        Button_OK.TabIndex = 8;
        Button_OK.Text = "OK";
        //
        //CB_BMPGroup
        //
        CB_BMPGroup.Location = new Point(72, 16);
        CB_BMPGroup.Name = "CB_BMPGroup";
        CB_BMPGroup.Size = new Size(192, 21);
        CB_BMPGroup.TabIndex = 6;
        //
        //TB_BMPName
        //
        TB_BMPName.Location = new Point(72, 40);
        TB_BMPName.Name = "TB_BMPName";
        TB_BMPName.Size = new Size(192, 20);
        TB_BMPName.TabIndex = 5;
        TB_BMPName.Text = "";
        //
        //Button_Cancel
        //
        Button_Cancel.Location = new Point(160, 64);
        Button_Cancel.Name = "Button_Cancel";
        Button_Cancel.TabIndex = 7;
        Button_Cancel.Text = "Cancel";
        //
        //Label1
        //
        Label1.Location = new Point(8, 16);
        Label1.Name = "Label1";
        Label1.Size = new Size(64, 16);
        Label1.TabIndex = 10;
        Label1.Text = "BMP Group";
        Label1.TextAlign = ContentAlignment.MiddleLeft;
        //
        //Label_Border
        //
        Label_Border.BorderStyle = BorderStyle.FixedSingle;
        Label_Border.Location = new Point(0, 0);
        Label_Border.Name = "Label_Border";
        Label_Border.Size = new Size(80, 8);
        Label_Border.TabIndex = 9;
        //
        //BMPFile
        //
        AutoScaleBaseSize = new Size(5, 13);
        BackColor = Color.Silver;
        ClientSize = new Size(272, 96);
        Controls.Add(Label2);
        Controls.Add(Button_OK);
        Controls.Add(CB_BMPGroup);
        Controls.Add(TB_BMPName);
        Controls.Add(Button_Cancel);
        Controls.Add(Label1);
        Controls.Add(Label_Border);
        FormBorderStyle = FormBorderStyle.None;
        Name = "BmpFile";
        Text = "BmpFile";
        ResumeLayout(false);
    }
    #region frm_BMPFile_Closing
    private void BMPFile_Closing(object sender, CancelEventArgs e)
    {
        // Runs on every close, from OK or Cancel, so the caller is re-enabled whichever way the
        // dialog ends.
        NewLateBinding.LateSet(CallingForm, null, "enabled", new object[] { true }, null, null);
        NewLateBinding.LateCall(CallingForm, null, "bringtofront", new object[0], null, null, null, true);
    }
        private void Button_OK_Click(object sender, EventArgs e)
        {
            // Only an empty string or a single space is rejected. Two spaces or tabs pass. The &
            // evaluates both comparisons, with no short-circuit.
            if (CB_BMPGroup.Text != "" & CB_BMPGroup.Text != " ")
            {
                if (TB_BMPName.Text != "" & TB_BMPName.Text != " ")
                {
                    object[] args = new object[] { CB_BMPGroup.Text, TB_BMPName.Text };
                    // Both entries are true, so the late binder may copy back values that
                    // AddBmpToList changed through by-reference parameters. Afterwards each flag
                    // tells whether that argument was copied back.
                    bool[] copyBack = new bool[] { true, true };
                    NewLateBinding.LateCall(CallingForm, null, "AddBmpToList", args, null, null, copyBack, true);
                    // Writes any changed name or group back into the fields before the form
                    // closes.
                    if (copyBack[1])
                        TB_BMPName.Text = Conversions.ToString(args[1]);
                    if (copyBack[0])
                        CB_BMPGroup.Text = Conversions.ToString(args[0]);
                    // Close raises the Closing handler, which restores the caller.
                    Close();
                }
                else
                {
                    Interaction.MsgBox("Error, Invalid BMP Name");
                }
            }
            else
            {
                Interaction.MsgBox("Error, Invalid Group Name");
            }
        }
    #endregion

        #region frm_BMPFile_Cancel
        private void Button_Cancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    #endregion

    #region frm_BMPFile_Load    
    /// <summary>
    /// The caller must pass itself and a non-null ListBox. Load reads both.
    /// </summary>
    public BmpFile(object caller, ListBox DIRLB)
    {
        Closing += BMPFile_Closing;
        Load += new EventHandler(BMPFile_Load);
        InitializeComponent();
        this.CallingForm = caller;
        this.DIRs = DIRLB;
    }

    // This code calculates the size and position to move the form to
    private void BMPFile_Load(object sender, EventArgs e)
    {
        // Clearing first keeps the combo box from gaining duplicate entries.
        CB_BMPGroup.Items.Clear();
        int i;
        for (i = 0; i <= DIRs.Items.Count - 1; i += 1)
            CB_BMPGroup.Items.Add(DIRs.Items[i]);
        int x = Conversions.ToInteger(NewLateBinding.LateGet(NewLateBinding.LateGet(CallingForm, null, "location", new object[0], null, null, null), null, "x", new object[0], null, null, null));
        int y = Conversions.ToInteger(NewLateBinding.LateGet(NewLateBinding.LateGet(CallingForm, null, "location", new object[0], null, null, null), null, "y", new object[0], null, null, null));
        int W = Conversions.ToInteger(NewLateBinding.LateGet(CallingForm, null, "width", new object[0], null, null, null));
        int H = Conversions.ToInteger(NewLateBinding.LateGet(CallingForm, null, "height", new object[0], null, null, null));
        // Centres the dialog over the caller. For example, a caller 400 wide at x=100 with this
        // form 272 wide gives (400-272)/2 = 64, so the form's x is 164. A caller smaller than the
        // dialog gives a negative offset.
        i = Convert.ToInt32(Math.Round((W - this.Width) / 2.0));
        int j = Convert.ToInt32(Math.Round((H - this.Height) / 2.0));
        Location = new Point(i + x, j + y);
        // Stretches the FixedSingle label across the whole form so it draws the outline that the
        // borderless form otherwise lacks.
        Label_Border.Size = Size;
    }
    #endregion
}
}
