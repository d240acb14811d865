/*
 * An extension method that runs an action on the control's UI thread, using Invoke when called
 * from another thread. It then runs an optional final action the same way.
 */
using System;
using System.Windows.Forms;

namespace PageEditor.UI
{
    public static class InvokeEx
    {
        public static void Do(
            this Control control,
            Action action,
            Action final = null,
            string methodName = "",
            params object[] args)
        {
            try
            {
                // Invoke blocks until the action finishes on the UI thread.
                if (control.InvokeRequired)
                    control.Invoke(action);
                else
                    action.DynamicInvoke();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The final action runs whether or not the main action threw.
                if (final != null)
                {
                    if (control.InvokeRequired)
                        control.Invoke(final);
                    else
                        final.DynamicInvoke();
                }
            }
        }
    }
}
