using System.Windows.Forms;

namespace IpptCtrl.Display
{
    /// <summary>
    /// Base of the image-drawn display controls. Painting goes to OnDrawEnabled or OnDrawDisabled
    /// by the Enabled state.
    /// </summary>
    public abstract class BaseControl : Control
    {
        protected BaseControl()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.DoubleBuffer, true);
        }

        protected override void OnPaint(PaintEventArgs eArgs)
        {
            if (Enabled)
                OnDrawEnabled(eArgs);
            else
                OnDrawDisabled(eArgs);

            base.OnPaint(eArgs);
        }

        ///<summary>
        /// Called to draw the enabled state.
        ///</summary>
        ///<returns>Returns true if something was drawn.</returns>
        protected abstract bool OnDrawEnabled(PaintEventArgs eArgs);

        ///<summary>
        /// Called to draw the disabled state.
        ///</summary>
        ///<returns>Returns true if something was drawn.</returns>
        protected abstract bool OnDrawDisabled(PaintEventArgs eArgs);
    }
}
