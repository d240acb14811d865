/*
 * Gives WinForms tests one STA thread that runs queued actions in turn. It adds helpers to show
 * forms, pump messages, find controls and answer dialogs. UI work goes through Run, because
 * Dialogs, Show and Pump depend on that thread's message loop. Every Run ends by disposing all
 * open forms, so the next starts with none.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace PageEditor.Tests
{
    /// <summary>Runs the forms on one UI thread under Xvfb, and answers the dialogs they open.</summary>
    internal static class Ui
    {
        private static readonly BlockingCollection<Action> Work = new BlockingCollection<Action>();

        static Ui()
        {
            // Being a background thread, it does not keep the process alive while it waits on the
            // queue.
            var thread = new Thread(() =>
            {
                foreach (var action in Work.GetConsumingEnumerable())
                    action();
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public static void Run(Action action)
        {
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                // The action runs on the UI thread while the caller blocks on done. Any exception
                // is carried back and rethrown with its original stack trace.
                Work.Add(() =>
                {
                    // A dialog that no step answers is closed after a while and fails the test.
                    var unanswered = new List<string>();
                    // Forms timers tick only while this thread pumps messages, as a modal dialog's
                    // loop does. Five seconds outlasts Dialogs' 200 ms timer, so answering gets
                    // its chance first.
                    var watchdog = new System.Windows.Forms.Timer { Interval = 5000 };
                    watchdog.Tick += (s, e) =>
                    {
                        foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                        {
                            unanswered.Add(form.GetType().Name);
                            form.Close();
                        }
                    };
                    watchdog.Start();
                    try
                    {
                        action();
                        if (unanswered.Count > 0)
                            throw new InvalidOperationException("unanswered dialogs: " + string.Join(", ", unanswered));
                    }
                    catch (Exception e) { error = e; }
                    finally
                    {
                        watchdog.Dispose();
                        foreach (var form in Application.OpenForms.Cast<Form>().ToList())
                            form.Dispose();
                        done.Set();
                    }
                });
                done.Wait();
            }
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>Does the step; each dialog it opens is handed to answer, then closed if still open. Gives the dialogs' types.</summary>
        public static List<string> Dialogs(Action step, Action<Form> answer = null)
        {
            var seen = new List<string>();
            // Forms open before the step are already in known, and known.Add is false for a form
            // already handled. Each new visible form is therefore passed to answer just once.
            var known = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && known.Add(f)).ToList())
                {
                    seen.Add(form.GetType().Name);
                    answer?.Invoke(form);
                    if (!form.IsDisposed && form.Visible)
                        form.Close();
                }
            };
            timer.Start();
            // The timer ticks only while the step pumps messages, for instance inside a modal
            // dialog. It is disposed even if the step throws.
            try { step(); }
            finally { timer.Dispose(); }
            return seen;
        }

        public static T Show<T>(T form) where T : Form
        {
            form.Show();
            Pump();
            return form;
        }

        public static void Pump()
        {
            // Several DoEvents rounds let messages posted while handling earlier ones run too.
            for (int i = 0; i < 10; i++)
                Application.DoEvents();
        }

        /// <summary>
        /// Searches nested controls as well. Single throws unless exactly one control has the name.
        /// </summary>
        public static T Find<T>(Control root, string name) where T : Control => (T)root.Controls.Find(name, true).Single();
    }
}
