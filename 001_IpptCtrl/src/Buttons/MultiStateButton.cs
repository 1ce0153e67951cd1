using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using IpptCtrl.Tools;

namespace IpptCtrl.Buttons
{
    /// <summary>
    /// Summary description for MultiStateButton.
    /// </summary>
    public class MultiStateButton : BaseButton, IPulsable
    {
        /// <summary>
        /// Determines whether or not the LED is blinking.
        /// </summary>
        public enum EBlinkModes : uint
        {
            /// <summary>
            /// Each value is a bit mask over timer steps: OnTimerPulsed lights the lamp on step n
            /// when bit n is set. For example 0x33 sets bits 0, 1, 4 and 5, so steps 0–1 and 4–5
            /// are lit and steps 2–3 and 6–7 are dark.
            /// </summary>
            MODE_30SINT     = 0x33,
            MODE_30INT      = 0xFF,
            MODE_60SINT     = 0x505,
            MODE_60INT      = 0xF0F,
            MODE_120INT     = 0x3333,
            MODE_240INT     = 0x5555,
            /// <summary>
            /// All 32 bits are set, so the lamp is lit on every step. This is also the mode before
            /// any StartBlink.
            /// </summary>
            MODE_CONSTANT   = 0xFFFFFFFF
        };

        /// <summary>
        /// Available LED Colors
        /// </summary>
        public enum ELedColors
        {
            /// <summary>
            /// LED_NONE is the unlit lamp and selects the *_INACTIVE images. Blinking alternates
            /// between it and the target color.
            /// </summary>
            LED_NONE,
            LED_GREEN,
            LED_RED
        };

        /// <summary>
        /// Internal enum to index the image state array.
        /// </summary>
        protected enum EImageIndices
        {
            /// <summary>
            /// These values index mImages, which has exactly ten slots, so adding a state means
            /// growing that array too. The green and red slots stay null until SetGreenStates or
            /// SetRedStates loads them.
            /// </summary>
            NORMAL_INACTIVE,
            FOCUSED_INACTIVE,
            PRESSED_INACTIVE,

            NORMAL_GREEN,
            FOCUSED_GREEN,
            PRESSED_GREEN,

            NORMAL_RED,
            FOCUSED_RED,
            PRESSED_RED,

            DISABLED
        };

        /// <summary>
        /// Triggers a state change that will update the led color.
        /// </summary>
        public ELedColors LedColor
        {
            get { return mLedState; }
            set
            {
                // Every timer pulse assigns the color, so skipping an unchanged value avoids a
                // repaint on each pulse.
                if (value != mLedState)
                {
                    mLedState = value;
                    // Update after Invalidate paints synchronously, so a blink step shows at once
                    // rather than at the next idle paint.
                    Invalidate();
                    Update();
                }
            }
        }

        /// <summary>
        /// Gains access to the current blinking mode.
        /// </summary>
        public EBlinkModes Blink
        {
            // This is read-only. It is set only through StartBlink and keeps its last value after
            // StopBlink.
            get { return mBlinkMode; }
        }

        /// <summary>
        /// Array containing the predefined image states.
        /// </summary>
        protected Image[] mImages = new Image[10];

        /// <summary>
        /// mLedState is the color drawn now. mLedTarget is the color shown during the lit steps of
        /// a blink.
        /// </summary>
        private ELedColors mLedState;
        private ELedColors mLedTarget;
        private EBlinkModes mBlinkMode = EBlinkModes.MODE_CONSTANT;
        
