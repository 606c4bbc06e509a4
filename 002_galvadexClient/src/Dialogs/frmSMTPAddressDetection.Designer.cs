namespace galvadex.Client.Dialogs
{
    partial class frmSMTPAddressDetection
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSMTPAddressDetection));
            this.pnlBase = new System.Windows.Forms.Panel();
            this.btnConfirm = new System.Windows.Forms.Button();
            this.lblExchangeMode = new DevComponents.DotNetBar.LabelX();
            this.picAssistedActLoader = new System.Windows.Forms.PictureBox();
            this.lblBgStatus = new System.Windows.Forms.Label();
            this.pictureBox6 = new System.Windows.Forms.PictureBox();
            this.pnlSmtpBase = new DevComponents.DotNetBar.PanelEx();
            this.lblPreActivateDetails = new DevComponents.DotNetBar.LabelX();
            this.btnCancel = new System.Windows.Forms.Button();
            this.bgWorker = new System.ComponentModel.BackgroundWorker();
            this.tmrDetect = new System.Windows.Forms.Timer(this.components);
            this.sttRegisterHelp = new DevComponents.DotNetBar.SuperTooltip();
            this.pnlBase.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picAssistedActLoader)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).BeginInit();
            this.pnlSmtpBase.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBase
            // 
            this.pnlBase.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlBase.Controls.Add(this.btnConfirm);
            this.pnlBase.Controls.Add(this.lblExchangeMode);
            this.pnlBase.Controls.Add(this.picAssistedActLoader);
            this.pnlBase.Controls.Add(this.lblBgStatus);
            this.pnlBase.Controls.Add(this.pictureBox6);
            this.pnlBase.Controls.Add(this.pnlSmtpBase);
            this.pnlBase.Controls.Add(this.btnCancel);
            this.pnlBase.Location = new System.Drawing.Point(0, 0);
            this.pnlBase.Name = "pnlBase";
            this.pnlBase.Size = new System.Drawing.Size(634, 277);
            this.pnlBase.TabIndex = 68;
            // 
            // btnConfirm
            // 
            this.btnConfirm.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnConfirm.BackColor = System.Drawing.Color.CornflowerBlue;
            this.btnConfirm.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnConfirm.ForeColor = System.Drawing.Color.White;
            this.btnConfirm.Location = new System.Drawing.Point(412, 236);
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.Size = new System.Drawing.Size(139, 38);
            this.sttRegisterHelp.SetSuperTooltip(this.btnConfirm, new DevComponents.DotNetBar.SuperTooltipInfo("SMTP Address Translation", "galvadex Inc", "", null, global::galvadex.Client.COMAddin.OL.Properties.Toolbar.penIcon16x, DevComponents.DotNetBar.eTooltipColor.System));
            this.btnConfirm.TabIndex = 63;
            this.btnConfirm.Text = "Confirm Identity";
            this.btnConfirm.UseVisualStyleBackColor = false;
            this.btnConfirm.Click += new System.EventHandler(this.btnConfirmSMTPAddress_Click);
            // 
            // lblExchangeMode
            // 
            this.lblExchangeMode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblExchangeMode.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblExchangeMode.ForeColor = System.Drawing.Color.Black;
            this.lblExchangeMode.Location = new System.Drawing.Point(15, 243);
            this.lblExchangeMode.Name = "lblExchangeMode";
            this.lblExchangeMode.Size = new System.Drawing.Size(437, 15);
            this.lblExchangeMode.TabIndex = 66;
            this.lblExchangeMode.Text = "status";
            // 
            // picAssistedActLoader
            // 
            this.picAssistedActLoader.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.picAssistedActLoader.Image = ((System.Drawing.Image)(resources.GetObject("picAssistedActLoader.Image")));
            this.picAssistedActLoader.Location = new System.Drawing.Point(613, 200);
            this.picAssistedActLoader.Name = "picAssistedActLoader";
            this.picAssistedActLoader.Size = new System.Drawing.Size(16, 16);
            this.picAssistedActLoader.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picAssistedActLoader.TabIndex = 59;
            this.picAssistedActLoader.TabStop = false;
            this.picAssistedActLoader.Visible = false;
            // 
            // lblBgStatus
            // 
            this.lblBgStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblBgStatus.AutoSize = true;
            this.lblBgStatus.Font = new System.Drawing.Font("Arial", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBgStatus.ForeColor = System.Drawing.Color.Gray;
            this.lblBgStatus.Location = new System.Drawing.Point(13, 260);
            this.lblBgStatus.Name = "lblBgStatus";
            this.lblBgStatus.Size = new System.Drawing.Size(32, 12);
            this.lblBgStatus.TabIndex = 70;
            this.lblBgStatus.Text = "Status";
            this.lblBgStatus.Visible = false;
            // 
            // pictureBox6
            // 
            this.pictureBox6.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox6.Image")));
            this.pictureBox6.Location = new System.Drawing.Point(16, 25);
            this.pictureBox6.Name = "pictureBox6";
            this.pictureBox6.Size = new System.Drawing.Size(100, 100);
            this.pictureBox6.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox6.TabIndex = 69;
            this.pictureBox6.TabStop = false;
            // 
            // pnlSmtpBase
            // 
            this.pnlSmtpBase.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlSmtpBase.CanvasColor = System.Drawing.SystemColors.Control;
            this.pnlSmtpBase.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.pnlSmtpBase.Controls.Add(this.lblPreActivateDetails);
            this.pnlSmtpBase.Location = new System.Drawing.Point(132, 19);
            this.pnlSmtpBase.Name = "pnlSmtpBase";
            this.pnlSmtpBase.Size = new System.Drawing.Size(500, 176);
            this.pnlSmtpBase.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.pnlSmtpBase.Style.BackColor1.Color = System.Drawing.Color.White;
            this.pnlSmtpBase.Style.BackColor2.Color = System.Drawing.Color.GreenYellow;
            this.pnlSmtpBase.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.pnlSmtpBase.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.pnlSmtpBase.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.pnlSmtpBase.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.pnlSmtpBase.Style.GradientAngle = 90;
            this.pnlSmtpBase.TabIndex = 68;
            // 
            // lblPreActivateDetails
            // 
            this.lblPreActivateDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPreActivateDetails.ForeColor = System.Drawing.Color.DarkSlateGray;
            this.lblPreActivateDetails.Location = new System.Drawing.Point(6, 5);
            this.lblPreActivateDetails.Name = "lblPreActivateDetails";
            this.lblPreActivateDetails.Size = new System.Drawing.Size(491, 171);
            this.lblPreActivateDetails.TabIndex = 58;
            this.lblPreActivateDetails.TextLineAlignment = System.Drawing.StringAlignment.Near;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.BackColor = System.Drawing.Color.DarkGray;
            this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.ForeColor = System.Drawing.Color.White;
            this.btnCancel.Location = new System.Drawing.Point(556, 236);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(70, 38);
            this.btnCancel.TabIndex = 67;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnAssistedActCancel_Click);
            // 
            // bgWorker
            // 
            this.bgWorker.WorkerReportsProgress = true;
            this.bgWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorker_DoWork);
            this.bgWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgWorker_ProgressChanged);
            this.bgWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgWorker_RunWorkerCompleted);
            // 
            // tmrDetect
            // 
            this.tmrDetect.Interval = 1000;
            this.tmrDetect.Tick += new System.EventHandler(this.tmrDetect_Tick);
            // 
            // sttRegisterHelp
            // 
            this.sttRegisterHelp.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            // 
            // frmSMTPAddressDetection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(642, 286);
            this.Controls.Add(this.pnlBase);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSMTPAddressDetection";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Confirm Identity";
            this.pnlBase.ResumeLayout(false);
            this.pnlBase.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picAssistedActLoader)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).EndInit();
            this.pnlSmtpBase.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlBase;
        private System.Windows.Forms.Button btnConfirm;
        private DevComponents.DotNetBar.LabelX lblExchangeMode;
        private System.Windows.Forms.PictureBox picAssistedActLoader;
        private System.Windows.Forms.Label lblBgStatus;
        private System.Windows.Forms.PictureBox pictureBox6;
        private DevComponents.DotNetBar.PanelEx pnlSmtpBase;
        private DevComponents.DotNetBar.LabelX lblPreActivateDetails;
        private System.Windows.Forms.Button btnCancel;
        private System.ComponentModel.BackgroundWorker bgWorker;
        private System.Windows.Forms.Timer tmrDetect;
        private DevComponents.DotNetBar.SuperTooltip sttRegisterHelp;
    }
}
