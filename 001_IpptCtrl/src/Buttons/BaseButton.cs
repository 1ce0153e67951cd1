using System;
using System.Windows.Forms;

namespace IpptCtrl.Buttons
{
    /// <summary>
    /// Base of the image-drawn buttons. It tracks whether the pointer is over the button and
    /// whether the left button is held, and paints the matching state.
    /// </summary>
    public abstract class BaseButton : Control
    {
        private bool mMouseFocused;
        private bool mMousePressed;

        protected BaseButton()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.DoubleBuffer, true);
        }

        /// <summary>
        /// True while the pointer is over the button.
        /// </summary>
        protected bool MouseFocused
        {
            get { return mMouseFocused; }
            set
            {
                if (value != mMouseFocused)
                {
                    mMouseFocused = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// True from a left mouse-down on the button until the matching mouse-up.
        /// </summary>
        protected bool MousePressed
        {
            get { return mMousePressed; }
            set
            {
                if (value != mMousePressed)
                {
                    mMousePressed = value;
                    Invalidate();
                }
            }
        }

        protected override void OnMouseEnter(EventArgs eArgs)
        {
            MouseFocused = true;
            base.OnMouseEnter(eArgs);
        }

        protected override void OnMouseLeave(EventArgs eArgs)
        {
            MouseFocused = false;
            base.OnMouseLeave(eArgs);
        }

        protected override void OnMouseMove(MouseEventArgs eArgs)
        {
            // While the button holds the mouse capture, leaving is seen only through the moves.
            MouseFocused = ClientRectangle.Contains(eArgs.Location);
            base.OnMouseMove(eArgs);
        }

        protected override void OnMouseDown(MouseEventArgs eArgs)
        {
            if (eArgs.Button == MouseButtons.Left)
                MousePressed = true;

            base.OnMouseDown(eArgs);
        }

        protected override void OnMouseUp(MouseEventArgs eArgs)
        {
            if (eArgs.Button == MouseButtons.Left)
                MousePressed = false;

            base.OnMouseUp(eArgs);
        }

        protected override void OnEnabledChanged(EventArgs eArgs)
        {
            Invalidate();
            base.OnEnabledChanged(eArgs);
        }

        protected override void OnPaint(PaintEventArgs eArgs)
        {
            bool blnDrawn = false;

            // A state without an image reports false and the normal state is drawn instead.
            if (!Enabled)
                blnDrawn = OnDrawDisabled(eArgs);
            else if (MousePressed && MouseFocused)
                blnDrawn = OnDrawPressed(eArgs);
            else if (MouseFocused)
                blnDrawn = OnDrawFocused(eArgs);

            if (!blnDrawn)
                OnDrawNormal(eArgs);

            base.OnPaint(eArgs);
        }

        protected abstract bool OnDrawNormal(PaintEventArgs eArgs);
        protected abstract bool OnDrawFocused(PaintEventArgs eArgs);
        protected abstract bool OnDrawPressed(PaintEventArgs eArgs);
        protected abstract bool OnDrawDisabled(PaintEventArgs eArgs);
    }
}
