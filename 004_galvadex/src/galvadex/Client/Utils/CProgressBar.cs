using System;
using System.Threading;
using System.Windows.Forms;

using galvadex.Client.Dialogs;

namespace galvadex.Utils.Client
{
    /// <summary>
    /// Shows the frmProgressBar dialog for the attachment transfers. The callers are worker
    /// threads without a message loop, so the dialog runs its own loop on a thread of its own;
    /// each call is passed on to the form, which marshals it onto that thread.
    /// </summary>
    public static class CProgressBar
    {
        private static frmProgressBar _form = null;

        /// <summary>
        /// set when the user clicked Cancel on the dialog last shown
        /// </summary>
        public static bool cancelled
        {
            get
            {
                frmProgressBar form = _form;
                return form != null && form.cancelled;
            }
        }

        public static void ShowProgressBar(int iMainTaskSteps, string sTitle, bool bShowCancelButton)
        {
            HideProgressBar("ShowProgressBar");

            frmProgressBar form = null;
            ManualResetEvent shown = new ManualResetEvent(false);
            Thread uiThread = new Thread(() =>
            {
                try
                {
                    form = new frmProgressBar();
                    form.Init(sTitle, iMainTaskSteps, bShowCancelButton);
                    form.Shown += (s, e) => shown.Set();
                    Application.Run(form);
                }
                catch (Exception ex)
                {
                    CLog.Log(ex, "CProgressBar.ShowProgressBar");
                }
                finally
                {
                    shown.Set();
                }
            });
            uiThread.SetApartmentState(ApartmentState.STA);
            uiThread.IsBackground = true;
            uiThread.Start();
            shown.WaitOne();
            _form = form;
        }

        public static void DoMainStep(string sActionTitle, int iDetailMaxSteps)
        {
            DoMainStep(sActionTitle, iDetailMaxSteps, false);
        }

        /// <summary>
        /// Steps the main bar (unless bDoNotUpdateMainBar) and starts the detail bar anew with
        /// iDetailMaxSteps steps; with 0 steps the detail bar is hidden.
        /// </summary>
        public static void DoMainStep(string sActionTitle, int iDetailMaxSteps, bool bDoNotUpdateMainBar)
        {
            Update(f => f.UpdateForm("", 0, iDetailMaxSteps, true, sActionTitle ?? "", "", !bDoNotUpdateMainBar, false,
                                     -1, 0, iDetailMaxSteps > 0, false));
        }

        public static void DoMainStepNoDetail(string sActionTitle)
        {
            Update(f => f.UpdateForm("", 0, 0, true, sActionTitle ?? "", "", true, false, -1, -1, false, false));
        }

        public static void DoDetailStep(string sDetails)
        {
            Update(f => f.UpdateForm("", 0, 0, false, "", sDetails ?? "", false, true, -1, -1));
        }

        /// <summary>
        /// Shows the text and sets the detail bar to iValue (a percentage against the 100 steps
        /// DoMainStep sets for each attachment).
        /// </summary>
        public static void DoDetailStep(string sDetails, int iValue)
        {
            Update(f => f.UpdateForm("", 0, 0, false, "", sDetails ?? "", false, false, -1, iValue));
        }

        public static void HideProgressBar(string sSource)
        {
            frmProgressBar form = _form;
            if (form == null || form.IsDisposed)
                return;
            CLog.Debug("CProgressBar.HideProgressBar::" + sSource);
            form.CloseForm();
        }

        private static void Update(Action<frmProgressBar> update)
        {
            frmProgressBar form = _form;
            if (form == null || form.IsDisposed)
                return;
            try
            {
                update(form);
            }
            catch (Exception ex)
            {
                CLog.Log(ex, "CProgressBar.Update");
            }
        }
    }
}
