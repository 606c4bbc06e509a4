/*
 * Shows a borderless progress dialog with an overall bar and a detail bar, and is driven from
 * worker threads. The public methods run on the UI thread through a synchronous Invoke when called
 * from elsewhere, then hand off to DoUpdateProgressForm. The twelve-argument path sets detail bar
 * visibility and automatic mode around the ten-argument one. Init must run before the form loads,
 * because Load copies the title and step count into the controls. A Cancel click sets a flag that
 * callers poll through cancelled; after that, every update only redraws the cancelled state.
 */
using System;
using System.Windows.Forms;
using galvadex.Utils;

namespace galvadex.Client.Dialogs
{
    public partial class ProgressBarForm : Form
    {
        /// <summary>
        /// Overall step count passed to Init; Load turns it into pgbAllTasks.Maximum, so changing
        /// it after Load has no effect.
        /// </summary>
        private Int32 _iMainTaskSteps;
        private String _sMainTitle;
        /// <summary>
        /// Set only by the Cancel click handler; nothing in this class sets it back to false after
        /// the constructor.
        /// </summary>
        private Boolean _bCancel;
        /// <summary>
        /// When true, tmrCurrentTask steps the detail bar by itself between updates.
        /// </summary>
        private Boolean _bUseAutomaticDetailBar;

        /// <summary>
        /// InitializeComponent creates it inside the components container, so Dispose releases it
        /// along with the other components.
        /// </summary>
        public Timer tmrFader;

        public ProgressBarForm()
        {
            Application.EnableVisualStyles();
            InitializeComponent();
            _iMainTaskSteps = 0;
            _sMainTitle = "";
            _bUseAutomaticDetailBar = false;
            _bCancel = false;
        }

        /// <summary>
        /// The setter also switches tmrCurrentTask on or off, so automatic stepping starts or stops
        /// at once. The lock is on the type object, which every instance of this form shares.
        /// </summary>
        private Boolean useAutomaticDetailBar
        {
            get
            { lock (typeof(ProgressBarForm)) { return _bUseAutomaticDetailBar; } }
            set
            {
                lock (typeof(ProgressBarForm))
                {
                    _bUseAutomaticDetailBar = value;
                    tmrCurrentTask.Enabled = _bUseAutomaticDetailBar;
                }
            }
        }

        /// <summary>
        /// Worker code polls this to stop early; it turns true once the user clicks Cancel.
        /// </summary>
        public Boolean cancelled
        { get { lock (typeof(ProgressBarForm)) { return _bCancel; } } }

        /// <summary>
        /// Only the Cancel button visibility takes effect right away; the title and step count wait
        /// for the Load handler.
        /// </summary>
        public void Init(String sMainTitle, Int32 iMainTaskSteps, Boolean bShowCancelButton)
        {
            _iMainTaskSteps = iMainTaskSteps;
            _sMainTitle = sMainTitle;
            btnCancel.Visible = bShowCancelButton;
        }

        /// <summary>
        /// Close window or dialog ... can be invoked from anywhere.  Will invoke only when required,
        /// and will ignore any MULTIPLE calls to close the dialog
        /// </summary>
        public void CloseForm()
        {
            try
            {
                // Calls itself again on the UI thread and blocks until the close has run. The
                // outer catch logs a failing Invoke, and the inner catch logs a failing Close, so
                // neither reaches the caller.
                if (this.InvokeRequired) { this.Invoke((MethodInvoker)delegate { CloseForm(); }); }
                else 
                {
                    try { this.Close(); }
                    catch (Exception e) { CLog.Log(e, "ProgressBarFormBar.CloseForm-Delegate", "Warning: closing the progress bar cannot be completed."); }
                }
            }
            catch (Exception e) { CLog.Log(e, "ProgressBarFormBar.CloseForm", "Warning: closing the progress bar cannot be completed."); }
        }

        public void MakeTopMost(Boolean bTopMost)
        {
            // Marshals to the UI thread the same way CloseForm does before setting TopMost.
            if (this.InvokeRequired)
            { this.Invoke((MethodInvoker)delegate { MakeTopMost(bTopMost); }); }
            else { this.TopMost = bTopMost; }
        }

