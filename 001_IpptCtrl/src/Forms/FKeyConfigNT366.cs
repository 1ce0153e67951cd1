using System.Drawing;
using System.Windows.Forms;

namespace IpptCtrl.Forms
{
    /// <summary>
    /// Dialog for one NT366 key: the NT136 dialog plus a check box that makes the key show the
    /// label programmed on the PBX.
    /// </summary>
    public class FKeyConfigNT366 : FKeyConfigNT136
    {
        private const int PBX_CHECK_TOP = 140;
        private const int PBX_CHECK_HEIGHT = 28;

        private CheckBox mchkLabelPbx;

        public FKeyConfigNT366()
        {
            SuspendLayout();
            // The separator and the OK and Cancel buttons move down to make room for the check
            // box.
            foreach (Control lControl in Controls)
            {
                if (lControl.Top >= PBX_CHECK_TOP)
                    lControl.Top += PBX_CHECK_HEIGHT;
            }
            //
            // mchkLabelPbx
            //
            mchkLabelPbx = new CheckBox();
            mchkLabelPbx.Location = new Point(18, PBX_CHECK_TOP);
            mchkLabelPbx.Name = "mchkLabelPbx";
            mchkLabelPbx.Size = new Size(392, 24);
            mchkLabelPbx.TabIndex = 7;
            mchkLabelPbx.Text = "Display key label programmed on PBX";
            Controls.Add(mchkLabelPbx);
            ClientSize = new Size(ClientSize.Width, ClientSize.Height + PBX_CHECK_HEIGHT);
            Name = "FKeyConfigNT366";
            ResumeLayout(false);
        }

        public override bool UserLabelFromPbx
        {
            get { return mchkLabelPbx.Checked; }
            set { mchkLabelPbx.Checked = value; }
        }

        public override void SetConfigForm(
            string inLabelUser, string inKeyNumber,
            string inForeColor, string inBackColor,
            string inLabelPbx, string inOK, string inCancel)
        {
            base.SetConfigForm(inLabelUser, inKeyNumber, inForeColor, inBackColor, inLabelPbx, inOK, inCancel);
            mchkLabelPbx.Text = inLabelPbx;
        }
    }
}
