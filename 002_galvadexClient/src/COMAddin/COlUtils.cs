/*
 * Gathers static Outlook helpers that the add-in calls from many places: user messages and browser
 * launch, COM lookups of the active window's item or selection, body and format access, draft user
 * properties, and SMTP resolution of addresses and recipients. Most COM work runs inside a
 * CComContainer using block, where intermediate Outlook objects are passed to container.Add, while
 * objects handed back to the caller are kept outside it. Many helpers catch exceptions, log them
 * through the shared logger and return a fallback such as false, null, empty or a default limit.
 * ResolveRecipients builds on GetSMTPEmailAddress for each recipient, using
 * COlState.exchangeModeLive to choose a cached or live lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Win32;
using galvadex.Client.COMAddin.OL.Dialogs;
using galvadex.Client.COMAddin.OL.Legacy;
using galvadex.Client.COMAddin.OL.Legacy.Messaging;
using NLog;
using Exception = System.Exception;

namespace galvadex.Client.COMAddin.OL
{
    /// <summary>
    /// Outlook helpers shared by the add-in: message boxes, the browser, mail item body and format,
    /// recipients resolved to SMTP, draft user properties and COM release.
    /// </summary>
    public static class COlUtils
    {
        /// <summary>
        /// Shared logger for every helper here. The catch blocks log through it instead of
        /// rethrowing.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Exact names of the two text user properties kept on a draft: its id and the JSON of its
        /// inspector info. GetUserProp, SetUserProp and RemoveUserProp look them up by these names.
        /// </summary>
        private const string DraftIdUserPropName = "galvadexDraftId";
        private const string InspectorInfoUserPropName = "galvadexInspectorInfo";

        #region Messages and browser

        /// <summary>
        /// The shortcut overloads pass a null title and the OK-only box type, so the title falls
        /// back as in the three-argument overload.
        /// </summary>
        public static DialogResult Show(string sMsg)
        {
            return Show(sMsg, null, EMail2MsgBoxType.selretecOK);
        }

        public static DialogResult Show(string sMsg, string sTitle)
        {
            return Show(sMsg, sTitle, EMail2MsgBoxType.selretecOK);
        }

        public static DialogResult Show(string sMsg, string sTitle, EMail2MsgBoxType eType)
        {
            // Every message is written to the log before it is shown.
            logger.Info($"Show: {sTitle} :: {sMsg}");
            // A null title falls back to the add-in name. When the module itself is null, the
            // title stays null.
            return ToolbarMessage.ShowMessage(sMsg, sTitle ?? COlState.adxModule?.AddinName, eType, null, null);
        }

        /// <summary>
        /// A plain message box owned by the Outlook window.
        /// </summary>
        public static DialogResult ShowOL(string sMsg)
        {
            // The box is owned by COlState.olWinRef. With no module, the caption is an empty
            // string instead of null.
            return MessageBox.Show(COlState.olWinRef, sMsg, COlState.adxModule?.AddinName ?? string.Empty);
        }

        /// <summary>
        /// Opens the url in the browser the preferences name, else in the default browser; the title is only logged.
        /// </summary>
        public static Task OpenBrowser(string sUrl, string sTitle = null)
        {
            logger.Info($"OpenBrowser: {sTitle} {sUrl}");
            try
            {
                var settings = CConfig.settings;
                // The specified browser is used only when the default browser is turned off and a
                // path is set. An empty path falls back to the default browser.
                if (!settings.useDefaultBrowser && !string.IsNullOrEmpty(settings.specifiedBrowserEXELocation))
                    CUtils.OpenBrowser(settings.specifiedBrowserEXELocation, sUrl);
                else
                    CUtils.OpenDefaultBrowser(sUrl);
            }
            catch (Exception ex)
            {
                // A launch failure is logged and swallowed, so the returned task never faults.
                logger.Error(ex, "OpenBrowser failed: " + sUrl);
            }
            // All of the work above runs synchronously, so the task is already complete when
            // returned.
            return Task.CompletedTask;
        }

        #endregion

        #region COM

        public static void ReleaseCOMObjects(params object[] aObjects)
        {
            // A null array is ignored. Null and non-COM entries are skipped one by one below.
            if (aObjects == null) return;
            foreach (var o in aObjects)
            {
                try
                {
                    if (o != null && Marshal.IsComObject(o))
                        Marshal.ReleaseComObject(o);
                }
                catch (Exception ex)
                {
                    // A failed release is logged, and the loop goes on with the remaining objects.
                    logger.Warn(ex, "ReleaseCOMObjects");
                }
            }
        }

        public static object GetItemFromEntryID(string sEntryID)
        {
            // A null or empty id gives null without touching the session.
            if (string.IsNullOrEmpty(sEntryID)) return null;
            using (var container = new CComContainer())
            {
                // Only the session is added to the container. The found item is returned to the
                // caller outside it.
                var session = container.Add(COlState.adxModule.outlookApp.Session);
                return session.GetItemFromID(sEntryID);
            }
        }

        public static object GetActiveInspectorItem(_Application app)
        {
            using (var container = new CComContainer())
            {
                var inspector = container.Add(app.ActiveInspector());
                // Null when no inspector is active. The current item is not added to the
                // container, so the caller holds it.
                return inspector?.CurrentItem;
            }
        }

        /// <summary>
        /// The first selected item of the active explorer when it is a mail item; otherwise null.
        /// </summary>
        public static _MailItem GetSelectedMailItem(_Application app)
        {
            using (var container = new CComContainer())
            {
                var explorer = container.Add(app.ActiveExplorer());
                if (explorer == null) return null;
                var selection = container.Add(explorer.Selection);
                // Outlook collections are 1-based, so index 1 is the first selected item.
                if (selection == null || selection.Count < 1) return null;
                var item = selection[1];
                // The selected item was never added to the container. It is returned when it is
                // mail and released explicitly otherwise.
                if (item is _MailItem mailItem) return mailItem;
                ReleaseCOMObjects(item);
                return null;
            }
        }

        /// <summary>
        /// Junk e-mail, Outbox and folders that do not hold mail are not handled by the add-in.
        /// </summary>
        public static bool IsActiveExplorerCurrentFolderDisallowed(_Explorer explorer)
        {
            // A missing explorer or folder counts as disallowed, as does any folder whose default
            // item type is not mail.
            if (explorer == null) return true;
            using (var container = new CComContainer())
            {
                try
                {
                    var folder = container.Add(explorer.CurrentFolder);
                    if (folder == null) return true;
                    if (folder.DefaultItemType != OlItemType.olMailItem) return true;
                    // The two leading backslashes and the lowercasing must match the form of
                    // COlState's junk and outbox names, or the comparison never matches.
                    var sFullName = "\\\\" + MapiHelper.GetFullFolderName(folder).ToLower();
                    return sFullName == COlState.junkEMailFullFolderName || sFullName == COlState.outboxFullFoldername;
                }
                catch (Exception ex)
                {
                    // An exception here makes the folder count as allowed.
                    logger.Warn(ex, "IsActiveExplorerCurrentFolderDisallowed");
                    return false;
                }
            }
        }

        /// <summary>
        /// EntryID of the first item in the folder whose body holds a secure message key; empty
        /// when there is none.
        /// </summary>
        public static string FindFirstEmail2Message(MAPIFolder folder)
        {
            using (var container = new CComContainer())
            {
                var items = container.Add(folder.Items);
                // Items are 1-based. Each item goes into the container, and the EntryID of a match
                // is read before the container is disposed.
                for (int i = 1; i <= items.Count; i++)
                {
                    var mailItem = container.Add(items[i]) as _MailItem;
                    // Non-mail items are skipped. FindE2K's two position outputs are discarded,
                    // because only its found flag matters.
                    if (mailItem == null) continue;
                    if (CE2mItem.FindE2K(GetMailItemBody(mailItem), out int _, out int _))
                        return mailItem.EntryID;
                }
            }
            // Returns empty, not null, when no item in the folder carries a key.
            return string.Empty;
        }

        #endregion

        #region Mail item body and format

        public static OlBodyFormat GetMailFormat(_MailItem mailItem)
        {
            return mailItem.BodyFormat;
        }

        public static void SetMailFormat(_MailItem mailItem, OlBodyFormat eFormat)
        {
            // Writing only on a change leaves an item that already has the wanted format
            // untouched.
            if (mailItem.BodyFormat != eFormat)
                mailItem.BodyFormat = eFormat;
        }

        public static string GetMailItemBody(this _MailItem mailItem)
        {
            return GetMailItemBody(mailItem, GetMailFormat(mailItem));
        }

        /// <summary>
        /// The HTML body for HTML items, the plain text body otherwise.
        /// </summary>
        public static string GetMailItemBody(this _MailItem mailItem, OlBodyFormat eFormat)
        {
            // Any format other than HTML, rich text included, reads the plain Body.
            return eFormat == OlBodyFormat.olFormatHTML ? mailItem.HTMLBody : mailItem.Body;
        }

        public static string GetMailItemBody(this Redemption.RDOMail mailItem)
        {
            // Redemption exposes BodyFormat as an int, so it is compared with the Outlook enum's
            // numeric value.
            return mailItem.BodyFormat == (int)OlBodyFormat.olFormatHTML ? mailItem.HTMLBody : mailItem.Body;
        }

        public static OlBodyFormat Email2ToOutlookFormat(EMail2Format eFormat)
        {
            // Only mfText maps to plain text. Every other Email2 format maps to HTML.
            return eFormat == EMail2Format.mfText ? OlBodyFormat.olFormatPlain : OlBodyFormat.olFormatHTML;
        }

        /// <summary>
        /// An item opened from a .msg file lives in no folder of a store, so it has no EntryID.
        /// </summary>
        public static bool IsMailItemFromMsgFile(_MailItem mailItem)
        {
            try
            {
                // Both conditions must hold: an empty EntryID and a parent that is not a folder.
                // Any COM failure gives false.
                return string.IsNullOrEmpty(mailItem.EntryID) && !(mailItem.Parent is MAPIFolder);
            }
            catch (Exception ex)
            {
                logger.Warn(ex, "IsMailItemFromMsgFile");
                return false;
            }
        }

        /// <summary>
        /// Outlook's own attachment limit (Preferences\MaximumAttachmentSize, in KB) in bytes; 0 means no limit.
        /// </summary>
        public static long GetAttachmetSizeLimit()
        {
            // The default is used when the registry value is missing or cannot be read: 20480 KB,
            // which is 20,971,520 bytes.
            const long defaultLimitKB = 20480;
            try
            {
                // The key sits under the Office folder built from COlState.majorOlVersion followed
                // by ".0".
                var sKey = $@"Software\Microsoft\Office\{COlState.majorOlVersion}.0\Outlook\Preferences";
                using (var key = Registry.CurrentUser.OpenSubKey(sKey))
                {
                    var value = key?.GetValue("MaximumAttachmentSize");
                    // A missing key or value uses the default. A stored 10240 becomes 10240 * 1024
                    // = 10,485,760 bytes, and a stored 0 stays 0.
                    return (value == null ? defaultLimitKB : Convert.ToInt64(value)) * 1024;
                }
            }
            catch (Exception ex)
            {
                logger.Warn(ex, "GetAttachmetSizeLimit");
                return defaultLimitKB * 1024;
            }
        }

        /// <summary>
        /// Adds the address to the reply-to list unless it is already there. Returns false on failure.
        /// </summary>
        public static bool AddReplyToEmail2Field(_MailItem mailItem, string sAddress, out bool bUpdated)
        {
            bUpdated = false;
            // An empty address returns false with bUpdated false, and nothing is added.
            if (string.IsNullOrEmpty(sAddress)) return false;
            using (var container = new CComContainer())
            {
                try
                {
                    var replyRecipients = container.Add(mailItem.ReplyRecipients);
                    for (int i = 1; i <= replyRecipients.Count; i++)
                    {
                        var recipient = container.Add(replyRecipients[i]);
                        // An address matched ignoring case returns true with bUpdated still false,
                        // so the same address is not added twice.
                        if (string.Equals(recipient.Address, sAddress, StringComparison.OrdinalIgnoreCase))
                            return true;
                    }
                    var added = container.Add(replyRecipients.Add(sAddress));
                    // bUpdated turns true only after Add and Resolve have both returned.
                    added.Resolve();
                    bUpdated = true;
                    return true;
                }
                catch (Exception ex)
                {
                    logger.Error(ex, "AddReplyToEmail2Field");
                    // Any COM failure returns false, and bUpdated is still false at that point.
                    return false;
                }
            }
        }

        public static void RemoveAllRecipients(_MailItem mailItem)
        {
            using (var container = new CComContainer())
            {
                var recipients = container.Add(mailItem.Recipients);
                // Removal runs from the last index down, because each Remove shifts the later
                // entries. With 3 recipients it removes 3, then 2, then 1, and every index stays
                // valid.
                for (int i = recipients.Count; i >= 1; i--)
                    recipients.Remove(i);
            }
        }

        /// <summary>
        /// Secure items are not put in an Outlook category (see CCategories.CategorizeItem).
        /// </summary>
        public static void UpdateEmail2Categories(_MailItem mailItem)
        {
        }

        #endregion

        #region Draft user properties

        public static string GetDraftIDFromUserProp(this _MailItem mailItem)
        {
            // Null when the property is absent or its value is not a string.
            return GetUserProp(mailItem, DraftIdUserPropName);
        }

        public static void RemoveDraftIdFromUserProp(_MailItem mailItem)
        {
            RemoveUserProp(mailItem, DraftIdUserPropName);
        }

        public static void RemoveDraftInspectorInfo(_MailItem mailItem)
        {
            RemoveUserProp(mailItem, InspectorInfoUserPropName);
        }

        /// <summary>
        /// Gives the draft an id (kept once set) and, when given, stores the inspector info with it.
        /// </summary>
        public static void SaveDraftInspectorInfo(_MailItem mailItem, string sCaller, torvelia.Client.ToolbarUi.SecureMessageViewModel message, CInspectorInfo inspectorInfo)
        {
            logger.Info($"{sCaller} :: saving draft info");
            // An existing id is kept, so repeated saves of the same draft share one id. A new id
            // is a hyphenated GUID string.
            if (string.IsNullOrEmpty(GetDraftIDFromUserProp(mailItem)))
                SetUserProp(mailItem, DraftIdUserPropName, Guid.NewGuid().ToString("D"));
            // The inspector info is stored as JSON text. Null info leaves any stored value as it
            // was.
            if (inspectorInfo != null)
                SetUserProp(mailItem, InspectorInfoUserPropName, Newtonsoft.Json.JsonConvert.SerializeObject(inspectorInfo));
        }

        private static string GetUserProp(_MailItem mailItem, string sName)
        {
            using (var container = new CComContainer())
            {
                // Find yields null for a missing name, and the ?. then returns null instead of
                // throwing.
                var prop = container.Add(container.Add(mailItem.UserProperties).Find(sName));
                return prop?.Value as string;
            }
        }

        private static void SetUserProp(_MailItem mailItem, string sName, string sValue)
        {
            using (var container = new CComContainer())
            {
                var props = container.Add(mailItem.UserProperties);
                // An existing property is reused. A missing one is created as an olText property.
                var prop = container.Add(props.Find(sName)) ?? container.Add(props.Add(sName, OlUserPropertyType.olText));
                prop.Value = sValue;
            }
        }

        private static void RemoveUserProp(_MailItem mailItem, string sName)
        {
            using (var container = new CComContainer())
            {
                var prop = container.Add(container.Add(mailItem.UserProperties).Find(sName));
                // When the property is missing, nothing is deleted.
                prop?.Delete();
            }
        }

        #endregion

        #region SMTP addresses

        /// <summary>
        /// SMTP form of an address: an SMTP address as it is; an Exchange address from the SMTP cache,
        /// and when Exchange can be reached, resolved and cached.
        /// </summary>
        public static string GetSMTPEmailAddress(string sAddress, OlExchangeConnectionMode eExMode)
        {
            // Empty input gives empty output. An address that already passes the SMTP check is
            // returned unchanged, whatever the mode.
            if (string.IsNullOrEmpty(sAddress)) return string.Empty;
            if (CUtils.IsSingleEmailAddressValid(sAddress)) return sAddress;
            switch (eExMode)
            {
                // In these offline and disconnected modes, only the cache is asked, and a miss
                // yields empty instead of null.
                case OlExchangeConnectionMode.olOffline:
                case OlExchangeConnectionMode.olCachedOffline:
                case OlExchangeConnectionMode.olDisconnected:
                case OlExchangeConnectionMode.olCachedDisconnected:
                    return MapiHelper.FindCachedSmtpAddress(sAddress) ?? string.Empty;
                default:
                    // Any other mode resolves the address live through MapiHelper.
                    return MapiHelper.GetSMTPAddress(sAddress);
            }
        }

        public static string GetSenderSMTPEmailAddress(_MailItem mailItem)
        {
            var sAddress = MapiHelper.GetSenderEmailAddress(mailItem);
            // When the sender address is not a valid single SMTP address, the Redemption lookup is
            // used, and its result is returned as it comes.
            if (!CUtils.IsSingleEmailAddressValid(sAddress))
                sAddress = MapiHelper.GetSenderSMTPAddressRedemption(mailItem);
            return sAddress;
        }

        public static string GetRealRecipientSMTPEmailAddress(_MailItem mailItem)
        {
            // The live Exchange mode held in COlState decides between the cached and the live
            // lookup.
            return GetSMTPEmailAddress(MapiHelper.GetRealRecipientEmailAddress(mailItem), COlState.exchangeModeLive);
        }

        public static class ErrorCodes
        {
            /// <summary>
            /// Alias for NoError, so callers can compare ErrorCode against SUCCESS.
            /// </summary>
            public const CSmtpRecipients.EErrorCondition SUCCESS = CSmtpRecipients.EErrorCondition.NoError;
        }

        public class CSmtpRecipient
        {
            public string Address { get; set; }
            public string Name { get; set; }
            public OlMailRecipientType RecipientType { get; set; }
        }

        /// <summary>
        /// The recipients of a mail item with their SMTP addresses, by type.
        /// </summary>
        public class CSmtpRecipients
        {
            public enum EErrorCondition
            {
                NoError,
                UnresolvedRecipient,
                RecipientIsDistributionList,
                SystemError
            }

            /// <summary>
            /// Filled in recipient order. After an early error, it holds only the recipients
            /// resolved before it.
            /// </summary>
            public List<CSmtpRecipient> Recipients { get; } = new List<CSmtpRecipient>();
            public EErrorCondition ErrorCode { get; set; }
            public string ErrorMessage { get; set; }

            /// <summary>The item's recipients, resolved or not.</summary>
            public int TotalRecipientsCount { get; private set; }
            public IEnumerable<string> To => AddressesOf(OlMailRecipientType.olTo);
            public IEnumerable<string> Cc => AddressesOf(OlMailRecipientType.olCC);
            public IEnumerable<string> Bcc => AddressesOf(OlMailRecipientType.olBCC);

            private IEnumerable<string> AddressesOf(OlMailRecipientType eType)
            {
                // ToList makes each call a fresh snapshot of the list as it is at that moment.
                return Recipients.Where(r => r.RecipientType == eType).Select(r => r.Address).ToList();
            }

            public string GetCsvList(OlMailRecipientType eType)
            {
                // Joined with commas and no spaces. The result is an empty string when no
                // recipient has that type.
                return string.Join(",", AddressesOf(eType));
            }

            /// <summary>
            /// Resolves every recipient to SMTP. A distribution list or an unresolvable address sets
            /// the error code and message. Without dontSave an unsaved item is saved first so that
            /// Outlook resolves its recipients; null on a system error.
            /// </summary>
            public static CSmtpRecipients ResolveRecipients(_MailItem mailItem, bool dontSave)
            {
                // ErrorCode starts as NoError, the enum's first member, and changes only when a
                // recipient fails.
                var result = new CSmtpRecipients();
                using (var container = new CComContainer())
                {
                    try
                    {
                        // An item that is already saved is not saved again.
                        if (!dontSave && !mailItem.Saved)
                            mailItem.Save();
                        var recipients = container.Add(mailItem.Recipients);
                        recipients.ResolveAll();
                        // Taken before the loop, so it counts every recipient even when the loop
                        // stops early.
                        result.TotalRecipientsCount = recipients.Count;
                        for (int i = 1; i <= recipients.Count; i++)
                        {
                            var recipient = container.Add(recipients[i]);
                            var entry = container.Add(recipient.AddressEntry);
                            // A distribution list stops the loop at once. With recipients A, a
                            // list B and C, Recipients holds only A while TotalRecipientsCount is
                            // 3.
                            if (entry != null && (entry.AddressEntryUserType == OlAddressEntryUserType.olExchangeDistributionListAddressEntry ||
                                                  entry.AddressEntryUserType == OlAddressEntryUserType.olOutlookDistributionListAddressEntry))
                            {
                                result.ErrorCode = EErrorCondition.RecipientIsDistributionList;
                                result.ErrorMessage = string.Format(Properties.Toolbar.CSmtpRecipients_ResolveRecipientsStandard_RecipientRetrivalError, recipient.Name);
                                return result;
                            }
                            var sSmtp = GetSMTPEmailAddress(recipient.Address, COlState.exchangeModeLive);
                            // When the address lookup comes back empty and there is an address
                            // entry, the entry's MAPI property is tried as a fallback.
                            if (string.IsNullOrEmpty(sSmtp) && entry != null)
                                sSmtp = MapiHelper.GetSMTPAddressViaMapiProp(entry);
                            if (string.IsNullOrEmpty(sSmtp))
                            {
                                result.ErrorCode = EErrorCondition.UnresolvedRecipient;
                                result.ErrorMessage = string.Format(Properties.Toolbar.CSmtpRecipients_ResolveRecipientsRedemption_CannotObtainSmtpWithName, recipient.Name);
                                return result;
                            }
                            // The recipient's integer type is cast to OlMailRecipientType, so To,
                            // Cc and Bcc can filter on it.
                            result.Recipients.Add(new CSmtpRecipient { Address = sSmtp, Name = recipient.Name, RecipientType = (OlMailRecipientType)recipient.Type });
                        }
                        return result;
                    }
                    catch (Exception ex)
                    {
                        logger.Error(ex, "ResolveRecipients");
                        // Null only on an exception, so callers must check for null before reading
                        // ErrorCode.
                        return null;
                    }
                }
            }
        }

        #endregion
    }
}
