using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using IpptCtrl.Tools;

namespace IpptCtrl.Display
{
    /// <summary>
    /// Summary description for MultiStateControl.
    /// </summary>
    public class MultiStateControl : BaseControl
    {
        /// <summary>
        /// Collection of images arranged given any number of states.
        /// </summary>
        protected Image[] mImages;
        /// <summary>
        /// The current state in the image collection.
        /// </summary>
        protected int mCurrent = -1;
        /// <summary>
        /// Both indices start at -1, so the first assignment always differs and takes effect. The
        /// setters clamp negative values to 0.
        /// </summary>
        protected int mDisabled = -1;

        /// <summary>
        /// Gets or sets the current visual state of this control.
        /// </summary>
        public int State
        {
            set
            {
                // Negative values become 0 through a second pass of this setter. Values past the
                // last image are stored and then draw nothing.
                if (value != mCurrent)
                {
                    if (value < 0)
                    {
                        State = 0;
                        return;
                    }

                    mCurrent = value;
                    Invalidate();
                    Update(); // will trigger OnPaint()
                }
            }
            get { return mCurrent; }
        }

        ///<summary>
        /// Gets or sets which index will be drawn when the control is disabled.
        ///</summary>
        public int DisabledIndex
        {
            set
            {
                if (value != mDisabled)
                {
                    if(value<0)
                    {
                        DisabledIndex = 0;
                        return;
                    }

                    mDisabled = value;

                    // Only a disabled control shows this index, so an enabled one is not
                    // repainted.
                    if (!Enabled)
                    {
                        Invalidate();
                        Update(); // will trigger OnPaint()
                    }
                }
            }
            get { return mDisabled; }
        }

        /// <summary>
        /// The initial and disabled states default to 0.
        /// </summary>
        public MultiStateControl(string[] inImageNames)
            : this(inImageNames, 0, 0)
        {
        }

        public MultiStateControl(string[] inImageNames, int inInitialState)
            : this(inImageNames, inInitialState, 0)
        {
        }

        /// <summary>
        /// C'tor
        /// </summary>
        /// <param name="inImageNames">Array containy the images to load.</param>
        /// <param name="inInitialState">The initial state to draw.</param>
        public MultiStateControl(string[] inImageNames, int inInitialState, int inDisabledState)
        {
            SetStates(inImageNames, inInitialState, inDisabledState);
        }

        public bool SetStates(string[] inImageNames, int inInitialState, int inDisabledState)
        {
            // Null or empty names return false and keep the current images.
            if ((inImageNames == null) || (inImageNames.Length <= 0))
                return false;

            // Throw out if exists already
            if (mImages != null)
            {
                for (int iIndex = 0; iIndex < mImages.Length; ++iIndex)
                {
                    if (mImages[iIndex] != null)
                    {
                        mImages[iIndex].Dispose();
                        mImages[iIndex] = null;
                    }
                }

                mImages = null;
            }

            mImages = new Image[inImageNames.Length];

            // Load the images
            for (int iIndex = 0; iIndex < inImageNames.Length; ++iIndex)
            {
                // A null or empty name leaves its slot null, so that state draws nothing. Each
                // named image must load, because its size is read right after.
                if ((inImageNames[iIndex] != null) && (inImageNames[iIndex] != string.Empty))
                {
                    Assembly assembly = this.GetType().Assembly;
                    ImageUtility.LoadImage(assembly, "IpptCtrl.IpptImages", inImageNames[iIndex], ref
                        mImages[iIndex]);
                    // The control takes the size of the last named image, so all images should
                    // share one size.
                    Width = mImages[iIndex].Width;
                    Height = mImages[iIndex].Height;
                }
            }

            // This is set before State, so the repaint that State triggers while disabled already
            // uses the new disabled index.
            DisabledIndex = inDisabledState;
            // If inInitialState equals the current state, State triggers no repaint, so the new
            // images are invalidated here.
            State = inInitialState;
            Invalidate();

            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if ((disposing) && (mImages != null))
            {
                for (int iIndex = 0; iIndex < mImages.Length; ++iIndex)
                {
                    if (mImages[iIndex] != null)
                    {
                        mImages[iIndex].Dispose();
                        mImages[iIndex] = null;
                    }
                }

                mImages = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Draw a particular state image.
        /// </summary>
        /// <param name="inState">The state enum index</param>
        /// <param name="eArgs">The control rendering arguments</param>
        /// <returns>True if the image was drawn</returns>
        protected bool DrawState(int inState, PaintEventArgs eArgs)
        {
            // Only the upper bound is checked; State and DisabledIndex never store a negative
            // index. Without images, as after SetStates with no names, nothing is drawn.
            if ((mImages == null) || (inState >= mImages.Length) || (mImages[inState] == null))
                return false;

            // The brush uses the image area matching the client size and draws only within the
            // invalid area.
            TextureBrush texBrush = new TextureBrush(mImages[inState], ClientRectangle);
            eArgs.Graphics.SetClip(eArgs.ClipRectangle, System.Drawing.Drawing2D.CombineMode.Intersect);
            eArgs.Graphics.FillRectangle(texBrush, eArgs.ClipRectangle);
            texBrush.Dispose();
            return true;
        }

        ///<summary>
        /// Called to draw the disabled state.
        ///</summary>
        ///<param name="eArgs">Draw info like the graphics object.</param>
        ///<returns>Returns true if successful.</returns>
        protected override bool OnDrawDisabled(PaintEventArgs eArgs)
        {
            return DrawState(DisabledIndex, eArgs);
        }

        ///<summary>
        /// Called to draw the normal state.
        ///</summary>
        ///<param name="eArgs">Draw info like the graphics object.</param>
        ///<returns>Returns true if successful.</returns>
        protected override bool OnDrawEnabled(PaintEventArgs eArgs)
        {
            return DrawState(State, eArgs);
        }
    }
}
