using System.Drawing;
using System.Windows.Forms;
using IpptCtrl.Buttons;
using IpptCtrl.Text;

namespace IpptCtrl.FlexibleKey
{
    /// <summary>
    /// Summary description for FKeyGroupItem.
    /// </summary>
    public class FKeyGroupItem : BaseUserControl
    {
        /// <summary>
        /// When the label and the button are next to eachother, this will
        /// be the spacing separation (pixels).
        /// </summary>
        private const int FKEYGROUP_HORIZONTAL_SPACING = 2;

        /// <summary>
        /// The Alignment setter rejects Unknown.
        /// </summary>
        public enum FKeyGroupAlignment
        {
            Unknown = 0,
            Left,
            Right
        }

        private KeyLabel mLabel;
        private BaseButton mButton;

        private FKeyGroupAlignment mAlignment = FKeyGroupAlignment.Left;

        /// <summary>
        /// The FKG's label.
        /// </summary>
        /// <remarks>
        /// Procedure:
        /// - Throw away current object
        /// - Insert new object
        /// - Realign items based on visibility
        /// </remarks>
        public KeyLabel Label
        {
            set
            {
                // Null is ignored. The old label is only removed from Controls, not disposed, so
                // the caller still owns it.
                if (value != null)
                {
                    if (mLabel != null)
                        Controls.Remove(mLabel);

                    mLabel = value;
                    Controls.Add(mLabel);

                    RefreshLayout();
                }
            }
            get { return mLabel; }
        }

        public MultiStateButton Button
        {
            set
            {
                if (value != null)
                {
                    if (mButton != null)
                        Controls.Remove(mButton);

                    mButton = value;
                    Controls.Add(mButton);

                    RefreshLayout();
                }
            }
            // The setter accepts only MultiStateButton, so the cast holds for anything set here.
            get { return mButton as MultiStateButton; }
        }

        /// <summary>
        /// The alignment of the label with respect to the button.
        /// </summary>
        public FKeyGroupAlignment Alignment
        {
            set
            {
                // Unknown is ignored, so a constructor given Unknown keeps the default Left.
                if ((value != mAlignment) && (value != FKeyGroupAlignment.Unknown))
                {
                    mAlignment = value;
                    RefreshLayout();
                }
            }

            get { return mAlignment; }
        }

        /// <summary>
        /// C'tor
        /// </summary>
        /// <param name="inAlignment">The orientation of this FKG</param>
        public FKeyGroupItem(FKeyGroupAlignment inAlignment)
        {
            // Label and button are not set yet, so RefreshLayout does nothing until both are.
            Alignment = inAlignment;
        }

        protected void RefreshLayout()
        {
            if ((mButton == null) || (mLabel == null))
                return;

            // Height follows the label. For example, a 100×40 label and a 30×30 button give a
            // 132×40 group.
            Size = new Size(mLabel.Width + mButton.Width + FKEYGROUP_HORIZONTAL_SPACING, mLabel.Height);

            if (Alignment == FKeyGroupAlignment.Left)
            {
                // Halving centres the button: (40 - 30) >> 1 = 5. A button taller than the label
                // gets a negative Y.
                mButton.Location = new Point(0, (mLabel.Height - mButton.Height) >> 1);
                mLabel.Location = new Point(mButton.Width + FKEYGROUP_HORIZONTAL_SPACING, 0);
            }
            else // align right
            {
                mLabel.Location = new Point(0, 0);
                mButton.Location = new Point(mLabel.Width + FKEYGROUP_HORIZONTAL_SPACING, (mLabel.Height - mButton.Height) >> 1);
            }
        }
    }
} // namespace IpptCtrl.FlexibleKey
