using System.Drawing;
using System.Windows.Forms;

namespace IpptCtrl.Forms
{
    /// <summary>
    /// The key dialog that FKeyGroup fills, shows and reads back. Each product's dialog gives the
    /// controls behind the abstract members.
    /// </summary>
    public abstract class FKeyConfigBaseForm : Form
    {
        private string mFormTitle = string.Empty;
        private string mUserLabel = string.Empty;
        private int mUserNumber;

        /// <summary>
        /// The title format, with the key number as {0}.
        /// </summary>
        public string FormTitle
        {
            get { return mFormTitle; }
            set { mFormTitle = value; }
        }

        public virtual string UserLabel
        {
            get { return mUserLabel; }
            set { mUserLabel = value; }
        }

        public virtual int UserNumber
        {
            get { return mUserNumber; }
            set { mUserNumber = value; }
        }

        public abstract bool UserNumbered { get; set; }
        public abstract bool UserLabelFromPbx { get; set; }
        public abstract Color UserForeColor { get; set; }
        public abstract Color UserBackColor { get; set; }

        public abstract void SetConfigForm(
            string inLabelUser, string inKeyNumber,
            string inForeColor, string inBackColor,
            string inLabelPbx, string inOK, string inCancel);
    }
}
