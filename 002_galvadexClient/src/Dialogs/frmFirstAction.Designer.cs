namespace galvadex.Client.Dialogs
{
    partial class frmFirstAction
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmFirstAction));
            this.btnOK = new System.Windows.Forms.Button();
            this.wbrActions = new System.Windows.Forms.WebBrowser();
            this.chkDisableFirstActions = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.BackColor = System.Drawing.Color.CornflowerBlue;
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.ForeColor = System.Drawing.Color.White;
            this.btnOK.Location = new System.Drawing.Point(721, 543);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(51, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // wbrActions
            // 
            this.wbrActions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wbrActions.Location = new System.Drawing.Point(0, 1);
            this.wbrActions.MinimumSize = new System.Drawing.Size(20, 20);
            this.wbrActions.Name = "wbrActions";
            this.wbrActions.Size = new System.Drawing.Size(792, 534);
            this.wbrActions.TabIndex = 2;
            this.wbrActions.Url = new System.Uri("http://docs.vendor.example/first_actions/01_first_selected.html", System.UriKind.Absolute);
            // 
            // chkDisableFirstActions
            // 
            this.chkDisableFirstActions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkDisableFirstActions.AutoSize = true;
            this.chkDisableFirstActions.Location = new System.Drawing.Point(11, 548);
            this.chkDisableFirstActions.Name = "chkDisableFirstActions";
            this.chkDisableFirstActions.Size = new System.Drawing.Size(271, 18);
            this.chkDisableFirstActions.TabIndex = 3;
            this.chkDisableFirstActions.Text = galvadex.Client.COMAddin.OL.Properties.Toolbar.firstDisableLink;
            this.chkDisableFirstActions.UseVisualStyleBackColor = true;
            // 
            // frmFirstAction
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(792, 576);
            this.Controls.Add(this.chkDisableFirstActions);
            this.Controls.Add(this.wbrActions);
            this.Controls.Add(this.btnOK);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmFirstAction";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ZendaVo";
            this.TransparencyKey = System.Drawing.Color.Fuchsia;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmFirstAction_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.WebBrowser wbrActions;
        private System.Windows.Forms.CheckBox chkDisableFirstActions;
    }
}
