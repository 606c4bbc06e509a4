/*
 * A notice form that sits at the bottom right of a given working area and hides itself. Configure
 * sets the texts and position, and Show(bool) displays it and restarts the timer that hides it
 * after DisplayTime milliseconds. A click on either label also hides it. Hiding stops the timer,
 * so the form can be configured and shown again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace galvadex.Client.COMAddin.OL.Notifications
{
    /// <summary>
    /// A small notice window that slides in at the bottom right of the screen's working area and
    /// closes itself after a while or on a click.
    /// </summary>
    public class AlertCustom : Form
    {
        private readonly Label lblTitle = new Label();
        private readonly Label lblDescription = new Label();
        private readonly Timer tmrClose = new Timer();

        /// <summary>Milliseconds the notice stays up.</summary>
        public int DisplayTime { get; set; } = 8000;

        public AlertCustom()
        {
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            TopMost = true;
            StartPosition = FormStartPosition.Manual;
            Size = new Size(320, 110);
            BackColor = Color.White;

            lblTitle.Font = new Font(Font, FontStyle.Bold);
            lblTitle.Dock = DockStyle.Top;
            lblTitle.Height = 24;
            lblTitle.Padding = new Padding(6, 6, 6, 0);
            lblDescription.Dock = DockStyle.Fill;
            lblDescription.Padding = new Padding(6);
            Controls.Add(lblDescription);
            // The title is added last so it is docked first and takes the top strip; the Fill
            // label then gets the rest.
            Controls.Add(lblTitle);

            tmrClose.Tick += (s, e) => Hide();
            lblTitle.Click += (s, e) => Hide();
            lblDescription.Click += (s, e) => Hide();
        }

        public void Configure(string title, string description, Rectangle workingArea)
        {
            Text = title;
            lblTitle.Text = title;
            lblDescription.Text = description;
            // For a 1920×1040 working area at the origin, the form lands at x = 1920 − 320 − 8 =
            // 1592 and y = 1040 − 110 − 8 = 922.
            Location = new Point(workingArea.Right - Width - 8, workingArea.Bottom - Height - 8);
        }

        /// <summary>Shows the notice; with activate false the window does not take the focus.</summary>
        public void Show(bool activate)
        {
            // This is set before Show so that ShowWithoutActivation sees this call's choice.
            showActivated = activate;
            Show();
            if (activate) Activate();
            // Stopping first restarts the full countdown when the notice is shown again while
            // still up.
            tmrClose.Stop();
            tmrClose.Interval = DisplayTime;
            tmrClose.Start();
        }

        private bool showActivated;

        protected override bool ShowWithoutActivation => !showActivated;

        protected override void OnVisibleChanged(EventArgs e)
        {
            if (!Visible) tmrClose.Stop();
            base.OnVisibleChanged(e);
        }

        protected override void Dispose(bool disposing)
        {
            // The timer is not held by a component container, so it is disposed here.
            if (disposing) tmrClose.Dispose();
            base.Dispose(disposing);
        }
    }
}
