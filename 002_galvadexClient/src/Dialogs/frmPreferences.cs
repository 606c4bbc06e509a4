/*
 * Shows the add-in's preferences dialog in one of two forms, chosen by the stored useNewUI
 * setting: a WPF form bound to a preferences view model, or this WinForms form. On the WinForms
 * path, LoadPreferences copies CConfig.settings into the controls, the CheckedChanged handlers
 * keep dependent controls enabled or disabled, and OK runs SavePreferences to write the controls
 * back and save a cloned settings object. Cancel closes without writing, but Reset Tooltips saves
 * at once whichever button is pressed later. Two static fields carry the new-UI choice across
 * dialog instances so the restart notice compares against the user's latest saved choice.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using galvadex.Utils;
using galvadex.Client.COMAddin;
using galvadex.Client.COMAddin.OL;
using galvadex.Client.COMAddin.OL.Dialogs;
using galvadex.client.OL.OutlookToolbar.Wpf;
using NLog;

namespace galvadex.Client.Dialogs
{
	public class frmPreferences : System.Windows.Forms.Form
	{
	    /// <summary>
	    /// The useNewUI value captured on the first save in this process; it is static so it
	    /// outlives each disposed form.
	    /// </summary>
	    private static bool? originalUseNewUiValue;
        /// <summary>
        /// The new-UI choice from the last save; LoadPreferences shows it ahead of the stored
        /// setting, because SavePreferences puts the new value only on a clone and never assigns
        /// CConfig.settings.useNewUI.
        /// </summary>
        private static bool? prevUseNewUiValue;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox groupBox1;
		public System.Windows.Forms.CheckBox chkDisableSecurityWarnings;
		private System.Windows.Forms.GroupBox grpFirstActions;
		private System.Windows.Forms.Button btnResetFirstTimeActions;
		public System.Windows.Forms.CheckBox chkDisableFirstTimeActions;
		private System.Windows.Forms.GroupBox grpNewMessages;
		private System.Windows.Forms.Label label1;
        internal System.Windows.Forms.ComboBox cbxPreferredEMail2Account;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.GroupBox grpBrowser;
		private System.Windows.Forms.RadioButton rbUseTheBrowserISpecify;
		internal System.Windows.Forms.RadioButton rbUseDefaultBrowser;
		private System.Windows.Forms.Button btnBrowse;
		internal System.Windows.Forms.TextBox txtSpecifiedBrowserEXELocation;
		private System.Windows.Forms.GroupBox grpVideoEditing;
		public System.Windows.Forms.CheckBox chkAutomaticallyRemoveReadRcptRequest;
		public System.Windows.Forms.CheckBox chkHidePaneForNewE1M;
		private System.Windows.Forms.CheckBox chkAllowAR;
		private System.Windows.Forms.CheckBox chkARSent;
        private System.Windows.Forms.CheckBox chkShowSendSecure;
        private System.Windows.Forms.GroupBox grpMisc;
        private CheckBox chkUseSystemProxy;
        private CheckBox chkUseNewUserInterface;
        private CheckBox chkEnableSecureQueueMonitor;
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// The row LoadActivations selected, or -1 when it left the list empty; SavePreferences
        /// changes the default activation only when the user picks another row.
        /// </summary>
        private int _defaultActivationIndex = -1;
	

public frmPreferences()
{
   //
   // Required for Windows Form Designer support
   //
   this.InitializeComponent();

  // Sets a culture for the Toolbar resources, using the current UI culture when none is set,
  // before SavePreferences reads the restart message from them.
  if (COMAddin.OL.Properties.Toolbar.Culture == null)
    COMAddin.OL.Properties.Toolbar.Culture = System.Globalization.CultureInfo.CurrentUICulture;

  // Hides the new-UI checkbox when AllowV5 is empty or is "false", "no" or "0" in any case (for
  // example "No" lowers to "no"). The allowV5FullOption setting below shows it again regardless.
  string allowV5value = CRegistry.GetCUValue("AllowV5");
  if (string.IsNullOrEmpty(allowV5value) || allowV5value.ToLower() == "false" || allowV5value.ToLower() == "no" || allowV5value.ToLower() == "0")
  {
    chkUseNewUserInterface.Visible = false;
  }
  if (CConfig.settings.rtOps.allowV5FullOption)
  {
    chkUseNewUserInterface.Visible = true;
  }
}

private void frmPreferences_Load(object sender, System.EventArgs e)
{
}


/// <summary>
/// Entry point that picks the WPF or WinForms dialog; any exception is logged with the current mode
/// and no dialog stays open.
/// </summary>
public static void ShowPreferences()
{
  try
  {
    if (CConfig.settings.useNewUI)
    {
      // Takes a snapshot of width and logging level so that after a commit only values that
      // changed refresh every form or reconfigure logging.
      var origDw = CConfig.settings.PelleMexWidth;
      string origLogging = CConfig.settings.LoggingLevel;
      var form = new COMAddin.OL.Dialogs.WPF.PreferencesForm();
      form.SetOwnerToMainWindow();
      form.Preferences = new COMAddin.OL.ViewModels.Preferences();
      form.Preferences.Load();
      // WPF ShowDialog returns bool?, so comparing with true treats both false and null as cancel.
      if (form.ShowDialog() == true)
      {
        form.Preferences.CommitChanges();
        if (CConfig.settings.PelleMexWidth != origDw)
          foreach (var f in AddinModule.CurrentInstance.GetAllForms())
            f.UpdateWidth();
        if (CConfig.settings.LoggingLevel != origLogging)
          AddinModule.CurrentInstance.SetLogConfiguration(LogLevel.FromString(CConfig.settings.LoggingLevel));
      }
    }
    else
      using (frmPreferences frm = new frmPreferences())
      {
        frm.LoadPreferences();
        frm.ShowDialog(COlState.olWinRef); 
      }
  }
  catch (Exception e)
  {
    logger.Error(e, "Can't load preferences form. Currently in mode: {0}.", (CConfig.settings.useNewUI) ? "V5" : "Legacy");
  }
}

/// <summary>
/// Must run before ShowDialog; on an exception the rest of the controls keep their designer
/// defaults (for example Send Secure checked).
/// </summary>
private void LoadPreferences()
{
	try
	{
    chkAllowAR.Checked = CConfig.settings.autoRetrieveSELRETEC;
		chkARSent.Checked = CConfig.settings.autoRetrieveSentItems;
    chkShowSendSecure.Checked = CConfig.settings.showSendSecure;

		// Sets the path box and Browse button directly, matching
		// rbUseDefaultBrowser_CheckedChanged, so the state is right even when the radio event does
		// not fire.
		if (CConfig.settings.useDefaultBrowser)
		{
			rbUseDefaultBrowser.Checked = true;
			txtSpecifiedBrowserEXELocation.Enabled = false;
			btnBrowse.Enabled = false;
		}
		else
		{
			rbUseTheBrowserISpecify.Checked = true;
			txtSpecifiedBrowserEXELocation.Enabled = true;
			btnBrowse.Enabled = true;
		}

        chkUseNewUserInterface.Checked = prevUseNewUiValue ?? CConfig.settings.useNewUI;

		chkEnableSecureQueueMonitor.Checked = CConfig.settings.useQueueMonitor;

		// A null or empty stored path leaves the text box as the designer created it.
		string specifiedBrowserEXELocation = CConfig.settings.specifiedBrowserEXELocation;
		if (specifiedBrowserEXELocation != null)
			if (specifiedBrowserEXELocation != String.Empty)
				txtSpecifiedBrowserEXELocation.Text = specifiedBrowserEXELocation;

    chkDisableFirstTimeActions.Checked = CConfig.settings.disableFirstTimeActions;

    chkHidePaneForNewE1M.Checked = CConfig.settings.hidePaneForNewE1M;
    chkDisableSecurityWarnings.Checked = CConfig.settings.disableSecurityWarnings;
    chkAutomaticallyRemoveReadRcptRequest.Checked = CConfig.settings.automaticallyRemoveReadRcptRequest;
    // Applies the same rule as chkDisableFirstTimeActions_CheckedChanged for the loaded value.
    btnResetFirstTimeActions.Enabled = !chkDisableFirstTimeActions.Checked;

    chkUseSystemProxy.Checked = CConfig.settings.useSystemProxy;
    // Pushes the stored proxy choice to both the current and the legacy request classes' static
    // flags.
    CHttpPostRequest.useSystemProxy = CConfig.settings.useSystemProxy;
    COMAddin.OL.Legacy.CHttpPostRequest.useSystemProxy = CConfig.settings.useSystemProxy;

		LoadActivations();

	}
	catch (Exception e)
	{
		CLog.Log(e);
	}
}


/// <summary>
/// Writes the controls into the live settings object, then saves a clone that carries the new-UI
/// choice; failures are logged and the form still closes.
/// </summary>
private void SavePreferences()
{
	try
	{
        CClientSettings cs = CConfig.settings;
        cs.autoRetrieveSELRETEC = chkAllowAR.Checked;
	    // Invalidates the ribbon group only when the value actually changes.
	    if (cs.showSendSecure != chkShowSendSecure.Checked)
	    {
	        cs.showSendSecure = chkShowSendSecure.Checked;
	        AddinModule.CurrentInstance.InvalidateSendRibbonGroup();
	    }
		cs.autoRetrieveSentItems = chkARSent.Checked;
		cs.useDefaultBrowser = rbUseDefaultBrowser.Checked;
		cs.specifiedBrowserEXELocation = txtSpecifiedBrowserEXELocation.Text;
        cs.disableFirstTimeActions = chkDisableFirstTimeActions.Checked;
        cs.hidePaneForNewE1M = chkHidePaneForNewE1M.Checked;
	    if (cs.disableSecurityWarnings != chkDisableSecurityWarnings.Checked) CLog.Log(string.Format("Info :: Security Warnings setting has changed to: {0}", chkDisableSecurityWarnings.Checked)); 
        cs.disableSecurityWarnings = chkDisableSecurityWarnings.Checked;
        cs.automaticallyRemoveReadRcptRequest = chkAutomaticallyRemoveReadRcptRequest.Checked;

        // A SelectedIndex of -1 (empty list) fails the first test, so nothing changes.
        if ((cbxPreferredEMail2Account.SelectedIndex >= 0) && (cbxPreferredEMail2Account.SelectedIndex != _defaultActivationIndex))
        {
            CActivation ca = (CActivation)cbxPreferredEMail2Account.Items[cbxPreferredEMail2Account.SelectedIndex];
            if ((ca != null) && (CConfig.defaultActivationGUID != ca.guid))
            {
                COlState.ChangeDefaultActivation(ca.guid);
            }
        }

        cs.useSystemProxy = chkUseSystemProxy.Checked;
        cs.useQueueMonitor = chkEnableSecureQueueMonitor.Checked;
        CHttpPostRequest.useSystemProxy = cs.useSystemProxy;
        COMAddin.OL.Legacy.CHttpPostRequest.useSystemProxy = cs.useSystemProxy;

        if (!originalUseNewUiValue.HasValue)
          originalUseNewUiValue = cs.useNewUI;
	    // Example: original false and the box checked gives null→false vs true, so the message
	    // shows and prev becomes true; a later save with it still checked compares true to true
	    // and stays silent, while unchecking shows it again.
	    if ((prevUseNewUiValue ?? originalUseNewUiValue) != chkUseNewUserInterface.Checked)
        {
          ToolbarMessage.ShowOk(COMAddin.OL.Properties.Toolbar.restartRequiredBody, COMAddin.OL.Properties.Toolbar.restartRequiredTitle);
        }

	    // Only the copy passed to SaveSettings receives the new useNewUI value.
	    cs = new CClientSettings(cs); // clone
        cs.useNewUI = chkUseNewUserInterface.Checked;
        prevUseNewUiValue = chkUseNewUserInterface.Checked;

		CConfig.SaveSettings(cs);
    }
	catch (Exception e)
	{
		CLog.Log(e);
	}

}

/// <summary>
/// Fills the combo with enabled activations that have a non-null pen and selects the first whose
/// guid matches the default guid, ignoring case, or row 0 if none match. It returns early with an
/// empty list when no activations are enabled or no default guid is set.
/// </summary>
private void LoadActivations()
{
    cbxPreferredEMail2Account.Items.Clear();
    cbxPreferredEMail2Account.DisplayMember = "caption";

    if (CConfig.activations.countEnabled <= 0) return;

    string defaultGUID = CConfig.defaultActivationGUID;
    if (String.IsNullOrEmpty(defaultGUID)) return;

    int pi = -1;
    defaultGUID = defaultGUID.ToLower();
    foreach (CActivation ca in CConfig.activations.enabledActivations)
    {
        if (ca.pen == null)
            continue;
        int ix = cbxPreferredEMail2Account.Items.Add(ca);
        if ((pi < 0) && (ca.guid.ToLower() == defaultGUID)) pi = ix;
    }
    if (pi < 0) pi = 0;
    cbxPreferredEMail2Account.SelectedIndex = pi;
    _defaultActivationIndex = pi;
}


/// <summary>
/// Replaces the path only when the user confirms a file.
/// </summary>
private void btnBrowse_Click(object sender, System.EventArgs e)
{
	// pop up an open file dialog
	OpenFileDialog openFileDialog = new OpenFileDialog();
	openFileDialog.Filter = "Executable files (*.exe)|*.exe";

	if(openFileDialog.ShowDialog()==DialogResult.OK)
		txtSpecifiedBrowserEXELocation.Text = openFileDialog.FileName;

}

/// <summary>
/// Clears the first-action flags and saves immediately, independent of OK or Cancel.
/// </summary>
private void btnResetFirstTimeActions_Click(object sender, System.EventArgs e)
{
  CConfig.settings.firstActionsFlags = COMAddin.OL.Legacy.Utils.EFirstActionTutorial.fatNone;
  CConfig.SaveSettings(null);
  MessageBox.Show("Tooltips have been reset. You will now see the Tooltips when using features for the first time.", "Tooltips", MessageBoxButtons.OK, MessageBoxIcon.Information);
}

/// <summary>
/// Saves before closing so the values come from controls that are still live.
/// </summary>
private void btnOK_Click(object sender, System.EventArgs e)
{
	// save the preferences and close the form.
    SavePreferences();
    this.Close();
}

private void btnCancel_Click(object sender, System.EventArgs e)
{
  this.Close();
}

private void rbUseDefaultBrowser_CheckedChanged(object sender, System.EventArgs e)
{
	txtSpecifiedBrowserEXELocation.Enabled = !rbUseDefaultBrowser.Checked;
	btnBrowse.Enabled = !rbUseDefaultBrowser.Checked;
}

private void chkDisableFirstTimeActions_CheckedChanged(object sender, System.EventArgs e)
{
	btnResetFirstTimeActions.Enabled = !chkDisableFirstTimeActions.Checked;
}
protected override void Dispose( bool disposing )
{
  if(disposing && components != null)
    components.Dispose();

  base.Dispose(disposing);
}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPreferences));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkDisableSecurityWarnings = new System.Windows.Forms.CheckBox();
            this.grpFirstActions = new System.Windows.Forms.GroupBox();
            this.btnResetFirstTimeActions = new System.Windows.Forms.Button();
            this.chkDisableFirstTimeActions = new System.Windows.Forms.CheckBox();
            this.grpNewMessages = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cbxPreferredEMail2Account = new System.Windows.Forms.ComboBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.grpBrowser = new System.Windows.Forms.GroupBox();
            this.rbUseTheBrowserISpecify = new System.Windows.Forms.RadioButton();
            this.rbUseDefaultBrowser = new System.Windows.Forms.RadioButton();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.txtSpecifiedBrowserEXELocation = new System.Windows.Forms.TextBox();
            this.grpVideoEditing = new System.Windows.Forms.GroupBox();
            this.chkEnableSecureQueueMonitor = new System.Windows.Forms.CheckBox();
            this.chkShowSendSecure = new System.Windows.Forms.CheckBox();
            this.chkARSent = new System.Windows.Forms.CheckBox();
            this.chkAllowAR = new System.Windows.Forms.CheckBox();
            this.chkAutomaticallyRemoveReadRcptRequest = new System.Windows.Forms.CheckBox();
            this.chkHidePaneForNewE1M = new System.Windows.Forms.CheckBox();
            this.grpMisc = new System.Windows.Forms.GroupBox();
            this.chkUseNewUserInterface = new System.Windows.Forms.CheckBox();
            this.chkUseSystemProxy = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.grpFirstActions.SuspendLayout();
            this.grpNewMessages.SuspendLayout();
            this.grpBrowser.SuspendLayout();
            this.grpVideoEditing.SuspendLayout();
            this.grpMisc.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right) 
            | System.Windows.Forms.AnchorStyles.Top)));
            this.groupBox1.Controls.Add(this.chkDisableSecurityWarnings);
            this.groupBox1.Location = new System.Drawing.Point(6, 581);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(26, 41);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Security Options";
            // 
            // chkDisableSecurityWarnings
            // 
            this.chkDisableSecurityWarnings.AutoSize = true;
            this.chkDisableSecurityWarnings.Location = new System.Drawing.Point(32, 23);
            this.chkDisableSecurityWarnings.Name = "chkDisableSecurityWarnings";
            this.chkDisableSecurityWarnings.Size = new System.Drawing.Size(222, 17);
            this.chkDisableSecurityWarnings.TabIndex = 0;
            this.chkDisableSecurityWarnings.Text = "Disable MS Outlook® Warning Messages";
            this.chkDisableSecurityWarnings.UseVisualStyleBackColor = true;
            // 
            // grpFirstActions
            // 
            this.grpFirstActions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpFirstActions.Controls.Add(this.btnResetFirstTimeActions);
            this.grpFirstActions.Controls.Add(this.chkDisableFirstTimeActions);
            this.grpFirstActions.Location = new System.Drawing.Point(6, 315);
            this.grpFirstActions.Name = "grpFirstActions";
            this.grpFirstActions.Size = new System.Drawing.Size(469, 52);
            this.grpFirstActions.TabIndex = 3;
            this.grpFirstActions.TabStop = false;
            this.grpFirstActions.Text = "\'Did You Know\' Tooltips";
            // 
            // btnResetFirstTimeActions
            // 
            this.btnResetFirstTimeActions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnResetFirstTimeActions.Location = new System.Drawing.Point(365, 19);
            this.btnResetFirstTimeActions.Name = "btnResetFirstTimeActions";
            this.btnResetFirstTimeActions.Size = new System.Drawing.Size(94, 23);
            this.btnResetFirstTimeActions.TabIndex = 1;
            this.btnResetFirstTimeActions.Text = "Reset Tooltips";
            this.btnResetFirstTimeActions.UseVisualStyleBackColor = true;
            this.btnResetFirstTimeActions.Click += new System.EventHandler(this.btnResetFirstTimeActions_Click);
            // 
            // chkDisableFirstTimeActions
            // 
            this.chkDisableFirstTimeActions.AutoSize = true;
            this.chkDisableFirstTimeActions.Location = new System.Drawing.Point(32, 25);
            this.chkDisableFirstTimeActions.Name = "chkDisableFirstTimeActions";
            this.chkDisableFirstTimeActions.Size = new System.Drawing.Size(163, 17);
            this.chkDisableFirstTimeActions.TabIndex = 0;
            this.chkDisableFirstTimeActions.Text = "Hide \'Did You Know\' Tooltips";
            this.chkDisableFirstTimeActions.UseVisualStyleBackColor = true;
            this.chkDisableFirstTimeActions.CheckedChanged += new System.EventHandler(this.chkDisableFirstTimeActions_CheckedChanged);
            // 
            // grpNewMessages
            // 
            this.grpNewMessages.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpNewMessages.Controls.Add(this.label1);
            this.grpNewMessages.Controls.Add(this.cbxPreferredEMail2Account);
            this.grpNewMessages.Location = new System.Drawing.Point(6, 7);
            this.grpNewMessages.Name = "grpNewMessages";
            this.grpNewMessages.Size = new System.Drawing.Size(469, 65);
            this.grpNewMessages.TabIndex = 0;
            this.grpNewMessages.TabStop = false;
            this.grpNewMessages.Text = "ZendaVo";
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(29, 17);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(416, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "Default ZendaVo Platform:";
            // 
            // cbxPreferredEMail2Account
            // 
            this.cbxPreferredEMail2Account.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxPreferredEMail2Account.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxPreferredEMail2Account.Location = new System.Drawing.Point(32, 33);
            this.cbxPreferredEMail2Account.Name = "cbxPreferredEMail2Account";
            this.cbxPreferredEMail2Account.Size = new System.Drawing.Size(413, 21);
            this.cbxPreferredEMail2Account.TabIndex = 0;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(394, 457);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(313, 457);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // grpBrowser
            // 
            this.grpBrowser.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpBrowser.Controls.Add(this.rbUseTheBrowserISpecify);
            this.grpBrowser.Controls.Add(this.rbUseDefaultBrowser);
            this.grpBrowser.Controls.Add(this.btnBrowse);
            this.grpBrowser.Controls.Add(this.txtSpecifiedBrowserEXELocation);
            this.grpBrowser.Location = new System.Drawing.Point(6, 78);
            this.grpBrowser.Name = "grpBrowser";
            this.grpBrowser.Size = new System.Drawing.Size(469, 94);
            this.grpBrowser.TabIndex = 1;
            this.grpBrowser.TabStop = false;
            this.grpBrowser.Text = "Web Browser";
            // 
            // rbUseTheBrowserISpecify
            // 
            this.rbUseTheBrowserISpecify.Location = new System.Drawing.Point(32, 39);
            this.rbUseTheBrowserISpecify.Name = "rbUseTheBrowserISpecify";
            this.rbUseTheBrowserISpecify.Size = new System.Drawing.Size(248, 24);
            this.rbUseTheBrowserISpecify.TabIndex = 1;
            this.rbUseTheBrowserISpecify.Text = "Use the Web Browser that I specify:";
            // 
            // rbUseDefaultBrowser
            // 
            this.rbUseDefaultBrowser.Location = new System.Drawing.Point(32, 18);
            this.rbUseDefaultBrowser.Name = "rbUseDefaultBrowser";
            this.rbUseDefaultBrowser.Size = new System.Drawing.Size(168, 24);
            this.rbUseDefaultBrowser.TabIndex = 0;
            this.rbUseDefaultBrowser.Text = "Use default Web Browser";
            this.rbUseDefaultBrowser.CheckedChanged += new System.EventHandler(this.rbUseDefaultBrowser_CheckedChanged);
            // 
            // btnBrowse
            // 
            this.btnBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowse.Location = new System.Drawing.Point(409, 64);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(50, 23);
            this.btnBrowse.TabIndex = 3;
            this.btnBrowse.Text = "Browse";
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // txtSpecifiedBrowserEXELocation
            // 
            this.txtSpecifiedBrowserEXELocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSpecifiedBrowserEXELocation.Location = new System.Drawing.Point(48, 64);
            this.txtSpecifiedBrowserEXELocation.Name = "txtSpecifiedBrowserEXELocation";
            this.txtSpecifiedBrowserEXELocation.Size = new System.Drawing.Size(355, 20);
            this.txtSpecifiedBrowserEXELocation.TabIndex = 2;
            // 
            // grpVideoEditing
            // 
            this.grpVideoEditing.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpVideoEditing.Controls.Add(this.chkEnableSecureQueueMonitor);
            this.grpVideoEditing.Controls.Add(this.chkShowSendSecure);
            this.grpVideoEditing.Controls.Add(this.chkARSent);
            this.grpVideoEditing.Controls.Add(this.chkAllowAR);
            this.grpVideoEditing.Controls.Add(this.chkAutomaticallyRemoveReadRcptRequest);
            this.grpVideoEditing.Controls.Add(this.chkHidePaneForNewE1M);
            this.grpVideoEditing.Location = new System.Drawing.Point(6, 178);
            this.grpVideoEditing.Name = "grpVideoEditing";
            this.grpVideoEditing.Size = new System.Drawing.Size(469, 131);
            this.grpVideoEditing.TabIndex = 2;
            this.grpVideoEditing.TabStop = false;
            this.grpVideoEditing.Text = "Secure Messages";
            // 
            // chkEnableSecureQueueMonitor
            // 
            this.chkEnableSecureQueueMonitor.AutoSize = true;
            this.chkEnableSecureQueueMonitor.Location = new System.Drawing.Point(32, 108);
            this.chkEnableSecureQueueMonitor.Name = "chkEnableSecureQueueMonitor";
            this.chkEnableSecureQueueMonitor.Size = new System.Drawing.Size(169, 17);
            this.chkEnableSecureQueueMonitor.TabIndex = 6;
            this.chkEnableSecureQueueMonitor.Text = "Enable Secure Queue Monitor";
            this.chkEnableSecureQueueMonitor.UseVisualStyleBackColor = true;
            // 
            // chkShowSendSecure
            // 
            this.chkShowSendSecure.AutoSize = true;
            this.chkShowSendSecure.Checked = true;
            this.chkShowSendSecure.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShowSendSecure.Location = new System.Drawing.Point(32, 66);
            this.chkShowSendSecure.Name = "chkShowSendSecure";
            this.chkShowSendSecure.Size = new System.Drawing.Size(161, 17);
            this.chkShowSendSecure.TabIndex = 5;
            this.chkShowSendSecure.Text = "Enable \'Send Secure\' button";
            this.chkShowSendSecure.UseVisualStyleBackColor = true;
            // 
            // chkARSent
            // 
            this.chkARSent.AutoSize = true;
            this.chkARSent.BackColor = System.Drawing.Color.Transparent;
            this.chkARSent.Checked = true;
            this.chkARSent.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkARSent.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkARSent.Location = new System.Drawing.Point(225, 20);
            this.chkARSent.Name = "chkARSent";
            this.chkARSent.Size = new System.Drawing.Size(199, 17);
            this.chkARSent.TabIndex = 4;
            this.chkARSent.Text = "Auto-retrieve Sent Secure Messages";
            this.chkARSent.UseVisualStyleBackColor = false;
            this.chkARSent.Visible = false;
            // 
            // chkAllowAR
            // 
            this.chkAllowAR.BackColor = System.Drawing.Color.Transparent;
            this.chkAllowAR.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkAllowAR.Location = new System.Drawing.Point(32, 19);
            this.chkAllowAR.Name = "chkAllowAR";
            this.chkAllowAR.Size = new System.Drawing.Size(232, 18);
            this.chkAllowAR.TabIndex = 0;
            this.chkAllowAR.Text = "Auto-retrieve Secure Messages";
            this.chkAllowAR.UseVisualStyleBackColor = false;
            // 
            // chkAutomaticallyRemoveReadRcptRequest
            // 
            this.chkAutomaticallyRemoveReadRcptRequest.AutoSize = true;
            this.chkAutomaticallyRemoveReadRcptRequest.Enabled = false;
            this.chkAutomaticallyRemoveReadRcptRequest.Location = new System.Drawing.Point(32, 89);
            this.chkAutomaticallyRemoveReadRcptRequest.Name = "chkAutomaticallyRemoveReadRcptRequest";
            this.chkAutomaticallyRemoveReadRcptRequest.Size = new System.Drawing.Size(359, 17);
            this.chkAutomaticallyRemoveReadRcptRequest.TabIndex = 3;
            this.chkAutomaticallyRemoveReadRcptRequest.Text = "Automatically remove Read Receipt / Delivery Receipt request options";
            this.chkAutomaticallyRemoveReadRcptRequest.UseVisualStyleBackColor = true;
            // 
            // chkHidePaneForNewE1M
            // 
            this.chkHidePaneForNewE1M.AutoSize = true;
            this.chkHidePaneForNewE1M.Location = new System.Drawing.Point(32, 43);
            this.chkHidePaneForNewE1M.Name = "chkHidePaneForNewE1M";
            this.chkHidePaneForNewE1M.Size = new System.Drawing.Size(357, 17);
            this.chkHidePaneForNewE1M.TabIndex = 2;
            this.chkHidePaneForNewE1M.Text = "Hide Delivery Options when creating a new Basic (unsecure) message";
            this.chkHidePaneForNewE1M.UseVisualStyleBackColor = true;
            // 
            // grpMisc
            // 
            this.grpMisc.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpMisc.Controls.Add(this.chkUseNewUserInterface);
            this.grpMisc.Controls.Add(this.chkUseSystemProxy);
            this.grpMisc.Location = new System.Drawing.Point(6, 375);
            this.grpMisc.Name = "grpMisc";
            this.grpMisc.Size = new System.Drawing.Size(469, 76);
            this.grpMisc.TabIndex = 7;
            this.grpMisc.TabStop = false;
            this.grpMisc.Text = "Miscellaneous";
            // 
            // chkUseNewUserInterface
            // 
            this.chkUseNewUserInterface.AutoSize = true;
            this.chkUseNewUserInterface.Location = new System.Drawing.Point(225, 22);
            this.chkUseNewUserInterface.Name = "chkUseNewUserInterface";
            this.chkUseNewUserInterface.Size = new System.Drawing.Size(135, 17);
            this.chkUseNewUserInterface.TabIndex = 1;
            this.chkUseNewUserInterface.Text = "Use new user interface";
            this.chkUseNewUserInterface.UseVisualStyleBackColor = true;
            // 
            // chkUseSystemProxy
            // 
            this.chkUseSystemProxy.AutoSize = true;
            this.chkUseSystemProxy.Location = new System.Drawing.Point(32, 22);
            this.chkUseSystemProxy.Name = "chkUseSystemProxy";
            this.chkUseSystemProxy.Size = new System.Drawing.Size(147, 17);
            this.chkUseSystemProxy.TabIndex = 0;
            this.chkUseSystemProxy.Text = "Use system proxy settings";
            this.chkUseSystemProxy.UseVisualStyleBackColor = true;
            // 
            // frmPreferences
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(481, 490);
            this.Controls.Add(this.grpMisc);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.grpFirstActions);
            this.Controls.Add(this.grpNewMessages);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.grpBrowser);
            this.Controls.Add(this.grpVideoEditing);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(16, 470);
            this.Name = "frmPreferences";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = " ZendaVo Preferences";
            this.Load += new System.EventHandler(this.frmPreferences_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.grpFirstActions.ResumeLayout(false);
            this.grpFirstActions.PerformLayout();
            this.grpNewMessages.ResumeLayout(false);
            this.grpBrowser.ResumeLayout(false);
            this.grpBrowser.PerformLayout();
            this.grpVideoEditing.ResumeLayout(false);
            this.grpVideoEditing.PerformLayout();
            this.grpMisc.ResumeLayout(false);
            this.grpMisc.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
