using AddinExpress.MSO;
using AddinExpress.OL;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using galvadex.Client.COMAddin.OL.Dialogs;
using galvadex.Client.COMAddin.OL.Legacy;
using galvadex.Client.COMAddin.OL.Legacy.ZendaVo.API.DTO;
using galvadex.Client.COMAddin.OL.Legacy.Utils;
using galvadex.Client.COMAddin.OL.Panes;
using galvadex.Client.COMAddin.OL.Properties;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using galvadex.Client.COMAddin.OL.Implementation.Async;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Implementation.Messages;
using galvadex.Client.COMAddin.OL.Implementation.Sending;
using galvadex.Client.COMAddin.OL.Implementation.Features;
using torvelia.Client.ToolbarUi;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Drawing.Imaging;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using MelraRia.ClientLib;
using Action = System.Action;
using Exception = System.Exception;
using FrameworkElement = System.Windows.FrameworkElement;

namespace galvadex.Client.COMAddin.OL
{
	public partial class COlUIHandler
	{

        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        private static ConcurrentDictionary<string, Action> postponedSendActions = new ConcurrentDictionary<string, Action>();

        private const string DYNAMIC_BUTTON_TAG = "e2-dynamic-";
        private static string templateDoNotRetrieve = Properties.Toolbar.templateDoNotRetrieve;

        public static bool IgnoreNextSend { get; set; } = false;
        public static bool ForceNextSecureConversion { get; set; } = false;

        public static HashSet<string> IgnoreEntryIDs = new HashSet<string>();
        /// <summary>
        /// Handles Outlook's send event for every outgoing item. Setting e.Cancel to true stops
        /// Outlook's own send; the secure path always cancels and later sends the item itself
        /// through SendMailWithWorkaround, which raises this event again.
        /// </summary>
        public static void ItemSend(object sender, ADXOlItemSendEventArgs e)
        {
            // One-shot bypass: the flag is cleared on first use, so only the very next send skips
            // all processing.
            if (IgnoreNextSend)
            {
                IgnoreNextSend = false;
                return;
            }

            // Draft saving is disabled for the whole handler and restored when the using block
            // ends. COM objects added to the container are released at the same point.
            using (var disabled = CMailItemEvents.DisableSaveDraft())
            using (CComContainer container = new CComContainer())
            {
                try
                {
                    if(SendStopper.IsSendStopped(e.Item as _MailItem))
                    {
                        logger.Trace("Leaving ItemSend because item is a sync sent message.");
                        return;
                    }

                    _MailItem item = e.Item as _MailItem;
                    if (item == null)
                    {
                        logger.Info("Not a mail item so I'm letting it go.");
                        return;
                    }

                    if(item != null) logger.Info("Event: Item Send. ID: {0}.", item.GetTorveliaItemId());

                    if (!COlState.email2Loaded)
                    {
                        logger.Info("Leaving ItemSend because !COlState.email2Loaded.");
                        return;
                    }

                    // Ignore item if it's the send of the sent sync item
                    var markedForSend = item.GetXHeader("X-Secure-Message-SyncSent");
                    if(markedForSend == "PreProcess")
                    {
                        logger.Info("Ignoring item because its a sent sync item.");
                        return;
                    }

                    COlState.DisableSecWarning();

                    // Each listed EntryID bypasses processing once and is then removed. Unsaved
                    // items have no EntryID and never match.
                    if (item.EntryID != null && IgnoreEntryIDs.Contains(item.EntryID))
                    {
                        IgnoreEntryIDs.Remove(item.EntryID);
                        logger.Info("Leaving ItemSend because IgnoreEntryIDs contains: {0}.", item.EntryID);
                        return;
                    }

                    string searchKey = item.GetTorveliaItemId();
                    Action postponedFlow;
                    // A key is present only when the REST send below succeeded and queued a
                    // follow-up. This is the re-raised send from SendMailWithWorkaround. TryRemove
                    // makes the follow-up run at most once per item, and the item goes out
                    // unchanged.
                    if(postponedSendActions.TryRemove(searchKey, out postponedFlow))
                    {
                        // Let through
                        e.Cancel = false;
                        postponedFlow();
                        return;
                    }

                    // Is a mail item composed with an inspector that contains secure content...
                    // Check if the saved mailitem has a SecureMessageViewModel associated with it...
                    SecureMessageViewModel vm = SecureMessageViewModel.All.FirstOrDefault(m => m.OutlookId == searchKey);

                    logger.Info("Preparing message to send.");

                    // If we can't find a view model for this mail item, we can assume it's part of some
                    // automation process such as the automatic reply to a vote so is not part of the compose in Inspector flow.
                    if (vm == null)
                    {
                        logger.Info("Can't find the view model for this mail item. " +
                            "Therefore it's not a mailitem that's loaded in an inspector or " +
                            "explorer window so is part of some background automation process. " +
                            "E.g. user received a message with the voting option and voted, Outlook creates a reply and sends immediately (no inspector). " +
                            "Letting the mailitem go (Cancel == false).");
                        e.Cancel = false; // let it go
                        return;
                    }

                    // The first default-secure check runs before the body and recipients are
                    // extracted. If it does not handle the item, the send is cancelled outright.
                    if (!ForceNextSecureConversion && !vm.IsSecure)
                    {
                        bool handled = false;
                        vm = DefaultSecure.CheckDefaultSecure(vm, out handled);
                        if (!handled)
                        {
                            e.Cancel = true;
                            return;
                        }
                    }
                    // A null view model here can only come from CheckDefaultSecure returning null
                    // with handled set, since a null from the lookup already returned above. The
                    // item then goes out as a plain message, unless the blacklist check stops it.
                    if (vm == null)
                    {
                        bool continueSending = true;
                        DefaultSecure.CheckBlacklistContent(item.Subject, item.HTMLBody, item.Body, vm, out continueSending);
                        if (!continueSending)
                        {
                            e.Cancel = true;
                            return;
                        }
                        logger.Info("Looks like a basic message. Let it through.");
                        e.Cancel = false; // let it go
                        return;
                    }

                    // From here on the item is re-fetched through the view model and the
                    // container, so later calls use the inspector's item and not the event's copy.
                    item = vm.GetMailItem(container);

                    // The item is saved first so that extraction reads the stored state.
                    if (!item.Saved)
                    {
                        logger.Debug("MailItem not saved so saving now.");
                        item.Save();
                    }

                    // Store any inspector changes for when the user reselects the PREVIEW tab back
                    if (vm.NewMessageDetails == null) vm.SetEditing(true);

                    // We have everything we need to kick off the send
                    bool isDraft;
                    // Extraction fills NewMessageDetails, so it must come after SetEditing has
                    // created it.
                    if (!MessageExtractor.ExtractBodyInto(item, vm.NewMessageDetails, out isDraft))
                    {
                        logger.Error("Cannot extract body from MailItem. Cancelling send.");
                        e.Cancel = true;
                        return;
                    }

                    if (!MessageExtractor.ExtractRecipientsInto(item, vm.NewMessageDetails, false))
                    {
                        logger.Error("Cannot extract recipients from MailItem. Cancelling send.");
                        e.Cancel = true;
                        return;
                    }

                    // Forced Secure from Client Rule
                    if(ForceNextSecureConversion)
                    {
                        ForceNextSecureConversion = false;
                        vm.ForceSecureConversion = true;
                    }

                    bool keepOpen = true;
                    // - User can select multiple recipients
                    // - User can select a combination of secure and unsecure recipients
                    // - We may need to ask the user if they are ok with this but must do this *after* we have extracted the Recipients from the 
                    // MailItem which is what the ForceSendSecure class does
                    if (!ForceSendSecure.CheckForceSendSecure(vm, ref keepOpen))
                    {
                        e.Cancel = true;
                        return;
                    }

                    // The ForceSendSecure stuff may enforce a message to be secure
                    // Check whether we want to "auto upgrade" to a secure message by default
                    if (!vm.IsSecure)
                    {
                        bool handled = false;
                        SecureMessageViewModel newVm = DefaultSecure.CheckDefaultSecure(vm, out handled);
                        if (newVm == null)
                        {
                            if (!handled) e.Cancel = true;

                            return;
                        }
                        else
                        {
                            vm = newVm;
                        }
                    }

                    // Tell the send manager and that we're sending it ourselves 
                    vm.PendingTaskBeforeDispose =
                        SecureMessageSendUsingRest.Send(vm, item)
                            .ContinueWith(t =>
                            {
                                // Accessing Result rethrows if the send task faulted, and nothing
                                // in this continuation catches that.
                                var sendResult = t.Result;

                                if(sendResult.IsCancelled)
                                {
                                    // For a cancelled result, DeleteMailNow takes priority over
                                    // CloseMailNow; at most one of them is acted on. In both cases
                                    // the sent-form pages are popped.
                                    if(sendResult.DeleteMailNow)
                                    {
                                        // COM calls on the item are marshalled through the
                                        // add-in's Runner rather than made on the continuation's
                                        // thread.
                                        AddinModule.CurrentInstance.Runner.Run(() =>
                                        {
                                            using (CComContainer container0 = new CComContainer())
                                            {
                                                var inspectorMailItem = vm.GetMailItem(container0);

                                                try
                                                {
                                                    inspectorMailItem.Delete();
                                                }
                                                catch(Exception ex)
                                                {
                                                    logger.Info(ex, "Could not delete mail item on send. Server sent.");
                                                }
                                            }
                                        });
                                    }
                                    else if(sendResult.CloseMailNow)
                                    {
                                        logger.Warn("Forcing closing Inspector window because Send set closeNow.");
                                        // The close runs after a one-second delay on a separate
                                        // task, outside this send event. Any failure is only
                                        // logged.
                                        Task.Run(async () =>
                                        {
                                            try
                                            {
                                                await Task.Delay(TimeSpan.FromSeconds(1)); //wait a second so as not to crash
                                                await AddinModule.CurrentInstance.Runner.Run(() => {
                                                    using (CComContainer container0 = new CComContainer())
                                                    {
                                                        var inspectorMailItem = vm.GetMailItem(container0);
                                                        inspectorMailItem.Close(OlInspectorClose.olDiscard);
                                                    }
                                                });
                                            }
                                            catch(Exception ex)
                                            {
                                                logger.Error(ex);
                                            }
                                        });
                                    }

                                    sendResult.ContentForm.Invoke(() =>
                                    {
                                        foreach(FrameworkElement page in sendResult.Pages)
                                        {
                                            FrameworkElement incoming = page;
                                            sendResult.ContentForm.Pop(ref incoming);
                                        }
                                    });
                                }
                                else
                                {
                                    // Notify message sent is the last page and it's the only thing in the 
                                    // form that's left, so just queue some code
                                    postponedSendActions.TryAdd(searchKey, () =>
                                    {
                                        logger.Info($"Notification message sent.\r\n" +
                                            $"GUID: {vm.NewMessageDetails.MessageGuid}\r\n");

                                        sendResult.ContentForm.Invoke(() =>
                                        {
                                            foreach (FrameworkElement page in sendResult.Pages)
                                            {
                                                FrameworkElement incoming = page;
                                                sendResult.ContentForm.Pop(ref incoming);
                                            }
                                        });
                                    });

                                    // Send Mail
                                    vm.SendMailWithWorkaround();
                                }

                            });

                    // Let our secure send routines have it - we've put up a secure send form and we're notifying
                    // recipients that they have a secure message in a different way...
                    e.Cancel = true;
                }
                catch (Exception ex)
                {
                    logger.Error(ex);
                    // Any exception cancels the send, so a failure never lets a secure message go
                    // out unprotected.
                    e.Cancel = true;
                    logger.Error(ex, "ItemSend failed due to exception. Send cancelled.");
                }
                finally
                {
                    // Re-enabled in finally, so every early return restores the security warning
                    // that DisableSecWarning turned off.
                    COlState.EnableSecWarning();
                }
            }
        }

