/*
 * Checks the image buttons, the page indicator and the blink timer without real input. Each
 * control is added to the shared host form mHost. Protected handlers are called through Ui.Call,
 * and the result is judged by the colour Painted reads at the control's centre. The lamp test
 * feeds blink steps by hand. The timer test pumps messages in real time and times the pulses.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using IpptCtrl.Buttons;
using IpptCtrl.Display;
using IpptCtrl.Tools;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The handset, the image controls' state drawing and the blink pulses.
    /// </summary>
    public class ControlTests : UiTest
    {
        /// <summary>
        /// These are the centre colours the tests expect from the unlit up image and the unlit down
        /// image.
        /// </summary>
        private static readonly Color UNLIT = Color.FromArgb(0xC0, 0xC0, 0xC0);
        private static readonly Color UNLIT_DOWN = Color.FromArgb(0x80, 0x80, 0x80);


        /// <summary>
        /// Showing the host makes the added control live, and the same instance is returned so the
        /// call can wrap a constructor.
        /// </summary>
        private T Show<T>(T inControl) where T : Control
        {
            mHost.Controls.Add(inControl);
            mHost.Show();
            return inControl;
        }

        /// <summary>Paints the control into a bitmap and gives the colour at its centre.</summary>
        private static Color Painted(Control inControl)
        {
            using (Bitmap lBitmap = new Bitmap(inControl.Width, inControl.Height))
            using (Graphics lGraphics = Graphics.FromImage(lBitmap))
            {
                // OnPaint is called directly, so the state-chosen draw path paints into the bitmap
                // instead of the screen.
                Ui.Call(inControl, "OnPaint", new PaintEventArgs(lGraphics, inControl.ClientRectangle));
                Color lPixel = lBitmap.GetPixel(inControl.Width / 2, inControl.Height / 2);
                // Alpha is dropped, so a pixel nothing was drawn on, transparent black, reads as
                // opaque (0,0,0).
                return Color.FromArgb(lPixel.R, lPixel.G, lPixel.B);
            }
        }

        /// <summary>
        /// Keeps every step it is pulsed with, in order.
        /// </summary>
        private class PulseRecorder : IPulsable
        {
            public readonly List<int> Steps = new List<int>();

            public void OnTimerPulsed(int inStep)
            {
                Steps.Add(inStep);
            }
        }

        [Fact]
        public void HandsetTogglesOnAClickThatEndsOverIt()
        {
            HandleButton lHandset = Show(new HandleButton("rect_left_up_inactive.png", null, "rect_left_down_inactive.png", null));
            lHandset.SetActiveStates("rect_left_up_green.png", null, "rect_left_down_green.png");
            // A new handset starts on hook.
            Assert.True(lHandset.IsOnHook);

            Ui.Call(lHandset, "OnMouseEnter", EventArgs.Empty);
            Ui.Call(lHandset, "OnMouseDown", Ui.Mouse(MouseButtons.Left));
            // Entered and held gives pressed plus focused, so the down image is drawn.
            Assert.Equal(UNLIT_DOWN, Painted(lHandset));
            Ui.Call(lHandset, "OnMouseUp", Ui.Mouse(MouseButtons.Left));
            Assert.False(lHandset.IsOnHook);
            // A release while still over the handset toggles it off hook, and the active (green)
            // image is drawn.
            Assert.Equal(Color.FromArgb(0x00, 0xD0, 0x00), Painted(lHandset));

            // A press released after the pointer has left does not toggle.
            Ui.Call(lHandset, "OnMouseDown", Ui.Mouse(MouseButtons.Left));
            // Leaving clears MouseFocused, so the following release does not toggle.
            Ui.Call(lHandset, "OnMouseLeave", EventArgs.Empty);
            Ui.Call(lHandset, "OnMouseUp", Ui.Mouse(MouseButtons.Left));
            Assert.False(lHandset.IsOnHook);

            Ui.Call(lHandset, "OnMouseEnter", EventArgs.Empty);
            Ui.Call(lHandset, "OnMouseDown", Ui.Mouse(MouseButtons.Left));
            Ui.Call(lHandset, "OnMouseUp", Ui.Mouse(MouseButtons.Left));
            Assert.True(lHandset.IsOnHook);
            // On hook again, it draws the unlit up image.
            Assert.Equal(UNLIT, Painted(lHandset));
        }

        [Fact]
        public void ButtonDrawsTheImageOfItsStateOrTheNormalOneWhenThatStateHasNone()
        {
            // As FKeyGroup builds a key: no focused and no disabled image.
            MultiStateButton lButton = Show(new MultiStateButton("rect_left_up_inactive.png", null, "rect_left_down_inactive.png", null));
            // No Size is set here, so the expected 20 by 24 comes from the button itself.
            Assert.Equal(new Size(20, 24), lButton.Size);
            Assert.Equal(UNLIT, Painted(lButton));

            Ui.Call(lButton, "OnMouseEnter", EventArgs.Empty);
            // The focused image is null, so BaseButton falls back to the normal image.
            Assert.Equal(UNLIT, Painted(lButton));
            Ui.Call(lButton, "OnMouseDown", Ui.Mouse(MouseButtons.Left));
            Assert.Equal(UNLIT_DOWN, Painted(lButton));
            Ui.Call(lButton, "OnMouseLeave", EventArgs.Empty);
            // Pressed alone no longer counts as pressed once focus is gone, so the normal image
            // returns.
            Assert.Equal(UNLIT, Painted(lButton));

            lButton.Enabled = false;
            // With no disabled image, the normal image is drawn.
            Assert.Equal(UNLIT, Painted(lButton));

            StandardButton lPage = Show(new StandardButton("page_normal.png", null, "page_down.png", "page_disable.png"));
            lPage.Enabled = false;
            // This button has a disabled image, so that image is drawn instead.
            Assert.Equal(Color.FromArgb(0xE8, 0xE8, 0xE8), Painted(lPage));
        }

        [Fact]
        public void PageIndicatorDrawsItsStateAndItsDisabledImage()
        {
            MultiStateControl lIndicator = Show(new MultiStateControl(new[] { "page_00.png", "page_01.png", "page_02.png" }, 1, 0));
            Assert.Equal(Color.FromArgb(0x60, 0x80, 0xFF), Painted(lIndicator));

            lIndicator.State = 2;
            Assert.Equal(Color.FromArgb(0x20, 0x30, 0x80), Painted(lIndicator));

            lIndicator.State = -5;
            // A negative state is expected to clamp to 0.
            Assert.Equal(0, lIndicator.State);

            lIndicator.State = 2;
            lIndicator.Enabled = false;
            Assert.Equal(UNLIT, Painted(lIndicator));

            // Without image names there is nothing to draw.
            MultiStateControl lEmpty = Show(new MultiStateControl(null));
            // A size is set so that Painted has pixels to read.
            lEmpty.Size = new Size(4, 4);
            Assert.Equal(Color.FromArgb(0, 0, 0), Painted(lEmpty));
        }

        [Fact]
        public void LampIsLitOnTheStepsWhoseBitIsSetInTheBlinkMode()
        {
            MultiStateButton lButton = Show(new MultiStateButton("rect_left_up_inactive.png", null, "rect_left_down_inactive.png", null));
            lButton.SetRedStates("rect_left_up_red.png", null, "rect_left_down_red.png");
            lButton.StartBlink(MultiStateButton.ELedColors.LED_RED, MultiStateButton.EBlinkModes.MODE_30SINT);
            // The steps are given here rather than by the timer.
            TimerController.RemoveListener(lButton);

            // 0x33: steps 0-1 and 4-5 lit, 2-3 and 6-7 dark.
            bool[] lLit = Enumerable.Range(0, 8).Select(s =>
            {
                lButton.OnTimerPulsed(s);
                return lButton.LedColor == MultiStateButton.ELedColors.LED_RED;
            }).ToArray();
            Assert.Equal(new[] { true, true, false, false, true, true, false, false }, lLit);
            // Even a step above 15, which the timer never sends, leaves the lamp lit here, and the
            // red image is drawn.
            lButton.OnTimerPulsed(33);
            Assert.Equal(Color.FromArgb(0xE0, 0x00, 0x00), Painted(lButton));

            // A disabled button keeps its colour.
            lButton.OnTimerPulsed(4);
            lButton.Enabled = false;
            // Step 2 is a dark step, yet the disabled button stays red.
            lButton.OnTimerPulsed(2);
            Assert.Equal(MultiStateButton.ELedColors.LED_RED, lButton.LedColor);
        }

        [Fact]
        public void TimerPulsesEachListenerOnceAStepCountingTo15AndWrapping()
        {
            PulseRecorder lRecorder = new PulseRecorder();
            TimerController.AddListener(lRecorder);
            // The second add is caught by the Contains check, so the recorder is pulsed once per
            // tick.
            TimerController.AddListener(lRecorder);
            // Timing starts at the first pulse, so 17 pulses span 16 intervals of 125 ms, which is
            // 2 s; the range allows for scheduling slack.
            Ui.Pump(5000, () => lRecorder.Steps.Count >= 1);
            DateTime lFirst = DateTime.Now;
            Ui.Pump(5000, () => lRecorder.Steps.Count >= 17);
            // With no listener left the timer stops; if other listeners remain, it keeps ticking
            // but the recorder is no longer pulsed.
            TimerController.RemoveListener(lRecorder);
            int lCount = lRecorder.Steps.Count;

            // 16 steps take two seconds.
            Assert.Equal(17, lCount);
            Assert.InRange((DateTime.Now - lFirst).TotalSeconds, 1.5, 4.0);
            // mStep is static and never reset, so the first step may be any value; only the range
            // and the order are checked.
            Assert.All(lRecorder.Steps, s => Assert.InRange(s, 0, 15));
            for (int i = 1; i < lCount; i++)
            {
                // Each step follows the one before modulo 16, for example 15 then 0.
                Assert.Equal((lRecorder.Steps[i - 1] + 1) % 16, lRecorder.Steps[i]);
            }

            Ui.Pump(300);
            // No pulses arrive after removal.
            Assert.Equal(lCount, lRecorder.Steps.Count);
        }
    }
}
