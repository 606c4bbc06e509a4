/*
 * Shows a borderless progress dialog with an overall bar and a detail bar, and lets worker threads
 * drive it. Callers set the title and step count with Init before the form is first shown, then
 * call UpdateForm from any thread. UpdateForm, CloseForm and MakeTopMost move onto the UI thread
 * with Invoke, and the private DoUpdateProgressForm overloads apply the changes there. While
 * useAutomaticDetailBar is set, tmrCurrentTask steps the detail bar on its own between updates.
 * Pressing Cancel sets a flag that fills both bars, makes later updates ignore their arguments,
 * and is read by the worker through cancelled.
 */
using System;
using System.Windows.Forms;

using galvadex.Utils;


namespace galvadex.Client.Dialogs
{
    public partial class frmProgressBar : Form
    {
        #region ctors

        /// <summary>
        /// The defaults give the overall bar a Maximum of zero and an empty title until Init
        /// replaces them, with automatic detail stepping off.
        /// </summary>
        public frmProgressBar()
        {
            Application.EnableVisualStyles();
            InitializeComponent();
            _iMainTaskSteps = 0;
            _sMainTitle = "";
            _bUseAutomaticDetailBar = false;
            _bCancel = false;
        }
        #endregion ctors
        #region privates
        /// <summary>
        /// Starting Maximum for pgbAllTasks, read only in frmProgressBar_Load; later growth comes
        /// from iMainMaxStepsInc.
        /// </summary>
        private int _iMainTaskSteps;
        private string _sMainTitle;
        private bool _bCancel;  //indicates a cancellation by the user
        private bool _bUseAutomaticDetailBar; 
        /// <summary>
        /// Setting this also enables or disables tmrCurrentTask, so the flag and the timer change
        /// together. The lock is taken on the type object, so it is shared by every instance of the
        /// form.
        /// </summary>
        private bool useAutomaticDetailBar
        {
            get
            {
                lock (typeof(frmProgressBar)) { return _bUseAutomaticDetailBar; }
            }
            set
            {
                lock (typeof(frmProgressBar))
                {
                    _bUseAutomaticDetailBar = value;
                    this.tmrCurrentTask.Enabled = _bUseAutomaticDetailBar; 
                }
            }
        }
        #endregion privates
        #region publics
        /// <summary>
        /// set to true by the user clicking on the Cancel button
        /// </summary>
        public bool cancelled
        {
            get 
            {
                // Read under the same type-wide lock as useAutomaticDetailBar, so a worker thread
                // can poll it between units of work.
                lock (typeof(frmProgressBar)) 
                { 
                    return _bCancel; 
                } 
            }
        }

        /// <summary>
        /// Only stores the title and step count, which reach the controls in frmProgressBar_Load.
        /// Called after the form has loaded, it changes nothing but the Cancel button's visibility.
        /// </summary>
        public void Init(string sMainTitle, int iMainTaskSteps, bool bShowCancelButton)
        {
            _iMainTaskSteps = iMainTaskSteps;
            _sMainTitle = sMainTitle;
            btnCancel.Visible = bShowCancelButton;
        }

        public void CloseForm()
        {
            try
            {
                // From a worker thread, Invoke runs this same method on the UI thread and blocks
                // until it returns; the re-entered call takes the else branch. Failures are logged
                // through CLog.Log rather than thrown to the caller.
                if (InvokeRequired)
                {
                    Invoke((MethodInvoker)delegate
                    {
                        this.CloseForm();
                    });
                }
                else
                {
                    try
                    {
                        Close();
                    }
                    catch (Exception ex)
                    {
                        CLog.Log(ex, "frmProgressBar.CloseForm-Delegate",
                            "Warning: closing the progress bar cannot be completed."); 
                    }
                }
            }
            catch (Exception e1)
            {
                CLog.Log(e1, "frmProgressBar.CloseForm", 
                            "Warning: closing the progress bar cannot be completed.");
            }

        }
        /// <summary>
        /// Uses the same Invoke-and-return pattern as CloseForm, so TopMost is only assigned on the
        /// UI thread.
        /// </summary>
        public void MakeTopMost(bool bTopMost)
        {
                if(this.InvokeRequired)
			{
				Invoke((MethodInvoker)delegate
				{	
					this.MakeTopMost(bTopMost);
				});
				return;
			}
            TopMost = bTopMost;
        }
        /// <summary>
        /// Leaves the detail bar's visibility and automatic stepping as they are. Empty strings
        /// keep the current label texts, and a negative current value leaves that bar's value
        /// untouched.
        /// </summary>
        public void UpdateForm(string sMainTitle,
                             int iMainMaxStepsInc,
                             int iDetailMaxStepsInc,
                             bool bResetDetailMaxSteps,
                             string sActionTitle,
                             string sDetails,
                             bool bDoMainBarStep,
                             bool bDoDetailBarStep,
                             int iMainTasksCurrVal,
                             int iDetailTasksCurrVal              
                             )
        {
			if (InvokeRequired)
			{
				Invoke((MethodInvoker)delegate
				{	
					DoUpdateProgressForm(
							 sMainTitle,
							 iMainMaxStepsInc,
							 iDetailMaxStepsInc,
							 bResetDetailMaxSteps,
							 sActionTitle,
							 sDetails,
							 bDoMainBarStep,
							 bDoDetailBarStep,
							 iMainTasksCurrVal,
							 iDetailTasksCurrVal
							 );
				});
			}
			else
			{
				DoUpdateProgressForm(
							 sMainTitle,
							 iMainMaxStepsInc,
							 iDetailMaxStepsInc,
							 bResetDetailMaxSteps,
							 sActionTitle,
							 sDetails,
							 bDoMainBarStep,
							 bDoDetailBarStep,
							 iMainTasksCurrVal,
							 iDetailTasksCurrVal
							 );
			}
        }

