using System;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;
using IpptCtrl.Tools;

namespace IpptCtrl.Buttons
{
    /// <summary>
    /// Summary description for HandleButton.
    /// </summary>
    public class HandleButton : BaseButton
    {
        /// <summary>
        /// Internal enum to index the image state array.
        /// </summary>
        protected enum EImageIndices
        {
            /// <summary>
            /// Inactive and active images alternate. On hook (mIsOn true) draws the INACTIVE slots,
            /// and off hook draws the ACTIVE ones.
            /// </summary>
            NORMAL_INACTIVE = 0,
            NORMAL_ACTIVE = 1,

            FOCUSED_INACTIVE = 2,
            FOCUSED_ACTIVE = 3,

            PRESSED_INACTIVE = 4,
            PRESSED_ACTIVE = 5,

            DISABLED = 6
        };

        /// <summary>
        /// Assigning this repaints at once. The mouse toggle in OnMouseUp changes mIsOn directly
        /// instead.
        /// </summary>
        public bool IsOnHook
        {
            get { return mIsOn; }
            set
            {
                if (mIsOn != value)
                {
                    mIsOn = value;
                    Invalidate();
                    Update();
                }
            }
        }

        /// <summary>
        /// Keeps track of the on-hook state.
        /// </summary>
        protected bool mIsOn = true;
        /// <summary>
        /// This starts unequal to mIsOn, so the first DrawState applies the on-hook region and
        /// clip.
        /// </summary>
        protected bool mIsPrevOn = false;

        /// <summary>
        /// Array containing the predefined image states.
        /// </summary>
        protected Image[] mImages = new Image[7];

        /// <summary>
        /// Slot 0 is the on-hook shape and slot 1 the off-hook shape. Slot 1 stays null until
        /// SetActiveStates, which must run before the handset goes off hook because DrawState
        /// clones it then.
        /// </summary>
        protected Region[] mRegions = new Region[2];

        /// <summary>
        /// C'tor
        /// </summary>
        /// <param name="inNormal">The normal inactive image</param>
        /// <param name="inFocused">The focused inactive image</param>
        /// <param name="inPressed">The pressed inactive image</param>
        /// <param name="inDisabled">The disabled image</param>
        public HandleButton(string inNormal, string inFocused, string inPressed, string inDisabled)
        {
            Assembly assembly = this.GetType().Assembly;

            // NORMAL_INACTIVE must load, because the size and the on-hook shape come from it; its
            // magenta pixels fall outside the shape.
            ImageUtility.LoadImage(assembly, "IpptCtrl.IpptImages", inNormal, ref mImages[(int)EImageIndices.NORMAL_INACTIVE]);
            ImageUtility.LoadImage(assembly, "IpptCtrl.IpptImages", inFocused, ref mImages[(int)EImageIndices.FOCUSED_INACTIVE]);
            ImageUtility.LoadImage(assembly, "IpptCtrl.IpptImages", inPressed, ref mImages[(int)EImageIndices.PRESSED_INACTIVE]);
            ImageUtility.LoadImage(assembly, "IpptCtrl.IpptImages", inDisabled, ref mImages[(int)EImageIndices.DISABLED]);

            // Determine the size from the initial image state
            Width = mImages[(int)EImageIndices.NORMAL_INACTIVE].Width;
            Height = mImages[(int)EImageIndices.NORMAL_INACTIVE].Height;

            // Set the region for proper mouse off-state detection
            mRegions[0] = ImageUtility.CreateRegion((Bitmap)mImages[(int)EImageIndices.NORMAL_INACTIVE], Color.Magenta);
            // The control gets a clone, so disposing mRegions in Dispose does not touch the Region
            // in use.
            Region = mRegions[0].Clone();
        }

