using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The tests share one display and the static blink timer, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Drives WinForms as a user would where the framework offers no public call: protected
    /// event methods, modal dialogs and the message loop.
    /// </summary>
    internal static class Ui
    {
        private const BindingFlags ALL = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        private static readonly List<System.Windows.Forms.Timer> mWaiting = new List<System.Windows.Forms.Timer>();

        /// <summary>Calls a method such as the protected OnClick or OnMouseDown.</summary>
        public static object Call(object inTarget, string inMethod, params object[] inArgs)
        {
            Type[] lTypes = inArgs.Select(a => a.GetType()).ToArray();
            for (Type lType = inTarget.GetType(); lType != null; lType = lType.BaseType)
            {
                MethodInfo lMethod = lType.GetMethod(inMethod, ALL, null, lTypes, null);
                if (lMethod != null)
                    return lMethod.Invoke(inTarget, inArgs);
            }
            throw new MissingMethodException(inTarget.GetType().Name, inMethod);
        }

        /// <summary>Reads a field of the object, its own or a base class's.</summary>
        public static T Field<T>(object inTarget, string inName)
        {
            for (Type lType = inTarget.GetType(); lType != null; lType = lType.BaseType)
            {
                FieldInfo lField = lType.GetField(inName, ALL);
                if (lField != null)
                    return (T)lField.GetValue(inTarget);
            }
            throw new MissingFieldException(inTarget.GetType().Name, inName);
        }

        public static MouseEventArgs Mouse(MouseButtons inButton)
        {
            return new MouseEventArgs(inButton, 1, 1, 1, 0);
        }

        /// <summary>
        /// Runs inAction on the modal form of type T as soon as one is open, within two seconds.
        /// Call it before the code that shows the form and blocks. inAction should close the
        /// form; one still open two seconds later is closed with Abort, so that the test fails
        /// rather than hangs.
        /// </summary>
        public static void WhenModal<T>(Action<T> inAction) where T : Form
        {
            DateTime lDeadline = DateTime.Now.AddSeconds(2);
            T lForm = null;
            System.Windows.Forms.Timer lTimer = new System.Windows.Forms.Timer();
            mWaiting.Add(lTimer);
            lTimer.Interval = 50;
            lTimer.Tick += delegate
            {
                if (lForm != null)
                {
                    if (DateTime.Now < lDeadline)
                        return;
                    lTimer.Dispose();
                    if (lForm.Visible)
                        lForm.DialogResult = DialogResult.Abort;
                    return;
                }
                if (DateTime.Now > lDeadline)
                {
                    lTimer.Dispose();
                    return;
                }
                lForm = Application.OpenForms.Cast<Form>().OfType<T>().FirstOrDefault(f => f.Modal);
                if (lForm == null)
                    return;
                lDeadline = DateTime.Now.AddSeconds(2);
                inAction(lForm);
            };
            lTimer.Start();
        }

        /// <summary>Ends the waits of WhenModal, so that none reaches the next test.</summary>
        public static void StopWaiting()
        {
            mWaiting.ForEach(t => t.Dispose());
            mWaiting.Clear();
        }

        /// <summary>Answers the next modal box, a message box for example.</summary>
        public static void Answer(DialogResult inResult)
        {
            WhenModal<Form>(f => f.DialogResult = inResult);
        }

        /// <summary>Runs the message loop for a while, so timers fire.</summary>
        public static void Pump(int inMilliseconds, Func<bool> inDone = null)
        {
            DateTime lEnd = DateTime.Now.AddMilliseconds(inMilliseconds);
            while (DateTime.Now < lEnd && (inDone == null || !inDone()))
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }
    }

    /// <summary>
    /// A test with a form to show controls on; it ends the test's waits for dialogs.
    /// </summary>
    public abstract class UiTest : IDisposable
    {
        protected readonly Form mHost = new Form();

        public void Dispose()
        {
            Ui.StopWaiting();
            mHost.Dispose();
        }
    }
}
