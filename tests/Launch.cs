/*
 * Lets tests run the program's own code in this process. OnSta runs an action on a new
 * single-threaded-apartment thread, waits for it, and rethrows on the caller's thread any
 * exception it raised, keeping the original stack trace. Capture points Console.Out at a
 * StringWriter while an action runs and puts the old writer back even when the action throws.
 * Start combines the two: it calls the private static Program.Start through reflection, while a
 * Windows Forms timer looks every 100 ms for the first visible window that is not a Form1, hands
 * it to the callback and closes it so that Start can return. The assembly attribute turns off
 * xUnit's parallel runs, since Console.SetOut swaps a writer for the whole process and the tests
 * write and delete the same files in the working directory.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace languard.Tests
{
    // Runs the program's own code as Main does: on an STA thread, standard output captured.
    internal static class Launch
    {
        /// <summary>
        /// The log file the program writes in the working directory; tests delete it before a run
        /// and read it afterwards.
        /// </summary>
        public const string LogFile = "lnss_v95_framework.csv";

        public static void OnSta(Action action)
        {
            Exception failure = null;
            Thread thread = new Thread(() =>
            {
                try
                {
                    action();
                }
                catch (Exception exception)
                {
                    // Written on the worker thread and read only after Join, which makes the write
                    // visible to the caller.
                    failure = exception;
                }
            });
            // Must be set before Start, because the apartment of a running thread can't be
            // changed.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();

            if (null != failure)
            {
                // Unlike a plain throw, ExceptionDispatchInfo keeps the stack trace from the
                // worker thread.
                ExceptionDispatchInfo.Capture(failure).Throw();
            }
        }

        public static string Capture(Action action)
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            // Console.Out serves the whole process, so this also captures lines written from the
            // STA thread that OnSta starts.
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        // Program.Start; the first window it shows (the main window or a message box) is handed
        // to 'look' and closed. Returns what the program wrote to standard output.
        public static string Start(Action<Form> look = null)
        {
            return Capture(() => OnSta(() =>
            {
                // A Windows Forms timer ticks through the message loop of the thread that created
                // it, so its callback runs inside the program's own loop or modal dialog, on this
                // same thread.
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (sender, e) =>
                {
                    // Form1 windows are skipped, so a splash screen shown during start-up isn't
                    // taken for the first window.
                    Form window = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Visible && !(form is Form1));
                    if (null != window)
                    {
                        // Stopped before the callback runs, so only the first window found is
                        // handed over, even if the program opens another one afterwards.
                        timer.Stop();
                        look?.Invoke(window);
                        // Closing the main window ends its message loop, which lets Start return.
                        window.Close();
                    }
                };
                timer.Start();
                // Start is non-public and static and takes one argument, here an empty string; an
                // exception it throws reaches OnSta wrapped in a TargetInvocationException.
                typeof(Program).GetMethod("Start", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { "" });
                timer.Dispose();
            }));
        }
    }
}
