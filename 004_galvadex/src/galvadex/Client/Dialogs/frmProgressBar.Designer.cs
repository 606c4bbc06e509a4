namespace galvadex.Client.Dialogs
{
    partial class frmProgressBar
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmProgressBar));
            this.pgbCurrentTask = new System.Windows.Forms.ProgressBar();
            this.lblAction = new System.Windows.Forms.Label();
            this.pgbAllTasks = new System.Windows.Forms.ProgressBar();
            this.lblTitle = new System.Windows.Forms.Label();
            this.tmrFader = new System.Windows.Forms.Timer(this.components);
            this.lblMessage = new System.Windows.Forms.Label();
            this.tmrCurrentTask = new System.Windows.Forms.Timer(this.components);
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // pgbCurrentTask
            // 
            this.pgbCurrentTask.BackColor = System.Drawing.Color.White;
            this.pgbCurrentTask.ForeColor = System.Drawing.Color.CornflowerBlue;
            this.pgbCurrentTask.Location = new System.Drawing.Point(261, 86);
            this.pgbCurrentTask.Name = "pgbCurrentTask";
            this.pgbCurrentTask.Size = new System.Drawing.Size(101, 10);
            this.pgbCurrentTask.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.pgbCurrentTask.TabIndex = 0;
            // 
            // lblAction
            // 
            this.lblAction.BackColor = System.Drawing.Color.Transparent;
            this.lblAction.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblAction.Font = new System.Drawing.Font("Verdana", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAction.ForeColor = System.Drawing.Color.Navy;
            this.lblAction.Location = new System.Drawing.Point(7, 49);
            this.lblAction.Margin = new System.Windows.Forms.Padding(0);
            this.lblAction.Name = "lblAction";
            this.lblAction.Size = new System.Drawing.Size(307, 13);
            this.lblAction.TabIndex = 1;
            this.lblAction.Text = "This is the Current action line";
            // 
            // pgbAllTasks
            // 
            this.pgbAllTasks.BackColor = System.Drawing.Color.White;
            this.pgbAllTasks.ForeColor = System.Drawing.Color.RoyalBlue;
            this.pgbAllTasks.Location = new System.Drawing.Point(83, 29);
            this.pgbAllTasks.Name = "pgbAllTasks";
            this.pgbAllTasks.Size = new System.Drawing.Size(231, 10);
            this.pgbAllTasks.Step = 1;
            this.pgbAllTasks.TabIndex = 2;
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.ForeColor = System.Drawing.Color.AliceBlue;
            this.lblTitle.Location = new System.Drawing.Point(109, 13);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(205, 13);
            this.lblTitle.TabIndex = 5;
            this.lblTitle.Text = "please wait..";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblMessage
            // 
            this.lblMessage.BackColor = System.Drawing.Color.Transparent;
            this.lblMessage.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblMessage.Font = new System.Drawing.Font("Verdana", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMessage.ForeColor = System.Drawing.Color.RoyalBlue;
            this.lblMessage.Location = new System.Drawing.Point(12, 63);
            this.lblMessage.Margin = new System.Windows.Forms.Padding(0);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(347, 38);
            this.lblMessage.TabIndex = 6;
            this.lblMessage.Text = "in 3 lines \r\nto see how \r\nit will look";
            // 
            // tmrCurrentTask
            // 
            this.tmrCurrentTask.Tick += new System.EventHandler(this.tmrCurrentTask_Tick);
            // 
            // btnCancel
            // 
            this.btnCancel.Font = new System.Drawing.Font("Arial", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.Location = new System.Drawing.Point(9, 7);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(50, 19);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // frmProgressBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.ClientSize = new System.Drawing.Size(374, 108);
            this.ControlBox = false;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.pgbAllTasks);
            this.Controls.Add(this.lblAction);
            this.Controls.Add(this.pgbCurrentTask);
            this.Controls.Add(this.lblMessage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmProgressBar";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "galvadex Activity";
            this.Load += new System.EventHandler(this.frmProgressBar_Load);
            this.Shown += new System.EventHandler(this.frmProgressBar_Shown);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ProgressBar pgbCurrentTask;
        private System.Windows.Forms.Label lblAction;
        private System.Windows.Forms.ProgressBar pgbAllTasks;
        private System.Windows.Forms.Label lblTitle;
        public System.Windows.Forms.Timer tmrFader;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.Timer tmrCurrentTask;
        private System.Windows.Forms.Button btnCancel;
    }
}