        /// <summary>
        /// C'tor
        /// </summary>
        /// <param name="inNormal">The normal unlit state</param>
        /// <param name="inFocused">The focused unlit state</param>
        /// <param name="inPressed">The pressed unlit state</param>
        /// <param name="inDisabled">The disabled state</param>
        public MultiStateButton(string inNormal, string inFocused, string inPressed, string inDisabled)
        {
            // Images come from the IpptCtrl.IpptImages resources of the runtime type's assembly,
            // which for a derived class may be another assembly.
            Assembly assembly = this.GetType().Assembly;

            // The normal image must load, because its size sets the control size and a null entry
            // would throw below.
            ImageUtility.LoadImage(assembly, "IpptCtrl.IpptImages", inNormal, ref mImages[(int)EImageIndices.NORMAL_INACTIVE]);
            ImageUtility.LoadImage(assembly, "IpptCtrl.IpptImages", inFocused, ref mImages[(int)EImageIndices.FOCUSED_INACTIVE]);
            ImageUtility.LoadImage(assembly, "IpptCtrl.IpptImages", inPressed, ref mImages[(int)EImageIndices.PRESSED_INACTIVE]);
            ImageUtility.LoadImage(assembly, "IpptCtrl.IpptImages", inDisabled, ref mImages[(int)EImageIndices.DISABLED]);

            // Determine the size from the initial image state
            Width = mImages[(int)EImageIndices.NORMAL_INACTIVE].Width;
            Height = mImages[(int)EImageIndices.NORMAL_INACTIVE].Height;

            // Set the region for proper mouse off-state detection
            Region = new Region(new Rectangle(0, 0, Width, Height));
        }

