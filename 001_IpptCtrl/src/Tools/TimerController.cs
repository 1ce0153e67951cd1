using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace IpptCtrl.Tools
{
    /// <summary>
    /// One shared timer that pulses every listener. A blink cycle is 16 steps in 2 seconds, so a
    /// pulse comes every 125 ms with the step counting 0 to 15 and wrapping.
    /// </summary>
    public class TimerController
    {
        private const int PULSE_INTERVAL = 125;
        private const int PULSE_STEPS = 16;

        private static List<IPulsable> mListeners = new List<IPulsable>();
        private static Timer mTimer;
        private static int mStep;

        /// <summary>
        /// All members are static.
        /// </summary>
        protected TimerController()
        {
        }

        /// <summary>
        /// Adds a listener and starts the timer. A listener already added is pulsed only once.
        /// </summary>
        public static void AddListener(IPulsable inListener)
        {
            if (mListeners.Contains(inListener))
                return;

            mListeners.Add(inListener);

            if (mTimer == null)
            {
                mTimer = new Timer();
                mTimer.Interval = PULSE_INTERVAL;
                mTimer.Tick += new EventHandler(OnTimerTick);
            }
            mTimer.Start();
        }

        /// <summary>
        /// Removes a listener; the timer stops when none is left.
        /// </summary>
        public static void RemoveListener(IPulsable inListener)
        {
            mListeners.Remove(inListener);

            if (mListeners.Count == 0 && mTimer != null)
                mTimer.Stop();
        }

        private static void OnTimerTick(object sender, EventArgs e)
        {
            // A copy, because a listener may remove itself while it is pulsed.
            foreach (IPulsable lListener in mListeners.ToArray())
            {
                lListener.OnTimerPulsed(mStep);
            }

            mStep = (mStep + 1) % PULSE_STEPS;
        }
    }
}