        /// <summary>
        /// Also shows or hides the detail bar and turns its timer-driven stepping on or off.
        /// </summary>
        public void UpdateForm(string sMainTitle,
                             int iMainMaxStepsInc,
                             int iDetailMaxStepsInc,
                             bool bResetDetailMaxSteps,
                             string sActionTitle,
                             string sDetails,
                             bool bDoMainBarStep,
                             bool bDoDetailBarStep,
                             int iMainTasksCurrVal,
                             int iDetailTasksCurrVal,
                             bool bDisplayDetailBar,
                             bool bUseAutomaticDetailBar
                             )
        {
			if (InvokeRequired)
			{
				Invoke((MethodInvoker)delegate
				{	
					DoUpdateProgressForm(
							 sMainTitle,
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
							 bUseAutomaticDetailBar
							 );
				});
			}
			else
			{
				DoUpdateProgressForm(
							 sMainTitle,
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
							 bUseAutomaticDetailBar
							 );
			}
		}

    
        private void DoUpdateProgressForm(string sMainTitle,
                             int iMainMaxStepsInc,
                             int iDetailMaxStepsInc,
                             bool bResetDetailMaxSteps,
                             string sActionTitle,
                             string sDetails,
                             bool bDoMainBarStep,
                             bool bDoDetailBarStep,
                             int iMainTasksCurrVal,
                             int iDetailTasksCurrVal,
                             bool bDisplayDetailBar,
                             bool bUseAutomaticDetailBar
                             )
        {
            // When the detail bar goes from hidden to shown, it restarts at zero and is brought in
            // front of the other controls.
            bool bWasVisible = pgbCurrentTask.Visible;
            this.pgbCurrentTask.Visible = bDisplayDetailBar;
            if (bDisplayDetailBar && (!bWasVisible))
            {
                pgbCurrentTask.BringToFront();
                pgbCurrentTask.Value = 0;
            }
            this.DoUpdateProgressForm(
                sMainTitle,
                iMainMaxStepsInc,
                iDetailMaxStepsInc,
                bResetDetailMaxSteps,
                sActionTitle,
                sDetails,
                bDoMainBarStep,
                bDoDetailBarStep,
                iMainTasksCurrVal,
                iDetailTasksCurrVal
                );
            // Runs after the shared update, so it overrides the timer state that the ten-argument
            // overload restored from the old flag. Automatic stepping stays on only while the
            // detail bar is displayed.
            this.useAutomaticDetailBar = bDisplayDetailBar && bUseAutomaticDetailBar;
        }
        