        /// <summary>
        /// Handles Outlook's built-in command bar buttons. It resolves the affected mail item and
        /// passes the control id and mode ("explorer" or "inspector") to Composing. Non-mail items
        /// are let through.
        /// </summary>
        public static void BuiltInControl_ActionEx(object sender, ADXCancelEventArgs e)
        {
			string sMailMode = "";

			using (CComContainer ccontainer = new CComContainer())
			{
				try
				{
                    logger.Info("BuiltInControl_ActionEx");

                    COlState.DisableSecWarning();

                    if (!COlState.email2Loaded || !(sender is ADXBuiltInControl))
					{
						e.Cancel = false;    // BuiltInControls not handled by toolbar controls - rare case
						return;
					}

					// Parent names are lower-cased before comparison. The "standard" bar is then
					// suffixed with the case-sensitive "Exp" or "Insp", depending on whether it
					// belongs to an Explorer or an Inspector.
					string sCmdBarName = (e.Control as CommandBarButton).Parent.Name.ToLower();

					if (sCmdBarName == "standard")
					{
						if ((e.Control as CommandBarButton).Parent.Parent is Explorer)
							sCmdBarName += "Exp";    // selretecCompose from command bar standardExp of an explorer, like "Compose New Mail" button
						else if ((e.Control as CommandBarButton).Parent.Parent is Inspector)
							sCmdBarName += "Insp";    // selretecReOpen from command bar standardInsp of an inspector, like the respective button in ribbon
					}
					
					int iCtrlID = (sender as ADXBuiltInControl).Id;
					object oItem = null;

					// "standardExp", "context menu" and "action" bars act on the explorer
					// selection. Every other bar is treated as acting on the active inspector's
					// item.
					if (sCmdBarName == "standardExp" || sCmdBarName == "context menu" || sCmdBarName == "action")
					{
                        logger.Info(string.Format("BuiltInControl_ActionEx :: CmdBar: {0}. Explorer case. This could be the ALT+ shortcuts or right-click case", sCmdBarName));

                        sMailMode = "explorer";

                        try
						{
							Explorer oExplr = ccontainer.Add(COlState.adxModule.outlookApp.ActiveExplorer());

							if (oExplr == null) return;

							Selection oSelecObjs = null;
							try
							{
								oSelecObjs = ccontainer.Add(oExplr.Selection);
							}
							catch { }

							// it can be null under some circumstances; for a MAPI folder it's a
							// MAPIFolder object, not a Folder object, so no Selection...
							if (oSelecObjs == null || oSelecObjs.Count <= 0) return;

							// With several items selected, only control ids 356 and 1970 are
							// blocked, with a message. Every other built-in action proceeds
							// unhandled.
							if (oSelecObjs.Count > 1)
							{
								// Multiple Messages
								if ((iCtrlID == 356) || (iCtrlID == 1970))
								{
									COlUtils.Show(Properties.Toolbar.uiHandlerMultiMsgCtrFDisabled);
									e.Cancel = true;
								}

								// any other cases ok
								return;
							}

							// single message
							oItem = ccontainer.Add(oSelecObjs[1]);
						}
						catch (Exception lex)
						{
                            logger.Info(lex, "BuiltInControl_ActionEx");
                        }
					}
					else
					{
						logger.Info(string.Format("BuiltInControl_ActionEx :: CmdBar: {0}. Assuming Inspector case. This could be the ALT+ shortcuts case", sCmdBarName));
						sMailMode = "inspector";
						oItem = ccontainer.Add(COlUtils.GetActiveInspectorItem(COlState.adxModule.outlookApp));
					}


					// A null item can also result from the swallowed exception above. Such an item
					// is let through, as are non-mail items.
					if (oItem == null || !((oItem is _MailItem)))
					{
						// let it go
						e.Cancel = false;
						return;
					}

                    // Invoke the Compose or Reply behaviour
                    Composing.DoAction(ComposeActionRegistry.Push(iCtrlID, sMailMode));
				}
				catch (Exception ex)
				{
					// An exception cancels the built-in action, after being logged at Info level.
					e.Cancel = true;
					logger.Info(ex, "BuiltInControl_ActionEx::" + sMailMode);
				}
				finally
				{
                    COlState.EnableSecWarning();
                }
			}
		}

