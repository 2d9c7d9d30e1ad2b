/*
 * Shows a small window that drives a digital I/O card through the WeCrd functions. On load it asks
 * the user to confirm, opens the card at base address 0x180 and keeps the returned handle in
 * hCard. It then sets port 1 to output and ports 2 and 3 to input. The Write button parses the
 * text box and sends the number to port 1, and the Read button shows the value of port 2. Dispose
 * closes the card with the same handle, so every card call depends on Main_Load having run first.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace SimpleIO
{
    public class Main : System.Windows.Forms.Form
    {

        // Form overrides dispose to clean up the component list and close the card.
        protected override void Dispose(bool disposing)
        {
            // The container is disposed only on an explicit dispose and only if one was assigned.
            if (disposing && components is object)
            {
                components.Dispose();
            }
            // Runs on every Dispose call, whether disposing is true or not, and passes whatever
            // hCard holds at that moment.
            WeCrd.we_CloseCard(hCard);
            base.Dispose(disposing);
        }

        [System.Runtime.CompilerServices.AccessedThroughProperty("btnWrite")]
        private Button _btnWrite;

        /// <summary>
        /// Swapping the button moves the Click handler from the old instance to the new one, so
        /// exactly one handler stays attached.
        /// </summary>
        public virtual Button btnWrite
        {
            get
            {
                return _btnWrite;
            }

            // Synchronized locks on the form instance, so two threads can't interleave the unhook
            // and hook steps.
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                if (_btnWrite != null)
                {
                    _btnWrite.Click -= btnWrite_Click;
                }

                _btnWrite = value;
                if (_btnWrite != null)
                {
                    _btnWrite.Click += btnWrite_Click;
                }
            }
        }

        [System.Runtime.CompilerServices.AccessedThroughProperty("Frame1")]
        private GroupBox _Frame1;

        public virtual GroupBox Frame1
        {
            get
            {
                return _Frame1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Frame1 = value;
            }
        }

        [System.Runtime.CompilerServices.AccessedThroughProperty("Frame2")]
        private GroupBox _Frame2;

        public virtual GroupBox Frame2
        {
            get
            {
                return _Frame2;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Frame2 = value;
            }
        }

        [System.Runtime.CompilerServices.AccessedThroughProperty("btnRead")]
        private Button _btnRead;

        public virtual Button btnRead
        {
            get
            {
                return _btnRead;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                if (_btnRead != null)
                {
                    _btnRead.Click -= btnRead_Click;
                }

                _btnRead = value;
                if (_btnRead != null)
                {
                    _btnRead.Click += btnRead_Click;
                }
            }
        }

        [System.Runtime.CompilerServices.AccessedThroughProperty("txtOutValue")]
        private TextBox _txtOutValue;

        public virtual TextBox txtOutValue
        {
            get
            {
                return _txtOutValue;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _txtOutValue = value;
            }
        }

        [System.Runtime.CompilerServices.AccessedThroughProperty("Label4")]
        private Label _Label4;

        public virtual Label Label4
        {
            get
            {
                return _Label4;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Label4 = value;
            }
        }

        [System.Runtime.CompilerServices.AccessedThroughProperty("lblInValue")]
        private Label _lblInValue;

        public virtual Label lblInValue
        {
            get
            {
                return _lblInValue;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _lblInValue = value;
            }
        }

        [System.Runtime.CompilerServices.AccessedThroughProperty("Label2")]
        private Label _Label2;

        public virtual Label Label2
        {
            get
            {
                return _Label2;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Label2 = value;
            }
        }

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Load is subscribed here, but Main_Load only runs when the form is first shown, after
        /// InitializeComponent has built the controls.
        /// </summary>
        public Main()
        {
            Load += Main_Load;
            InitializeComponent();
        }

        /// <summary>
        /// Each control is assigned through its property, which is what wires btnRead and btnWrite
        /// to their click handlers.
        /// </summary>
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            Frame2 = new GroupBox();
            btnRead = new Button();
            lblInValue = new Label();
            Label4 = new Label();
            Frame1 = new GroupBox();
            btnWrite = new Button();
            txtOutValue = new TextBox();
            Label2 = new Label();
            Frame2.SuspendLayout();
            Frame1.SuspendLayout();
            SuspendLayout();
            // 
            // Frame2
            // 
            Frame2.BackColor = System.Drawing.SystemColors.Control;
            Frame2.Controls.AddRange(new Control[] { btnRead, lblInValue, Label4 });
            Frame2.Font = new System.Drawing.Font("Arial", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Conversions.ToByte(0));
            Frame2.ForeColor = System.Drawing.SystemColors.ControlText;
            Frame2.Location = new System.Drawing.Point(52, 94);
            Frame2.Name = "Frame2";
            Frame2.RightToLeft = RightToLeft.No;
            Frame2.Size = new System.Drawing.Size(225, 81);
            Frame2.TabIndex = 6;
            Frame2.TabStop = false;
            Frame2.Text = " Read Port 2: ";
            // 
            // btnRead
            // 
            btnRead.BackColor = System.Drawing.SystemColors.Control;
            btnRead.Cursor = Cursors.Default;
            btnRead.Font = new System.Drawing.Font("Arial", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Conversions.ToByte(0));
            btnRead.ForeColor = System.Drawing.SystemColors.ControlText;
            btnRead.Location = new System.Drawing.Point(152, 32);
            btnRead.Name = "btnRead";
            btnRead.RightToLeft = RightToLeft.No;
            btnRead.Size = new System.Drawing.Size(65, 25);
            btnRead.TabIndex = 2;
            btnRead.Text = "Read";
            // 
            // lblInValue
            // 
            lblInValue.BackColor = System.Drawing.SystemColors.Control;
            lblInValue.BorderStyle = BorderStyle.Fixed3D;
            lblInValue.Cursor = Cursors.Default;
            lblInValue.Font = new System.Drawing.Font("Arial", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Conversions.ToByte(0));
            lblInValue.ForeColor = System.Drawing.SystemColors.ControlText;
            lblInValue.Location = new System.Drawing.Point(64, 32);
            lblInValue.Name = "lblInValue";
            lblInValue.RightToLeft = RightToLeft.No;
            lblInValue.Size = new System.Drawing.Size(73, 20);
            lblInValue.TabIndex = 7;
            // 
            // Label4
            // 
            Label4.BackColor = System.Drawing.SystemColors.Control;
            Label4.Cursor = Cursors.Default;
            Label4.Font = new System.Drawing.Font("Arial", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Conversions.ToByte(0));
            Label4.ForeColor = System.Drawing.SystemColors.ControlText;
            Label4.Location = new System.Drawing.Point(9, 32);
            Label4.Name = "Label4";
            Label4.RightToLeft = RightToLeft.No;
            Label4.Size = new System.Drawing.Size(49, 17);
            Label4.TabIndex = 6;
            Label4.Text = "Value:";
            Label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Frame1
            // 
            Frame1.BackColor = System.Drawing.SystemColors.Control;
            Frame1.Controls.AddRange(new Control[] { btnWrite, txtOutValue, Label2 });
            Frame1.Font = new System.Drawing.Font("Arial", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Conversions.ToByte(0));
            Frame1.ForeColor = System.Drawing.SystemColors.ControlText;
            Frame1.Location = new System.Drawing.Point(52, 6);
            Frame1.Name = "Frame1";
            Frame1.RightToLeft = RightToLeft.No;
            Frame1.Size = new System.Drawing.Size(225, 81);
            Frame1.TabIndex = 5;
            Frame1.TabStop = false;
            Frame1.Text = "Write to Port 1: ";
            // 
            // btnWrite
            // 
            btnWrite.BackColor = System.Drawing.SystemColors.Control;
            btnWrite.Cursor = Cursors.Default;
            btnWrite.Font = new System.Drawing.Font("Arial", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Conversions.ToByte(0));
            btnWrite.ForeColor = System.Drawing.SystemColors.ControlText;
            btnWrite.Location = new System.Drawing.Point(152, 32);
            btnWrite.Name = "btnWrite";
            btnWrite.RightToLeft = RightToLeft.No;
            btnWrite.Size = new System.Drawing.Size(65, 25);
            btnWrite.TabIndex = 1;
            btnWrite.Text = "Write";
            // 
            // txtOutValue
            // 
            txtOutValue.AcceptsReturn = true;
            txtOutValue.AutoSize = false;
            txtOutValue.BackColor = System.Drawing.SystemColors.Window;
            txtOutValue.Cursor = Cursors.IBeam;
            txtOutValue.Font = new System.Drawing.Font("Arial", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Conversions.ToByte(0));
            txtOutValue.ForeColor = System.Drawing.SystemColors.WindowText;
            txtOutValue.Location = new System.Drawing.Point(64, 32);
            txtOutValue.MaxLength = 0;
            txtOutValue.Name = "txtOutValue";
            txtOutValue.RightToLeft = RightToLeft.No;
            txtOutValue.Size = new System.Drawing.Size(73, 20);
            txtOutValue.TabIndex = 0;
            txtOutValue.Text = "";
            // 
            // Label2
            // 
            Label2.BackColor = System.Drawing.SystemColors.Control;
            Label2.Cursor = Cursors.Default;
            Label2.Font = new System.Drawing.Font("Arial", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Conversions.ToByte(0));
            Label2.ForeColor = System.Drawing.SystemColors.ControlText;
            Label2.Location = new System.Drawing.Point(9, 32);
            Label2.Name = "Label2";
            Label2.RightToLeft = RightToLeft.No;
            Label2.Size = new System.Drawing.Size(49, 17);
            Label2.TabIndex = 5;
            Label2.Text = "Value:";
            Label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Main
            // 
            AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            ClientSize = new System.Drawing.Size(328, 181);
            Controls.AddRange(new Control[] { Frame2, Frame1 });
            Name = "Main";
            Text = "Simple I/O  -- Portal API Sample Code";
            Frame2.ResumeLayout(false);
            Frame1.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Blocks in the message loop until the form closes.
        /// </summary>
        [STAThread]
        public static void Start() => Application.Run(new Main());
        /// <summary>
        /// Card handle from we_OpenCard; it is zero before Main_Load runs and negative if the open
        /// failed.
        /// </summary>
        private int hCard;

        private void btnRead_Click(object sender, EventArgs e)
        {
            int RetValue, CurValue = 0;
            // The driver writes the port 2 reading into CurValue through the ref argument, and a
            // negative return is one of the WeCrd error codes.
            RetValue = WeCrd.we_InputValue(hCard, 2, ref CurValue);
            if (RetValue < 0)
            {
                _ = Interaction.MsgBox("Error # " + StringType.FromInteger(RetValue) + " occurred.");
            }

            // On error the label is cleared instead of showing CurValue, which would still be its
            // initial 0.
            lblInValue.Text = RetValue < 0 ? "" : StringType.FromInteger(CurValue);
        }

        private void btnWrite_Click(object sender, EventArgs e)
        {
            int RetValue;
            // Val reads the leading number, so "12abc" gives 12 and an empty box gives 0. The
            // result is clamped to the int range so the checked cast can't overflow. Math.Round
            // rounds halves to even, so "2.5" sends 2 and "3.5" sends 4.
            int CurValue = checked((int)Math.Round(Math.Min(Math.Max(Conversion.Val(txtOutValue.Text), int.MinValue), int.MaxValue)));
            // Any check that the value suits the port is left to the driver, which reports it
            // through a negative return.
            RetValue = WeCrd.we_OutputValue(hCard, 1, CurValue);
            if (RetValue < 0)
            {
                _ = Interaction.MsgBox("Error # " + StringType.FromInteger(RetValue) + " occurred.");
            }
        }

        private void Main_Load(object sender, EventArgs e)
        {
            // Cancel stops the program before the card is opened or port 1 is switched to output.
            if (Interaction.MsgBox("WARNING:  Port 1 is about to be configured as an OUTPUT port." + "\r\n" + "Please remove any device which could cause a data conflict, or else " + "\r\n" + "Cancel the program execution.", MsgBoxStyle.OkCancel | MsgBoxStyle.Exclamation) == MsgBoxResult.Cancel)
            {
                ProjectData.EndApp();
            }

            int BaseAddr = 0x180;
            // Returns a handle on success or a negative WeCrd error code.
            hCard = WeCrd.we_OpenCard(WeCrd.WECRD_155B, BaseAddr);
            if (hCard < 0) // An error occurs if negative
            {
                string msg;
                switch (hCard)
                {
                    // The message prints BaseAddr in decimal, so 0x180 appears as 384.
                    case WeCrd.WECRD_CARD_NOTFOUND:
                        {
                            msg = "CRD155B does not exist at the specified base address." + "\r\n" + "Please be sure the card's base address is set to " + StringType.FromInteger(BaseAddr);
                            break;
                        }

                    default:
                        {
                            msg = "Error occurred while attempting to open the CRD155B card.";
                            break;
                        }
                }
                _ = Interaction.MsgBox(msg);
                // Ends the program, so the configure calls below are only reached with a valid
                // handle.
                ProjectData.EndApp();
            }
            // Port 1 is the only output, matching the startup warning, and btnRead reads only port
            // 2 of the two inputs.
            WeCrd.we_ConfigureCard(hCard, 1, WeCrd.WECRD_OUTPUT);
            WeCrd.we_ConfigureCard(hCard, 2, WeCrd.WECRD_INPUT);
            WeCrd.we_ConfigureCard(hCard, 3, WeCrd.WECRD_INPUT);
        }
    }
}
