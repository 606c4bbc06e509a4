/*
 * Resolves an Exchange-format address entry to an SMTP address, first from a cache and otherwise
 * through a modal dialog that drives the lookup. The static DoSmtpConversion shows the form in its
 * Automatic state. In that state a one-second timer counts down, switches to the scanning pane and
 * starts the background worker. The worker only tries a store lookup and touches the current
 * Outlook user to bring Exchange mode online. Once Exchange is connected, the real conversion runs
 * on the UI thread through TryConvertToSMTP, started either by the SynchronousConversion timer
 * tick or by the Confirm Identity button. The handlers share the timer action, the countdown
 * counter and exSmtpEmailAddress, and the dialog closes with Yes once that address is non-empty.
 */
namespace galvadex.Client.Dialogs
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using galvadex.Client;
    using galvadex.Client.COMAddin;
    using galvadex.Utils;
    using Microsoft.Office.Interop.Outlook;
    using Fasterflect;
    using System.Runtime.InteropServices;
    using COMAddin.OL.Properties;

    public partial class frmSMTPAddressDetection : Form
    {
        /// <summary>
        /// Countdown ticks left before the automatic scan. After it reaches zero the tick handler
        /// drops it to -1, which means the next AutoScan tick starts the worker. The cancel handler
        /// treats any value above zero as still counting down.
        /// </summary>
        private int _iAutoStartCount = 0;
        /// <summary>
        /// Length of the countdown and the divisor of the fade-in. With 2, the panel alpha goes 55
        /// and then 155 before scanning starts.
        /// </summary>
        private int _iAutoStartSteps = 2;
        /// <summary>
        /// Selects which branch tmrDetect_Tick runs; only ReconfigureTimer assigns it.
        /// </summary>
        private ETimerAction _eTimerAction = ETimerAction.None;
        /// <summary>
        /// Set by the ManualWait tick once Exchange reports connected, so that the next ManualWait
        /// tick starts the background worker instead of polling again.
        /// </summary>
        private bool _bManualActionAutoRestart;
        /// <summary>
        /// Incremented in each instance conversion run, only to number the attempts in the log
        /// header.
        /// </summary>
        private int _iSmtpConversionTries;
        /// <summary>
        /// Attempt number shown while ManualWait polls the Exchange mode; reset to 1 each time
        /// ManualWait is configured.
        /// </summary>
        private int _iManualActionAutoRestartTries;
        /// <summary>
        /// The entry being resolved, set by the static DoSmtpConversion before the dialog is shown;
        /// the conversion paths read its Address and Name.
        /// </summary>
        private AddressEntry addressEntry;

        public frmSMTPAddressDetection()
        {
            this.InitializeComponent();
        }

        public string exIdEmailAddress { get; private set; }
        /// <summary>
        /// Empty until a lookup succeeds. A non-empty value is what makes the handlers close with
        /// DialogResult.Yes, and it is what the static caller hands back.
        /// </summary>
        public string exSmtpEmailAddress { get; private set; }

        /// <summary>
        /// Perform Exchange conversion 
        /// </summary>
        /// <param name="addressEntry"></param>
        /// <param name="sSmtpEmailAddress"></param>
        /// <returns>True if SMTP address could be resolved.</returns>
        internal static bool DoSmtpConversion(AddressEntry addressEntry, out string sSmtpEmailAddress, string sExEmailId = null)
        {
            // Cleared first so every false return leaves an empty out value.
            sSmtpEmailAddress = string.Empty;

            // PASS 0: if exEmailId != null, check cache 
            if (!string.IsNullOrEmpty(sExEmailId))
            {
                // A cached value counts only if it is non-empty and not itself in Exchange format,
                // so a cached Exchange id is never returned as the SMTP address.
                string sEmailInCache = MapiHelper.FindCachedSmtpAddress(sExEmailId);
                if (!String.IsNullOrEmpty(sEmailInCache)
                    && !CMailClientAccount.IsExchangeFmt(sEmailInCache))
                {
                    sSmtpEmailAddress = sEmailInCache;
                    return true;
                }
            }

            // The using block disposes the form after ShowDialog returns, on both the false and
            // the true path.
            using (var frm = new frmSMTPAddressDetection())
            {
                // These assignments must come before ConfigurePaneInfo, because it starts the
                // countdown timer whose ticks lead to the lookups that read addressEntry.
                frm.addressEntry = addressEntry;
                frm.exIdEmailAddress = sExEmailId;
                frm.exSmtpEmailAddress = "";
                frm._iSmtpConversionTries = 0;

                // PASS 1: with ExMode.State foreground and background discovery (openexchange)
                frm.ConfigurePaneInfo(ESmtpAddressState.Automatic);

                // ShowDialog blocks until a handler sets DialogResult. Only the handlers that
                // found a non-empty address set Yes, so Cancel, closing the window or a link click
                // all give false.
                if (frm.ShowDialog() != DialogResult.Yes)
                {
                    return false;
                }

                sSmtpEmailAddress = frm.exSmtpEmailAddress;
                return true;
            }
        }

        /// <summary>
        /// Which layout ConfigurePaneInfo shows: the countdown, the busy scan, or the manual
        /// Confirm Identity prompt.
        /// </summary>
        private enum ESmtpAddressState
        {
            Automatic,
            ScanningServer,
            AllowManual,
        };

        /// <summary>
        /// None stops the timer, AutoScan counts down and then starts the worker, ManualWait polls
        /// Exchange mode each second, and SynchronousConversion runs one UI-thread conversion after
        /// 200 ms.
        /// </summary>
        private enum ETimerAction
        {
            None,
            AutoScan,
            ManualWait,
            SynchronousConversion,
        };

        /// <summary>
        /// Stops the timer before changing _eTimerAction, so a pending tick from the old mode
        /// cannot run under the new one; None leaves it stopped. AutoScan also reloads the
        /// countdown, and ManualWait resets its restart flag and attempt counter.
        /// </summary>
        private void ReconfigureTimer(ETimerAction eAction)
        {
            this.tmrDetect.Stop();
            this.tmrDetect.Enabled = false;      // just in case, make sure it can be co-ordinated from this point

            _eTimerAction = eAction;
            if (eAction == ETimerAction.AutoScan)
            {
                this.tmrDetect.Interval = 1000;     // 1 second between checks
                _iAutoStartCount = _iAutoStartSteps;
                this.tmrDetect.Start();
            }
            else if (eAction == ETimerAction.ManualWait)
            {
                this.tmrDetect.Interval = 1000;     // 1 second between checks
                _bManualActionAutoRestart = false;
                _iManualActionAutoRestartTries = 1;
                this.tmrDetect.Start();
            }
            else if (eAction == ETimerAction.SynchronousConversion)
            {
                this.tmrDetect.Interval = 200;      // in JIT we will start DoWork (non long). Give enough time for worker to start. 
                this.tmrDetect.Start();
            }
        }

        /// <summary>
        /// Sets the texts, buttons and panel shading for a state. Automatic and AllowManual also
        /// restart the timer through ReconfigureTimer. ScanningServer leaves the timer alone, so
        /// whatever timer setting the caller made stays in force.
        /// </summary>
        private void ConfigurePaneInfo(ESmtpAddressState eState)
        {
            // The loader image is shown only while scanning.
            bool bAssistedLoaderRunning = (eState == ESmtpAddressState.ScanningServer);
            picAssistedActLoader.Visible = bAssistedLoaderRunning;
            lblBgStatus.Visible = false;
            lblExchangeMode.Visible = false;
            if (eState == ESmtpAddressState.Automatic)
            {
                _iAutoStartCount = _iAutoStartSteps;

                this.lblPreActivateDetails.Text =
"<b><font size=\"+2\" color=\"#0072BC\">Security Confirmation</font></b>\r\n" +
"<br/><br/>\r\n" +
"\r\n" +
"Please wait while the Secure MS Toolbar confirms the MS Exchange identity of one your contacts for the selected email. \r\n" +
"<br/><br/>\r\n" +
"    \r\n" +
"Please ensure that you are connected to the Internet and that MS Outlook can reach your MS Exchange server. The connection test will start in a moment.\r\n" +
"<br/><br/>\r\n" +
"\r\n" +
"Depending on your configuration this action may take a few minutes to complete.\r\n";

                UpdateExchangeModeLabel();

                lblBgStatus.Visible = true;
                // Initial countdown text built from _iAutoStartCount, which is 2 here, giving
                // "Test starting in 2 seconds...".
                lblBgStatus.Text = string.Format("Test starting in {0} second{1}...", _iAutoStartCount, _iAutoStartCount > 1 ? "s" : "");

                this.btnConfirm.Visible = false;
                this.btnCancel.Visible = true;

                // start with blank background and fill it according to progress
                pnlSmtpBase.Style.BackColor2.Color = Color.Khaki;
                // A low alpha keeps the second gradient colour faint; the AutoScan ticks raise it
                // step by step.
                pnlSmtpBase.Style.BackColor2.Alpha = 20;

                // The timer is started before ShowDialog, but its ticks are only handled once
                // ShowDialog runs the message loop.
                ReconfigureTimer(ETimerAction.AutoScan);
            }
            else if (eState == ESmtpAddressState.ScanningServer)
            {
                this.lblPreActivateDetails.Text =
 "<b><font size=\"+2\" color=\"#0072BC\">Security Confirmation</font></b>\r\n" +
 "<br/><br/>\r\n" +
 "\r\n" +
 "Please wait while the Secure MS Outlook Toolbar is attempting to resolve your contact's email address.\r\n" +
 "<br/><br/>\r\n" +
 "\r\n" +
 "Depending on your configuration this <b>one-time action</b> may take a few minutes to complete. It is recommended that you do not cancel this action.\r\n" +
 "<br/><br/>\r\n" +
 "\r\n" +
 "<b><font size=\"+2\" color=\"#FF0000\">During this time MS Outlook may seem unresponsive. Please wait.</font></b>\r\n";

                this.btnConfirm.Visible = false;
                // Both buttons are hidden, so while scanning the dialog can end only through a
                // handler's result.
                this.btnCancel.Visible = false;

                // fill complete background and fill it according to progress
                pnlSmtpBase.Style.BackColor2.Color = Color.Khaki;
                // Full alpha shows the complete gradient while the scan runs.
                pnlSmtpBase.Style.BackColor2.Alpha = 255;

                lblBgStatus.Visible = true;
                lblBgStatus.Text = "Starting";
                UpdateExchangeModeLabel();

            }
            else if (eState == ESmtpAddressState.AllowManual)
            {
                this.lblPreActivateDetails.Text =
"<b><font size=\"+2\" color=\"#0072BC\">Security Confirmation</font></b>\r\n" +
"<br/><br/>\r\n" +
"\r\n" +
"The Secure MS Outlook Toolbar was unable to automatically resolve your contact's MS Exchange identity into SMTP format (e.g., name@domain.com). For security reasons, \r\n" +
"the current action cannot be completed.\r\n" +
"<br/><br/>\t\t\r\n" +
"\r\n" +
"You may click the <b>Confirm Identity</b> button below, which will use an alternative method to attempt to resolve your contact's MS Exchange identity. \r\n" +
"For some configurations, this may take a few minutes to complete.\r\n" +
"<br/><br/>\r\n";

                UpdateExchangeModeLabel();

                this.btnConfirm.Visible = true;
                this.btnCancel.Visible = true;
                this.btnConfirm.Text = "Confirm Identity";

                pnlSmtpBase.Style.BackColor2.Color = Color.Khaki;

                // ManualWait keeps polling Exchange mode while the user decides, so a connection
                // that comes up on its own restarts the scan without a click.
                ReconfigureTimer(ETimerAction.ManualWait);
            }
        }

        private void UpdateExchangeModeLabel()
        {
            // Called off the UI thread, it re-enters itself through Invoke. On the UI thread it
            // shows the live Exchange mode in green when connected and in red otherwise.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() => { UpdateExchangeModeLabel(); }));
            }
            else
            {
                string sText = COlState.exchangeModeLive.ToString();
                // Drops the first two characters of the mode's enum name when the name is longer
                // than two; for example, a five-character name shows its last three.
                if (!string.IsNullOrEmpty(sText) && sText.Length > 2)
                    sText = sText.Remove(0, 2);
                string sExModeStatusColor = "#FF0000";
                if (COlState.isExchangeModeConnected) sExModeStatusColor = "#006600";
                this.lblExchangeMode.Text = string.Format("Microsoft Exchange Mode: <font color=\"{1}\">{0}</font>", sText, sExModeStatusColor);
                this.lblExchangeMode.Visible = true;
                // Update repaints at once, which matters when the UI thread is about to stay busy
                // in a synchronous conversion.
                this.lblExchangeMode.Update();
            }
        }

        private void LogProgress(bool bIsBackgroundCall,
                    ContextualLog flLog, int iProgress, string sMsgFmt, params object[] values)
        {
            // The message is added to the contextual log first. The returned text then goes
            // through ReportProgress when on the worker, so ProgressChanged shows it on the UI
            // thread, or straight to UpdateProgress otherwise.
            string sMsg = flLog.Add(sMsgFmt, values);
            if (bIsBackgroundCall)
                bgWorker.ReportProgress(iProgress, sMsg);
            else
                UpdateProgress(sMsg);
        }


        /// <summary>
        /// Do not run any synchronous OOM calls from within this method. 
        /// If you still need to do so, then wrap it in COlState.isExchangeModeConnected check.
        /// </summary>
        private void DoSmtpConversion(bool bIsBackgroundCall)
        {
            // On the worker, this returns early if Exchange is already connected. Otherwise it
            // tries the store lookup and then reads Session.CurrentUser and its AddressEntry to
            // push Exchange into live mode. On the UI thread it runs the full TryConvertToSMTP
            // cascade. Success is signalled only by setting exSmtpEmailAddress.
            NameSpace currentUserSession = null;
            Recipient currentUser = null;
            AddressEntry currentUserEntry = null;
            // The attempt counter is incremented inside the log header, so each run, background or
            // foreground, gets the next number.
            ContextualLog flLog = new ContextualLog(string.Format("SMTP Conversion started (attempt {2}) ({0}) at {1}", bIsBackgroundCall ? "Background" : "Main Thread", DateTime.Now, ++_iSmtpConversionTries));
            try
            {
                int iStep = 1;
                LogProgress(bIsBackgroundCall, flLog, iStep++, "Detecting Exchange mode");
                LogProgress(bIsBackgroundCall, flLog, iStep++, " - mode: {0}", COlState.exchangeModeLive);

                // HACK: load CurrentUser and force initiate Live Exchange Mode
                if (bIsBackgroundCall)
                {
                    // OOM are up and cached EX Software ddress should be in constant memory
                    // - check exchange mode
                    if (COlState.isExchangeModeConnected)
                    {
                        // Leaving the address empty here makes RunWorkerCompleted see Exchange
                        // connected and schedule the SynchronousConversion tick, which does the
                        // lookup on the UI thread.
                        LogProgress(bIsBackgroundCall, flLog, iStep++, "Connected to server. Switching to foreground conversion.");
                        return;            // exit early...
                    }

                    string sAddress;
                    // Store lookup by the raw Exchange address. A hit fills exSmtpEmailAddress,
                    // but the method still goes on to touch the session.
                    if (MapiHelper.GetSmtpAddressRedemption(this.addressEntry.Address, out sAddress, flLog))
                    {
                        exSmtpEmailAddress = sAddress;
                        flLog.Add("***FOUND (R)*** '{0}'", exSmtpEmailAddress);
                    }

                    // trigger ExStore live connection 
                    LogProgress(bIsBackgroundCall, flLog, iStep++, "Obtaining Session to force ExMode to ConnectedFull mode (not real SMTP alias here)");
                    // Session, CurrentUser and its AddressEntry are read for their effect on
                    // Exchange mode; the values themselves are only logged and then released in
                    // the finally block.
                    currentUserSession = COlState.adxModule.outlookApp.Session;
                    
                    LogProgress(bIsBackgroundCall, flLog, iStep++, " = Obtaining CurrentUser");
                    currentUser = currentUserSession.CurrentUser;
                    
                    LogProgress(bIsBackgroundCall, flLog, iStep++, " =  resolved OK. currentUser.Address: {0}", currentUser.Address);

                    LogProgress(bIsBackgroundCall, flLog, iStep++, " = Obtaining CurrentUser.AddressEntry");
                    currentUserEntry = currentUser.AddressEntry;

                    LogProgress(bIsBackgroundCall, flLog, iStep++, " = Detecting Exchange mode (background)");
                    LogProgress(bIsBackgroundCall, flLog, iStep++, "   - mode: {0}", COlState.exchangeModeLive);

                    // Checked again after the session access, since that access may have switched
                    // Exchange into connected mode.
                    if (COlState.isExchangeModeConnected)
                    {
                        LogProgress(bIsBackgroundCall, flLog, iStep++, " = Connected to server. Switching to foreground conversion.");
                        return;            // exit early...
                    }

                    // DO NOT DO ANYTHING HERE!
                    // DO NOT TOUCH EXCHANGE!

                }
                else
                {
                    string sSmtpAddress;
                    if (TryConvertToSMTP(bIsBackgroundCall, flLog, iStep++, out sSmtpAddress))
                    {
                        exSmtpEmailAddress = sSmtpAddress;
                        flLog.Add("***FOUND*** '{0}'", exSmtpEmailAddress);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Exceptions are logged with the steps so far and not rethrown, so callers see
                // only whether exSmtpEmailAddress was set.
                CLog.Log(ex, "DoWork", "Steps:\n" + flLog);
            }
            finally
            {
                // clean up x.AddressEntry - protection (even thinkg no calls to ExInterop in this method)
                if (currentUserEntry != null) Marshal.FinalReleaseComObject(currentUserEntry);
                // Objects are released in reverse order of acquisition; each one is still null on
                // paths that never reached it.
                if (currentUser != null) Marshal.ReleaseComObject(currentUser);
                if (currentUserSession != null) Marshal.ReleaseComObject(currentUserSession);

                // The full step log is written whether the run succeeded, exited early or threw.
                CLog.Log(flLog.ToString());
            }
        }

        /// <summary>
        /// Attempt to convert MS X500 address via an Object model resolve 
        /// Outlook 2007+: AddressEntry.GetExchangeUser().PrimarySmtpAddress
        /// </summary>
        /// <param name="bIsBackgroundCall">If true </param>
        /// <param name="flLog"></param>
        /// <param name="sEmail">Returns empty strign if conversion was not possible</param>
        /// <returns></returns>
        private bool TryConvertToSMTP(bool bIsBackgroundCall, ContextualLog flLog, int iProgress, out string sEmail)
        {
            // Cleared first so a false return always leaves an empty value.
            sEmail = "";
            string sAddr1 = null,
                   sAddr2 = null,
                   sAddr3byAddress = null,
                   sAddr3byName = null,
                   sAddr4RdpExNameSpace = null;

            AddressEntry _entry = null;

            try
            {
                LogProgress(bIsBackgroundCall, flLog, iProgress++,
                        string.Format("Converting to SMTP {0}",
                        bIsBackgroundCall ? "(BACKGROUND)" : ""));

                // note see object check on top
                LogProgress(bIsBackgroundCall, flLog, iProgress++,
                        " >  resolved OK. recipient.Address: {0}", addressEntry.Address);

                LogProgress(bIsBackgroundCall, flLog, iProgress++, " > obtaining recipient.AddressEntry");
                _entry = addressEntry;

                LogProgress(bIsBackgroundCall, flLog, iProgress++, " > obtaining entry.Address:");
                // Start of a cascade: each later lookup runs only when every earlier one returned
                // empty, so the first non-empty result stops any further calls.
                sAddr1 = MapiHelper.GetSMTPAddressViaMapiProp(_entry, flLog);
                LogProgress(bIsBackgroundCall, flLog, iProgress++, "     MapiProp: {0}", sAddr1);

                if (String.IsNullOrEmpty(sAddr1))
                {
                    sAddr2 = MapiHelper.GetSMTPAddressViaOutlookObjectModel2007(_entry, flLog);
                    LogProgress(bIsBackgroundCall, flLog, iProgress++, "     OL2007+ OOM: {0}", sAddr2);
                }
                if (string.IsNullOrEmpty(sAddr1) && string.IsNullOrEmpty(sAddr2))
                {
                    sAddr3byAddress = MapiHelper.GetSMTPAddress(addressEntry.Address, true, flLog);
                    LogProgress(bIsBackgroundCall, flLog, iProgress++, "     GetSMTP(address: '{0}'): '{1}'", addressEntry.Address, sAddr3byAddress);
                }
                if (string.IsNullOrEmpty(sAddr1) && string.IsNullOrEmpty(sAddr2) && string.IsNullOrEmpty(sAddr3byAddress))
                {
                    // The name-based lookup is skipped when the entry has no Name.
                    if (!string.IsNullOrEmpty(addressEntry.Name))
                    {
                        sAddr3byName = MapiHelper.GetSMTPAddress(addressEntry.Name, flLog);
                        LogProgress(bIsBackgroundCall, flLog, iProgress++, "     GetSMTP(name: '{0}'): '{1}'", addressEntry.Name, sAddr3byName);
                    }
                }
                if (string.IsNullOrEmpty(sAddr1) && string.IsNullOrEmpty(sAddr2) && string.IsNullOrEmpty(sAddr3byAddress) && string.IsNullOrEmpty(sAddr3byName))
                {
                    // The last resort is the same store lookup the worker uses. Its bool result is
                    // ignored; only the out value is checked below.
                    MapiHelper.GetSmtpAddressRedemption(addressEntry.Address, out sAddr4RdpExNameSpace, flLog);
                    LogProgress(bIsBackgroundCall, flLog, iProgress++, "     GetSMTP(address: '{0}'): '{1}'", addressEntry.Address, sAddr4RdpExNameSpace);
                }

                // True when any of the five lookups produced text. Because each lookup runs only
                // after all earlier ones came back empty, at most one of them is non-empty, and
                // the chain below picks it.
                if (!(string.IsNullOrEmpty(sAddr1) &&
                        string.IsNullOrEmpty(sAddr2) &&
                        string.IsNullOrEmpty(sAddr3byAddress) &&
                        string.IsNullOrEmpty(sAddr3byName) &&
                        string.IsNullOrEmpty(sAddr4RdpExNameSpace)))
                {
                    sEmail = sAddr1;
                    if (string.IsNullOrEmpty(sEmail))
                        sEmail = sAddr2;
                    if (string.IsNullOrEmpty(sEmail))
                        sEmail = sAddr3byAddress;
                    if (string.IsNullOrEmpty(sEmail))
                        sEmail = sAddr3byName;
                    if (string.IsNullOrEmpty(sEmail))
                        sEmail = sAddr4RdpExNameSpace;

                    return true;
                }
            }
            catch (System.Exception ex)
            {
                // Any exception is recorded in the contextual log. The method then returns false
                // with sEmail still empty, because sEmail is assigned only just before the true
                // return.
                flLog.AddEx(ex);
            }
            finally
            {
                // cleanup
                if (_entry != null && !ReferenceEquals(_entry, addressEntry)) Marshal.FinalReleaseComObject(_entry);
            }
            return false;
        }

        private void bgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Background path only; it never reaches TryConvertToSMTP.
            DoSmtpConversion(true);
        }

        private void bgWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Runs on the UI thread; e.UserState carries the message that LogProgress passed to
            // ReportProgress.
            UpdateProgress((string)e.UserState);
        }

        private void UpdateProgress(string sMsg)
        {
            // Uses Invoke when called off the UI thread. Otherwise it writes the message with a
            // waiting suffix and forces repaints of the status label, the mode label and the
            // panel, because the UI thread may be blocked right afterwards.
            if (this.lblBgStatus.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() => { UpdateProgress(sMsg); }));
            }
            else
            {
                lblBgStatus.Text = sMsg + " (waiting for Microsoft Exchange Server response...)";
                lblBgStatus.Update();
                this.UpdateExchangeModeLabel();
                this.pnlSmtpBase.Update();
            }
        }

        private void bgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The result is shown even when empty, before the next step is chosen.
            lblBgStatus.Text = string.Format("Done. Recipient's email = {0}", exSmtpEmailAddress);
            CLog.Log(string.Format("DoSmtpConversion completed. email = '{0}'", exSmtpEmailAddress));

            // Found: close with Yes, which the static entry point turns into a true return.
            if (!string.IsNullOrEmpty(exSmtpEmailAddress))
            {
                this.DialogResult = DialogResult.Yes;
                this.Close();
            }
            else
            {
                if (COlState.isExchangeModeConnected)
                {
                    // None keeps the modal dialog open.
                    this.DialogResult = DialogResult.None;

                    // Exchange is connected, so the real lookup runs in a SynchronousConversion
                    // tick 200 ms later on the UI thread, after this completion handler has
                    // returned.
                    ReconfigureTimer(ETimerAction.SynchronousConversion);
                }
                else
                {
                    lblBgStatus.Visible = false;
                    // Not connected: show the manual prompt, which also starts ManualWait polling.
                    ConfigurePaneInfo(ESmtpAddressState.AllowManual);
                }
            }
        }

        private void btnConfirmSMTPAddress_Click(object sender, EventArgs e)
        {
            // None keeps the modal dialog open unless an address is found below.
            this.DialogResult = DialogResult.None;

            if (bgWorker.IsBusy)
            {
                // While the worker is still running, the button only shows a busy tooltip and
                // nothing else happens.
                sttRegisterHelp.DelayTooltipHideDuration = 2000;
                sttRegisterHelp.HideTooltip();
                DevComponents.DotNetBar.SuperTooltipInfo imageInfo = this.sttRegisterHelp.GetSuperTooltip(this.btnConfirm);
                if (imageInfo != null)
                    imageInfo.BodyText = "The system is busy with a previous request. Try again in a few seconds.";
                sttRegisterHelp.ShowTooltip(this.btnConfirm);
            }
            else
            {
                // Zeroed so that a later Cancel closes the dialog instead of falling back to the
                // manual pane.
                _iAutoStartCount = 0;

                ConfigurePaneInfo(ESmtpAddressState.ScanningServer);
                this.btnCancel.Visible = false;
                this.btnConfirm.Visible = false;
                // Runs the whole conversion on the UI thread, so the form does not respond until
                // it returns; the forced repaints in UpdateProgress keep the status text current
                // meanwhile.
                DoSmtpConversion(false);

                if (!string.IsNullOrEmpty(exSmtpEmailAddress))
                {
                    this.DialogResult = DialogResult.Yes;
                    this.Close();
                }
            }
        }

        private void btnAssistedActCancel_Click(object sender, EventArgs e)
        {
            // The timer is stopped first so no tick runs after this choice. During the countdown,
            // Cancel only switches to the manual pane, which restarts ManualWait. Otherwise it
            // sets Cancel, which closes the modal dialog.
            this.tmrDetect.Stop();
            if (_iAutoStartCount > 0)
            {
                _iAutoStartCount = 0;
                ConfigurePaneInfo(ESmtpAddressState.AllowManual);
                this.DialogResult = DialogResult.None;
            }
            else
            {
                this.DialogResult = DialogResult.Cancel;
            }
        }

        private void tmrDetect_Tick(object sender, EventArgs e)
        {
            // Disabling the timer at entry means each branch decides for itself whether another
            // tick follows, by enabling the timer again.
            this.tmrDetect.Enabled = false;
            if (_eTimerAction == ETimerAction.None)
                return;
            else if (_eTimerAction == ETimerAction.AutoScan)
            {
                // -1 is reached only after the countdown, so this starts the worker. The timer is
                // not enabled again here, so this happens once.
                if (this._iAutoStartCount < 0)
                {
                    if (!this.bgWorker.IsBusy)
                        this.bgWorker.RunWorkerAsync();
                }
                else
                {
                    // Countdown finished: move to -1, show the scanning pane and shorten the
                    // interval to 200 ms before the worker starts.
                    if (this._iAutoStartCount == 0)
                    {
                        this._iAutoStartCount--;
                        this.tmrDetect.Interval = 200;
                        ConfigurePaneInfo(ESmtpAddressState.ScanningServer);

                        // the next tick kicks off the actual worker thread
                        this.tmrDetect.Enabled = true;
                    }
                    else
                    {
                        // fade in 
                        int iAlpha = 255 - 200 / _iAutoStartSteps * _iAutoStartCount; // when count = steps, alpha = 55
                        // With 2 steps the fade gives 255 - 100*2 = 55 at count 2 and 155 at count
                        // 1. Negative results become 100, and results above 255 are capped at 255.
                        if (iAlpha < 0)
                            iAlpha = 100;
                        else if (iAlpha > 255)
                            iAlpha = 255;
                        pnlSmtpBase.Style.BackColor2.Alpha = (byte)iAlpha;

                        // countdown
                        this._iAutoStartCount--;
                        // Uses the count after the decrement, so with 2 steps the texts read 1
                        // second and then 0 seconds.
                        lblBgStatus.Text = string.Format("Test starting in {0} second{1}...", this._iAutoStartCount, this._iAutoStartCount != 1 ? "s" : "");
                        this.tmrDetect.Enabled = true;
                    }
                }
            }
            else if (_eTimerAction == ETimerAction.ManualWait)
            {
                // This tick starts the worker and does not enable the timer again, so the restart
                // happens once per ManualWait.
                if (_bManualActionAutoRestart)
                {
                    // auto restart when ManualWait was interrupted by the user
                    if (!bgWorker.IsBusy)
                        bgWorker.RunWorkerAsync();
                }
                else
                {
                    // wait for user cue, just refresh the state a bit
                    UpdateExchangeModeLabel();

                    // The worker started on the next tick returns early because Exchange is
                    // connected. Its completion then schedules the synchronous conversion.
                    if (COlState.isExchangeModeConnected)
                    {
                        _bManualActionAutoRestart = true;
                        this.tmrDetect.Interval = 200;      // in JIT we will start DoWork (non long). Give enough time for worker to start.
                        ConfigurePaneInfo(ESmtpAddressState.ScanningServer);
                    }
                    else
                    {
                        lblBgStatus.Text = string.Format("Updating Microsoft Exchange mode (Attempt # {0})...", _iManualActionAutoRestartTries);
                        lblBgStatus.Visible = true;
                        _iManualActionAutoRestartTries++;
                    }

                    this.tmrDetect.Enabled = true;
                }
            }
            else if (_eTimerAction == ETimerAction.SynchronousConversion)
            {
                // Exchange was reported connected when this was scheduled, so the full cascade
                // runs here on the UI thread.
                DoSmtpConversion(false);

                if (!string.IsNullOrEmpty(exSmtpEmailAddress))
                {
                    this.DialogResult = DialogResult.Yes;
                    this.Close();
                }
                else
                {
                    // Order matters: AllowManual starts the ManualWait timer and the
                    // ReconfigureTimer(None) after it stops it again, which leaves retries to the
                    // Confirm Identity button.
                    ConfigurePaneInfo(ESmtpAddressState.AllowManual);
                    ReconfigureTimer(ETimerAction.None);
                }

            }
        }

        private void labelX2_MarkupLinkClick(object sender, DevComponents.DotNetBar.MarkupLinkClickEventArgs e)
        {
            // Links are handled by name. "liveChat" opens a browser page and closes with Cancel.
            // "preActHelp" opens a help page and keeps the dialog open. Any other name just closes
            // the form.
            if (e.Name == "liveChat")
            {
                CUtils.OpenDefaultBrowser(@"https://server.iad.liveperson.net/hc/YOUR_SITE_ID/?cmd=file&file=visitorWantsToChat&site=YOUR_SITE_ID&SESSIONVAR!opid=2&imageUrl=https://server.iad.liveperson.net/hcp/Gallery/ChatButton-Gallery/English/General/1a/&referrer='Outlook Toolbar (A)'");
                DialogResult = DialogResult.Cancel;
            }
            else if (e.Name == "preActHelp")
            {
                CUtils.OpenDefaultBrowser(@"http://help.example/?page_id=443");
                return;
            }
            this.Close();
        }
    }
}