		/// <summary>
		/// The button's DescriptionText selects the action, and its Parameter carries the account
		/// binding key. Unrecognised descriptions do nothing.
		/// </summary>
		public static void btnExplorerSelretecButton_Click(object sender)
		{
			try
			{
				COlState.DisableSecWarning();

				ADXCommandBarButton btn = sender as ADXCommandBarButton;
				if (btn == null) return;

				string desc = (btn as ADXCommandBarControl).DescriptionText;

				// Compose a new secured mail
				if (desc == "newSELRETEC")
				{
					// The parameter is pushed to the registry before DoAction, which is called
					// with null and so reads it from there.
					ComposeActionRegistry.Push(ComposeAction.NewSecure, btn.Parameter);
					Composing.DoAction(ComposeAction.NewSecure, null);
				}
				// Open the Web Client Interface for a particular account
				else if (desc == "openWCI")
					ShowMailbox(btn.Parameter);
			}
			catch (Exception ex)
			{
				logger.Info(ex, "btnExplorerSelretecButton_Click");
			}
			finally
			{
				COlState.EnableSecWarning();
			}
		}

		public static void btnExplorerSelretecPENContactButton_Click(object sender)
		{
			try
			{
				COlState.DisableSecWarning();

				ADXCommandBarButton btn = sender as ADXCommandBarButton;
				if (btn == null) return;

				// Contact Admin of a service which has encouraged install the Outlook toolbar from a 
				// landing page (e.g. a bank's landing page)
				var activation = CConfig.activations.GetActivationByGUID(btn.Parameter);

				// Status 0 is the only activation status that proceeds; any other status or an
				// unknown GUID does nothing.
				if (activation != null && (int)activation.status == 0)
				{
					// The built subject string, "adminName<address>", is never passed to the
					// compose action below. Only btn.Parameter reaches it.
					var subject = activation.pen.penProfile.adminEmailAddress;

					// Length throws if the address is null. The outer catch then only logs the
					// exception.
					if(subject.Length < 1)
					{
						string message = String.Format(Properties.Toolbar.uiHandlerContactAdminNoEmailAddress, activation.pen.penName);
						COlUtils.Show(message);
						return;
					}

					if(!String.IsNullOrEmpty(activation.pen.penProfile.adminName))
						subject = activation.pen.penProfile.adminName + "<" + subject + ">";

					// Compose a new secured mail - use the NewSecure so that parameter can catch "activation.pen.GUID"
					// and re-use the same method to behave a NewSecure action
					// Button may be triggered from reading-pane or from an Explorer (e.g. the ribbon)
					ComposeActionRegistry.Push(ComposeAction.NewSecure, btn.Parameter);
					Composing.DoAction(ComposeAction.NewSecure, null);
				}
			}
			catch (Exception ex)
			{
				logger.Info(ex, "btnExplorerSelretecButton_Click");
			}
            finally
            {
                COlState.EnableSecWarning();
            }
        }

        private delegate void UpdateExplorerToolbarDelegate();

		private delegate void ClickOnceUpdateDelegate();

		private static void DoClickOnceUpdate()
		{
			COlState.adxModule.CheckForUpdates();
		}

		public static void btnExplorerMenuItem_Click(object sender)
		{
			try
			{
				COlState.DisableSecWarning();

				ADXCommandBarButton btn = sender as ADXCommandBarButton;
				if (btn == null)
				{
					return;
				}

				string btnParam = btn.Parameter;

				// The prefix match and the equality checks are both case-insensitive. An unlisted
				// "helpItem…" uses the package feature link and opens nothing if the feature is
				// missing.
				if (btnParam.StartsWith("helpItem", StringComparison.InvariantCultureIgnoreCase))
				{
					if (btnParam.Equals("helpItem1", StringComparison.InvariantCultureIgnoreCase))
					{
						PackageFeatureLinkOnClick(btnParam, "http://help.product.example/");
					}
					else if (btnParam.Equals("helpItem2", StringComparison.InvariantCultureIgnoreCase))
					{
                        PackageFeatureLinkOnClick(btnParam, "http://www.product.example/whats_new");
					}
					else if (btnParam.Equals("helpItem7Policies", StringComparison.InvariantCultureIgnoreCase))
					{
						PackageFeatureLinkOnClick(btnParam, "http://www.product.example/policies");
					}
					else if (btnParam.Equals("helpItem8About", StringComparison.InvariantCultureIgnoreCase))
					{
						ToolbarMessage.ShowAbout();
					}
					else
					{
						PackageFeatureLinkOnClick(btnParam, "");
					}
				}
                else if (btnParam == "support")
                {
					ToolbarErrors.ShowContactSupportDialog(Properties.Toolbar.uiHandlerReportErrorTitle, Properties.Toolbar.uiHandlerReportErrorCaption, "", 0, "", "");
                }
                else if (btnParam == "updates")
				{
					CheckForUpdates(false);
				}
                else if (btnParam == "settings")
				{
					galvadex.Client.Dialogs.frmPreferences.ShowPreferences();
				}
				else if (btnParam == "accounts")
				{
					AddinModule.ShowAccountsList();
				}
				else if(btnParam == "invites")
				{
                    COlUtils.Show(Properties.Toolbar.COlUIHandler_btnExplorerMenuItem_InviteButtonMessage, Properties.Toolbar.COlUIHandler_btnExplorerMenuItem_InviteNewUsers, galvadex.Client.COMAddin.OL.Legacy.EMail2MsgBoxType.selretecOK);
                }
                else if (btnParam == "reponline")
                {
                    COlUtils.OpenBrowser("https://server.iad.liveperson.net/hc/SITE_ID/?cmd=file&file=visitorWantsToChat&site=SITE_ID&SESSIONVAR!opid=2&imageUrl=https://server.iad.liveperson.net/hcp/Gallery/ChatButton-Gallery/English/General/1a/&referrer='Outlook Toolbar'");
                }
			}
			catch (Exception ex)
			{
				logger.Info(ex, "btnExplorerMenuItem_Click");
			}
			finally
			{
                COlState.EnableSecWarning();
			}
		}

