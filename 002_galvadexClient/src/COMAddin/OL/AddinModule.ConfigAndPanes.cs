/*
 * Sets up the Outlook add-in at startup and finds the task panes it hosts. InitializeConfig loads
 * account bindings and add-in state, starts an unawaited background task that fetches per-account
 * settings and images, then loads pen icons and ribbon buttons from what is already available,
 * checks the host version and the stored toolbar preference, and configures the help menus. Its
 * finally block attaches the item-send, built-in control and menu handlers only when state loaded,
 * and attaches the mail item event collection in every case. The pane lookups scan Add-in Express
 * form collections and match instances by window handle, current page, item id, entry id or a
 * caller's predicate, returning null when nothing matches. Several UI actions wrap their Outlook
 * work between DisableSecWarning and EnableSecWarning in try/finally so the second call runs even
 * when the work throws.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Core;
using AddinExpress.OL;
using AddinExpress.MSO;
using IOLExplorer = Microsoft.Office.Interop.Outlook._Explorer;
using IOLInspector = Microsoft.Office.Interop.Outlook.Inspector;
using galvadex.Client.COMAddin.OL.Properties;
using System.Runtime.InteropServices;
using System.Reflection;
using galvadex.Client.COMAddin.OL.Dialogs;
using System.Linq;
using System.Threading.Tasks;
using galvadex.Client.COMAddin.OL.Implementation;
using galvadex.Client.COMAddin.OL.Implementation.Async;
using System.Windows.Forms;
using galvadex.Client.COMAddin.OL.Legacy.Utils;
using System.Windows.Input;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using galvadex.Client.COMAddin.OL.Implementation.Activations;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Implementation.EventHandling;
using galvadex.Client.COMAddin.OL.Implementation.SyncSentItems;
using galvadex.Client.COMAddin.OL.Panes;
using NLog;
using Application = AddinExpress.MSO.ADXAddinModule;
using Exception = System.Exception;
using static galvadex.Client.COMAddin.OL.Legacy.svcData;
using Infralution.Localization.Wpf;

namespace galvadex.Client.COMAddin.OL
{
   #region Add-in Express automatic code
   // Required by Add-in Express - do not modify
   // the methods within this region
   public partial class AddinModule : Application
   {// - Add-in Express add-in module
      /// <summary>
      /// Returns true only when state initialised, the registry read succeeded and menus were
      /// customised. A false return can come from a failed COlState.Init or from any exception.
      /// Either way the finally block still wires the mail item event collection.
      /// </summary>
      [ComVisible(false)]
      public Boolean InitializeConfig()
      {
         try
         {
            SecureAccountBinding.Load();

            // The result is kept in COlState.email2Loaded. It later decides whether the method
            // reports the loading error and returns false, and whether the finally block calls
            // HookupEvents.
            COlState.email2Loaded = COlState.Init(this, _sADXVersion);

            // Load bindings for account setup
            SecureAccountBinding.Load();

            // An empty binding set after loading is treated as a first run on this version.
            // Existing activations are converted into bindings before branding is applied below.
            if (SecureAccountBinding.All.Count() == 0)
            {
               logger.Info("No accounts yet, upgrading activations from previous version.");
               SecureAccountBindingCActivationConversions.UpgradeActivationsToBindings();
            }

            CConfig.activations.activationsList.Values.Select(a => new Guid(a.penGuid)).Distinct().ToList();

            // Applies branding from each binding's current service settings on the calling thread.
            // A failure on one binding is logged and the loop moves on, so one broken account does
            // not stop the others from getting their branding.
            foreach (var binding in SecureAccountBinding.All)
            {
               try
               {
                  var settings = binding.ServiceSettings;
                  binding.Branding.Branding = settings?.Branding;
               }
               catch (Exception ex)
               {
                  logger.Info(ex, "Cannot load icons at this time.");
               }
            }
            
            // Not awaited, so InitializeConfig continues at once while this task runs. Bindings
            // are processed one after another: settings and aliases first, then that binding's
            // images. After all of them, LoadPenIconsAndActivateRibbonButtons is handed to Runner.
            // Any exception is caught and logged here because no caller observes the task.
            Task.Run(async () =>
            {
               try
               {
                  foreach (var binding in SecureAccountBinding.All)
                  {
                     await SecureAccountBinding.LoadSettingsAndAliases(binding);
                     await binding.Branding.RetrieveAllImageAsync();
                  }

                  await Runner.Run(LoadPenIconsAndActivateRibbonButtons);
               }
               catch(Exception ex)
               {
                  logger.Warn(ex, "Issue loading account icons and ribbon buttons.");
               }
            });
            // These synchronous calls use whatever icons and activations are loaded at this
            // moment. The background task above repeats the icon and ribbon work once fresh
            // settings and images arrive.
            LoadPenIcons();
            LoadActivationRibbonButtons();
            ReloadRibbonDefaultPENIcon("InitializeConfig");
            // This check comes after the icon and ribbon loading, so those steps run even when
            // state failed to load. Returning false here still runs the finally block, but
            // HookupEvents is skipped there.
            if (!COlState.email2Loaded)
            {
               logger.Info("An unhandled error occurred while loading the Secure MS Outlook Toolbar settings. The galvadex functionality will be disabled for this session");
               COlUtils.Show(galvadex.Client.COMAddin.OL.Properties.Toolbar.mainErrorLoading);
               return false;
            }
            //  Outlook Version Check
            var ver = Convert.ToInt32(HostVersion.Split('.')[0]);
            if (ver < 11)
            {
               // NOT SUPPORTED
               COlUtils.Show(galvadex.Client.COMAddin.OL.Properties.Toolbar.mainOutlookVersionCheck);
            }
            // When this value is missing or empty, visibility true is saved as the default.
            var strData = Legacy.Utils.CRegistry.GetCUValue("F988ED3DC2");
            if (String.IsNullOrEmpty(strData))
               SaveToolbarVisibility(true);
            // Visible is requested only when the value read above contains TOOLBAR_VISIBLE.
            // strData still holds the value from before any save, so on a first run this passes
            // false.
            UpdateMainBarVisibility(!String.IsNullOrEmpty(strData) && strData.Contains(TOOLBAR_VISIBLE),"InitializeConfig", false);
            CustomizeMenus();
            return true;
         }
         catch (Exception ex)
         {
            // Any failure in the steps above is logged and reported as false. The finally block
            // still runs after this return.
            logger.Info(ex);
            return(false);
         }
         finally
         {
            // Events hooking up here
            if (COlState.email2Loaded)
               HookupEvents();
            // Runs whether or not COlState.email2Loaded is true, so mail item events are attached
            // even in a session where the toolbar features are disabled.
            CMailItemEventHandlerCollection.Attach((Microsoft.Office.Interop.Outlook.Application)outlookApp);
            CMailItemEventHandlerCollection.Instance.Application = new CApplicationMailItemEventHandler();
         }
      }

      /// <summary>
      /// The place where objects are customized as per the product feature request object.
      /// </summary>
      [ComVisible(false)]
      public void CustomizeMenus()
      {
         // Enable or Disable the testing menu based on configuration settings
         rmnTests.Visible = CConfig.settings.rtOps.enableTestMenu;
         // Help and menu entries are set on both the ribbon buttons (adxrb…) and the command bar
         // items (ecbmi…), so the two UIs stay in step.
         ecbmiRepOnline.Visible = false;
         // Update checks are offered only for the ClickOnce or ClickTwice deployments that
         // COlState reports; any other install hides both entries.
         adxrbCheckForUpdates.Visible = COlState.isClickOnceDeployed || COlState.isClickTwiceDeployed;
         ecbmiCheckForUpdates.Visible = COlState.isClickOnceDeployed || COlState.isClickTwiceDeployed;

         // Temporarily disable this
         this.adxrbLiveChat.Visible = false;

         // When there is a default activation with package features, its help features set the
         // captions and visibility of each help entry. The method then returns early.
         var defaultActivation = CConfig.GetDefaultActivation();
         if (defaultActivation != null && defaultActivation.packageFeatures != null)
         {
            CustomizeHelpLink(this.adxrbHelpItem1, defaultActivation.packageFeatures.helpItem1);
            CustomizeHelpLink(this.adxrbHelpItem2, defaultActivation.packageFeatures.helpItem2);
            CustomizeHelpLink(this.adxrbHelpItem3, defaultActivation.packageFeatures.helpItem3);
            CustomizeHelpLink(this.adxrbHelpItem4, defaultActivation.packageFeatures.helpItem4);
            CustomizeHelpLink(this.adxrbHelpItem5, defaultActivation.packageFeatures.helpItem5);
            CustomizeHelpLink(this.adxrbPolicies, defaultActivation.packageFeatures.helpItem7Policies);
            CustomizeHelpLink(this.adxrbAbout, defaultActivation.packageFeatures.helpItem8About);

            CustomizeHelpLink(this.ecbmiHelpItem1, defaultActivation.packageFeatures.helpItem1);
            CustomizeHelpLink(this.ecbmiHelpItem2, defaultActivation.packageFeatures.helpItem2);
            CustomizeHelpLink(this.ecbmiHelpItem3, defaultActivation.packageFeatures.helpItem3);
            CustomizeHelpLink(this.ecbmiHelpItem4, defaultActivation.packageFeatures.helpItem4);
            CustomizeHelpLink(this.ecbmiHelpItem5, defaultActivation.packageFeatures.helpItem5);
            CustomizeHelpLink(this.ecbmiPolicies, defaultActivation.packageFeatures.helpItem7Policies);
            CustomizeHelpLink(this.ecbmiAbout, defaultActivation.packageFeatures.helpItem8About);
            return;
         }
      
         // Without a default activation, the same entries are configured from a feature list built
         // on an empty dictionary. Whatever default features that list yields then decide each
         // entry's visibility.
         var list = new CActivation.PackageFeatureList(new Dictionary<String, Feature>());
         this.CustomizeHelpLink(this.adxrbHelpItem1, list.helpItem1);
         this.CustomizeHelpLink(this.adxrbHelpItem2, list.helpItem2);
         this.CustomizeHelpLink(this.adxrbHelpItem3, list.helpItem3);
         this.CustomizeHelpLink(this.adxrbHelpItem4, list.helpItem4);
         this.CustomizeHelpLink(this.adxrbHelpItem5, list.helpItem5);
         this.CustomizeHelpLink(this.adxrbPolicies, list.helpItem7Policies);
         this.CustomizeHelpLink(this.adxrbAbout, list.helpItem8About);

         this.CustomizeHelpLink(this.ecbmiHelpItem1, list.helpItem1);
         this.CustomizeHelpLink(this.ecbmiHelpItem2, list.helpItem2);
         this.CustomizeHelpLink(this.ecbmiHelpItem3, list.helpItem3);
         this.CustomizeHelpLink(this.ecbmiHelpItem4, list.helpItem4);
         this.CustomizeHelpLink(this.ecbmiHelpItem5, list.helpItem5);
         this.CustomizeHelpLink(this.ecbmiPolicies, list.helpItem7Policies);
         this.CustomizeHelpLink(this.ecbmiAbout, list.helpItem8About);
      }

      /// <summary>
      /// Generic so that one routine serves both ribbon and command bar buttons. Only
      /// ADXRibbonButton and ADXCommandBarButton are handled; any other type is left untouched. A
      /// null feature returns before anything is changed, so the button keeps its current caption
      /// and visibility.
      /// </summary>
      private void CustomizeHelpLink<T>(T adxButton, Feature feature)
      {
         if (feature == null)
            return;
         // A feature counts as valid only when it is switched on and has both custom text and an
         // external link. For example, value true with customText "Policies" but an empty extLink
         // is invalid, so the button is hidden and its caption left as it was.
         var bIsValid = feature.value && feature.uiAttributes != null && 
            !String.IsNullOrEmpty(feature.uiAttributes.customText) && !String.IsNullOrEmpty(feature.uiAttributes.extLink);

         if (bIsValid)
         {

            if (adxButton is ADXRibbonButton)
               (adxButton as ADXRibbonButton).Caption = feature.uiAttributes.customText;
            else if (adxButton is ADXCommandBarButton)
               (adxButton as ADXCommandBarButton).Caption = feature.uiAttributes.customText;
         }

         // Visibility is set whether or not the feature is valid, so an invalid feature hides a
         // button that was visible before.
         if (adxButton is ADXRibbonButton)
         {
            (adxButton as ADXRibbonButton).Visible = bIsValid;
            return;
         }
         if (adxButton is ADXCommandBarButton)
         {
            (adxButton as ADXCommandBarButton).Visible = bIsValid;
            return;
         }
      }

      /// <summary>
      /// Every explorer menu item goes to the single handler
      /// COlUIHandler.btnExplorerMenuItem_Click, which has to tell the items apart by sender.
      /// Handlers are added with +=, so each call adds another subscription. The only call shown is
      /// in InitializeConfig's finally block, when state loaded.
      /// </summary>
      private void HookupEvents()
      {
         this.adxolEvents.ItemSend += new AddinExpress.MSO.ADXOlItemSend_EventHandler(COlUIHandler.ItemSend);
         // BuiltInControl event handlers
         this.bicExplorerNew.ActionEx += new AddinExpress.MSO.ADXActionEx_EventHandler(COlUIHandler.BuiltInControl_ActionEx);
         // The built-in forward controls share one ActionEx handler with the New control.
         this.bicExplorerForwardAsAttach.ActionEx += new AddinExpress.MSO.ADXActionEx_EventHandler(COlUIHandler.BuiltInControl_ActionEx);
         this.bicExplorerForwardItems.ActionEx += new AddinExpress.MSO.ADXActionEx_EventHandler(COlUIHandler.BuiltInControl_ActionEx);

         this.ecbmiHelpItem1.Click += new AddinExpress.MSO.ADXClick_EventHandler(COlUIHandler.btnExplorerMenuItem_Click);
         this.ecbmiHelpItem2.Click += new AddinExpress.MSO.ADXClick_EventHandler(COlUIHandler.btnExplorerMenuItem_Click);
         this.ecbmiHelpItem3.Click += new AddinExpress.MSO.ADXClick_EventHandler(COlUIHandler.btnExplorerMenuItem_Click);
         this.ecbmiHelpItem4.Click += new AddinExpress.MSO.ADXClick_EventHandler(COlUIHandler.btnExplorerMenuItem_Click);
         this.ecbmiHelpItem5.Click += new AddinExpress.MSO.ADXClick_EventHandler(COlUIHandler.btnExplorerMenuItem_Click);
         this.ecbmiCheckForUpdates.Click += new AddinExpress.MSO.ADXClick_EventHandler(COlUIHandler.btnExplorerMenuItem_Click);
         this.ecbmiPreferences.Click += new AddinExpress.MSO.ADXClick_EventHandler(COlUIHandler.btnExplorerMenuItem_Click);
         this.ecbmiAccounts.Click += new AddinExpress.MSO.ADXClick_EventHandler(COlUIHandler.btnExplorerMenuItem_Click);
         this.ecbmiReportBug.Click += new AddinExpress.MSO.ADXClick_EventHandler(COlUIHandler.btnExplorerMenuItem_Click);
         this.ecbmiPolicies.Click += new AddinExpress.MSO.ADXClick_EventHandler(COlUIHandler.btnExplorerMenuItem_Click);
         this.ecbmiAbout.Click += new AddinExpress.MSO.ADXClick_EventHandler(COlUIHandler.btnExplorerMenuItem_Click);
         this.ecbmiInviteFriends.Click += new AddinExpress.MSO.ADXClick_EventHandler(COlUIHandler.btnExplorerMenuItem_Click);
         this.ecbmiRepOnline.Click += new AddinExpress.MSO.ADXClick_EventHandler(COlUIHandler.btnExplorerMenuItem_Click);
      }

      /// <summary>
      /// Requests visible when the toggle button is not in the down state, and hidden when it is.
      /// The change comes from the user, so bWarnUser is true.
      /// </summary>
      private void ecbmiToggleToolbar_Click(object sender)
      {
         try
         {
            RaiseUserInteraction();
            DisableSecWarning();
            UpdateMainBarVisibility(ecbmiToggleToolbar.State != ADXMsoButtonState.adxMsoButtonDown, "ecbmiToggleToolbar_Click", true);
         }
         finally
         {

            // Runs even when the visibility update throws, so the security warning setting is
            // restored.
            EnableSecWarning();
         }
      }

      private void adxolEvents_CommandBarsUpdate(object sender, EventArgs e)
      {
      }

      /// <summary>
      /// Shortcut overload for callers with no source name. It logs "Uknown" as the source and
      /// passes no user warning.
      /// </summary>
      private void UpdateMainBarVisibility(Boolean bVisible)
      {
         try
         {
            DisableSecWarning();
            UpdateMainBarVisibility(bVisible, "Uknown", false);
         }
         finally
         {
            EnableSecWarning();
         }
      }

      private void UpdateMainBarVisibility(Boolean bVisible, String sSource, Boolean bWarnUser)
      {
         logger.Info("UpdateMainBarVisibility called from " + sSource);
      }

      /// <summary>
      /// The new button is registered with this module's components container.
      /// </summary>
      public ADXCommandBarButton AddCommandBarButton()
      {
          return new ADXCommandBarButton(this.components);
      }

      public ADXCommandBarPopup AddCommandBarPopup()
      {
         return new ADXCommandBarPopup(this.components);
      }

      /// <summary>
      /// Clears OnAction on the given built-in command bar buttons. Null entries are skipped.
      /// Controls that are not CommandBarButton, or that have an OnAction of null, are also
      /// skipped.
      /// </summary>
      private void ResetBuiltInControls(params ADXBuiltInControl[] aoBuiltInControls)
      {
         CommandBarButton cbButton = null;
         try
         {
            DisableSecWarning();
            foreach (var oControl in aoBuiltInControls)
            {
               if (oControl == null)
                  // We're trying to reset a control that has never been instantiated. Skip.
                  continue;
               // The inner catch logs a failed reset with the control id; the outer one logs any
               // other per-control failure. Either way the loop goes on to the next control.
               try
               {
                  cbButton = oControl.ControlObj as CommandBarButton;
                  if (cbButton == null || cbButton.OnAction == null)
                     // Control is 'not ours' or OnAction is already reset. Either way : skip.
                     continue;
                  // Reset the built-in control.
                  try
                  {
                     cbButton.OnAction = String.Empty;
                  }
                  catch (Exception ex)
                  {
                     logger.Info(ex, "ResetBuiltInControl (id: " + oControl.Id + ")");
                  }
               }
               catch (Exception ex)
               {
                  logger.Info(ex);
               }
            }
         }
         finally
         {
            // Restores the security warning even when the loop is left by an exception.
            EnableSecWarning();
         }
      }

      /// <summary>
      /// Compares the explorer's window handle with that of each reading pane form's ExplorerObj
      /// and returns the first match.
      /// </summary>
      [ComVisible(false)]
      public galvadex.Client.COMAddin.OL.Panes.ExplorerReadingPaneForm GetReadingPaneForm( IOLExplorer explorer )
      {
         int ExplorerID = GetWindowHandle(explorer);
         for ( int i = 0; i < this.paneReadingExplorerPanel.FormInstanceCount; i++)
         {
            if ( GetWindowHandle(this.paneReadingExplorerPanel.FormInstances(i).ExplorerObj) == ExplorerID )
            {
               return this.paneReadingExplorerPanel.FormInstances(i) as galvadex.Client.COMAddin.OL.Panes.ExplorerReadingPaneForm;
            }
               
         }
         return null;
      }

      /// <summary>
      /// Returns the first message content form whose CurrentPage is the given element, compared by
      /// reference, or null if none is.
      /// </summary>
      public galvadex.Client.COMAddin.OL.Panes.MessageContentPaneForm FindContentPane(System.Windows.FrameworkElement p)
      {
         for (int i = 0; i < this.adxOlFormsCollectionItem1.FormInstanceCount; i++)
         {
            var form = this.adxOlFormsCollectionItem1.FormInstances(i) as galvadex.Client.COMAddin.OL.Panes.MessageContentPaneForm;
            if (form != null && form.CurrentPage == p)
               return form;
         }
         return null;
      }

      /// <summary>
      /// Same scan as the element overload, with the match test supplied by the caller. Forms that
      /// are not MessageContentPaneForm are never passed to matchFunc.
      /// </summary>
      public galvadex.Client.COMAddin.OL.Panes.MessageContentPaneForm FindContentPane(Func<galvadex.Client.COMAddin.OL.Panes.MessageContentPaneForm, bool> matchFunc)
      {
         for (int i = 0; i < this.adxOlFormsCollectionItem1.FormInstanceCount; i++)
         {
            var form = this.adxOlFormsCollectionItem1.FormInstances(i) as galvadex.Client.COMAddin.OL.Panes.MessageContentPaneForm;
            if (form != null && matchFunc(form))
               return form;
         }
         return null;
      }

      /// <summary>
      /// Gets the Secure Pane associated with the given OutlookWindow
      /// </summary>
      /// <param name="OutlookWindow"></param>
      /// <returns></returns>
      public galvadex.Client.COMAddin.OL.Panes.MessageContentPaneForm GetBottomContentPane(Object OutlookWindow)
      {
         // A null window returns null at once. Otherwise the window handle is compared with each
         // bottom reading pane form's CurrentOutlookWindowHandle.
         if (OutlookWindow == null)
            return null;

	 IntPtr windowHandle;

	 windowHandle = new IntPtr(0);

         if (OutlookWindow != null)
            windowHandle = new IntPtr(GetWindowHandle(OutlookWindow));

         for (int i = 0; i < this.adxOlFormsCollectionItemBottomReadingPane.FormInstanceCount; i++)
         {
            var form = this.adxOlFormsCollectionItemBottomReadingPane.FormInstances(i) as galvadex.Client.COMAddin.OL.Panes.MessageContentPaneForm;
            if (form != null && form.CurrentOutlookWindowHandle == windowHandle)
               return form;
         }

         return null;
      }

      /// <summary>
      /// Predicate search over the bottom reading pane forms. The first form for which matchFunc
      /// returns true wins.
      /// </summary>
      public galvadex.Client.COMAddin.OL.Panes.MessageContentPaneForm FindBottomContentPane(System.Func<galvadex.Client.COMAddin.OL.Panes.MessageContentPaneForm, bool> matchFunc)
      {
         for (int i = 0; i < this.adxOlFormsCollectionItemBottomReadingPane.FormInstanceCount; i++)
         {
            var form = this.adxOlFormsCollectionItemBottomReadingPane.FormInstances(i) as galvadex.Client.COMAddin.OL.Panes.MessageContentPaneForm;
            if (form != null && matchFunc(form))
               return form;
         }
         return null;
      }

      public DockContentPaneForm GetWebViewPane()
      {
         return null;
      }

      /// <summary>
      /// Gets the Secure Pane associated with the given OutlookWindow
      /// </summary>
      /// <param name="OutlookWindow"></param>
      /// <returns></returns>
      public galvadex.Client.COMAddin.OL.Panes.MessageContentPaneForm GetContentPane(Object OutlookWindow)
      {
         // Same handle matching as GetBottomContentPane, but over the adxOlFormsCollectionItem1
         // forms rather than the bottom reading pane forms.
         if (OutlookWindow == null)
            return null;

	 IntPtr windowHandle;

	 windowHandle = new IntPtr(0);

         if (OutlookWindow != null)
            windowHandle = new IntPtr(GetWindowHandle(OutlookWindow));

         for (int i = 0; i < this.adxOlFormsCollectionItem1.FormInstanceCount; i++)
         {
            var form = this.adxOlFormsCollectionItem1.FormInstances(i) as galvadex.Client.COMAddin.OL.Panes.MessageContentPaneForm;
            if (form != null && form.CurrentOutlookWindowHandle == windowHandle)
               return form;
         }

         return null;
      }

      /// <summary>
      /// Matches forms by ItemTorveliaId rather than window handle.
      /// </summary>
      public galvadex.Client.COMAddin.OL.Panes.MessageContentPaneForm GetContentPane(Microsoft.Office.Interop.Outlook._MailItem mailItem)
      {
         // this can throw an exception if we call it from certain events, so we try/catch the call and return null
         string itemId = null;
         try
         {
            itemId = mailItem.GetTorveliaItemId();
         }
         catch (Exception)
         {
            // When the id cannot be read, no form is searched.
            return null;
         }

         for (int i = 0; i < this.adxOlFormsCollectionItem1.FormInstanceCount; i++)
         {
            var form = this.adxOlFormsCollectionItem1.FormInstances(i) as galvadex.Client.COMAddin.OL.Panes.MessageContentPaneForm;
            // Plain string equality: if itemId came back null, a form whose ItemTorveliaId is also
            // null would match.
            if (form != null && form.ItemTorveliaId == itemId)
               return form;
         }

         return null;
      }

      /// <summary>
      /// Gets the PelleMex explorer window ... presumes the selected explorer frame is part of this application
      /// and not owned by some other application.  
      /// </summary>
      /// <returns></returns>
      [ComVisible(false)]
      [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Ignored")]
      public AddinExpress.OL.ADXOlForm GetActiveExplorerPelleMexPane(IOLExplorer explorer)
      {
         // With no explorer given, the active explorer's handle is used. Only active
         // olfrmExplorerDS instances are considered, across every item in adxolfrmPanes.
         int ExplorerID = -1;
         if ( explorer == null )
            ExplorerID = GetActiveExplorerHandle();
         else
            ExplorerID = GetWindowHandle(explorer);

         for ( int i = 0; i < this.adxolfrmPanes.Items.Count; i++ )
         {
            for(int j = 0; j < this.adxolfrmPanes.Items[i].FormInstanceCount; j++ )
            {
               var oForm = this.adxolfrmPanes.Items[i].FormInstances(j);
               if ( oForm != null && oForm.Active == true && oForm is olfrmExplorerDS )
               {
                  // An active form with no ExplorerObj ends the whole search with null instead of
                  // going on to later forms.
                  if ( oForm.ExplorerObj == null)
                  {
                     logger.Info("AddinModule.GetActivePelleMexPane found an active explorer instance but the ExplorerObj reference is null");
                     return null;
                  }

                  var oESform = oForm as olfrmExplorerDS;
                  // explorerID is filled in on first use, when it is still zero or negative. Later
                  // calls reuse the stored handle.
                  if (oESform.explorerID <= 0)
                  {
                     oESform.explorerID = GetWindowHandle(oForm.ExplorerObj);
                  }

                  if ( oESform.explorerID != ExplorerID)
                  {
                     // A form for another explorer is logged and the search continues.
                     logger.Info("AddinModule.GetActivePelleMexPane found an active explorer instance but the ExplorerObj does not match the Explorer instance passed. HashCode: " + oESform.explorerID.ToString());
                  }
                  else
                  {
                     return oESform;
                  }
               }
            }
         }

         return null;
      }



      /// <summary>
      /// Expected to be called by the Inspector_Activate/Open events to synch the state of the current inspector
      /// with the state held in the PelleMex
      /// </summary>
      /// <param name="inspector"></param>
      [ComVisible(false)]
      public void RestoreInspectorForm( object inspector )
      {
         // Always applies the first item of adxolfrmPanes, so that collection must hold at least
         // one item.
         this.adxolfrmPanes.Items[0].ApplyTo(inspector);
      }

      [ComVisible(false)]
      public olfrmInspectorDS GetActiveInspectorForm(_MailItem e1mItem)
      {
         // Restricts GetInspectorForm to forms whose Active flag is set.
         return this.GetInspectorForm(e1mItem, true);
      }

      /// <summary>
      /// Lazy iterator: the form collections are read when the result is enumerated, not when this
      /// method is called. Only active forms are yielded, and a form contributes its Implementation
      /// only when that is non-null.
      /// </summary>
      public IEnumerable<IPelleMexForm> GetAllForms()
      {
         for (int iItem = 0; iItem < this.adxolfrmPanes.Items.Count; iItem++)
         {
            var adxFrmPane = this.adxolfrmPanes.Items[iItem];
            for (int iForm = 0; iForm < adxFrmPane.FormInstanceCount; iForm++)
            {
               var oForm = this.adxolfrmPanes.Items[iItem].FormInstances(iForm);
               if (oForm.Active)
               {
                  var explorerDS = oForm as olfrmExplorerDS;
                  var inspDS = oForm as olfrmInspectorDS;
                  if (explorerDS != null && explorerDS.Implementation != null)
                  {
                     yield return explorerDS.Implementation;
                  }
                  else if (inspDS != null && inspDS.Implementation != null)
                  {
                     yield return inspDS.Implementation;
                  }
                  else
                  {
                     // Active forms of another type, or pellemex forms with no
                     // Implementation, are logged and skipped.
                     logger.Warn("Found form that's not olfrmExplorerDS or olfrmInspectorDS..");
                  }
               }
            }
         }
      }

      /// <summary>
      /// Lazy like GetAllForms, but yields the active inspector forms themselves rather than their
      /// implementations.
      /// </summary>
      public IEnumerable<olfrmInspectorDS> GetInspectorForms()
      {
         for (int iItem = 0; iItem < this.adxolfrmPanes.Items.Count; iItem++)
         {
            var adxFrmPane = this.adxolfrmPanes.Items[iItem];
            for (int iForm = 0; iForm < adxFrmPane.FormInstanceCount; iForm++)
            {
               var oForm = this.adxolfrmPanes.Items[iItem].FormInstances(iForm);
               if (oForm.Active)
               {
                  var inspDS = oForm as olfrmInspectorDS;
                  if (inspDS != null)
                  {
                     yield return inspDS;
                  }
               }
            }
         }
      }

      /// <summary>
      /// Looks only at items laid out as InspectorPane, and at olfrmInspectorDS instances within
      /// them. The current item of each inspector is read late-bound through reflection. COM
      /// references added to the container are handled within the using block, which a continue
      /// also leaves.
      /// </summary>
      [ComVisible(false)]
      public olfrmInspectorDS GetInspectorForm(_MailItem e1mItem, bool isActive = false )
      {
         if (e1mItem == null)
            return null;

         AddinExpress.OL.ADXOlForm oForm = null;
         String sEntryID = null;
         try
         {
            // If the entry id cannot be read, no inspector is searched.
            sEntryID = e1mItem.EntryID;
         }
         catch (System.Runtime.InteropServices.COMException)
         {
            return null;
         }

         for ( int i=0; i < this.adxolfrmPanes.Items.Count; i++ )
         {
            var adxFrmPane = this.adxolfrmPanes.Items[i];
            if ( adxFrmPane.ExplorerLayout == AddinExpress.OL.ADXOlExplorerLayout.InspectorPane)
            {
               for ( int j=0; j < adxFrmPane.FormInstanceCount; j++ )
               {
                  oForm = this.adxolfrmPanes.Items[i].FormInstances(j);
                  if (oForm is olfrmInspectorDS)
                  {
                     if (isActive && !oForm.Active)
                     {
                        continue;
                     }
                     using ( var container = new CComContainer() )
                     {
                        _MailItem mItem = null;

                        try
                        {
                           var o = oForm.InspectorObj;
                           if ( o == null )
                           {
                              continue;
                           }

                           // The cast throws if the inspector shows something other than a mail
                           // item. The catch below then ends the whole search with null.
                           mItem = container.Add((_MailItem)o.GetType().InvokeMember("CurrentItem", System.Reflection.BindingFlags.GetProperty, null, o, new object[] { }));

                           if ( mItem == null )
                           {
                              continue;
                           }

                           // Unsaved items have no entry id. When both ids are empty, subject, To
                           // and body length are compared instead. For example, two drafts with
                           // subject "Hi", the same To and 120-character bodies count as the same
                           // item. When only one side has an id, the equality check below decides.
                           if ( String.IsNullOrEmpty( sEntryID ) && String.IsNullOrEmpty( mItem.EntryID) )
                           {
                              var mitemBody = mItem.Body == null ? "" : mItem.Body;
                              var e1mItemBody = e1mItem.Body == null ? "" : e1mItem.Body;
                              // BUG#1098 Implicit galvadex are sent as separate mail items, both unsaved, trace and notify to global properties cannot be used to test whether they are the same.
                              // So I've added the body length as another decision point.
                              if ( (mItem.Subject == e1mItem.Subject 
                                 && mItem.To == e1mItem.To
                                 && mitemBody.Length == e1mItemBody.Length)
                                 )
                              {
                                 logger.Info("::adxMOD.GetActiveInspectorForm:: Found match with two non-saved e1mItems");
                                 return oForm as olfrmInspectorDS;
                              }
                           }
                           else
                           {
                              if (mItem.EntryID == sEntryID )
                              {
                                 return oForm as olfrmInspectorDS;
                              }
                           }
                        }
                        catch (Exception ex)
                        {
                           // Any failure while reading an inspector ends the search with null
                           // instead of trying the remaining forms.
                           logger.Info(ex);
                           return null;
                        }
                     } // END using
                  }
               }
            }
         }
         return null;
      }

      /// <summary>
      /// Determines whether the inspector exist given the entryID of an item being viewed in the Inspector.
      /// </summary>
      /// <param name="entryID"></param>
      /// <returns></returns>
      [ComVisible(false)]
      public Boolean InspectorExists( string entryID )
      {
         // Unlike GetInspectorForm, this ignores the Active flag and keeps scanning after a failed
         // inspector, which is logged. It returns true on the first entry id match.
         for ( int i=0; i < this.adxolfrmPanes.Items.Count; i++ )
         {
            var adxFrmPane = this.adxolfrmPanes.Items[i];
            if ( adxFrmPane.ExplorerLayout == AddinExpress.OL.ADXOlExplorerLayout.InspectorPane)
            {
               for ( int j=0; j < adxFrmPane.FormInstanceCount; j++ )
               {
                  var oForm = this.adxolfrmPanes.Items[i].FormInstances(j);
                  if (oForm is olfrmInspectorDS)
                  {
                     using ( var container = new CComContainer() )
                     {
                        try
                        {
                           var o = oForm.InspectorObj;
                           if ( o == null )
                           {
                              continue;
                           }

                           var mItem = container.Add((_MailItem)o.GetType().InvokeMember("CurrentItem", System.Reflection.BindingFlags.GetProperty, null, o, new object[] { }));

                           if ( mItem == null )
                           {
                              continue;
                           }

                           if( mItem.EntryID == entryID )
                              return true;
                        }
                        catch (Exception ex)
                        {
                           logger.Info(ex);
                        }
                     } // END using
                  }
               }
            }
         }

         return false;
      }

      /// <summary>
      /// Both properties have private setters, so only this class assigns them.
      /// </summary>
      [ComVisible(false)]
      public OutlookTaskRunner Runner { get; private set; }
      public SentItemSynchronizer SentSync { get; private set; }

      [ComVisible(false)]
      public PenIconCollection PenIcons { get { return _penIcons; } }

      private void btnSupport_Click( object sender )
      {
         ToolbarErrors.ShowContactSupportDialog();
      }

      private String adminToRcpt { get; set; }

      private void btnResetFirstTime_Click(object sender)
      {
         // Resets the first-action tutorial flags in settings to none.
         CConfig.settings.firstActionsFlags = EFirstActionTutorial.fatNone;
      }


      private void btnFindSelretecCurrFolder_Click(object sender)
      {
         // The wait cursor is restored in the finally block, including on the early returns when
         // there is no active explorer or current folder.
         System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
         try
         {
            // Explorer and folder references are added to the container for the duration of the
            // search.
            using (var container = new CComContainer())
            {
               DisableSecWarning();

               var explorer = container.Add(outlookApp.ActiveExplorer());
               if (explorer == null)
                  return;
               var folder = container.Add(explorer.CurrentFolder);
               if (folder == null)
                  return;
               var first = COlUtils.FindFirstEmail2Message(folder);
               // A message is shown only when the search returns a non-empty result.
               if (first != null && first.Length > 0)
               {
                  COlUtils.ShowOL("First galvadex Outlook Item IDs: " + first);
               }
            }
         }
         finally
         {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            EnableSecWarning();
         }
      }

      /// <summary>
      /// Opens a fixed web page through COlUtils.OpenBrowser.
      /// </summary>
      void btnWhatsNew_Click(object sender)
      {
         COlUtils.OpenBrowser("http://www.vendor.example/whats_new");
      }
      
   }

   #endregion
}