        /// <summary>
        /// updates main and detail progress bar, as well as status text
        /// </summary>
        public void UpdateForm(String sMainTitle,
                        Int32 iMainMaxStepsInc,
                        Int32 iDetailMaxStepsInc,
                        Boolean bResetDetailMaxSteps,
                        String sActionTitle,
                        String sDetails,
                        Boolean bDoMainBarStep,
                        Boolean bDoDetailBarStep, 
                        Int32 iMainTasksCurrVal, 
                        Int32 iDetailTasksCurrVal)
        {
            // This overload leaves detail bar visibility and automatic mode as they are, because
            // the inner update restores the timer from the current mode. Empty strings leave
            // labels unchanged, a negative current value leaves that bar alone, and the increments
            // are added to each bar's Maximum.
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)delegate
                {
                    DoUpdateProgressForm(sMainTitle,
                                iMainMaxStepsInc,
                                iDetailMaxStepsInc,
                                bResetDetailMaxSteps,
                                sActionTitle, 
                                sDetails, 
                                bDoMainBarStep,
                                bDoDetailBarStep, 
                                iMainTasksCurrVal, 
                                iDetailTasksCurrVal); 
                });
            }
            else
            {
                DoUpdateProgressForm(sMainTitle,
                                      iMainMaxStepsInc,
                                      iDetailMaxStepsInc,
                                      bResetDetailMaxSteps,
                                      sActionTitle, 
                                      sDetails, 
                                      bDoMainBarStep,
                                      bDoDetailBarStep, 
                                      iMainTasksCurrVal, 
                                      iDetailTasksCurrVal); 
            }


        }

        public void UpdateForm(String sMainTitle,
                        Int32 iMainMaxStepsInc,
                        Int32 iDetailMaxStepsInc,
                        Boolean bResetDetailMaxSteps,
                        String sActionTitle,
                        String sDetails,
                        Boolean bDoMainBarStep,
                        Boolean bDoDetailBarStep,
                        Int32 iMainTasksCurrVal,
                        Int32 iDetailTasksCurrVal,
                        Boolean bDisplayDetailBar, 
                        Boolean bUseAutomaticDetailBar)
        {
            // Same marshalling as the ten-argument overload, but this path also decides whether
            // the detail bar is shown and whether the timer steps it.
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)delegate
                {
                    DoUpdateProgressForm(sMainTitle,
                                iMainMaxStepsInc,
                                iDetailMaxStepsInc,
                                bResetDetailMaxSteps,
                                sActionTitle,
                                sDetails,
                                bDoMainBarStep,
                                bDoDetailBarStep, 
                                iMainTasksCurrVal, 
                                iDetailTasksCurrVal,
                                bDisplayDetailBar,
                                bUseAutomaticDetailBar);
                });
            }
            else
            {
                DoUpdateProgressForm(sMainTitle,
                                      iMainMaxStepsInc,
                                      iDetailMaxStepsInc,
                                      bResetDetailMaxSteps, 
                                      sActionTitle,
                                      sDetails,
                                      bDoMainBarStep,
                                      bDoDetailBarStep,
                                      iMainTasksCurrVal, 
                                      iDetailTasksCurrVal,
                                      bDisplayDetailBar, 
                                      bUseAutomaticDetailBar);
            }


        }
        /// <summary>
        /// handles bar visibility, then performs the update
        /// </summary>
        private void DoUpdateProgressForm(String sMainTitle,
                        Int32 iMainMaxStepsInc,
                        Int32 iDetailMaxStepsInc,
                        Boolean bResetDetailMaxSteps,
                        String sActionTitle,
                        String sDetails,
                        Boolean bDoMainBarStep,
                        Boolean bDoDetailBarStep,
                        Int32 iMainTasksCurrVal,
                        Int32 iDetailTasksCurrVal,
                        Boolean bDisplayDetailBar,
                        Boolean bUseAutomaticDetailBar)
        {
            // When the detail bar first appears it restarts at zero and is raised above
            // lblMessage, whose area it overlaps.
            Boolean bWasVisible = pgbCurrentTask.Visible;
            pgbCurrentTask.Visible = bDisplayDetailBar;
            if (bDisplayDetailBar == true && bWasVisible == false)
            {
                pgbCurrentTask.BringToFront();
                pgbCurrentTask.Value = 0;
            }
            DoUpdateProgressForm(sMainTitle, 
                                    iMainMaxStepsInc, 
                                    iDetailMaxStepsInc, 
                                    bResetDetailMaxSteps, 
                                    sActionTitle, 
                                    sDetails, 
                                    bDoMainBarStep, 
                                    bDoDetailBarStep, 
                                    iMainTasksCurrVal, 
                                    iDetailTasksCurrVal);
            // Set after the inner update, which re-enabled the timer using the old mode. Hiding
            // the detail bar always turns automatic mode off.
            useAutomaticDetailBar  = (bDisplayDetailBar == true && bUseAutomaticDetailBar == true);

        }
        /// <summary>
        /// Perform updating inline, assuming forms thread issues do not apply
        /// </summary>
        private void DoUpdateProgressForm(String sMainTitle,
                        Int32 iMainMaxStepsInc,
                        Int32 iDetailMaxStepsInc,
                        Boolean bResetDetailMaxSteps,
                        String sActionTitle, 
                        String sDetails,
                        Boolean bDoMainBarStep,
                        Boolean bDoDetailBarStep,
                        Int32 iMainTasksCurrVal, 
                        Int32 iDetailTasksCurrVal)
        {
            // Stops the timer so a Tick cannot step the detail bar in the middle of this update;
            // it is restarted at the end.
            tmrCurrentTask.Enabled = false;

            // The first update shows the form if it is not visible yet.
            if (this.Visible == false) { this.Show(); };
            // Once cancelled, the method returns before touching maxima or text, and the timer
            // stays off.
            if (_bCancel == true)
            {
                pgbAllTasks.Value = pgbAllTasks.Maximum;
                pgbCurrentTask.Value = pgbCurrentTask.Maximum;
                lblAction.Text = "Action cancelled by user";
                lblMessage.Text = "Please wait..";
                this.Invalidate();
                return;
            }
            // A reset clears Maximum before the increment is added; with a reset and an increment
            // of 20, Maximum ends at 20.
            if (bResetDetailMaxSteps == true) { pgbCurrentTask.Maximum = 0; }
            pgbAllTasks.Maximum += iMainMaxStepsInc;
            pgbCurrentTask.Maximum += iDetailMaxStepsInc;
            
            // Marquee-style bars are never stepped.
            if (bDoMainBarStep == true && pgbAllTasks.Style != ProgressBarStyle.Marquee) { pgbAllTasks.PerformStep(); }

            if ((pgbCurrentTask.Visible == true) && (bDoDetailBarStep == true) && pgbCurrentTask.Style != ProgressBarStyle.Marquee)
            {
                pgbCurrentTask.PerformStep();
                // Keeps the detail bar from finishing. With Maximum 100 and Step 1, a step that
                // reaches 99 meets 99 >= 99, so Value drops to 50 and the bar keeps cycling as an
                // activity sign.
                if (pgbCurrentTask.Value >= (pgbCurrentTask.Maximum - pgbCurrentTask.Step))
                {
                    pgbCurrentTask.Value = pgbCurrentTask.Maximum / 2;
                }
            }

            // An empty string keeps the label's current text.
            if (sMainTitle.Length > 0) { lblTitle.Text = sMainTitle; };
            if (sActionTitle.Length > 0) { lblAction.Text = sActionTitle; };
            if (sDetails.Length > 0) { lblMessage.Text = sDetails; };
            
            // A negative value means leave the bar alone; larger values are capped at Maximum, so
            // 55 with Maximum 40 sets 40.
            if (iDetailTasksCurrVal >= 0)
            {
                if (iDetailTasksCurrVal >= pgbCurrentTask.Maximum) iDetailTasksCurrVal = pgbCurrentTask.Maximum;
                pgbCurrentTask.Value = iDetailTasksCurrVal;
            };

            // Same rule for the overall bar: below zero is ignored, above Maximum is capped.
            if (iMainTasksCurrVal >= 0) {
                if (iMainTasksCurrVal >= pgbAllTasks.Maximum) iMainTasksCurrVal = pgbAllTasks.Maximum;
                pgbAllTasks.Value = iMainTasksCurrVal;
            }
            this.Invalidate();
            // Restarts automatic stepping only if the mode is on.
            tmrCurrentTask.Enabled = useAutomaticDetailBar;
        }

        /// <summary>
        /// Resets both bars. The detail bar starts hidden with Maximum 100 until an update asks to
        /// display it.
        /// </summary>
        private void frmProgressBar_Load(object sender, EventArgs e)
        {
            pgbAllTasks.Step = 1;
            pgbAllTasks.Minimum = 0;
            pgbAllTasks.Maximum = _iMainTaskSteps;
            pgbAllTasks.Value = 0;
            lblTitle.Text = _sMainTitle;
            lblAction.Text = "Starting..";
            lblMessage.Text = "";
            pgbCurrentTask.Step = 1;
            pgbCurrentTask.Value = 0;
            pgbCurrentTask.Minimum = 0;
            pgbCurrentTask.Maximum = 100;
            pgbCurrentTask.Visible = false;
            tmrCurrentTask.Enabled = false;
        }

        /// <summary>
        /// automatic step
        /// </summary>
        private void tmrCurrentTask_Tick(object sender, EventArgs e)
        {
            // The timer stays off while it handles the tick and comes back only if the mode is
            // still on, so turning the mode off stops it at the next tick. PerformStep stops at
            // Maximum here, unlike the wrap-around in DoUpdateProgressForm.
            tmrCurrentTask.Enabled = false;
            if (useAutomaticDetailBar == false) { return; };
            pgbCurrentTask.PerformStep();
            this.Invalidate();
            tmrCurrentTask.Enabled = useAutomaticDetailBar;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Runs on the UI thread. Disabling the button blocks repeat clicks, and the work
            // itself stops only when the worker reads cancelled.
            _bCancel = true;
            btnCancel.Enabled = false;
            pgbAllTasks.Value = pgbAllTasks.Maximum;
            pgbCurrentTask.Value = pgbCurrentTask.Maximum;
            lblAction.Text = "Action cancelled by user";
            lblMessage.Text = "Please wait..";
            this.Invalidate();
        }

        private void frmProgressBar_Shown(object sender, EventArgs e)
        {
            // Raises the form once it is first displayed; MakeTopMost can change TopMost later.
            this.BringToFront();
            this.TopMost = true;
        }

    }

}