		/// <summary>
		/// A feature's extLink overrides the default URL. An empty result, from either source,
		/// opens no browser.
		/// </summary>
		public static void PackageFeatureLinkOnClick(string sFeatureID, string sDefaultUrl)
		{
			string sUrl = sDefaultUrl;
			CActivation oAct = CConfig.GetDefaultActivation();
            galvadex.Client.COMAddin.OL.Legacy.svcData.Feature oPfp = null;
			if (oAct != null)
			{
                if (oAct.packageFeatures != null)
				{
					oPfp = oAct.packageFeatures.GetFeature(sFeatureID);
					if (oPfp != null)
                    {
						// A feature with no link replaces a non-empty default with its own value,
						// which may be empty.
						sUrl = oPfp.uiAttributes.extLink;
					}
				}
			}

			if (!string.IsNullOrEmpty(sUrl))
				COlUtils.OpenBrowser(sUrl);
		}

        public static bool CheckForUpdates(bool bForceMandatoryUpdate)
            => CheckForUpdates(bForceMandatoryUpdate, true);

        /// <summary>
        /// Returns false when no update check applies (MSI deployment, or a check already running)
        /// or when a mandatory update is refused. Returns true in most other cases, but the
        /// ClickOnce path returns whether a new version was found.
        /// </summary>
        public static bool CheckForUpdates(bool bForceMandatoryUpdate, bool bDisplayWarningOnErr)
		{
			// The MSI path takes precedence over the ClickOnce checks and always reports true,
			// whatever it finds.
			if (COlState.isClickTwiceDeployed)
			{
				CheckForMsiUpdates(bDisplayWarningOnErr);
				return true;
			}

			if (!COlState.isClickOnceDeployed)
			{
                logger.Info("CheckForUpdates :: Called but plug-in deployed using MSI");
				return false;
			}

			// This is a re-entrancy guard, not a lock. It is a plain static flag, checked and set
			// without synchronisation.
			if (COlState.updateNotificationInProgress)
			{
                logger.Info("CheckForUpdates :: Already checking for updates. Do not enter here again");
				return false;
			}

			// Every exit below clears this flag, an exception too, through the finally block.
			COlState.updateNotificationInProgress = true;

			try
			{
				Cursor.Current = Cursors.WaitCursor;

				bool bNewVersionAvailable = false;
				// No point allocating some type of log since we are on CLICK ONCE deployment: show you stuff to the end user!

				ManifestInfo oManifestInfo = new ManifestInfo().CheckForUpdates();

				// A null PublishedVersion means the manifest could not be read. This counts as
				// handled (true), and a message is shown only when warnings are requested.
				if (oManifestInfo.PublishedVersion == null)
				{
					if(bDisplayWarningOnErr)
					    COlUtils.Show(Properties.Toolbar.uiHandlerE2CasNotAvailErr);

					COlState.updateNotificationInProgress = false;
					return true;
				}

				bNewVersionAvailable = oManifestInfo.IsNewVersionPublished;

				// Display Information that we have checked for updates and the add-in has the latest version installed
				if (!bNewVersionAvailable)
				{
                    logger.Info("Add-in is up to date.");

					if(bDisplayWarningOnErr)
                        COlUtils.Show(Properties.Toolbar.uiHandlerNoUpdatesAvail, Properties.Toolbar.uiHandlerNoUpdatesAvailTitle);

                    COlState.updateNotificationInProgress = false;
                    return true;
				}
				
				Version newPublishedVersion = oManifestInfo.PublishedVersion;
                logger.Info("New version available: " + newPublishedVersion);

                // Call out edge transition when upgrading from V1/V2 to V3/V4
                if (COlState.toolbarVersion.Major <= 2 && newPublishedVersion.Major >= 3)
                {
					// Uninstall of v1/v2 will be prompted automatically but also display this message 
					// to tell the user that's going to happen automagically
                    COlUtils.Show(Properties.Toolbar.COlUIHandler_CheckForUpdates_UninstallFirstToUpgradeMessage, Properties.Toolbar.uiHandlerUpdatesAvailTitle, galvadex.Client.COMAddin.OL.Legacy.EMail2MsgBoxType.selretecOK);
				}

				// bNewVersionAvailable is always true at this point, so only bForceMandatoryUpdate
				// chooses between the optional prompt and the mandatory one.
				if (bNewVersionAvailable && !bForceMandatoryUpdate)
				{
					DialogResult updateAnswer = COlUtils.Show(string.Format(Properties.Toolbar.uiHandlerUpdatesAvail, newPublishedVersion.ToString()),
								Properties.Toolbar.uiHandlerUpdatesAvailTitle,
								galvadex.Client.COMAddin.OL.Legacy.EMail2MsgBoxType.selretecYesNo);
					COlState.updateNotificationInProgress = false;
					if (updateAnswer != DialogResult.Yes)
					{
						return true;
					}
				}
				else
				{
					// Force mandatory update - find out if the user wants to keep using the add-in at all
					if (COlUtils.Show(string.Format(Properties.Toolbar.uiHandlerUpdateMandatory, newPublishedVersion.ToString()),
								Properties.Toolbar.uiHandlerUpdateMandatoryTitle,
								galvadex.Client.COMAddin.OL.Legacy.EMail2MsgBoxType.selretecYesNo) == DialogResult.No)
					{
                        if (bForceMandatoryUpdate)
                        {
                            COlUtils.Show(Properties.Toolbar.uiHandlerUpdateMandatoryForcedDenied, Properties.Toolbar.uiHandlerUpdateMandatoryForcedDeniedTitle);
                        }
                        else
                        {
                            COlUtils.Show(Properties.Toolbar.uiHandlerUpdateMandatoryDenied, Properties.Toolbar.uiHandlerUpdateMandatoryDeniedTitle);
                        }

						COlState.updateNotificationInProgress = false;
						return false;
					}
					else
					{
						// Mandatory update - user has clicked Yes so try to perform the update here and now
                        COlState.updateNotificationInProgress = false;
					}
				}

				// Actual ClickOnce update here and now
				ClickOnceUpdateDelegate layout = new ClickOnceUpdateDelegate(DoClickOnceUpdate);
				// The update runs through the delegate's BeginInvoke on a thread-pool thread, so
				// this method returns before it finishes.
				layout.BeginInvoke(null, null);

				return bNewVersionAvailable;
			}
			finally
			{
				Cursor.Current = Cursors.Default;
				COlState.updateNotificationInProgress = false;
			}
		}

