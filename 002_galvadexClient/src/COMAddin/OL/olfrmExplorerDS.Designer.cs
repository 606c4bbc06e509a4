namespace galvadex.Client.COMAddin.OL
{
    partial class olfrmExplorerDS
    {
        private DevComponents.DotNetBar.Controls.CheckBoxX chkHidePaneForNewE1M;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.picExpandDisabled = new System.Windows.Forms.PictureBox();
            this.picCollapse = new System.Windows.Forms.PictureBox();
            this.picExpandEnabled = new System.Windows.Forms.PictureBox();
            this.tmrSelection = new System.Windows.Forms.Timer(this.components);
            this.imlArrows = new System.Windows.Forms.ImageList(this.components);
            this.chkHidePaneForNewE1M = new DevComponents.DotNetBar.Controls.CheckBoxX();
            ((System.ComponentModel.ISupportInitialize)(this.picExpandDisabled)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCollapse)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picExpandEnabled)).BeginInit();
            this.SuspendLayout();
            // 
            // imlArrows
            // 
            this.imlArrows.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imlArrows.ImageSize = new System.Drawing.Size(16, 16);
            this.imlArrows.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // picExpandDisabled
            // 
            this.picExpandDisabled.BackColor = System.Drawing.Color.Gray;
            this.picExpandDisabled.Location = new System.Drawing.Point(0, 0);
            this.picExpandDisabled.Name = "picExpandDisabled";
            this.picExpandDisabled.Size = new System.Drawing.Size(16, 16);
            this.picExpandDisabled.TabIndex = 0;
            this.picExpandDisabled.TabStop = false;
            this.picExpandDisabled.Visible = false;
            // 
            // picCollapse
            // 
            this.picCollapse.BackColor = System.Drawing.Color.FromArgb(4, 66, 128);
            this.picCollapse.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picCollapse.Location = new System.Drawing.Point(0, 0);
            this.picCollapse.Name = "picCollapse";
            this.picCollapse.Size = new System.Drawing.Size(16, 16);
            this.picCollapse.TabIndex = 1;
            this.picCollapse.TabStop = false;
            this.picCollapse.Visible = false;
            this.picCollapse.Click += new System.EventHandler(this.picCollapse_Click);
            // 
            // picExpandEnabled
            // 
            this.picExpandEnabled.BackColor = System.Drawing.Color.FromArgb(4, 66, 128);
            this.picExpandEnabled.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picExpandEnabled.Location = new System.Drawing.Point(0, 0);
            this.picExpandEnabled.Name = "picExpandEnabled";
            this.picExpandEnabled.Size = new System.Drawing.Size(16, 16);
            this.picExpandEnabled.TabIndex = 2;
            this.picExpandEnabled.TabStop = false;
            this.picExpandEnabled.Visible = false;
            this.picExpandEnabled.Click += new System.EventHandler(this.picExpand_Click);
            this.picExpandEnabled.MouseEnter += new System.EventHandler(this.picExpand_MouseEnter);
            this.picExpandEnabled.MouseLeave += new System.EventHandler(this.picExpand_MouseLeave);
            // 
            // chkHidePaneForNewE1M
            // 
            this.chkHidePaneForNewE1M.Location = new System.Drawing.Point(0, 0);
            this.chkHidePaneForNewE1M.Name = "chkHidePaneForNewE1M";
            this.chkHidePaneForNewE1M.Size = new System.Drawing.Size(200, 20);
            this.chkHidePaneForNewE1M.TabIndex = 3;
            this.chkHidePaneForNewE1M.Text = "Hide this pane for new messages";
            this.chkHidePaneForNewE1M.Visible = false;
            this.chkHidePaneForNewE1M.CheckedChangedEx += new DevComponents.DotNetBar.Controls.CheckBoxXChangeEventHandler(this.chkHidePaneForNewE1M_CheckedChangedEx);
            // 
            // tmrSelection
            // 
            this.tmrSelection.Tick += new System.EventHandler(this.tmrSelection_Tick);
            // 
            // olfrmExplorerDS
            // 
            this.ClientSize = new System.Drawing.Size(254, 500);
            this.Controls.Add(this.chkHidePaneForNewE1M);
            this.Controls.Add(this.picExpandEnabled);
            this.Controls.Add(this.picCollapse);
            this.Controls.Add(this.picExpandDisabled);
            this.Name = "olfrmExplorerDS";
            this.Text = "PelleMex";
            this.ADXBeforeFormShow += this.olfrmExplorerDS_ADXBeforeFormShow;
            this.ADXAfterFormShow += this.olfrmExplorerDS_ADXAfterFormShow;
            this.ADXAfterFormHide += this.olfrmExplorerDS_ADXAfterFormHide;
            this.ADXFolderSwitch += this.OlfrmExplorerDS_ADXFolderSwitch;
            this.ADXPostMessageReceived += this.olfrmExplorerDS_ADXPostMessageReceived;
            this.ADXBeforeInspectorSubpaneClose += this.olfrmExplorerDS_ADXBeforeInspectorSubpaneClose;
            this.Activated += new System.EventHandler(this.olfrmExplorerDS_Activated);
            this.ResizeEnd += new System.EventHandler(this.olfrmExplorerDS_ResizeEnd);
            this.ClientSizeChanged += new System.EventHandler(this.olfrmExplorerDS_ClientSizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.picExpandDisabled)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCollapse)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picExpandEnabled)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