        /// <summary>
        /// The control owns its images and disposes them, so they must not be shared with other
        /// controls. A button disposed while blinking stops getting timer pulses.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if ((disposing) && (mImages != null))
            {
                TimerController.RemoveListener(this);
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
        /// Load images for the green states.
        /// </summary>
        /// <param name="inNormal">The normal green image</param>
        /// <param name="inFocused">The focused green image</param>
        /// <param name="inPressed">The pressed green image</param>
        /// <returns>Always true</returns>
        public bool SetGreenStates(string inNormal, string inFocused, string inPressed)
        {
            Assembly assembly = this.GetType().Assembly;

            ImageUtility.LoadImage(assembly, "IpptCtrl.IpptImages", inNormal, ref mImages[(int)EImageIndices.NORMAL_GREEN]);
            ImageUtility.LoadImage(assembly, "IpptCtrl.IpptImages", inFocused, ref mImages[(int)EImageIndices.FOCUSED_GREEN]);
            ImageUtility.LoadImage(assembly, "IpptCtrl.IpptImages", inPressed, ref mImages[(int)EImageIndices.PRESSED_GREEN]);
            return true;
        }

        /// <summary>
        /// Load images for the red states.
        /// </summary>
        /// <param name="inNormal">The normal red image</param>
        /// <param name="inFocused">The focused red image</param>
        /// <param name="inPressed">The pressed red image</param>
        /// <returns>Always true</returns>
        public bool SetRedStates(string inNormal, string inFocused, string inPressed)
        {
            Assembly assembly = this.GetType().Assembly;

            ImageUtility.LoadImage(assembly, "IpptCtrl.IpptImages", inNormal, ref mImages[(int)EImageIndices.NORMAL_RED]);
            ImageUtility.LoadImage(assembly, "IpptCtrl.IpptImages", inFocused, ref mImages[(int)EImageIndices.FOCUSED_RED]);
            ImageUtility.LoadImage(assembly, "IpptCtrl.IpptImages", inPressed, ref mImages[(int)EImageIndices.PRESSED_RED]);
            return true;
        }

        /// <summary>
        /// Draw a particular state image.
        /// </summary>
        /// <param name="inState">The state enum index</param>
        /// <param name="eArgs">The control rendering arguments</param>
        /// <returns>True if the image was drawn</returns>
        protected bool DrawState(EImageIndices inState, PaintEventArgs eArgs)
        {
            // A missing state image draws nothing and reports false, for example a lit color whose
            // images were never loaded.
            if (mImages[(int)inState] == null)
                return false;

            // The brush uses the part of the image matching the client size. Because the texture
            // starts at the control origin, filling only the clip rectangle repaints that part of
            // the image in place.
            TextureBrush texBrush = new TextureBrush(mImages[(int)inState], ClientRectangle);
            eArgs.Graphics.SetClip(eArgs.ClipRectangle, System.Drawing.Drawing2D.CombineMode.Intersect);
            eArgs.Graphics.FillRectangle(texBrush, eArgs.ClipRectangle);
            texBrush.Dispose();
            return true;
        }

        /// <summary>
        /// Blink the LED of this button
        /// </summary>
        public void StartBlink(ELedColors inTarget, EBlinkModes inMode)
        {
            // The color does not change here; the first timer pulse applies the pattern.
            mLedTarget = inTarget;
            mBlinkMode = inMode;
            // Pulses reach OnTimerPulsed through the IPulsable listener until StopBlink removes
            // it.
            TimerController.AddListener(this);
        }

        /// <summary>
        /// This ends blinking and leaves the lamp at inTarget, which may differ from the blink
        /// color.
        /// </summary>
        public void StopBlink(ELedColors inTarget)
        {
            // The listener is removed before the final color is set, so the blink pattern cannot
            // overwrite it afterwards.
            TimerController.RemoveListener(this);
            mLedTarget = ELedColors.LED_NONE;
            LedColor = inTarget;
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
            switch (LedColor)
            {
                case ELedColors.LED_NONE:
                    return DrawState(EImageIndices.NORMAL_INACTIVE, eArgs);

                case ELedColors.LED_GREEN:
                    return DrawState(EImageIndices.NORMAL_GREEN, eArgs);

                case ELedColors.LED_RED:
                    return DrawState(EImageIndices.NORMAL_RED, eArgs);

                // This is reached only by a value cast to ELedColors outside the defined ones, and
                // it falls back to the unlit image.
                default:
                    return DrawState(EImageIndices.NORMAL_INACTIVE, eArgs); // error
            }
        }

        ///<summary>
        /// Called to draw the focused state.
        ///</summary>
        ///<param name="eArgs">Draw info like the graphics object.</param>
        ///<returns>Returns true if successful.</returns>
        protected override bool OnDrawFocused(PaintEventArgs eArgs)
        {
            switch (LedColor)
            {
                case ELedColors.LED_NONE:
                    return DrawState(EImageIndices.FOCUSED_INACTIVE, eArgs);

                case ELedColors.LED_GREEN:
                    return DrawState(EImageIndices.FOCUSED_GREEN, eArgs);

                case ELedColors.LED_RED:
                    return DrawState(EImageIndices.FOCUSED_RED, eArgs);

                default:
                    return DrawState(EImageIndices.FOCUSED_INACTIVE, eArgs); // error
            }
        }

        ///<summary>
        /// Called to draw the pressed state.
        ///</summary>
        ///<param name="eArgs">Draw info like the graphics object.</param>
        ///<returns>Returns true if successful.</returns>
        protected override bool OnDrawPressed(PaintEventArgs eArgs)
        {
            switch (LedColor)
            {
                case ELedColors.LED_NONE:
                    return DrawState(EImageIndices.PRESSED_INACTIVE, eArgs);

                case ELedColors.LED_GREEN:
                    return DrawState(EImageIndices.PRESSED_GREEN, eArgs);

                case ELedColors.LED_RED:
                    return DrawState(EImageIndices.PRESSED_RED, eArgs);

                default:
                    return DrawState(EImageIndices.PRESSED_INACTIVE, eArgs); // error
            }
        }

        /// <summary>
        /// Called to blink the LED given the timer step.
        /// </summary>
        /// <param name="inStep">The timer step</param>
        public void OnTimerPulsed(int inStep)
        {
            // A disabled button ignores pulses and keeps whatever color it had.
            if (!Enabled)
                return;

            // inStep picks one bit. C# uses only the low five bits of a shift count on uint, so
            // step 33 tests the same bit as step 1. Step 4 against 0x33 gives 0x10 & 0x33 = 0x10,
            // so the lamp is lit; step 2 gives 0x04 & 0x33 = 0, so it is off.
            uint uiMask = (uint)0x01 << inStep;
            uiMask &= (uint)Blink;

            if (uiMask != 0)
                LedColor = mLedTarget; // on
            else
                LedColor = ELedColors.LED_NONE; // off
        }
    }
}