		/// <summary>
		/// Does nothing unless the add-in is network-deployed through MSI. An empty deploy file
		/// means there is no update.
		/// </summary>
		private static void CheckForMsiUpdates(bool displayWarningOnErr)
		{
			if (!COlState.adxModule.IsMSINetworkDeployed())
			{
				return;
			}

			if (!COlState.adxModule.IsMSIAutoUpdateEnabled())
			{
                if (displayWarningOnErr)
				    COlUtils.Show(Properties.Toolbar.uiHandlerNoUpdatesAvail, Properties.Toolbar.uiHandlerNoUpdatesAvailTitle);

				return;
			}

			string sDeployFile = COlState.adxModule.CheckForMSIUpdates();

			if (string.IsNullOrEmpty(sDeployFile))
			{
                if (displayWarningOnErr)
				    COlUtils.Show(Properties.Toolbar.uiHandlerNoUpdatesAvail, Properties.Toolbar.uiHandlerNoUpdatesAvailTitle);
				return;
			}

			if (COlUtils.Show("A new version of the add-in was detected. Would you like to install the update?", Properties.Toolbar.uiHandlerUpdatesAvailTitle, Legacy.EMail2MsgBoxType.selretecYesNo) == DialogResult.Yes)
			{
				COlState.adxModule.LaunchMSIUpdates(sDeployFile);
			}
		}


		/// <summary>
		/// Returns the first selected item, or null if there is no selection or it cannot be read.
		/// The Selection collection is released, but the returned item is not and is the caller's
		/// to release.
		/// </summary>
		public static object GetExplorerSelectedItem(_Explorer oExplorer)
		{
			Selection oSelec = null;
			if (oExplorer == null) return null;

			try
			{
				try
				{
					oSelec = oExplorer.Selection;
				}
				catch { };

				if (oSelec == null || oSelec.Count <= 0)
				{
					return null;
				}

				return oSelec[1];
			}
			finally
			{
				if (oSelec != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(oSelec);
			}
		}

		public static bool FindAndReplaceCIDRefs(_MailItem e1mItem, CE2mItem selretecItem)
		{
			if (e1mItem == null || selretecItem == null) return false;

			return AddinModule.CurrentInstance.Runner.RunAndWait(() =>
			{
				string sBody = COlUtils.GetMailItemBody(e1mItem);
				if (FindAndReplaceCIDRefs(ref sBody, selretecItem))
				{
					e1mItem.HTMLBody = sBody;
					return true;
				}

				return false;
			});
		}