        private void DoUpdateProgressForm(string sMainTitle,
                             int iMainMaxStepsInc,
                             int iDetailMaxStepsInc,
                             bool bResetDetailMaxSteps,
                             string sActionTitle,
                             string sDetails,
                             bool bDoMainBarStep,
                             bool bDoDetailBarStep,
                             int iMainTasksCurrVal,
                             int iDetailTasksCurrVal)
        {
            // Stops the timer so a tick cannot step the detail bar in the middle of the update;
            // the timer restarts at the end from useAutomaticDetailBar.
            this.tmrCurrentTask.Enabled = false;

            // If the caller has not shown the form, the first update shows it, which raises Load
            // and applies Init's values.
            if (!Visible)
            {
                base.Show();
            }
            // After Cancel, each later update only repaints the full bars and the cancel message.
            // It ignores all arguments and leaves the timer stopped.
            if (this._bCancel)  
            {
                pgbAllTasks.Value = pgbAllTasks.Maximum;
                pgbCurrentTask.Value = pgbCurrentTask.Maximum;
                lblAction.Text = "Action cancelled by user";
                lblMessage.Text = "Please wait..";
                this.Invalidate();
                return;
            }
            // Reset plus an increment replaces the detail Maximum: with bResetDetailMaxSteps true
            // and iDetailMaxStepsInc 20, Maximum becomes 0 and then 20. Without a reset, the
            // increments add up across calls.
            if (bResetDetailMaxSteps)
            {
                this.pgbCurrentTask.Maximum = 0;
            }
            //no steps for pgbcurrenttask because its steps are done per unit (work), 
            //not per task necessarily.
            pgbAllTasks.Maximum = (pgbAllTasks.Maximum + iMainMaxStepsInc);
            pgbCurrentTask.Maximum = pgbCurrentTask.Maximum + iDetailMaxStepsInc;
            if (bDoMainBarStep && pgbAllTasks.Style != ProgressBarStyle.Marquee)
            {
                pgbAllTasks.PerformStep();
            }
            if (this.pgbCurrentTask.Visible)
            {
                // After a manual step, if the bar is within one step of full, it drops to half its
                // Maximum. With Maximum 100 and Step 1, a value of 99 becomes 50, so the detail
                // bar keeps moving and never shows complete.
                if (bDoDetailBarStep && pgbCurrentTask.Style != ProgressBarStyle.Marquee)
                {
                    pgbCurrentTask.PerformStep();
                    //galvadex client activity bar stopping fix:
                    if (this.pgbCurrentTask.Value >= this.pgbCurrentTask.Maximum - this.pgbCurrentTask.Step) //2-step
                        this.pgbCurrentTask.Value = this.pgbCurrentTask.Maximum / 2;
                }
            }
            // The strings must not be null, because Length is read; an empty string keeps the
            // label's current text.
            if (sMainTitle.Length > 0)
                lblTitle.Text = sMainTitle;
            if (sActionTitle.Length > 0)
                lblAction.Text = sActionTitle;
            if (sDetails.Length > 0)
                lblMessage.Text = sDetails;
            // A negative value means no change, and values past Maximum are clamped, so 80 against
            // a Maximum of 50 sets 50. These explicit values are applied after the steps above, so
            // they take precedence over a step in the same call.
            if (iDetailTasksCurrVal >= 0)
            {
                if (iDetailTasksCurrVal >= pgbCurrentTask.Maximum)
                    iDetailTasksCurrVal = pgbCurrentTask.Maximum;
                pgbCurrentTask.Value = iDetailTasksCurrVal;
            }
            if (iMainTasksCurrVal >= 0)
            {
                if (iMainTasksCurrVal >= pgbAllTasks.Maximum)
                    iMainTasksCurrVal = pgbAllTasks.Maximum;
                pgbAllTasks.Value = iMainTasksCurrVal;
            }
            this.Invalidate();
            this.tmrCurrentTask.Enabled = useAutomaticDetailBar;
        }

        #endregion publics

        #region event handlers

        /// <summary>
        /// Runs when the form is first shown and applies Init's title and step count. The detail
        /// bar starts hidden, with a Maximum of 100 until updates change it.
        /// </summary>
        private void frmProgressBar_Load(object sender, EventArgs e)
        {
            //all tasks progress:
            pgbAllTasks.Step = 1;
            pgbAllTasks.Minimum = 0;
            pgbAllTasks.Maximum = _iMainTaskSteps;
            pgbAllTasks.Value = 0;
            lblTitle.Text = _sMainTitle;
            lblAction.Text = "Starting..";
            lblMessage.Text = "";
            //current task progress bar:
            pgbCurrentTask.Step = 1;
            pgbCurrentTask.Value = 0;
            pgbCurrentTask.Minimum = 0;
            pgbCurrentTask.Maximum = 100; //default
            pgbCurrentTask.Visible = false;
            this.tmrCurrentTask.Enabled = false;
        }

        /// <summary>
        /// Stops the timer while a tick runs and restarts it only if automatic stepping is still
        /// wanted, so clearing the flag between ticks ends the stepping.
        /// </summary>
        private void tmrCurrentTask_Tick(object sender, EventArgs e)
        {
            tmrCurrentTask.Enabled = false;
            if (!useAutomaticDetailBar)
                return;
            {
                pgbCurrentTask.PerformStep();
                this.Invalidate();
                this.tmrCurrentTask.Enabled = useAutomaticDetailBar;

            }
        }
        /// <summary>
        /// Runs on the UI thread. The button is disabled so cancelling happens once, and from here
        /// on the flag makes DoUpdateProgressForm skip further updates.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this._bCancel = true;
            btnCancel.Enabled = false;
            pgbAllTasks.Value = pgbAllTasks.Maximum;
            pgbCurrentTask.Value = pgbCurrentTask.Maximum;
            lblAction.Text = "Action cancelled by user";
            lblMessage.Text = "Please wait..";
            this.Invalidate();
        }
        /// <summary>
        /// Puts the form on top when it is shown; MakeTopMost can change this later.
        /// </summary>
        private void frmProgressBar_Shown(object sender, EventArgs e)
        {
            this.BringToFront();
            TopMost = true;
        }


        #endregion event handlers

    }
}