        ///<summary>
        /// Loads images to handle the "off hook" state.
        ///</summary>
        ///<param name="inNormal">The normal unlit state</param>
        ///<param name="inFocused">The focused unlit state</param>
        ///<param name="inPressed">The pressed unlit state</param>
        public bool SetActiveStates(string inNormal, string inFocused, string inPressed)
        {
            Assembly assembly = this.GetType().Assembly;

            // NORMAL_ACTIVE also defines the off-hook shape, so it must load.
            ImageUtility.LoadImage(assembly, "IpptCtrl.IpptImages", inNormal, ref mImages[(int)EImageIndices.NORMAL_ACTIVE]);
            ImageUtility.LoadImage(assembly, "IpptCtrl.IpptImages", inFocused, ref mImages[(int)EImageIndices.FOCUSED_ACTIVE]);
            ImageUtility.LoadImage(assembly, "IpptCtrl.IpptImages", inPressed, ref mImages[(int)EImageIndices.PRESSED_ACTIVE]);

            // Set the region for proper mouse off-state detection
            mRegions[1] = ImageUtility.CreateRegion((Bitmap)mImages[(int)EImageIndices.NORMAL_ACTIVE], Color.Magenta);

            return true;
        }

        /// <summary>
        /// Both the images and the stored shapes are owned by this control and disposed here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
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

                if (mRegions != null)
                {
                    for (int iIndex = 0; iIndex < mRegions.Length; ++iIndex)
                    {
                        if (mRegions[iIndex] != null)
                        {
                            mRegions[iIndex].Dispose();
                            mRegions[iIndex] = null;
                        }
                    }

                    mRegions = null;
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Draw a particular state image.
        /// </summary>
        /// <param name="inState">The state enum index</param>
        /// <param name="eArgs">The control rendering arguments</param>
        /// <returns>True if the image was drawn</returns>
        protected bool DrawState(EImageIndices inState, PaintEventArgs eArgs)
        {
            if (mImages[(int)inState] == null)
                return false;

            TextureBrush texBrush = new TextureBrush(mImages[(int)inState], ClientRectangle);

            bool blnShapeChanged = false;

            // The shape changes only when the hook state differs from the last one drawn, not on
            // every paint.
            if (mIsOn != mIsPrevOn)
            {
                if (mIsOn)
                    Region = mRegions[0].Clone();
                else
                    Region = mRegions[1].Clone();

                mIsPrevOn = mIsOn;

                blnShapeChanged = true;
            }

            // After a shape change the whole new region is painted, since the pending clip
            // rectangle may cover only part of it. Otherwise only the invalid area inside the
            // current clip is drawn.
            if (blnShapeChanged)
                eArgs.Graphics.SetClip(Region, System.Drawing.Drawing2D.CombineMode.Replace);
            else
                eArgs.Graphics.SetClip(eArgs.ClipRectangle, System.Drawing.Drawing2D.CombineMode.Intersect);

            // This fills the whole client area; the clip set above limits what is actually drawn.
            eArgs.Graphics.FillRectangle(texBrush, ClientRectangle);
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
            return DrawState(EImageIndices.DISABLED, eArgs);
        }

        ///<summary>
        /// Called to draw the normal state.
        ///</summary>
        ///<param name="eArgs">Draw info like the graphics object.</param>
        ///<returns>Returns true if successful.</returns>
        protected override bool OnDrawNormal(PaintEventArgs eArgs)
        {
            if (mIsOn)
                return DrawState(EImageIndices.NORMAL_INACTIVE, eArgs);

            return DrawState(EImageIndices.NORMAL_ACTIVE, eArgs);
        }

        ///<summary>
        /// Called to draw the focused state.
        ///</summary>
        ///<param name="eArgs">Draw info like the graphics object.</param>
        ///<returns>Returns true if successful.</returns>
        protected override bool OnDrawFocused(PaintEventArgs eArgs)
        {
            if (mIsOn)
                return DrawState(EImageIndices.FOCUSED_INACTIVE, eArgs);

            return DrawState(EImageIndices.FOCUSED_ACTIVE, eArgs);
        }

        ///<summary>
        /// Called to draw the pressed state.
        ///</summary>
        ///<param name="eArgs">Draw info like the graphics object.</param>
        ///<returns>Returns true if successful.</returns>
        protected override bool OnDrawPressed(PaintEventArgs eArgs)
        {
            if (mIsOn)
                return DrawState(EImageIndices.PRESSED_INACTIVE, eArgs);

            return DrawState(EImageIndices.PRESSED_ACTIVE, eArgs);
        }

        protected override void  OnMouseUp(MouseEventArgs eArgs)
        {
            // The toggle happens only when the release completes a press with the pointer still
            // over the button, and it happens before base.OnMouseUp runs.
            if ((MouseFocused) && (MousePressed))
                mIsOn = !mIsOn;

            base.OnMouseUp(eArgs);
        }
    }
}