		/// <summary>
		/// Rewrites "cid:" image sources whose value starts with "cid:" plus an attachment filename
		/// to the bare filename, and marks those attachments as embedded. Returns true only if at
		/// least one image matched.
		/// </summary>
		public static bool FindAndReplaceCIDRefs(ref string sBody, CE2mItem selretecItem)
		{
			if (selretecItem == null) return false;

			CEncoding encAttachments = selretecItem.attachments;

			if (encAttachments == null || encAttachments.length == 0) return false;

			bool bInlineImage = false;
			// First match the images
			Regex matchImgSrc = new Regex(@"<\s*img [^\>]*src\s*=\s*([\""\'])(.*?)\1");

			foreach (Match match in matchImgSrc.Matches(sBody))
			{
				string sImgSrc = match.Groups[2].Value;

				if (!sImgSrc.StartsWith("cid:")) continue;

				for (int i = 0; i < encAttachments.length; i++)
				{
					CEncoding encAttach = encAttachments.GetChild(i);
					string sAttachName = encAttach.GetValue("str-filename");

					// This is a prefix test, so "cid:a.png" also matches an attachment named
					// "a.p". Matching stops at the first attachment in order only because the src
					// text itself is replaced.
					if (sImgSrc.StartsWith("cid:" + sAttachName))
					{
						// CID found, replace it with filenames for all occurrences, not only the ones generated by OL but
						// also the ones generated by users
						bInlineImage = true;
						// Replace changes every occurrence of the exact src string anywhere in the
						// body, not only inside this tag.
						sBody = sBody.Replace(sImgSrc, sAttachName);

						if (!encAttach.GetValueAsBool("bool-embedded"))
						{
							encAttach.SetValue("bool-embedded", true);
							// Attachments are stored under 1-based keys, so child index i is
							// written back as "attach" + (i + 1).
							encAttachments.SetValue("attach" + (i + 1).ToString(), encAttach);
						}
					}
				}
			}

			if (bInlineImage)
			{
				selretecItem.UpdateAttachmentsInfo(encAttachments);
			}

			return bInlineImage;
		}

		internal static void DoE1MAction(string sFromEmailAddress, EInspectorAction eAction, _MailItem e1mItem, CE2mItem selretecItem, string sTo, string sSubject)
		{
			DoE1MAction(sFromEmailAddress, eAction, e1mItem, selretecItem, sTo, sSubject, null);
		}

		/// <summary>
		/// iaNewSELRETEC and iaNewMail are the only actions allowed a null source item; replies and
		/// forwards need it. For replies and forwards with secure info, Outlook's attachments are
		/// removed and, except when forwarding, the recipients are rebuilt.
		/// </summary>
		internal static void DoE1MAction(string sFromEmailAddress, EInspectorAction eAction, _MailItem e1mItem, CE2mItem selretecItem,
							string sTo, string sSubject, string sNewSelretecHTMLBody)
		{
			if (eAction == EInspectorAction.iaUnknown ||
					(e1mItem == null && eAction != EInspectorAction.iaNewSELRETEC && eAction != EInspectorAction.iaNewMail))
			{
				logger.Info("System error. DoE1MAction called with eAction Unknown or e1mItem is null for a reply/forward action");
				return;
			}

			_MailItem oNewRespMailItem = null;

			try
			{
				if (eAction == EInspectorAction.iaReplayMail)
				{
					oNewRespMailItem = e1mItem.Reply();
				}
				else if (eAction == EInspectorAction.iaReplyAllMail)
				{
					oNewRespMailItem = e1mItem.ReplyAll();
				}
				else if (eAction == EInspectorAction.iaForwardMail)
				{
					oNewRespMailItem = e1mItem.Forward();
				}
				else if (eAction == EInspectorAction.iaNewSELRETEC || eAction == EInspectorAction.iaNewMail)
				{
					oNewRespMailItem = COlState.adxModule.outlookApp.CreateItem(OlItemType.olMailItem) as _MailItem;

					if (!string.IsNullOrEmpty(sTo)) oNewRespMailItem.To = sTo;
					if (!string.IsNullOrEmpty(sSubject)) oNewRespMailItem.Subject = sSubject;
					if (!string.IsNullOrEmpty(sNewSelretecHTMLBody)) oNewRespMailItem.HTMLBody = sNewSelretecHTMLBody;
				}

				if (oNewRespMailItem != null)
				{
					if (selretecItem != null)
					{
						if (eAction == EInspectorAction.iaReplayMail ||
								eAction == EInspectorAction.iaReplyAllMail ||
								eAction == EInspectorAction.iaForwardMail)
						{
							ClearOlAttachments(oNewRespMailItem);
							// need to get rid off the recipients of the original e-mail as otherwise we'll might have dupables when the user adds the fwd/reply
							// then we have to add proper recipients, which may lead to duplicated entries in case the fw:/re: is taken from an already secured e-mail
							if (!selretecItem.hasExtraInfo ||
								selretecItem.msgStatus == EMail2Status.e2sUnknown)
							{
								logger.Info("System Warning. DoE1mAction cannot process the recipients for Reply/Forward because the original message does not have valid DS info");
							}
							else
							{
								if (eAction != EInspectorAction.iaForwardMail)
								{
									// If we are NOT forwarding, we need to explicitily add the appropriate recipients
									COlUtils.RemoveAllRecipients(oNewRespMailItem);  //prior to mail forward or reply

									Recipients oRecps = null;
                                    Recipient oRecp = null;
									try
									{
										// add the recipient of the original e-mail before adding any audience
                                        oRecp = oNewRespMailItem.Recipients.Add(selretecItem.msgFromEmail);
                                        if (oRecp != null) { oRecp.Resolve(); System.Runtime.InteropServices.Marshal.ReleaseComObject(oRecp); }

                                        if (selretecItem.contactTagForm != null)
                                        {
                                            oRecp = oNewRespMailItem.Recipients.Add(selretecItem.contactTagForm.email);
                                            if (oRecp != null) { oRecp.Resolve(); System.Runtime.InteropServices.Marshal.ReleaseComObject(oRecp); }
                                        }

										if (eAction == EInspectorAction.iaReplyAllMail)
										{
											foreach (CRecipientInfo ri in selretecItem.msgRecipientsList.Values)
											{
												if (ri.email == selretecItem.msgFromEmail || ri.email == sFromEmailAddress) continue;

                                                oRecp = oNewRespMailItem.Recipients.Add(ri.email);
                                                if (oRecp != null)
                                                {
                                                    // StartsWith("CC") is tested before "BCC". A "BCC"
                                                    // type does not start with "CC", so both branches
                                                    // are reachable. Any other type keeps Outlook's
                                                    // default recipient type.
                                                    if (ri.type.StartsWith("CC")) oRecp.Type = (int)OlMailRecipientType.olCC;
                                                    else if (ri.type.StartsWith("BCC")) oRecp.Type = (int)OlMailRecipientType.olBCC;

                                                    oRecp.Resolve();
                                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oRecp);
                                                }
											}
										}
									}
									catch (Exception ex)
									{
										logger.Info(ex);
									}
									finally
									{
										if (oRecps != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(oRecps);
									}
								}

							}

						}
					}

					// Display(null) shows the new item without a modal argument. The item is
					// released in finally whether or not display succeeded.
					oNewRespMailItem.Display(null);
				}
			}
			catch (Exception ex)
			{
				logger.Info(ex);
			}
			finally
			{
				if (oNewRespMailItem != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(oNewRespMailItem);
			}
		}

		/// <summary>
		/// Puts the hidden signature into the content, replacing any existing signatures, and
		/// writes the content to the item in the given format. The signature is manualE2k if
		/// supplied, otherwise one generated from selretecItem. This happens before the null check
		/// below, so a null selretecItem only works when manualE2k is given.
		/// </summary>
		public static void UpdateMailItemBody(_MailItem e1mItem, CE2mItem selretecItem, string sContent, OlBodyFormat eFormat, string manualE2k = null)
		{
            string signature = manualE2k ?? selretecItem.GenerateSignature();
            int iStart, iLength;

			// If signatures already exist, all of them are removed and one new signature goes
			// where the last removed one began. Example: signatures at 10 and, after the first
			// removal, at 40 give an insertion at 40.
			if (CE2mItem.FindE2K(sContent, out iStart, out iLength))
			{
				int i = iStart;
				sContent = sContent.Remove(iStart, iLength); // Remove existing signature
				while (CE2mItem.FindE2K(sContent, out iStart, out iLength))
				{
					sContent = sContent.Remove(iStart, iLength);
					i = iStart;
				}
				sContent = sContent.Insert(i, signature);
			}
			else
			{
				// In HTML the signature goes inside a comment just before the last "</body". A
				// "</body" at index 0, or none at all, appends the comment at the end instead.
				if (eFormat == OlBodyFormat.olFormatHTML && (iStart = sContent.LastIndexOf("</body")) > 0)
				{
					sContent = sContent.Insert(iStart, "\r\n<!--\r\n" + signature + "\r\n-->");
				}
				else
				{
					if (eFormat == OlBodyFormat.olFormatHTML) sContent = sContent + "\r\n<!--\r\n" + signature + "\r\n-->";
					else sContent = sContent + "\r\n\r\n" + signature;
				}
			}

			if (selretecItem != null)
			{
                if (!string.IsNullOrEmpty(selretecItem.e2K?.penGuid))
				{
					CConfig.pens.GetPEN(selretecItem.e2K.penGuid);
					var binding = SecureAccountBinding.Get(Guid.Parse(selretecItem.e2K.penGuid), selretecItem.ownerEmail);

					// Inline "cid:" images are rewritten only for HTML content with attachments
					// and a binding whose rules allow storing the message in this Outlook store.
					if (eFormat == OlBodyFormat.olFormatHTML && selretecItem.attachmentsCount > 0 &&
						binding != null && MessageRules.IsOlStoreAllowed(binding, selretecItem.olAccount))
						FindAndReplaceCIDRefs(ref sContent, selretecItem);
				}
			}
			
			AddinModule.CurrentInstance.Runner.RunAndWait((_MailItem mi) =>
			{
				// In read-only read mode, only the reading pane's HTML is changed. The mail item
				// itself is not written.
				if (CConfig.readOnlyReadMode == true)
				{
					// When using reading panel, content gets updated with an actual e-mail and if that's a secured e-mail
					// that last message shown in the reading pane was stored, then we need to clear it up as otherwise you might
					// get a 440 error reporting the store can't be accessed (you're trying to access a modified object
					ExplorerReadingPaneForm oForm = AddinModule.CurrentInstance.GetReadingPaneForm(AddinModule.CurrentInstance.outlookApp.ActiveExplorer());
					if(oForm != null)
					    oForm.Html = sContent;
				}
				else
				{
                    // IT-2465 (N.B. Order of Format Change then set Body/HTML
                    if (eFormat == OlBodyFormat.olFormatHTML)
                    {
						COlUtils.SetMailFormat(mi, OlBodyFormat.olFormatHTML);
						mi.HTMLBody = sContent;
                    }
					else if(eFormat == OlBodyFormat.olFormatRichText)
					{
						// IT-2498
						COlUtils.SetMailFormat(mi, OlBodyFormat.olFormatHTML);
						mi.HTMLBody = sContent;
					}
                    else
                    {
                        COlUtils.SetMailFormat(mi, OlBodyFormat.olFormatPlain);
                        mi.Body = sContent;
                    }
				}
			}, e1mItem);
		}

		public static void UpdateMailItemBody(_MailItem e1mItem, CE2mItem selretecItem)
		{
			AddinModule.CurrentInstance.Runner.RunAndWait((_MailItem mailItem) =>
			{
                OlBodyFormat eFormat = COlUtils.GetMailFormat(mailItem);
                string sContent = COlUtils.GetMailItemBody(mailItem, eFormat);

                UpdateMailItemBody(mailItem, selretecItem, sContent, eFormat, null);
            }, e1mItem);
		}

		public enum EContentType { CurrentContent, ForceSecureContent, SecureContent, RetrievalStatus };

		/// <summary>
		/// Writes the chosen content into the item. It returns without changes if a secure content
		/// type cannot be embedded or has not been retrieved, because eFormat then stays
		/// Unspecified.
		/// </summary>
		public static void UpdateMailItemContent(_MailItem e1mItem, CE2mItem selretecItem, EContentType eContentType)
		{
			string sContent = "";
			OlBodyFormat eFormat = OlBodyFormat.olFormatUnspecified;
			// This call requires selretecItem.e2K to be set; no null check comes first.
			CPEN oPEN = CConfig.pens.GetPEN(selretecItem.e2K.penGuid);

			switch (eContentType)
			{
				case EContentType.CurrentContent:
					eFormat = COlUtils.GetMailFormat(e1mItem);
					sContent = COlUtils.GetMailItemBody(e1mItem, eFormat);
					break;
				case EContentType.SecureContent:
				case EContentType.ForceSecureContent:
					// Do not alter the message if we know the protected content should not be stored in Outlook original message bodies
					if (eContentType == EContentType.SecureContent && !selretecItem.AllowEmbedInOutlook()) return;

					if (selretecItem.retrievalStatus != Ee2mRetrievalStatus.rsRetrieved || string.IsNullOrEmpty(selretecItem.msgBody)) return;
					eFormat = COlUtils.Email2ToOutlookFormat(selretecItem.msgFormat);

					// Special placeholders for images and required content to be substituted
					sContent = selretecItem.UpdateContentSignature(selretecItem.msgBody, eFormat);

					if (eFormat == OlBodyFormat.olFormatHTML)
					{
						if (selretecItem.AllowAutoRetrieveAttachmentsInOutlook())
							FindAndReplaceCIDRefs(ref sContent, selretecItem);
					}
					break;
				case EContentType.RetrievalStatus:
					// IT-4073
					if (!selretecItem.isFYEO && selretecItem.retrievalStatus == Ee2mRetrievalStatus.rsRetrieved &&
						!string.IsNullOrEmpty(selretecItem.msgBody) && selretecItem.AllowEmbedInOutlook())
					{
						// If the content can be stored in the original message that gets also
						// stored by Outlook, then get the content in its original format as it's the
						// best way to restore it if the user creates a response or whatever
						eFormat = COlUtils.Email2ToOutlookFormat(selretecItem.msgFormat);
						sContent = selretecItem.UpdateContentSignature(selretecItem.msgBody, eFormat);

						if (eFormat == OlBodyFormat.olFormatHTML)
						{

							if (selretecItem.AllowAutoRetrieveAttachmentsInOutlook())
								FindAndReplaceCIDRefs(ref sContent, selretecItem);
						}
					}
					else if (!selretecItem.isFYEO && selretecItem.containsIMBody)
					{
						// If it can't be stored in the original message that Outlook stores, then get the IM version
						eFormat = COlUtils.Email2ToOutlookFormat(selretecItem.imBodyFormat);
						sContent = selretecItem.UpdateContentSignature(selretecItem.imBody, eFormat);
					}
					else
					{
						if (selretecItem.isFYEO)
						{
							if (selretecItem.options.forYourEyesOnlyType == EForYourEyesOnlyType.penPass)
								sContent = Properties.Toolbar.templateFYEO;
							else
								sContent = Properties.Toolbar.templateFYEOUnique;
						}
						else
						{
							sContent = Properties.Toolbar.templateNoOutlookStore;
							sContent = sContent.Replace("[%servicename%]", oPEN.penName);
							sContent = sContent.Replace("[%str-from%]", selretecItem.msgFromMember.email);
							sContent = sContent.Replace("[%reglink%]", oPEN.wciUrl + "?e=" + selretecItem.ownerEmail + "&mg=" + selretecItem.e2K.mailGUID);
						}

						sContent = sContent.Replace("[%strE2K%]", selretecItem.GenerateSignature());
						eFormat = OlBodyFormat.olFormatHTML;
					}
					break;
			}

			// olFormatUnspecified is 0. This covers the CurrentContent case if the item reports no
			// format.
			if (eFormat == 0) return;

			// IT-1939
			if (eFormat == OlBodyFormat.olFormatHTML)
			{
				COlUtils.SetMailFormat(e1mItem, OlBodyFormat.olFormatHTML);
				e1mItem.HTMLBody = sContent;
			}
			else
			{
                COlUtils.SetMailFormat(e1mItem, OlBodyFormat.olFormatPlain);
				e1mItem.Body = sContent;
			}
		}

		/// <summary>
		/// Records the retrieval error and replaces the body with the FYEO template, which carries
		/// the sender's name and the signature. The item's attachments are then cleared.
		/// </summary>
		public static void UpdateFYEOMsgInfo(_MailItem e1mItem, CE2mItem selretecItem, CEncoding encDS, int iErrCode)
		{
			AddinModule.CurrentInstance.Runner.RunAndWait((_MailItem mailItem) =>
			{
				selretecItem.SaveMsgInfo(Ee2mRetrievalStatus.rsError, iErrCode, encDS, true);
				string sTemplate;

				if (selretecItem.options.forYourEyesOnlyType == EForYourEyesOnlyType.penPass)
				{
					sTemplate = Properties.Toolbar.templateFYEO;
				}
				else
				{
					sTemplate = Properties.Toolbar.templateFYEOUnique;
				}
				sTemplate = sTemplate.Replace("[%str-from-shortname%]", selretecItem.msgFromMember.fullName);
				sTemplate = sTemplate.Replace("[%strE2K%]", selretecItem.GenerateSignature());

                COlUtils.SetMailFormat(mailItem, OlBodyFormat.olFormatHTML);
				mailItem.HTMLBody = sTemplate;
                
                if (selretecItem.attachments != null)
                {
                    ReplaceOlAttachments(mailItem, selretecItem);
                }
            }, e1mItem);
		}

		/// <summary>
		/// Deletes all Outlook attachments and re-adds none. The loop only reads each 1-based
		/// "attach"+i child. A temp folder is still created even when the item has no secure
		/// attachments.
		/// </summary>
		public static void ReplaceOlAttachments(_MailItem e1mItem, CE2mItem selretecItem)
		{
            ClearOlAttachments(e1mItem);

            CfsHelper.CreateTempFolder();
            if (selretecItem.attachments == null) return;

            using (CComContainer container = new CComContainer())
            {
                var oAttaches = container.Add(e1mItem.Attachments);

                for (int i = 1; i <= selretecItem.attachments.length; i++)
                {
                    // We dont restore the attachments as they have them embeded
                    // They will get them in due course
                    CEncoding oChildEnc = selretecItem.attachments.GetValueAsChild("attach" + i);
                }
            }
        }

        public static void ClearOlAttachments(_MailItem e1mItem)
        {
            using (CComContainer container = new CComContainer())
            {
                // The list is copied before deleting, so deleting does not change the collection
                // being enumerated.
                foreach (var att in container.Add(e1mItem.Attachments).ToList<Attachment>(container))
                {
                    att.Delete();
                }
            }
        }

		/// <summary>
		/// The template argument is not used. The stored body is blanked before the info is saved,
		/// and the current body is then re-signed in place.
		/// </summary>
		public static void UpdateIMRepliedMsgInfo(_MailItem e1mItem, CE2mItem selretecItem, int iErrCode, CEncoding encDS,
							   string sTemplate)
		{
			AddinModule.CurrentInstance.Runner.RunAndWait((_MailItem mailItem) =>
			{
				encDS.SetValue("str-msgBody", "");
				selretecItem.SaveMsgInfo(Ee2mRetrievalStatus.rsError, iErrCode, encDS);
				UpdateMailItemBody(mailItem, selretecItem);
			}, e1mItem);
		}

		/// <summary>
		/// Marks the message as hidden and replaces the body with the IM version (with an appended
		/// signature) or a placeholder template. It adds the do-not-reply address as reply-to and
		/// saves the item. Every failure is logged only.
		/// </summary>
		public static void UpdateHiddenMsgInfo(_MailItem e1mItem, CE2mItem selretecItem)
		{
			try
			{
				if (e1mItem == null || selretecItem == null)
				{
					logger.Info("UpdateHiddenMsgInfo :: e1m or selretec are null");
					return;
				}

				CPEN oPEN = CConfig.pens.GetPEN(selretecItem.e2K.penGuid);

				if (oPEN == null)
				{
					logger.Info("UpdateHiddenMsgInfo :: Cannot find PEN for penGUID: " + selretecItem.e2K.penGuid);
					return;
				}

				selretecItem.SaveMsgInfo(Ee2mRetrievalStatus.rsHidden, selretecItem.errorCode);

				string sTemplate;
				// The IM body is used only for non-FYEO messages that have one. Otherwise a
				// template is filled with the service name, the sender and a link of the form
				// wciUrl?e=owner&mg=mailGUID.
				if (!selretecItem.isFYEO && selretecItem.containsIMBody)
				{
					sTemplate = selretecItem.imBody;

					// Will use the basic e2K (with no filename specification AND with delete_and_build action)
					int iPosBody;
					if (selretecItem.imBodyFormat == Legacy.Messaging.EMail2Format.mfHtml && (iPosBody = sTemplate.LastIndexOf("</body")) > 0)
					{
						sTemplate = sTemplate.Insert(iPosBody, "\r\n<!--\r\n" + selretecItem.GenerateSignature() + "\r\n-->");
					}
					else
					{
						if (selretecItem.imBodyFormat == Legacy.Messaging.EMail2Format.mfHtml)
							sTemplate = sTemplate + "\r\n<!--\r\n" + selretecItem.GenerateSignature() + "\r\n-->";
						else
							sTemplate = sTemplate + "\r\n\r\n" + selretecItem.GenerateSignature();
					}

					// Cannot read neither write oldBodyFormat in 2010, it'll give E_ERROR for read and E_NOTIMPL for write - as there's only one inspector for all items, there's no point trying to catch any errors 
					// so just skip that readout and rely on any sort of future event for set-body to draw the proper format
					if (COlState.majorOlVersion == 14)
					{
						// at least write in the debug file
                        logger.Info("Outlook 2010 detected. Can't change bodyformat if this is an inspector closing...");
					}

					// IT-1939
					if (selretecItem.imBodyFormat == Legacy.Messaging.EMail2Format.mfHtml)
					{
						COlUtils.SetMailFormat(e1mItem, OlBodyFormat.olFormatHTML);
						e1mItem.HTMLBody = sTemplate;
					}
					else
					{
						COlUtils.SetMailFormat(e1mItem, OlBodyFormat.olFormatPlain);
						e1mItem.Body = sTemplate;
					}
				}
				else
				{
					if (selretecItem.isFYEO)
					{
						if (selretecItem.options.forYourEyesOnlyType == EForYourEyesOnlyType.penPass)
						{
							sTemplate = Properties.Toolbar.templateFYEO;
						}
						else
						{
							sTemplate = Properties.Toolbar.templateFYEOUnique;
						}
						sTemplate = sTemplate.Replace("[%str-from-shortname%]", selretecItem.msgFromMember.fullName);
					}
					else
					{
						sTemplate = Properties.Toolbar.templateNoOutlookStore;
						sTemplate = sTemplate.Replace("[%servicename%]", oPEN.penName);
						sTemplate = sTemplate.Replace("[%str-from%]", selretecItem?.msgFromMember?.email);
						sTemplate = sTemplate.Replace("[%reglink%]", oPEN.wciUrl + "?e=" + selretecItem.ownerEmail + "&mg=" + selretecItem.e2K.mailGUID);
					}

					sTemplate = sTemplate.Replace("[%strE2K%]", selretecItem.GenerateSignature());
					COlUtils.SetMailFormat(e1mItem, OlBodyFormat.olFormatHTML);
					e1mItem.HTMLBody = sTemplate;
				}

				bool bUpdated;

				// A failed add and an unchanged field are logged the same way, and the item is
				// saved either way.
				if (!COlUtils.AddReplyToEmail2Field(e1mItem, oPEN.penProfile.doNotReplyEmailAddress, out bUpdated) || !bUpdated)
				{
					if (selretecItem != null && selretecItem.e2K != null)
					{
                        logger.Info(String.Format("UpdateHiddenMsgInfo :: System Warning. The message id '{0}' may not contain the reply-to field", selretecItem.e2K.mailGUID));
					}
				}

				e1mItem.Save();
                logger.Info(String.Format("UpdateHiddenMsgInfo :: msg id {0} has been updated as hidden under location {1}: ", selretecItem.e2K.mailGUID, selretecItem.e2K.msgRefId));
			}
			catch (Exception ex)
			{
				logger.Info(ex, "UpdateHiddenMsgInfo");
			}
		}

        public static void ShowMailbox(string bindingKey) => ShowMailbox(SecureAccountBinding.FromKey(bindingKey));

        /// <summary>
        /// Opens the web mailbox for an unblocked binding with a session, using a fresh session
        /// GUID as the t parameter. The work runs on a background task, so the caller does not
        /// wait, and the rethrown error is not observed.
        /// </summary>
        public static void ShowMailbox(SecureAccountBinding binding)
        {
			if (binding == null || binding.IsBlocked) return;

			var session = AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(binding);

			if (session == null)
			{
				logger.Error($"No session for binding with portal guid: {binding.PortalGuid} and user: {binding.PortalUser} / {binding.CaptionWithUser}");
				return;
			}
            else
            {
                Task.Run(async () =>
                {
                    try
                    {
                        // The 30-second timeout applies only to fetching the session GUID.
                        var sessionStuffedTokenSource = new System.Threading.CancellationTokenSource(TimeSpan.FromSeconds(30));

                        Guid sessionGuid;
                        try
                        {
                            sessionGuid =
                                await session.GetNewSessionGuid(sessionStuffedTokenSource.Token);
                        }
                        // IT-3595 If CFS session expired but okay to display (i.e. GetToken failed)
                        catch(Exception)
                        {
                            logger.Info("Can't get new guid because user's session has probably expired. Going to use random guid instead so web app will force them to log in.");
                            sessionGuid = Guid.NewGuid();
                        }

                        COlUtils.OpenBrowser(binding.ServiceSettings.WebAppLink + "?t=" + sessionGuid.ToString("D"));
                    }
                    catch (Exception e)
                    {
                        logger.Error(e, "Couldn't show mail box.");
                        throw;
                    }
                });
            }
		}

        /// <summary>
        /// Always returns true and takes no action on the item.
        /// </summary>
        public static bool ProcessSpecialActions(_MailItem e1mItem)
        {
            return true;
        }
	}
}
