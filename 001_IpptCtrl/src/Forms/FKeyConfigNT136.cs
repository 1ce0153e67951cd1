/*
 * A fixed dialog for editing one key: a label of up to 20 typed characters, whether the key number
 * is shown with it, and the character and background colors. The property overrides map the base
 * form's settings onto controls. The label is kept in the base class; it is copied into the text
 * box when set and copied back on every edit. SetConfigForm supplies the captions.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace IpptCtrl.Forms
{
    public class FKeyConfigNT136 : FKeyConfigBaseForm
    {
        private Label mlblKeyLabel;
        private CheckBox mchkKeyNumber;
        private Button mbtnOk;
        private Button mbtnCancel;
        private Label mlblFore;
        private Label mlblBack;
        private Button mbtnFore;
        /// <summary>
        /// One color dialog serves both swatch buttons. It is seeded with the clicked swatch's
        /// current color before each show.
        /// </summary>
        private ColorDialog mColorPicker;
        private GroupBox mSeparator;
        private Button mbtnBack;
        private TextBox mtxtKeyLabel;

        public FKeyConfigNT136()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            mlblKeyLabel = new Label();
            mtxtKeyLabel = new TextBox();
            mchkKeyNumber = new CheckBox();
            mbtnOk = new Button();
            mbtnCancel = new Button();
            mlblFore = new Label();
            mlblBack = new Label();
            mbtnFore = new Button();
            mbtnBack = new Button();
            mSeparator = new GroupBox();
            mColorPicker = new ColorDialog();
            SuspendLayout();
            //
            // mlblKeyLabel
            //
            mlblKeyLabel.Location = new Point(25, 18);
            mlblKeyLabel.Name = "mlblKeyLabel";
            mlblKeyLabel.Size = new Size(198, 36);
            mlblKeyLabel.TabIndex = 0;
            mlblKeyLabel.Text = "Key label programmed on this PC: (Max. 20 characters)";
            //
            // mtxtKeyLabel
            //
            mtxtKeyLabel.Location = new Point(242, 18);
            mtxtKeyLabel.MaxLength = 20;
            mtxtKeyLabel.Name = "mtxtKeyLabel";
            mtxtKeyLabel.Size = new Size(176, 20);
            mtxtKeyLabel.TabIndex = 1;
            mtxtKeyLabel.Text = "";
            mtxtKeyLabel.TextChanged += new EventHandler(mtxtKeyLabel_TextChanged);
            //
            // mchkKeyNumber
            //
            mchkKeyNumber.Location = new Point(18, 62);
            mchkKeyNumber.Name = "mchkKeyNumber";
            mchkKeyNumber.Size = new Size(392, 24);
            mchkKeyNumber.TabIndex = 2;
            mchkKeyNumber.Text = "Display key number with  key label";
            //
            // mbtnOk
            //
            mbtnOk.DialogResult = DialogResult.OK;
            mbtnOk.Location = new Point(264, 158);
            mbtnOk.Name = "mbtnOk";
            mbtnOk.TabIndex = 8;
            mbtnOk.Text = "&OK";
            //
            // mbtnCancel
            //
            mbtnCancel.DialogResult = DialogResult.Cancel;
            mbtnCancel.Location = new Point(348, 158);
            mbtnCancel.Name = "mbtnCancel";
            mbtnCancel.TabIndex = 9;
            mbtnCancel.Text = "&Cancel";
            //
            // mlblFore
            //
            mlblFore.Location = new Point(112, 94);
            mlblFore.Name = "mlblFore";
            mlblFore.Size = new Size(268, 18);
            mlblFore.TabIndex = 4;
            mlblFore.Text = "Color - Character:";
            //
            // mlblBack
            //
            mlblBack.Location = new Point(112, 116);
            mlblBack.Name = "mlblBack";
            mlblBack.Size = new Size(268, 18);
            mlblBack.TabIndex = 6;
            mlblBack.Text = "Color - Background:";
            //
            // mbtnFore
            //
            mbtnFore.FlatStyle = FlatStyle.Popup;
            mbtnFore.Location = new Point(88, 94);
            mbtnFore.Name = "mbtnFore";
            mbtnFore.Size = new Size(16, 16);
            mbtnFore.TabIndex = 3;
            mbtnFore.Click += new EventHandler(Event_ColorSelect);
            //
            // mbtnBack
            //
            mbtnBack.FlatStyle = FlatStyle.Popup;
            mbtnBack.Location = new Point(88, 114);
            mbtnBack.Name = "mbtnBack";
            mbtnBack.Size = new Size(16, 16);
            mbtnBack.TabIndex = 5;
            mbtnBack.Click += new EventHandler(Event_ColorSelect);
            //
            // mSeparator
            //
            mSeparator.Location = new Point(6, 148);
            mSeparator.Name = "mSeparator";
            mSeparator.Size = new Size(418, 3);
            mSeparator.TabIndex = 7;
            mSeparator.TabStop = false;
            //
            // mColorPicker
            //
            mColorPicker.AnyColor = true;
            mColorPicker.FullOpen = true;
            //
            // FKeyConfigNT136
            //
            AcceptButton = mbtnOk;
            AutoScaleBaseSize = new Size(5, 13);
            CancelButton = mbtnCancel;
            ClientSize = new Size(432, 190);
            Controls.Add(mSeparator);
            Controls.Add(mbtnFore);
            Controls.Add(mlblFore);
            Controls.Add(mbtnCancel);
            Controls.Add(mbtnOk);
            Controls.Add(mchkKeyNumber);
            Controls.Add(mtxtKeyLabel);
            Controls.Add(mlblKeyLabel);
            Controls.Add(mlblBack);
            Controls.Add(mbtnBack);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FKeyConfigNT136";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
        }

        public override bool UserNumbered
        {
            get { return mchkKeyNumber.Checked; }
            set { mchkKeyNumber.Checked = value; }
        }
        public override bool UserLabelFromPbx
        {
            get { return false; /* not implemented */ }
            set { /* not implemented */ }
        }
        /// <summary>
        /// The character color has no field of its own. It lives only in the swatch button's
        /// BackColor, which the picker also reads and writes.
        /// </summary>
        public override Color UserForeColor
        {
            get { return mbtnFore.BackColor; }
            set { mbtnFore.BackColor = value; }
        }
        public override Color UserBackColor
        {
            get { return mbtnBack.BackColor; }
            set { mbtnBack.BackColor = value; }
        }
        public override string UserLabel
        {
            get { return base.UserLabel; }
            set
            {
                base.UserLabel = value;
                // Setting the text box raises TextChanged, which writes the same text back to
                // base.UserLabel. MaxLength limits typing, not this assignment, so a longer label
                // is kept whole.
                mtxtKeyLabel.Text = base.UserLabel;
            }
        }
        public override int UserNumber
        {
            get { return base.UserNumber; }
            set
            {
                base.UserNumber = value;
                // The title is FormTitle with the number as its argument, so 5 fills the format's
                // placeholder with 5.
                Text = string.Format(FormTitle, value);
            }
        }
        /// <summary>
        /// A null key-number caption hides the checkbox. A null color caption hides that color's
        /// swatch button, but its label stays.
        /// </summary>
        public override void SetConfigForm(
            string inLabelUser, string inKeyNumber,
            string inForeColor, string inBackColor,
            string inLabelPbx, string inOK, string inCancel)
        {
            mlblKeyLabel.Text = inLabelUser;
            mchkKeyNumber.Text = inKeyNumber;
            if (inKeyNumber == null)
            {
                mchkKeyNumber.Visible = false;
            }
            else
            {
                mchkKeyNumber.Visible = true;
            }
            mlblFore.Text = inForeColor;
            if (inForeColor == null)
            {
                mbtnFore.Visible = false;
            }
            else
            {
                mbtnFore.Visible = true;
            }
            mlblBack.Text = inBackColor;
            if (inBackColor == null)
            {
                mbtnBack.Visible = false;
            }
            else
            {
                mbtnBack.Visible = true;
            }
            mbtnOk.Text = inOK;
            mbtnCancel.Text = inCancel;
        }

        private void Event_ColorSelect(object sender, EventArgs e)
        {
            // The sender picks which swatch to edit. Any other sender does nothing.
            if (sender.Equals(mbtnFore))
            {
                mColorPicker.Color = mbtnFore.BackColor;
                // Cancelling the picker leaves the swatch color unchanged.
                if (DialogResult.OK == mColorPicker.ShowDialog(this))
                {
                    mbtnFore.BackColor = mColorPicker.Color;
                }
            }
            else if (sender.Equals(mbtnBack))
            {
                mColorPicker.Color = mbtnBack.BackColor;
                if (DialogResult.OK == mColorPicker.ShowDialog(this))
                {
                    mbtnBack.BackColor = mColorPicker.Color;
                }
            }
        }

        private void mtxtKeyLabel_TextChanged(object sender, EventArgs e)
        {
            // This keeps UserLabel equal to the typed text while the dialog is still open, before
            // OK or Cancel.
            base.UserLabel = mtxtKeyLabel.Text;
        }
    }
}
