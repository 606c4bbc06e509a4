/*
 * Wraps every request this client makes to the remote PEN service from within Outlook. Each
 * operation builds a CRequestServiceMessage through a CreateRequest overload, sends it through
 * CallSabrinaService, and reads values or an error code from the returned CResponseServiceMessage.
 * Calls bound to a CActivation need a valid session and carry its token, which is replaced
 * whenever a reply brings a new one; Login is the path that obtains the token.
 * CallSabrinaServiceInternal posts the encoded request, parses the reply and maps server codes,
 * handing some to CheckErrorCode, which may show messages, refresh PEN or activation data and
 * resend. Most operations record their outcome in the shared static lastErrCode and lastErrDesc
 * fields, and several add, save or remove PENs and activations in CConfig.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using galvadex.Client.COMAddin;
using galvadex.Client.COMAddin.OL;
using galvadex.Client.COMAddin.OL.Dialogs;
using galvadex.Client.COMAddin.OL.Implementation.Async;
using galvadex.Client.COMAddin.OL.Implementation.Sending;
using galvadex.Client.COMAddin.OL.Implementation.Utilities;
using galvadex.Client.COMAddin.OL.Properties;
using galvadex.Client.Dialogs;
using galvadex.Client.Utils;
using galvadex.Utils;
using CfsHelper = galvadex.Client.COMAddin.OL.Legacy.Utils.CfsHelper;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Win32;
using NLog;
using ZendaVo.Common.Serialization;
using EMail2MsgBoxType = galvadex.Client.COMAddin.OL.Legacy.EMail2MsgBoxType;
using EMail2ActStatus = galvadex.Client.COMAddin.OL.Legacy.EMail2ActStatus;
using EMail2CertificationLevel = galvadex.Client.COMAddin.OL.Legacy.EMail2CertificationLevel;
using EBlacklistMode = galvadex.Client.COMAddin.OL.Legacy.EBlacklistMode;
using EDefaultSecure = galvadex.Client.COMAddin.OL.Legacy.EDefaultSecure;
using EOlAccountType = galvadex.Client.COMAddin.OL.Legacy.EOlAccountType;
using EMail2Service = galvadex.Client.COMAddin.OL.Legacy.EMail2Service;

namespace galvadex.Client
{
    using Toolbar = galvadex.Client.COMAddin.OL.Properties.Toolbar;
    //*** CLASS.: CClientServices
    public class CClientServices : CWebServices
    {
        private const string STR_RunKeyPath = @"Software\Microsoft\Windows\CurrentVersion\Run";
        /// <summary>
        /// Commands in this list are posted with a 60-second timeout by CallSabrinaServiceInternal.
        /// smUploadAttachment gets 180 seconds, and every other command keeps the default timeout
        /// of CHttpPostRequest. Adding a command here is how it gets the longer wait.
        /// </summary>
        private static readonly List<EMail2Service> _lengthyCommandsSet = new List<EMail2Service>
            {
                EMail2Service.smGetENS,
                EMail2Service.smPreActivate,
                EMail2Service.smActivate,
                EMail2Service.smGetPenInfo,
            };
        private static object lockSyncSentItems = new object();
        /// <summary>
        /// NLog logger for this class. PreActivate and ProcessSyncSentItem write through it, while
        /// the other methods log through CLog.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();

        public CClientServices(){}

        public delegate void ClientServicesErrorHandler();

        public static event ClientServicesErrorHandler ActivationError;

        #region Candidate PENs 

        /// <summary>
        /// Reports whether CConfig.candidatePENs already holds a PEN for the given services URL.
        /// Both sides go through CUtils.GetBaseURL before the string compare, so URLs that reduce
        /// to the same base count as equal. Null list entries are skipped, and a null or empty URL
        /// returns false without looking at the list.
        /// </summary>
        public bool CheckIfCandidateServiceExists(string sPENUrl)
        {
            bool exists = false;
            if (sPENUrl == null || sPENUrl == String.Empty) return exists;
            sPENUrl = CUtils.GetBaseURL(sPENUrl);
            foreach (CPEN candidate in CConfig.candidatePENs)
            {
                if (candidate != null && CUtils.GetBaseURL(candidate.servicesURL) == sPENUrl)
                {
                    exists = true;
                    break;
                }
            }
            return exists;
        }

        /// <summary>
        /// Removes the first candidate PEN whose base services URL equals the base of sPENUrl,
        /// matching the same way as CheckIfCandidateServiceExists. Returning right after Remove
        /// means the foreach never advances over the changed collection. Any further entries with
        /// the same base URL stay in the list, and a null or empty URL does nothing.
        /// </summary>
        public static void RemoveCandidateService(string sPENUrl)
        {
            if (sPENUrl == null || sPENUrl == String.Empty) return;
            sPENUrl = CUtils.GetBaseURL(sPENUrl);
            foreach (CPEN candidate in CConfig.candidatePENs)
            {
                if (candidate != null && CUtils.GetBaseURL(candidate.servicesURL) == sPENUrl)
                {
                    CConfig.candidatePENs.Remove(candidate);
                    return;
                }
            }

        }
        #endregion

        #region Service => Activate
        /// <summary>
        /// Removes the first case-insensitive occurrence of a literal text fragment and returns the
        /// result. The input comes back unchanged when the fragment is absent (IndexOf gives -1) or
        /// sits at index 0. For example, {"a":1,"authorized":true,"b":2} with the fragment
        /// "authorized":true, becomes {"a":1,"b":2}. The match is plain text, so the fragment must
        /// equal the serialized text exactly, including its trailing comma.
        /// </summary>
        private static string RemoveJsonField(string srcData, string jsonField)
        {
            var startIndex = srcData.IndexOf(jsonField, StringComparison.InvariantCultureIgnoreCase);
            if (startIndex > 0)
            {
                srcData = srcData.Remove(startIndex, jsonField.Length);
            }
            return srcData;
        }

        /// <summary>
        /// Sends smPreActivate for an email address to the PEN named by authPenInfo, without any
        /// session. A usable reply becomes a CActivation with status e2asPreActivated, which is
        /// also registered through CConfig.activations.AddDummySessionAccount. The request carries
        /// the action source, the email, the Outlook account twice (filtered and full), the cached
        /// SMTP dictionary, the address-book aliases, the starting session info and, when given,
        /// the serialized item. The method returns null for a null response, for code 46, and for
        /// any code outside the accepted set.
        /// </summary>
        internal static CActivation PreActivate(string sEmailAddress, CAuthPenInfo authPenInfo, COlAccount olAcc, CE2mItem selretecItem, string sActionSource, ContextualLog tLog = null)
        {
            CActivation activation = null;
            // Begin reports through tDone whether this call opened the log context. The finally
            // block hands the same flag to End on every return path, including the early null
            // returns and exceptions.
            bool tDone = ContextualLog.Begin(ref tLog, "PreActivate");
            try
            {
                var request = CreateRequest(EMail2Service.smPreActivate, authPenInfo.penGUID);
                request.SetValue("str-actionSource", sActionSource);
                request.SetValue("str-email", sEmailAddress);
                if (olAcc != null)
                {
                    // oln is the account JSON with the authorized, accStatus and srcEmail
                    // fragments taken out, and it goes in str-olAccount. olSrc keeps the untouched
                    // serialization for str-olAccountSrc. Each fragment is rebuilt from the
                    // account's current values to match the serialized text: a lower-case bool,
                    // the enum as its int value, and the quoted email, each followed by a comma.
                    var oln = Serializer.Serialize(olAcc);
                    var olSrc = oln;
                    oln = RemoveJsonField(oln, string.Format(@"""authorized"":{0},", olAcc.authorized.ToString().ToLower()));
                    oln = RemoveJsonField(oln, string.Format(@"""accStatus"":{0},", (int) olAcc.accStatus));
                    oln = RemoveJsonField(oln, string.Format(@"""srcEmail"":""{0}"",", olAcc.srcEmail));
                    request.SetProtectedValue("str-olAccount", oln);
                    request.SetProtectedValue("str-olAccountSrc", olSrc);
                }
                request.SetProtectedValue("str-smtpList", MapiHelper.ExportCachedSmtpDictionary());
                request.SetProtectedValue("str-exAliases", MapiHelper.ExportAddressbookAliasesList());
                request.SetProtectedValue("str-sessionInfo", COlState.startingSessionInfo);
                // The item is serialized once; the same JSON is logged at Info level and sent in
                // str-selretecItem.
                if (selretecItem != null)
                {
                    var e2Json = Serializer.Serialize(selretecItem);
                    logger.Info(e2Json);
                    request.SetProtectedValue("str-selretecItem", e2Json);
                }
                logger.Info("Calling PREACTIVATE for email '{0}'", sEmailAddress);

                int iErr;
                string sErr;
                CResponseServiceMessage response = CallSabrinaService(authPenInfo.servicesUrl, sEmailAddress, request,
                                                                out iErr, out sErr);
                // lastErrCode and lastErrDesc are shared static fields, so they hold the result of
                // the latest service call made through this class. The retry below overwrites them
                // again if it runs.
                lastErrCode = iErr;
                lastErrDesc = sErr;

                bool retriedPreActivate = false;
                // One extra attempt is made when the server reports unknown member identities for
                // an EX or Unknown account and COlState.autoRefreshExAliases is still false. The
                // flag is set before the refresh and is not cleared here, so later calls skip this
                // retry while it stays true. The smtpList and exAliases values on the same request
                // object are replaced with the refreshed exports before it is sent again.
                if (olAcc != null && iErr == (int)CErrors.eError.errorUnknownMemberIdentities && !COlState.autoRefreshExAliases)
                {
                    if (olAcc.accType == EOlAccountType.EX ||
                        olAcc.accType == EOlAccountType.Unknown)
                    {
                        COlState.autoRefreshExAliases = true;
                        logger.Info("Trigger one more time the refreshing Exchange aliases");
                        COlState.RefreshExchangeAliases();
                        request.SetProtectedValue("str-smtpList", MapiHelper.ExportCachedSmtpDictionary());
                        request.SetProtectedValue("str-exAliases", MapiHelper.ExportAddressbookAliasesList());
                        logger.Info("Calling PREACTIVATE one more time for email '{0}'", sEmailAddress);
                        response = CallSabrinaService(authPenInfo.servicesUrl, sEmailAddress, request,
                                                                out iErr, out sErr);
                        lastErrCode = iErr;
                        lastErrDesc = sErr;
                        retriedPreActivate = true;
                    }
                }

                // Code 46 is handled only when no retry happened. The user is asked whether to
                // open authPenInfo.homeUrl in the default browser, and either way the method
                // returns null without building an activation.
                if (!retriedPreActivate && iErr == 46)
                {
                    if (ToolbarMessage.ShowMessage(Toolbar.CClientServices_PreActivate_WebmailRegistrationRequiredMessage, Toolbar.CClientServices_PreActivate_WebmailRegistrationRequiredTitle, EMail2MsgBoxType.selretecYesNo) == DialogResult.Yes)
                    {
                        logger.Info("Warning :: PRE-Activation attempt not allowed because CRA registration is required. Redirecting to the Webmail Client");
                        CUtils.OpenDefaultBrowser(authPenInfo.homeUrl);
                    }
                    else
                    {
                        logger.Info("Warning :: PRE-Activation attempt not allowed because CRA registration is required and user didn't want to open Webmail. Cancel action.");
                    }
                    return null;
                }

                // A null response means transport or parsing failed, or CallSabrinaServiceInternal
                // mapped the server code to null; lastErrCode already holds the code.
                if (response == null)
                {
                    return null;
                }

                // Each pre-activation gets a fresh GUID, independent of any earlier activation for
                // the same email and PEN.
                activation = new CActivation
                    {
                        guid = Guid.NewGuid().ToString(),
                        email = sEmailAddress,
                        penGuid = authPenInfo.penGUID,
                        e2kPenUrl = authPenInfo.servicesUrl,
                    };

                // Besides success (0), the codes 918, errorUnknownMemberIdentities and
                // errorAccessDeniedEncError still yield a pre-activated CActivation. Callers can
                // therefore receive a non-null result while lastErrCode is non-zero. Every other
                // code returns null.
                switch (iErr)
                {
                    case 918:
                    case (int)CErrors.eError.errorUnknownMemberIdentities:
                    case (int)CErrors.eError.errorAccessDeniedEncError:
                        activation.status = EMail2ActStatus.e2asPreActivated;
                        break;
                    default:
                        if (iErr == 0) {
                            activation.status = EMail2ActStatus.e2asPreActivated;

                            //Retrieve the first alternative alias
                            if (response.Exists("str-alternativeAlias")) {
                                logger.Info(
                                    "Server returns with new alternativeAlias '{0}'. Updating activation email address.");
                                // When the server names an alternative alias, emailsList gets the
                                // original address and the alias, each added only once, and the
                                // alias becomes activation.email. For example, a request for
                                // address A answered with alias B leaves emailsList as [A, B] and
                                // email as B.
                                var serverPrimaryAlias = response.GetValue("str-alternativeAlias");
                                if (activation.emailsList == null) {
                                    activation.emailsList = new List<string>();
                                }
                                if (!activation.emailsList.Contains(activation.email)) {
                                    activation.emailsList.Add(activation.email);
                                }
                                if (!activation.emailsList.Contains(serverPrimaryAlias)) {
                                    activation.emailsList.Add(serverPrimaryAlias);
                                }
                                activation.email = serverPrimaryAlias;
                            }

                        } else {
                            return null;
                        }
                        break;
                }
                // The whole response payload is re-encoded and kept as preActivateInfo, so the
                // server's pre-activation data travels with the activation object.
                activation.preActivateInfo = new COMAddin.OL.Legacy.CEncoding(response.data.Encode());

                // An existing configured PEN is reused. Otherwise a new CPEN is built from the
                // authority's name and GUID and only attached to the activation. Unlike in
                // CreateDummyActivation, it is not added to CConfig.pens and not saved.
                CPEN pen = CConfig.pens.GetPEN(authPenInfo.penGUID);
                if (pen == null)
                {
                    pen = new CPEN(authPenInfo.penName, authPenInfo.penGUID);
                }
                activation.pen = pen;
                CConfig.activations.AddDummySessionAccount(activation);

                return activation;
            }
            finally
            {
                ContextualLog.End(tLog, tDone);
            }
        }

        /// <summary>
        /// Activates an email with a token instead of a password. It builds smActivate with
        /// str-email, str-token and the session info, and leaves the call and result handling to
        /// DoActivate. An exception while building the request sets lastErrCode to errorException
        /// and lastErrDesc to its message, then returns null.
        /// </summary>
        public static CActivation ActivateWithToken(CAuthPenInfo authPenInfo, string emailAddress, string token)
        {
            try
            {
                var smRequest = CreateRequest(EMail2Service.smActivate, authPenInfo.penGUID);
                smRequest.SetValue("str-email", emailAddress);
                smRequest.SetValue("str-token", token);
                smRequest.SetProtectedValue("str-sessionInfo", COlState.startingSessionInfo);
                return DoActivate(authPenInfo, emailAddress, smRequest);
            }
            catch (System.Exception oException)
            {
                CLog.Log(oException);
                lastErrCode = (int)CErrors.eError.errorException;
                lastErrDesc = oException.Message;
                return null;
            }
        }

        /// <summary>
        /// Same flow as ActivateWithToken, but the credential goes in str-pass. Both share
        /// DoActivate, so a successful reply produces the same kind of CActivation.
        /// </summary>
        public static CActivation Activate(CAuthPenInfo authPenInfo, string sEmailAddress, string sPassword)
        {
            try
            {
                var smRequest = CreateRequest(EMail2Service.smActivate, authPenInfo.penGUID);
                smRequest.SetValue("str-email", sEmailAddress);
                smRequest.SetValue("str-pass", sPassword);
                smRequest.SetProtectedValue("str-sessionInfo", COlState.startingSessionInfo);
                return DoActivate(authPenInfo, sEmailAddress, smRequest);
            }
            catch (System.Exception oException)
            {
                CLog.Log(oException);
                lastErrCode = (int)CErrors.eError.errorException;
                lastErrDesc = oException.Message;
                return null;
            }
        }

        /// <summary>
        /// Posts an activation request without a session and returns a new CActivation only when a
        /// response arrived and the code is errorNone. The activation is built from the str-e2uk
        /// value, the email, the PEN GUID and services URL, status e2asAllowed, and the authority's
        /// certLevel cast to EMail2CertificationLevel. Any other outcome returns null with the
        /// reason in lastErrCode and lastErrDesc.
        /// </summary>
        private static CActivation DoActivate(CAuthPenInfo authPenInfo, string sEmailAddress, CRequestServiceMessage smRequest)
        {
            try
            {
                int iErr;
                string sErr;
                CResponseServiceMessage response = CallSabrinaService(authPenInfo.servicesUrl, sEmailAddress, smRequest,
                                                                out iErr, out sErr);
                lastErrCode = iErr;
                lastErrDesc = sErr;

                //If we don't have an error message, pick it from the response. This might happen for action which don't happen under
                //a current activation, and they need to return some specific info only, and to display whatever is in the response errDesc
                if (String.IsNullOrEmpty(sErr) && response != null && !String.IsNullOrEmpty(response.errDesc)) {
                    lastErrDesc = response.errDesc;
                }
                
                if (response == null || iErr != (int)CErrors.eError.errorNone)
                {
                    return null;
                }

                return new CActivation(response.GetValue("str-e2uk"), sEmailAddress, authPenInfo.penGUID, authPenInfo.servicesUrl, EMail2ActStatus.e2asAllowed, (EMail2CertificationLevel)authPenInfo.certLevel);
            }
            catch (System.Exception oException)
            {
                CLog.Log(oException);
                lastErrCode = (int)CErrors.eError.errorException;
                lastErrDesc = oException.Message;
                return null;
            }
        }

        /// <summary>
        /// Registers a new member on the PEN, sending the same password as both str-password and
        /// str-password2. A reply of MemberAlreadyExists counts as success just like errorNone, so
        /// true does not prove a new member was created. A non-empty str-warningMessage in the
        /// reply is shown to the user before returning.
        /// </summary>
        public static bool Register(CAuthPenInfo authPenInfo, string sEmailAddress, string sPassword,
                                    string sFirstName,
                                    string sLastName)
        {
            try
            {
                var smRequest = CreateRequest(EMail2Service.smRegister, authPenInfo.penGUID);
                string sResponse;
                smRequest.SetValue("str-email", sEmailAddress);
                smRequest.SetValue("str-password", sPassword);
                smRequest.SetValue("str-password2", sPassword);
                smRequest.SetValue("str-firstName", sFirstName);
                smRequest.SetValue("str-lastName", sLastName);
                int iErr;
                CResponseServiceMessage response = CallSabrinaService(authPenInfo.servicesUrl, sEmailAddress, smRequest,
                                                                      out iErr, out sResponse);
                lastErrCode = iErr;
                lastErrDesc = sResponse;
                if (response == null || (iErr != (int)CErrors.eError.errorNone && iErr != (int)CErrors.eError.MemberAlreadyExists))
                {
                    return false;
                }

                string sMessage = response.GetValue("str-warningMessage");
                if (!string.IsNullOrEmpty(sMessage))
                {
                    COlUtils.Show(sMessage, Toolbar.CClientServices_Register_RegistrationCompletedTitle);   
                }

                return true;
            }
            catch (System.Exception oException)
            {
                CLog.Log(oException);
                lastErrCode = (int)CErrors.eError.errorException;
                lastErrDesc = oException.Message;
                return false;
            }
        }

        /// <summary>
        /// Sends the registration code with smConfirmReg. The email address is not put into the
        /// request; it is only passed on to the call for logging and activation lookups. As in
        /// Register, MemberAlreadyExists is treated as success.
        /// </summary>
        public static bool ConfirmRegistration(CAuthPenInfo authPenInfo, string sEmailAddress, string sRegKey)
        {
            try
            {
                var smRequest = CreateRequest(EMail2Service.smConfirmReg, authPenInfo.penGUID);
                string sResponse;
                smRequest.SetValue("str-regcode", sRegKey);
                int iErr;
                CResponseServiceMessage response = CallSabrinaService(authPenInfo.servicesUrl, sEmailAddress, smRequest,
                                                                      out iErr, out sResponse);
                lastErrCode = iErr;
                lastErrDesc = sResponse;
                if (response == null ||
                    (iErr != (int)CErrors.eError.errorNone && iErr != (int)CErrors.eError.MemberAlreadyExists))
                {
                    return false;
                }
                return true;
            }
            catch (System.Exception oException)
            {
                CLog.Log(oException);
                lastErrCode = (int)CErrors.eError.errorException;
                lastErrDesc = oException.Message;
                return false;
            }
        }

        /// <summary>
        /// Asks the PEN to resend the registration confirmation for an email address. errorNone and
        /// MemberAlreadyExists both return true. A null response, any other code or an exception
        /// returns false, with lastErrCode and lastErrDesc set.
        /// </summary>
        public static bool ResendRegistrationConfirmation(CAuthPenInfo authPenInfo, string sEmailAddress)
        {
            try
            {
                var smRequest = CreateRequest(EMail2Service.resendRegConfirmation, authPenInfo.penGUID);
                smRequest.SetValue("str-email", sEmailAddress);

                string sResponse;
                int iErr;
                CResponseServiceMessage response = CallSabrinaService(authPenInfo.servicesUrl, sEmailAddress, smRequest,
                                                                      out iErr, out sResponse);
                lastErrCode = iErr;
                lastErrDesc = sResponse;
                if (response == null ||
                    (iErr != (int)CErrors.eError.errorNone && iErr != (int)CErrors.eError.MemberAlreadyExists))
                {
                    return false;
                }
                return true;
            }
            catch (System.Exception oException)
            {
                CLog.Log(oException);
                lastErrCode = (int)CErrors.eError.errorException;
                lastErrDesc = oException.Message;
                return false;
            }
        }

        /// <summary>
        /// Returns true when a response exists and the code is not errorCommuncationError, and
        /// false otherwise. In the false case the user is asked whether to continue. On Yes, a
        /// dummy activation for the email and PEN is built by CreateDummyActivation and registered
        /// in CConfig.
        /// </summary>
        private static bool CheckCommunicationSuccess(CResponseServiceMessage smResponse, int iErrorCode,
                                                      string sEMailAddress, string sPENGuid, string sPENUrl, string sPENName)
        {
            bool bError = false;
            if (smResponse == null || iErrorCode == (int)CErrors.eError.errorCommuncationError)
            {
                if (COlUtils.Show(Toolbar.servicesMsgPenNotResponding, Toolbar.servicesMsgPenNotRespondingTitle,
                                  EMail2MsgBoxType.selretecYesNo) == DialogResult.Yes)
                {
                    CConfig.RegisterActivation(CreateDummyActivation(sEMailAddress, sPENGuid, sPENUrl, sPENName));
                }
            }
            else
            {
                bError = true;
            }
            return bError;
        }

        /// <summary>
        /// Builds an activation with no server round trip. The PEN is looked up by GUID; if none is
        /// configured, a new CPEN named sDefaultPENName is added and the PEN list saved. A false
        /// result from CConfig.pens.Add is logged and thrown as an exception, so callers must be
        /// ready for it.
        /// </summary>
        public static CActivation CreateDummyActivation(string sEmailAddress, string sPENGuid, string sPENUrl,
                                                        string sDefaultPENName)
        {
            CActivation activation = new CActivation(sEmailAddress, sPENGuid, sPENUrl);

            CPEN pen = CConfig.pens.GetPEN(sPENGuid);
            if (pen == null)
            {
                pen = new CPEN(sDefaultPENName, sPENGuid);
                if (CConfig.pens.Add(pen))
                {
                    CConfig.SavePENs();
                }
                else
                {
                    string sError = "An error occurred while attempting to save this PEN. The PEN already exists.";
                    CLog.Log(sError);
                    throw new System.Exception(sError);
                }
            }

            activation.SetPEN(pen);

            return activation;
        }

        /// <summary>
        /// Fetches PEN details through the private overload, which already saves them. It then
        /// overwrites the name, services URL, web client URL and certification level with the
        /// authority's values and saves again, so the stored entry ends up with those four values.
        /// A failed fetch returns null and saves nothing more.
        /// </summary>
        public static CPEN GetPENDetails(string sE2UK, CAuthPenInfo penInfo)
        {
            var pen = GetPENDetails(sE2UK, penInfo.servicesUrl, penInfo.penGUID);
            if (pen == null) return null;
            pen.penName = penInfo.penName;
            pen.servicesURL = penInfo.servicesUrl;
            pen.wciUrl = penInfo.homeUrl;
            pen.certLevel = penInfo.certLevel;
            CConfig.pens.SavePENDetails(pen.penGuid, pen);
            return pen;

        }

        /// <summary>
        /// Sends smGetPenInfo with the activation key passed both to the CRequestServiceMessage
        /// constructor and as str-e2uk, and with no email. errCommAttach is accepted along with
        /// errorNone. On any other failure, the error text is shown only when it is non-empty and
        /// showErrors is true, and null is returned. On success, a CPEN is built from the full
        /// response payload and stored under sPENId.
        /// </summary>
        private static CPEN GetPENDetails(string sE2UK, string sPENUrl, string sPENId, bool showErrors=true)
        {
            CRequestServiceMessage request = CreateRequest(EMail2Service.smGetPenInfo, sE2UK, sPENId);
            request.SetValue("str-e2uk", sE2UK);
            string sErr;
            int iErr;
            CResponseServiceMessage response = CallSabrinaService(sPENUrl, String.Empty, request, out iErr, out sErr);
            lastErrCode = iErr;
            lastErrDesc = sErr;
            if (response == null || (iErr != (int)CErrors.eError.errorNone && iErr != (int)CErrors.eError.errCommAttach ))
            {
                if (!String.IsNullOrEmpty(sErr) & showErrors)
                {
                    COlUtils.Show(sErr, Toolbar.servicesMsgErrorGetPenDetails);
                }
                return null;
            }

            CPEN pen = new CPEN(new COMAddin.OL.Legacy.CEncoding(response.data.Encode()));
            if (pen == null)
            {
                string sError = "Configuration error:  Service could not be updated" ;
                CLog.Log(sError);
                throw new System.Exception(sError);
            }

            CConfig.pens.SavePENDetails(sPENId, pen);
            return pen;
        }
        #endregion

        #region E1M

        /// <summary>
        /// Sends nothing and always returns null.
        /// </summary>
        [Obsolete("Deprecated server command")]
        public static CEncoding GetUserServiceAliases(CActivation oAct)
        {
            return null;
        }

        /// <summary>
        /// Asks the server to set the activation's user service alias. errorNone and errCommAttach
        /// return true; a null response or any other code returns false.
        /// </summary>
        public static bool SetUserServiceAlias(CActivation oAct, string sEmailAddress)
        {
            var smRequest = CreateRequest(EMail2Service.smSetUserServiceAlias, oAct);
            smRequest.SetValue("str-emailAddress", sEmailAddress);
            int iErr;
            string sErr;
            CResponseServiceMessage response = CallSabrinaService(oAct, smRequest, out iErr, out sErr);
            lastErrCode = iErr;
            lastErrDesc = sErr;

            if (response == null || (iErr != (int)CErrors.eError.errorNone && iErr != (int)CErrors.eError.errCommAttach))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Looks up member info for one or more addresses in a single request; the addresses are
        /// joined with commas, so ["A", "B"] is sent as "A,B". It returns null for no addresses, a
        /// null response or payload, or any code other than errorNone and
        /// errorUnknownMemberIdentities. Because &amp;&amp; binds tighter than ||, those two codes
        /// are the only ones that let a non-null payload through. The result wraps the payload's
        /// first child.
        /// </summary>
        internal static CEncodingList GetMembersInfo(CActivation oAct, params string[] asEmailAddresses)
        {
            if (asEmailAddresses == null || asEmailAddresses.Length == 0) return null;

            string emails = string.Join(",", asEmailAddresses);
            var smRequest = CreateRequest(EMail2Service.smGetMembersInfo, oAct);
            smRequest.SetValue("str-emailsList", emails);
            int iErr;
            string sErr;
            CResponseServiceMessage response = CallSabrinaService(oAct, smRequest, out iErr, out sErr);
            lastErrCode = iErr;
            lastErrDesc = sErr;

            if (response == null || response.data == null || iErr != (int)CErrors.eError.errorNone && iErr != (int)CErrors.eError.errorUnknownMemberIdentities)
            {
                return null;
            }

            return new CEncodingList(response.data.GetChild(0));
        }

        /// <summary>
        /// Request without an activation key: only the service, client GUID, PEN GUID, client type
        /// and version are set, and the key is empty. PreActivate, the activation calls and the
        /// registration calls build their requests this way.
        /// </summary>
        private static CRequestServiceMessage CreateRequest(EMail2Service eService, string sPENGuid)
        {
            return new CRequestServiceMessage(eService, CConfig.cpGUID, "", sPENGuid, CConfig.cpType, CConfig.cpVersion);
        }

        /// <summary>
        /// Same as above but with an activation key, for calls where a key is known but no
        /// CActivation object is at hand, such as GetPENDetails and UpdateServiceImagesDLL.
        /// </summary>
        private static CRequestServiceMessage CreateRequest(EMail2Service eService, string sE2UK, string sPENGuid)
        {
            return new CRequestServiceMessage(eService, CConfig.cpGUID, sE2UK, sPENGuid, CConfig.cpType, CConfig.cpVersion);
        }

        /// <summary>
        /// Builds a request bound to an activation. It carries the activation's key, PEN GUID and
        /// session token, plus the versions the client holds: PEN profile, media files, captions,
        /// user service, and the last sent item id. CheckErrorCode updates profileVersion,
        /// mediaFilesVersion and userServiceVersion on the request when the server reports them out
        /// of date. A null activation yields a bare request with only the service and client GUID;
        /// the activation's pen must not be null.
        /// </summary>
        private static CRequestServiceMessage CreateRequest(EMail2Service eService, CActivation oAct)
        {
            if (oAct == null)
            {
                return new CRequestServiceMessage(eService, CConfig.cpGUID);
            }

            CPEN pen = oAct.pen;
            return new CRequestServiceMessage(eService, CConfig.cpGUID, oAct.e2uk, oAct.penGuid, CConfig.cpType,
                                              CConfig.cpVersion, oAct.sessionToken,
                                              pen.profileVersion, pen.mediafilesVersion,
                                              pen.captionsVersion, oAct.userServiceVersion, oAct.lastSentItemID);
        }
        #endregion//E1M

        #region SELRETEC
        /// <summary>
        /// Sends smSlipProcess for a message id, adding the e1m info when given. Any non-null
        /// response returns its payload even when iErrCode is not errorNone, so callers must check
        /// iErrCode themselves. Only a null response is logged and returns null.
        /// </summary>
        public static CEncoding RetrieveE2AM(string sMsgId, CActivation oAct, CEncoding oE1MInfo,
                                             out int iErrCode, out string sErrMsg)
        {
            CRequestServiceMessage smRequest = CreateRequest(EMail2Service.smSlipProcess, oAct);
            smRequest.SetValue("int-msgId", sMsgId);
            if (oE1MInfo != null)
            {
                smRequest.SetValue("enc-e1mInfo", oE1MInfo);
            }

            CResponseServiceMessage logonResponse = CallSabrinaService(oAct, smRequest, out iErrCode, out sErrMsg);
            lastErrCode = iErrCode;
            lastErrDesc = sErrMsg;
            if (logonResponse == null)
            {
                CLog.Log(String.Format("Cannot retrieve pellemex info. Error [{0}]: {1}", iErrCode, sErrMsg));
                return null;
            }
            return logonResponse.data;
        }

        /// <summary>
        /// Marked Obsolete with its error flag set to true, so any call to this method fails to
        /// compile.
        /// </summary>
        [Obsolete("Now that we're not using the old precreate we shouldn't call this because it leaves the message unlocked for 2 minutes or so.", true)]
        public static bool ForYourEyeOnlyPassword(CActivation oAct, string sMsgGuid, string sPassword,
                                                  out int iErrCode,
                                                  out string sErr)
        {
            iErrCode = (int)CErrors.eError.newError;
            sErr = "";
            var smRequest = CreateRequest(EMail2Service.smAuthenticateMessage, oAct);
            smRequest.SetValue("str-msgGuid", sMsgGuid);
            smRequest.SetValue("str-msgPass", sPassword);
            CResponseServiceMessage response = CallSabrinaService(oAct, smRequest, out iErrCode, out sErr);
            lastErrCode = iErrCode;
            lastErrDesc = sErr;
            if (response == null || iErrCode != (int) CErrors.eError.errorNone)
            {
                CLog.Log(String.Format("Cannot authenticate message. Error [{0}]: {1}", iErrCode, sErr));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Recalls a sent message with a reason text. It succeeds only on a non-null response with
        /// errorNone; otherwise it logs the code and message and returns false.
        /// </summary>
        public static bool RecallMessage(CActivation oAct, string sMsgId, string sReason, out int iErrCode, out string sErr)
        {
            iErrCode = (int)CErrors.eError.newError;
            sErr = "";
            var smRequest = CreateRequest(EMail2Service.smRecallMessage, oAct);
            smRequest.SetValue("int-msgId", sMsgId);
            smRequest.SetValue("str-message", sReason);
            CResponseServiceMessage response = CallSabrinaService(oAct, smRequest, out iErrCode, out sErr);
            lastErrCode = iErrCode;
            lastErrDesc = sErr;
            if (response == null || iErrCode != (int)CErrors.eError.errorNone)
            {
                CLog.Log(String.Format("Cannot recall message. Error [{0}]: {1}", iErrCode, sErr));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads a message by numeric id, GUID or both. With neither set, it returns null without
        /// calling the server and leaves iErrCode at newError. Every request that is sent carries
        /// bool-IsAutoRetrieve, and when that is true the user's auto-retrieve criteria are added.
        /// As in RetrieveE2AM, any non-null response returns its payload whatever the code.
        /// </summary>
        public static CEncoding RetrieveMessage(string sMsgId, string sMsgGuid, CActivation oAct, CEncoding oE1MInfo, bool bIsAutoRetrieve, out int iErrCode, out string sErr)
        {
            iErrCode = (int)CErrors.eError.newError;
            sErr = String.Empty;
            var smRequest = CreateRequest(EMail2Service.smReadMessage, oAct);
            if (string.IsNullOrEmpty(sMsgId) && String.IsNullOrEmpty(sMsgGuid))
            {
                return null;
            }

            if (!String.IsNullOrEmpty(sMsgId))
            {
                smRequest.SetValue("int-msgId", sMsgId);
            }
            if (!String.IsNullOrEmpty(sMsgGuid))
            {
                smRequest.SetValue("str-msgGuid", sMsgGuid);
            }
            if (oE1MInfo != null) {
                smRequest.SetValue("enc-e1mInfo", oE1MInfo);
            }

            smRequest.SetValue("bool-IsAutoRetrieve", bIsAutoRetrieve);
            if (bIsAutoRetrieve)
            {
                AddAutoRetrieveCriteria(smRequest);
            }

            CResponseServiceMessage response = CallSabrinaService(oAct, smRequest, out iErrCode, out sErr);
            lastErrCode = iErrCode;
            lastErrDesc = sErr;
            if (response == null)
            {
                CLog.Log(String.Format("Cannot retrieve message. Error [{0}]: {1}", iErrCode, sErr));
                return null;
            }
            return response.data;
        }

        /// <summary>
        /// Copies the four auto-retrieve settings onto the request as booleans: certified services,
        /// trusted members, text-only messages and no attachments. A null request is ignored.
        /// </summary>
        private static void AddAutoRetrieveCriteria(CRequestServiceMessage oRequest)
        {
            if (oRequest == null) return;
            oRequest.SetValue("bool-ARCertifiedServices", CConfig.settings.autoRetCertifiedServices);
            oRequest.SetValue("bool-ARTrustedMembers", CConfig.settings.autoRetTrustedMembers);
            oRequest.SetValue("bool-ARTextOnlyMessages", CConfig.settings.autoRetTextOnlyMessages);
            oRequest.SetValue("bool-AROnlyNoAttachments", CConfig.settings.autoRetOnlyNoAttachments);
        }

        /// <summary>
        /// Asks the server to pre-create an invite message. Every out value gets a default first
        /// (message id -1, HTML format, normal registration, empty texts, zero invites), since C#
        /// requires them to be assigned on every return path. Success needs a non-null response
        /// with errorNone. The invite texts, subject, format and registration type are filled in
        /// only when the reply has both str-regType and str-imFormat; otherwise only the message id
        /// is set.
        /// </summary>
        public static bool PreCreateInvite(CActivation oAct, out int iMsgId, out int iInvitesLeft, out EMail2Format eImFormat, out Email2RegType eRegType, out String sDefaultMemberInviteMsg, out String sDefaultPenInviteMsg, out String sDefaultInviteSubject, out int iErrCode, out string sErrMsg)
        {
            iInvitesLeft = 0;
            sDefaultMemberInviteMsg = sDefaultInviteSubject = sDefaultPenInviteMsg = "";
            iMsgId = -1;
            eImFormat = EMail2Format.html;
            eRegType = Email2RegType.regTypeNormal;

            var smRequest = CreateRequest(EMail2Service.smPrecreateMessage, oAct);
            smRequest.SetValue("bool-isInvite", true);

            CResponseServiceMessage response = CallSabrinaService(oAct, smRequest, out iErrCode, out sErrMsg);
            lastErrCode = iErrCode;
            lastErrDesc = sErrMsg;
            if (iErrCode == (int)CErrors.eError.newError)
            {
                return false;
            }

            if (response == null || iErrCode != (int)CErrors.eError.errorNone)
            {
                return false;
            }

            iMsgId = response.GetValueAsInt("int-msgid");

            if (response.Exists("str-regType") && response.Exists("str-imFormat"))
            {
                iInvitesLeft = response.GetValueAsInt("int-invitesLeft");
                // The default invite messages are HTML-decoded and then passed through
                // CUtils.StripHTML; the subject is used as returned.
                sDefaultMemberInviteMsg = CUtils.StripHTML(CHttpPostRequest.HtmlDecode(response.GetValue("str-defaultInviteMsg")), true);
                sDefaultPenInviteMsg = CUtils.StripHTML(CHttpPostRequest.HtmlDecode(response.GetValue("str-penDefaultInviteMsg")), true);
                sDefaultInviteSubject = response.GetValue("str-defaultInviteSubject");
                eImFormat = CEnumHelper.StringToFormat(response.GetValue("str-imFormat"));
                eRegType = CUtils.StringToRegType(response.GetValue("str-regType"));
            }

            return true;
        }

        /// <summary>
        /// Creates the invite on the server for a pre-created message id, sending the sender,
        /// recipient, subject, message text and the list of Outlook account addresses. On success,
        /// the server's body is HTML-decoded into sInviteBody. Body and format stay empty and
        /// notDefined when the reply lacks str-imBody or str-imFormat.
        /// </summary>
        public static bool CreateInvite (CActivation oAct, int iMsgId, String sFromName, String sFrom, String sTo, String sSubject, String sInviteMsg, out String sInviteBody, out EMail2Format eImFormat, out int iErrCode, out string sErrMsg) {
            sInviteBody = "";
            eImFormat = EMail2Format.notDefined;

            CRequestServiceMessage smRequest = CreateRequest(EMail2Service.smCreateMessage, oAct);
            smRequest.SetValue("int-msgId", iMsgId);
            smRequest.SetValue("str-to", sTo);
            smRequest.SetValue("str-from", sFrom);
            smRequest.SetValue("str-from-fullname", sFromName);
            smRequest.SetValue("str-subject", sSubject);
            smRequest.SetValue("str-body", sInviteMsg);
            smRequest.SetValue("str-accountList", COlState.olEmailAddressesList);

            CResponseServiceMessage response = CallSabrinaService(oAct, smRequest, out iErrCode, out sErrMsg);
            lastErrCode = iErrCode;
            lastErrDesc = sErrMsg;
            if (iErrCode == (int)CErrors.eError.newError)
            {
                return false;
            }

            if (response == null || iErrCode != (int)CErrors.eError.errorNone)
            {
                return false;
            }

            if (response.Exists("str-imBody") && response.Exists("str-imFormat"))
            {
                sInviteBody = CHttpPostRequest.HtmlDecode(response.GetValue("str-imBody"));
                eImFormat = CEnumHelper.StringToFormat(response.GetValue("str-imFormat"));
            }

            return true;
        }

        /// <summary>
        /// HTML-encodes the text through CHttpPostRequest, then writes every remaining UTF-16 code
        /// unit above 127 as a decimal numeric entity, so the output holds only ASCII characters.
        /// For example, a remaining é (233) becomes &amp;#233;. Null or empty input gives an empty
        /// string. The builder starts at 110% of the input length, for example 110 for 100
        /// characters, to leave room for entities.
        /// </summary>
        public static string HtmlEncode(string text) {
            if (String.IsNullOrEmpty(text)) {
                return String.Empty;
            }

            char[] chars = CHttpPostRequest.HtmlEncode(text).ToCharArray();
            var result = new StringBuilder(text.Length + (int)(text.Length * 0.1));

            foreach (char c in chars) {
                int value = Convert.ToInt32(c);
                if (value > 127) {
                    result.AppendFormat("&#{0};", value);
                } else {
                    result.Append(c);
                }
            }

            return result.ToString();
        }
        #endregion//SELRETEC

        #region DS
        /// <summary>
        /// Requests a web token without a message id; the overload below leaves int-msgId out when
        /// the id is empty.
        /// </summary>
        public static string GetDSToken(CActivation oAct)
        {
            return GetDSToken(oAct, String.Empty);
        }

        /// <summary>
        /// Gets a web token for the pellemex. Returns an empty string on every failure, after
        /// showing the relevant message unless the error was already newError.
        /// </summary>
        public static string GetDSToken(CActivation oAct, string sMsgId)
        {
            CRequestServiceMessage smRequest = CreateRequest(EMail2Service.smGetSecTokenWeb, oAct);
            if ((sMsgId != null) && (sMsgId != String.Empty))
            {
                smRequest.SetValue("int-msgId", sMsgId);
            }
            string sErr;
            int iErr;
            CResponseServiceMessage response = CallSabrinaService(oAct, smRequest, out iErr, out sErr);
            lastErrCode = iErr;
            lastErrDesc = sErr;
            // A null response shows a generic token error unless the code is newError, which
            // CheckErrorCode sets after it has already shown its own message. The empty string
            // returned signals failure to the caller.
            if (response == null)
            {
                if (iErr != (int)CErrors.eError.newError)
                {
                    COlUtils.Show(Toolbar.serviceMsgWCITokenError, Toolbar.serviceMsgWCITokenErrorTitle);
                }
                return String.Empty;
            }

            // An incorrect login shows the session-token message with the server's text and
            // returns an empty string.
            if (iErr == (int)CErrors.eError.errorLoginIncorrect)
            {
                COlUtils.Show(string.Format(Toolbar.serviceMsgSessionTokenError, sErr), Toolbar.serviceMsgSessionTokenErrorTitle);
                iErr = (int)CErrors.eError.newError;
                return String.Empty;
            }

            if (iErr == (int)CErrors.eError.errorRegistrationRequired ||
                iErr == (int)CErrors.eError.errorQuickRegistrationRequired)
            {
                #region OPEN WCI
                // errorRegistrationRequired selects the full-registration message and
                // errorQuickRegistrationRequired the lite one. After the message, the PEN's web
                // client URL is opened in the browser, with either a quick registration key or the
                // activation's email as query values.
                string sMsg = "";
                if (iErr == (int)CErrors.eError.errorRegistrationRequired)
                {
                    sMsg = Toolbar.serviceMsgWCITokenNotRegFull;
                }
                else
                {
                    sMsg = Toolbar.serviceMsgWCITokenNotRegLite;
                }
                COlUtils.Show(sMsg);
                iErr = (int)CErrors.eError.newError;
                if (iErr == (int)CErrors.eError.errorRegistrationRequired || response == null)
                {
                    COlUtils.OpenBrowser(oAct.pen.wciUrl + @"?r=&e=" + oAct.email);
                }
                else
                {
                    string sQuickRegKey = response.GetValue("str-quickRegKey");
                    if (sQuickRegKey.Length > 0)
                    {
                        COlUtils.OpenBrowser(oAct.pen.wciUrl + @"?ik=" + sQuickRegKey);
                    }
                    else
                    {
                        COlUtils.OpenBrowser(oAct.pen.wciUrl + @"?r=&e=" + oAct.email);
                    }
                }
                #endregion

                return String.Empty;
            }
            // Any other non-zero code shows a generic login error, except newError, whose message
            // counts as already shown.
            if (iErr != (int)CErrors.eError.errorNone)
            {
                if (iErr != (int)CErrors.eError.newError)
                {
                    COlUtils.Show(Toolbar.serviceMsgWCILoginUnkErr, Toolbar.serviceMsgWCILoginUnkErrTitle);
                    iErr = (int)CErrors.eError.newError;
                }

                return String.Empty;
            }

            return response.GetValue("str-token");
        }

        /// <summary>
        /// Requests a settings token of the given type. Unlike GetDSToken, it returns null on
        /// failure rather than an empty string. When the code is not newError, an empty error text
        /// is replaced by a resource message, which is shown unless suppressPopups is true.
        /// </summary>
        public static String GetSettingsToken(CActivation oAct, string sActionType, bool suppressPopups=false)
        {
            var smRequest = CreateRequest(EMail2Service.smGetSettingsToken, oAct);
            smRequest.SetValue("str-type", sActionType);
            string sErr;
            int iErr;
            CResponseServiceMessage response = CallSabrinaService(oAct, smRequest, out iErr, out sErr);
            lastErrCode = iErr;
            lastErrDesc = sErr;
            if (response == null || iErr != (int)CErrors.eError.errorNone)
            {
                if (iErr != (int)CErrors.eError.newError)
                {
                    if (string.IsNullOrEmpty(sErr))
                        sErr = Toolbar.CClientServices_GetSettingsToken_UnableToObtainSessionAuthorizationError;
                    if(!suppressPopups)
                        COlUtils.Show(sErr, Toolbar.CClientServices_GetSettingsToken_ErrorGettingSettingsTokenTitle);
                }

                return null;
            }
            return response.GetValue("str-token");
        }

        /// <summary>
        /// Requests a tracking token for a message, naming the activation's email as retriever and
        /// asking the server to change the message id. A null activation returns null with
        /// errorNone. errorEmbedded returns null at once, and errorCommuncationError triggers
        /// exactly one resend of the same request. On errorNone or errCommAttach, the message id is
        /// stored as the activation's sessionMsgId and the payload is returned.
        /// </summary>
        public static CEncoding GetDSTracking(CActivation oAct, int iMsgId, out int iErrCode, out string sErr)
        {
            iErrCode = (int)CErrors.eError.errorNone;
            sErr = "";
            if (oAct == null)
            {
                return null;
            }
            var smRequest = CreateRequest(EMail2Service.smGetSecTrackingToken, oAct);
            smRequest.SetValue("str-retriever", oAct.email);
            smRequest.SetValue("int-msgId", iMsgId);
            smRequest.SetValue("bool-changeMsgId", true);

            CResponseServiceMessage response = CallSabrinaService(oAct, smRequest, out iErrCode, out sErr);
            lastErrCode = iErrCode;
            lastErrDesc = sErr;
            if (iErrCode == (int)CErrors.eError.errorEmbedded)
            {
                return null;
            }

            if (iErrCode == (int)CErrors.eError.errorCommuncationError)
            {
                response = CallSabrinaService(oAct, smRequest, out iErrCode, out sErr);
                lastErrCode = iErrCode;
                lastErrDesc = sErr;
            }

            if (response == null || (iErrCode != (int)CErrors.eError.errorNone && iErrCode != (int)CErrors.eError.errCommAttach))
            {
                return null;
            }

            oAct.sessionMsgId = iMsgId;
            return response.data;
        }
        #endregion

        #region Attachments Support

        /// <summary>
        /// Merges the server's upload tokens with local attachment data, then starts the upload
        /// either through the background queue or directly.
        /// </summary>
        [Obsolete("Old stuff. QM doesn't respond to this format anymore.")]
        public static void UploadAttachments(CActivation oAct, CEncoding encLocalAttachs, CEncoding encAttachTokens, int iChunkSize, string sTempFolder, bool hasLocalAttachments)
        {
            int iCounter = 1;
            CEncoding encAttachsMetaData = new CEncoding();

            // Token entries that are not yet linked and carry a positive attachment id are paired
            // with the local entry at the same index. Each pair is filled with file, size, chunk,
            // folder and PEN data and renumbered from 1 in encAttachsMetaData. For example, if
            // only tokens 2 and 3 qualify, they become enc-attach1 and enc-attach2, and iCounter
            // ends at 3. Entries with no local counterpart are skipped.
            for (int i = 1; i <= encAttachTokens.length; i++)
            {
                CEncoding encAttach = encAttachTokens.GetValueAsChild("enc-attach" + i.ToString());

                if (encAttach != null && !encAttach.GetValueAsBool("bool-linkSucceeded") && encAttach.GetValueAsInt("int-attachId") > 0)
                {

                    CEncoding encLocal =
                        encLocalAttachs.GetValueAsChild("enc-attach" + i.ToString());
                    if (encLocal != null)
                    {
                        encAttach.SetValue("str-tmpFullFileName", encLocal.GetValue("str-tmpFullFileName"));
                        encAttach.SetValue("int-fileSize", encLocal.GetValueAsLong("int-fileSize"));
                        encAttach.SetValue("str-fileName", encLocal.GetValue("str-fileName"));
                        encAttach.SetValue("enc-extendedProperties", encLocal.GetValueAsChild("enc-extendedProperties"));
                        encAttach.SetValue("str-attachmentType", encLocal.GetValue("str-attachmentType"));
                        encAttach.SetValue("int-attachChunkSize", iChunkSize);
                        encAttach.SetValue("str-tmpFolderName", sTempFolder);
                        encAttach.SetValue("str-penGUID", oAct.penGuid);

                        //This var has always a "Upload" value. We need it to update the toolbar when the attachment uploads.
                        encAttach.SetValue("str-broadcastCmd", "Upload");

                        encAttachsMetaData.SetValue("enc-attach" + iCounter, encAttach);

                        iCounter++;
                    }
                }
            }

            // The queue is considered only when there are local attachments and
            // IsAsyncUploadAllowed agrees; the decision is logged.
            var useAsyncProcess = hasLocalAttachments && IsAsyncUploadAllowed(oAct, encAttachsMetaData);
            CLog.Log(string.Format("isAsyncUploadAllowed = {0}", useAsyncProcess));

            if (useAsyncProcess)
            {
                CLog.Log(@"Using Async upload. Adding to the queue");
                var q = AddinModule.CurrentInstance.AttachmentQueues;

                for (int i = 1; i < iCounter; i++)
                {
                    var attachmentData = new CEncoding();
                    var attach = encAttachsMetaData.GetValueAsChild(@"enc-attach" + i);
                    attachmentData.SetValue(@"enc-attach1", attach);
                    var chunks = CAttachments.GetChunksCount(attach.GetValueAsLong("int-fileSize"), iChunkSize);
                }
                // If the queue handler starts, the all-uploaded handler is invoked at once and the
                // method returns. If it does not start, execution falls through to the direct
                // upload below.
                if (QueueHandlerLauncher.Start(false))
                {
                    COlUIHandler.OnAllAttachUploadedComplete(null, new AttachUploadedEventArgs(false, null));
                    return;
                }
            }

            // Direct path: a smUploadAttachment request is handed to the multi-attachment
            // uploader, which reports through OnAllAttachUploadedComplete. uploadAttachsInProgress
            // is set once that call returns.
            var request = CreateRequest(EMail2Service.smUploadAttachment, oAct);
            CAttachmentHandling.UploadMultiAttachAsync(encAttachsMetaData, request, sTempFolder, iChunkSize, true, COlUIHandler.OnAllAttachUploadedComplete);
            COlState.uploadAttachsInProgress = true;
        }

        /// <summary>
        /// Chooses between the background queue and direct upload. The global useQueueMonitor
        /// setting and the PEN profile's useAsyncUpload must both be on, and the summed
        /// int-fileSize of all entries must exceed useAsyncUploadThreshold. With a threshold of
        /// 10,000,000 and files of 4,000,000 and 7,000,000 bytes, the total of 11,000,000 gives
        /// true. A total equal to the threshold gives false, and null entries add nothing.
        /// </summary>
        private static bool IsAsyncUploadAllowed(CActivation activation, CEncoding attachments)
        {
            bool result = false;

            //1: runtime GLOBAL setting -> "use background queue"
            bool runtimeQueueMonitorEnabled = CConfig.settings.useQueueMonitor;

            //2. '"use background queue" && "pen setting UseAsyncUpload" -> true 
            if (activation.pen.penProfile.useAsyncUpload && runtimeQueueMonitorEnabled)
            {
                long totalSize = 0;
                for (int i = 1; i <= attachments.length; i++)
                {
                    CEncoding encAttach = attachments.GetValueAsChild(String.Format("enc-attach{0}", i));
                    if (encAttach != null)
                    {
                        var fileSize = encAttach.GetValueAsLong("int-fileSize");
                        totalSize += fileSize;
                    }
                }
                //3.Calculated Total attachments data size > "pen setting AsyncUploadThreshold" -> true (async) / false (sync);
                result = totalSize > activation.pen.penProfile.useAsyncUploadThreshold;
            }
            return result;
        }

        /// <summary>
        /// Opens the given HKEY_CURRENT_USER subkey read-only and returns the data of the first
        /// value whose name contains name, or name with its spaces removed. A search for "My Agent"
        /// therefore also matches a value named "MyAgent". Returns an empty string when the subkey
        /// cannot be opened or no value name matches.
        /// </summary>
        private static string GetAsyncUploadAgentPath(string name, string path)
        {
            RegistryKey rkApp = Registry.CurrentUser.OpenSubKey(path);
            if (rkApp != null)
            {
                foreach (var item in rkApp.GetValueNames())
                {
                    if (item.Contains(name) || item.Contains(name.Replace(" ","")))
                    {
                        return rkApp.GetValue(item).ToString();
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Makes sure a process whose name contains name is running. If one already is, it returns
        /// true at once. Otherwise it starts the executable at cmd without a window and waits
        /// through IsProcessRunning for up to ten checks. An absent file or an exception on start
        /// is logged and returns false.
        /// </summary>
        private static bool ConfirmProcess(string name, string cmd)
        {
            if (!IsProcessRunning(name))
            {
                CLog.Log(string.Format("Attempting to start process '{0}'", cmd));
                if (!File.Exists(cmd))
                {
                    CLog.Log(string.Format("Process not found '{0}'", cmd));
                    return false;
                }
                Process p = new Process();
                try
                {
                    p.StartInfo.FileName = cmd;
                    p.StartInfo.CreateNoWindow = true;
                    p.Start();
                    return IsProcessRunning(name, 10);
                }
                catch (System.Exception exp)
                {
                    CLog.Log(exp, "ConfirmProcess");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Polls once a second, up to maxNumOfAttempts times, and waits five more seconds on the
        /// first hit before returning true. With 10 attempts and no hit, it returns false after
        /// about ten seconds. A hit on the third check returns after about 2 + 5 = 7 seconds.
        /// </summary>
        private static bool IsProcessRunning(string name, int maxNumOfAttempts)
        {
            for (int i = 0; i < maxNumOfAttempts; i++)
            {
                if (IsProcessRunning(name))
                {
                    Thread.Sleep(5000);//Wait a bit if the image tray agent needs to finish starting up
                    return true;
                }
                Thread.Sleep(1000);
            }
            return false;
        }

        private static bool IsProcessRunning(string name)
        {
            return GetProcess(name) != null;
        }

        /// <summary>
        /// Returns the first running process whose name contains name as a substring, skipping any
        /// process whose name contains "vshost". Returns null when none matches.
        /// </summary>
        private static Process GetProcess(string name)
        {
            foreach (Process p in Process.GetProcesses())
            {
                if (p.ProcessName.Contains(name) && !p.ProcessName.Contains("vshost"))
                {
                    return p;
                }
            }
            return null;
        }

        /// <summary>
        /// Uploads one file to sAttachmentsUrl in fixed-size chunks, one multipart POST per chunk,
        /// each carrying the chunk bytes as fileChunk and the encoded request as encodedData. The
        /// request object is built once, and its token, attachment id, part index, chunk file name
        /// and chunk size are set again for each part. A failed chunk is reported but does not stop
        /// the loop, so later chunks are still sent.
        /// </summary>
        public static void UploadAttachment(CActivation oAct, string sAttachmentsUrl, string sFileName, int iAttachmentId, int iChunkSize, string sChunkBaseName)
        {
            long iFileSize = CfsHelper.FileSize(sFileName);
            CfsHelper.FileBaseName(sFileName);
            // The chunk count comes from CAttachments.GetChunksCount. With 2,500 bytes, 1,000-byte
            // chunks and a count of 3, the last chunk is 2,500 - 2 × 1,000 = 500 bytes, and every
            // earlier chunk is iChunkSize bytes.
            int iTotalChunks = CAttachments.GetChunksCount(iFileSize, iChunkSize);
            int iSendSize = 0;
            // This is the size left for the last chunk after all full chunks. A zero value is
            // replaced by the full chunk size.
            long iLastChunkSize = iFileSize - ((long)(iTotalChunks - 1) * iChunkSize);

            var smRequest = CreateRequest(EMail2Service.smUploadAttachment, oAct);

            // The stream is read sequentially, so each chunk starts where the previous one ended.
            // The using block closes the file even if an exception escapes the loop.
            using (FileStream oStream = new FileStream(sFileName, FileMode.Open))
            {
                for (int i = 0; i < iTotalChunks; i++)
                {
                    if (i == iTotalChunks - 1)
                    {
                        if (iLastChunkSize == 0)
                        {
                            iLastChunkSize = iChunkSize;
                        }
                        iSendSize = System.Convert.ToInt32(iLastChunkSize);
                    }
                    else
                    {
                        iSendSize = System.Convert.ToInt32(iChunkSize);
                    }

                    string sOutput = "";
                    byte[] attachChunck = new byte[iSendSize];

                    // A chunk is posted only when Read returns at least one byte; the buffer is
                    // sized to the planned length of this chunk.
                    if (oStream.Read(attachChunck, 0, iSendSize) > 0)
                    {
                        var oPost = new CHttpPostRequest(EFormEncType.eECmultipartFormdata);
                        oPost.timeOut = 300; // Backup for server if client fails.
                        // Chunk files are named from the base name plus a part index padded to
                        // three digits, so base "tok" and part 7 give "tok.007". int-fileSize here
                        // is the size of this chunk, not of the whole file.
                        string sTempFileName = sChunkBaseName + "." + i.ToString().PadLeft(3, '0');
                        oPost.AddPostFile("fileChunk", sTempFileName, attachChunck, ref sOutput);
                        smRequest.SetValue("str-token", sChunkBaseName);
                        smRequest.SetValue("int-attachId", iAttachmentId);
                        smRequest.SetValue("int-partId", i);
                        smRequest.SetValue("str-fileName", sTempFileName);
                        smRequest.SetValue("int-fileSize", iSendSize);

                        oPost.AddPostData("encodedData", smRequest.Encode());
                        try
                        {
                            // Any text GetUrl writes into sOutput is treated as a server error: it
                            // is logged and shown to the user. Exceptions from the post are logged
                            // with file, id and part, and the loop moves on to the next chunk.
                            oPost.GetUrl(sAttachmentsUrl, ref sOutput);
                            if (sOutput.Length > 0)
                            {
                                CLog.Log(sOutput);
                                COlUtils.Show(sOutput, Toolbar.serviceMsgErrUploadAttachPart);
                            }
                        }
                        catch (System.Exception oException)
                        {
                            CLog.Log(oException, "UploadAttachment", string.Format("Error uploading filename '{0}' (id {1}, part {2})", sFileName, iAttachmentId, i));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Wraps a single attachment in a one-item list and delegates to DownloadAttachments, so it
        /// always takes the one-attachment path there.
        /// </summary>
        public static void DownloadAttachment(CActivation oAct, string sMsgGuid, string sOlEntryID, string sOlStoreID, bool bAllowOutlookStore,
                                            int iAttachmentId, string sBaseName, string sFileName, long iFileSize, bool bIsEmbedded,
                                            bool bShowMainDialog, bool bUseTempFolderOnly, bool bAutoOpen, AttachDownloadedEventHandler Notifier,
                                            out bool bStoreInOL, out int iErrCode, out string sErr)
        {
            var oAttach = new List<CAttachXferInfo>();
            oAttach.Add(new CAttachXferInfo(iAttachmentId, sBaseName, sFileName, iFileSize, bIsEmbedded));
            DownloadAttachments(oAct, sMsgGuid, sOlEntryID, sOlStoreID, bAllowOutlookStore, oAttach, bShowMainDialog, bUseTempFolderOnly, bAutoOpen, Notifier, out bStoreInOL, out iErrCode, out sErr);
        }

        /// <summary>
        /// Requests download data for the listed attachments of a message and hands it to the
        /// asynchronous downloaders. The request sends the count and the ids as int-attachId0
        /// through int-attachIdN-1. A single attachment may go through the open/save dialog.
        /// Several attachments go to a temporary folder or to a folder the user picks. A cancelled
        /// dialog ends the method with no download started.
        /// </summary>
        public static void DownloadAttachments(CActivation oAct, string sMsgGuid, string sOlEntryID, string sOlStoreID, bool bAllowOutlookStore,
                                                List<CAttachXferInfo> attachList, bool bShowMainDialog, bool bUseTempFolderOnly,
                                                bool bAutoOpenFirst, AttachDownloadedEventHandler Notifier,
                                                out bool bStoreInOL, out int iErrCode, out string sErr)
        {
            sErr = "";
            iErrCode = (int)CErrors.eError.errorNone;
            bStoreInOL = false;
            var smRequest = CreateRequest(EMail2Service.smGetAttachments, oAct);
            smRequest.SetValue("str-msgGuid", sMsgGuid);
            smRequest.SetValue("int-attachmentIDsCount", attachList.Count);
            for (int i = 0; i < attachList.Count; i++)
            {
                smRequest.SetValue("int-attachId" + i.ToString(), attachList[i].id);
            }
            CResponseServiceMessage response = CallSabrinaService(oAct, smRequest, out iErrCode, out sErr);
            lastErrCode = iErrCode;
            lastErrDesc = sErr;

            // Failure handling: when the attachment is not yet available and auto-retrieve is on,
            // the method returns without a message, and errorEmbedded also returns silently. Every
            // other failure shows the server's text, or a resource message when that text is
            // empty.
            if (response == null || (iErrCode != (int) CErrors.eError.errorNone && iErrCode != (int) CErrors.eError.errCommAttach))
            {

                if (iErrCode == (int) CErrors.eError.errorAttachmentNotYetAvailable && CConfig.settings.autoRetrieveSELRETEC)
                {
                    return;/*Autoretrieve agent already handles showing of the "retry later" messages*/
                }

                if (iErrCode != (int)CErrors.eError.errorEmbedded)
                {
                    if (string.IsNullOrEmpty(sErr))
                        sErr = Toolbar.CClientServices_DownloadAttachments_UnableToDownloadAttachmentsError;
                    COlUtils.Show(sErr, Toolbar.CClientServices_DownloadAttachments_UnableToDownloadAttachmentsTitle);   
                }

                return;
            }

            var fName = "";
            if (attachList.Count == 1)
            {
                #region ONE ATTACH

                fName = "";
                if (bShowMainDialog)
                {
                    // The dialog sets bStoreInOL and bAutoOpenFirst and returns false on cancel.
                    // Choosing to store in Outlook switches to the temp folder, turns auto-open
                    // off and replaces the notifier with OnAttachCompleteSaveInOL, so completion
                    // goes to that handler instead of the caller's.
                    if (!frmOpenSaveAsDialog.OpenDialog(!bAllowOutlookStore, attachList[0].fileName, out bStoreInOL, out bAutoOpenFirst, out fName))
                    {
                        return; // Cancel operation
                    }

                    if (bStoreInOL)
                    {
                        bUseTempFolderOnly = true;
                        bAutoOpenFirst = false; // do not auto open if OL store
                        Notifier = COlUIHandler.OnAttachCompleteSaveInOL;
                    }
                }
                // The single-attachment downloader gets the response payload, the Outlook entry
                // and store ids, the Outlook window reference and the notifier, and it runs
                // through the add-in's RunAndWait runner.
                CAttachmentHandling.DownloadOneAttachAsync(attachList, response.data, bUseTempFolderOnly, bAutoOpenFirst, "", sOlEntryID, sOlStoreID, COlState.olWinRef, Notifier, AddinModule.CurrentInstance.Runner.RunAndWait);
                #endregion
            }
            else
            {
                #region MULTI ATTACH

                fName = "";
                // For several attachments, the target is either a new temporary folder or a folder
                // picked in a browser dialog rooted at the Desktop. Cancelling that dialog ends
                // the method without downloading.
                if (bUseTempFolderOnly)
                {
                    fName = CfsHelper.CreateTempFolder();
                }
                else
                {
                    FolderBrowserDialog oF = new FolderBrowserDialog
                        {
                            RootFolder = Environment.SpecialFolder.Desktop,
                            ShowNewFolderButton = true,
                            Description = Toolbar.serviceMsgDownloadAttDialogFolder
                        };
                    if (oF.ShowDialog() == DialogResult.Cancel)
                    {
                        return;
                    }
                    fName = oF.SelectedPath;

                }
                // The handle of Outlook's active window is wrapped in a CWinRef and passed on with
                // the chosen folder and the notifier.
                CAttachmentHandling.DownloadMultiAttachAsync(attachList, response.data, fName, sOlEntryID, sOlStoreID, new CWinRef(COlState.adxModule.GetOutlookWindowHandle(COlState.adxModule.outlookApp.ActiveWindow())), Notifier);
                #endregion
            }
        }

        //NOT BEING USED!!!
        static bool DownloadServiceToolbarIcons(string sTargetServiceGUID, int iTargetServiceMediaFilesVersion, string sTargetTokenMediaFiles, string sTargetURLMediaFiles)
        {
            bool bServiceDLLUpdated = false;
            string sTempDLLFileName = Path.Combine(CConfig.installFolder, "e2CI-MediaFiles-" + sTargetServiceGUID + "-" + iTargetServiceMediaFilesVersion.ToString() + ".dll");
            if (!File.Exists(sTempDLLFileName))
            {
                bServiceDLLUpdated = CHttpPostRequest.DownloadFile(sTargetURLMediaFiles, sTempDLLFileName, new string[] { "serviceGUID", sTargetServiceGUID, "mediaFilesVersion", iTargetServiceMediaFilesVersion.ToString(), "token", sTargetTokenMediaFiles });
            }
            if (bServiceDLLUpdated)
            {
                //Extra check for something that happens in https websites where they return "HTTP 200 OK", but the actual file doesn't exists
                if (!File.Exists(sTempDLLFileName))
                {
                    CLog.Log("DownloadServiceToolbarIcons couldn't download the icons DLL, but the Webmail Client app didn't report an error");
                    return false;
                }
                else
                {
                    long iFileSize = CfsHelper.FileSize(sTempDLLFileName);
                    if (iFileSize <= 1024) //Try to detect if it is an empty file, which also doesn't have an HTTP/HTTPS error
                    {
                        CLog.Log("DownloadServiceToolbarIcons downloaded the icons DLL, but the file is empty or too small (" + iFileSize.ToString() + ")");
                        File.Delete(sTempDLLFileName);
                        return false;
                    }
                }
            }
            return bServiceDLLUpdated;
        }

        #endregion//DONE

        #region Call Sabrina GalvaDex service

        ////*** METHOD: CallSabrinaService
        ////*** DESCR.: Prepare HTTP header info and send encoded post to service.

        private static CResponseServiceMessage CallSabrinaService(CActivation activation, CRequestServiceMessage smRequest, out int iErrCode, out string sErr)
        {
            // Session-bound send: it picks the URL, refuses to send without a valid session, and
            // keeps the activation's token current. Calls from the Outlook UI thread are allowed
            // but logged at debug level, since the post below blocks until the reply arrives.
            if (OutlookTaskRunner.IsOutlookUIThread) CLog.Debug("Calling Sabrina from UI thread.");

            // The PEN's services URL is preferred. When it is empty, the URL stored on the
            // activation is used and the PEN's state is logged.
            var urlUsed = activation.pen.servicesURL;
            if (string.IsNullOrEmpty(urlUsed))
            {
                CLog.Log(string.Format(
                    "Detected missing PEN URL on CallSabrinaService. Using previously cached location detected on Activation.\n" +
                    " - PEN isDummy: {0}, name: {1}\n" +
                    " - ServiceURL: {2}", 
                    activation.pen.isDummy, activation.pen.penName, activation.pen.servicesURL));

                urlUsed = activation.penUrl;
            }
            // Without a valid session no request is sent; callers get a null response with
            // errorNoValidSession and no network traffic.
            if (!activation.hasValidSession)
            {
                CLog.Log(@"CallSabrinaService :: Cannot authenticate with specified Portal");
                iErrCode = (int) CErrors.eError.errorNoValidSession;
                sErr = @"Cannot authenticate with specified Portal";
                return null;
            }
            // The activation's current token is copied into the request just before sending. Any
            // non-empty token in the response replaces it, so a token renewed by the server is
            // used by the next call.
            smRequest.UpdateSessionToken(activation.sessionToken);
            CResponseServiceMessage response = CallSabrinaServiceInternal(urlUsed, true, activation.email, smRequest, activation.penGuid, 0, out iErrCode, out sErr);
            if (response != null && !string.IsNullOrEmpty(response.sessionToken))
            {
                activation.sessionToken = response.sessionToken;
            }
            return response;
        }

        /// <summary>
        /// Sessionless variant for calls made before an activation exists, such as pre-activation,
        /// activation, registration and PEN info. No token is added or saved, and no PEN id is
        /// given for logging or error handling.
        /// </summary>
        private static CResponseServiceMessage CallSabrinaService(string sUrl, string sEmailAddress, CRequestServiceMessage smRequest, out int iErrCode, out string sErrMsg)
        {
            return CallSabrinaServiceInternal(sUrl, true, sEmailAddress, smRequest, String.Empty, 0, out iErrCode, out sErrMsg);
        }

        /// <summary>
        /// Core transport and error mapping. It encodes the request, posts it as encodedData with a
        /// timeout chosen by command, parses the reply, and turns server codes into either a
        /// returned response or null plus iErrCode and sErrMsg. iPrevErrCode is the code that
        /// caused a resend from CheckErrorCode. A reply repeating that code skips CheckErrorCode,
        /// which keeps resends from recursing without end. bKnownUrl is passed straight to GetUrl.
        /// </summary>
        private static CResponseServiceMessage CallSabrinaServiceInternal(string sUrl, bool bKnownUrl, string sEmailAddress, CRequestServiceMessage smRequest, string sPENId, int iPrevErrCode, out int iErrCode, out string sErrMsg)
        {
            CResponseServiceMessage smResponse = null;
            iErrCode = (int)CErrors.eError.errorNone;
            sErrMsg = "";
            string sAct = "";

            try
            {
                var oPost = new CHttpPostRequest();

                ////=> Set user-agent
                oPost.userAgent = COlState.userAgent;

                sAct = smRequest.Encode();
                oPost.AddPostData("encodedData", sAct);
                if (_lengthyCommandsSet.Contains(smRequest.command))
                {
                    oPost.timeOut = 60;
                }else if (smRequest.command == EMail2Service.smUploadAttachment)
                {
                    oPost.timeOut = 180;
                }

                ////=> POST the information to URL.
                string sResponse = oPost.GetUrl(sUrl, bKnownUrl, ref sErrMsg);
                // An empty reply or any error text from GetUrl counts as a communication error.
                // The reply, error text, command, PEN id, URL and previous code are logged.
                if (sResponse.Length == 0 || sErrMsg.Length > 0)
                {
                    iErrCode = (int)CErrors.eError.errorCommuncationError;
                    CLog.Log(string.Format("CallSabrinaServiceInternal communication error:\n - GetUrl Output: {0}\n - Error Message: {1}\n - Command: {5}\n - Service: {2} ({3})\n - PrevErrCode: {4}", sResponse, sErrMsg, sPENId, sUrl, iPrevErrCode, smRequest.command));
                    return null;
                }

                try
                {
                    // Parsing failures are split: an InvalidEnumArgumentException becomes
                    // errorResponseFormat, and any other exception becomes errorCommuncationError.
                    // Both log the raw reply and return null.
                    smResponse = new CResponseServiceMessage(sResponse);
                }
                catch (InvalidEnumArgumentException oIEAException)
                {
                    iErrCode = (int)CErrors.eError.errorResponseFormat;
                    sErrMsg = "Response format not recognized";
                    CLog.Log(oIEAException, "CallSabrinaServiceInternal", String.Format("CallSabrinaServiceInternal unexpected error:\n  - url: {0}\n  - email address: {1}\n  - Request command: {2}\n  - Request data: {3}\n  - Response (raw): {4}", sUrl, sEmailAddress, smRequest.command, smRequest.data.Encode(), sResponse));
                    return null;
                }
                catch (System.Exception oException)
                {
                    iErrCode = (int)CErrors.eError.errorCommuncationError;
                    sErrMsg = "Error communicating with the service";
                    CLog.Log(oException, "CallSabrinaServiceInternal", String.Format("CallSabrinaServiceInternal unexpected error:\n  - url: {0}\n  - email address: {1}\n  - Request command: {2}\n  - Request data: {3}\n  - Response (raw): {4}", sUrl, sEmailAddress, smRequest.command, smRequest.data.Encode(), sResponse));
                    return null;
                }
                if (smResponse == null)
                {
                    iErrCode = (int)CErrors.eError.errorCommuncationError;
                    sErrMsg = "Response format not recognized";
                    return null;
                }
                // The server's errorRequestFormatNotRecognized reaches callers under the client
                // code errorRequestFormat, with the request and raw reply logged.
                if (smResponse.errCode == (int)CErrors.eError.errorRequestFormatNotRecognized)
                {
                    iErrCode = (int)CErrors.eError.errorRequestFormat;
                    sErrMsg = "Request format was not recognized";
                    CLog.Log(String.Format("CallSabrinaServiceInternal unexpected error:\n  - url: {0}\n  - email address: {1}\n  - Request command: {2}\n  - Request data: {3}\n  - Response (raw): {4}", sUrl, sEmailAddress, smRequest.command, smRequest.data.Encode(), sResponse));
                    return null;
                }

                ////=> This command should return a servicemessage, but the error was not translated properly
                if (smResponse.errCode != (int)CErrors.eError.errorNone && smResponse.errCode != iPrevErrCode)
                {
                    // errorIpNotAllowed bypasses CheckErrorCode and comes back with the response
                    // attached.
                    if (smResponse.errCode == (int)CErrors.eError.errorIpNotAllowed) {
                        iErrCode = (int) CErrors.eError.errorIpNotAllowed;
                        return smResponse;
                    }
                    // CheckErrorCode may show messages, change the response's code to newError,
                    // refresh data and resend, replacing smResponse through ref. That is why
                    // smResponse is checked for null again afterwards. The embedded,
                    // full-secure-inbox and invites-exceeded codes, and newError coming from
                    // errorPasswordProtected, return the response as it is.
                    CheckErrorCode(ref smResponse, smRequest, sPENId, sUrl, sEmailAddress, out iErrCode, out sErrMsg);
                    if (iErrCode == (int)CErrors.eError.errorEmbedded)
                    {
                        return smResponse;
                    }
                    else if (iErrCode == (int)CErrors.eError.errMemberHasFullSecureInbox || iErrCode == (int)CErrors.eError.errMemberInvitesLeftExceeded) {
                        return smResponse;
                    } else if (iErrCode == (int) CErrors.eError.newError && smResponse != null &&
                               smResponse.originalErrCode == (int)CErrors.eError.errorPasswordProtected ) {
                        // retrieve Password Protected messages which also had NEVERANSWER policy
                        return smResponse;
                    }
                }

                if (smResponse == null)
                {
                    CLog.Log(String.Format("CallSabrinaServiceInternal unexpected error (handling):\n  - url: {0}\n  - email address: {1}\n  - Request command: {2}\n  - Request data: {3}\n  - Response: {4} - {5}", sUrl, sEmailAddress, smRequest.command, smRequest.data.Encode(), iErrCode, sErrMsg));
                    return null;
                }


                // From here on, each known code is mapped to a null return with that code in
                // iErrCode. These cases leave sErrMsg as it was, so callers rely on the code.
                if (smResponse.errCode == (int)CErrors.eError.errorActivationExpired)
                {
                    iErrCode = (int)CErrors.eError.errorActivationExpired;
                    return null;
                }
                if (smResponse.errCode == (int)CErrors.eError.errorLoginIncorrect)
                {
                    iErrCode = (int)CErrors.eError.errorLoginIncorrect;
                    return null;
                }
                if (smResponse.errCode == (int)CErrors.eError.errorAccessDeniedEncError)
                {
                    CLog.Log("e1M / selreTec comparison-validation failed while trying to perform a retrieve action from PEN URL " + sUrl + ".");
                    iErrCode = (int)CErrors.eError.errorAccessDeniedEncError;
                    return null;
                }
                // For any command except smPreActivate, a member no longer registered on the PEN
                // gets a message, and the activation matching the request's key is removed from
                // the configuration. errorActivationRemotelyRemoved below removes it the same way
                // but without a message.
                if (smResponse.errCode == (int)CErrors.eError.memberPenNoLongerRegistered && smRequest.command != (EMail2Service.smPreActivate))
                {
                    COlUtils.Show(Toolbar.serviceMsgMemberNotRegistered);
                    CActivation oAct = CConfig.GetActivationByE2UK(smRequest.e2UK);
                    CLog.Log(string.Format("Activation without registration detected. Activation ({0}):  {1} / {2} ({3})", oAct.guid, oAct.email, oAct.pen.penName, oAct.penUrl));
                    CConfig.RemoveActivation(oAct);
                    iErrCode = (int)CErrors.eError.memberPenNoLongerRegistered;
                    return null;
                }
                if (smResponse.errCode == (int)CErrors.eError.errorActivationRemotelyRemoved)
                {
                    CActivation oAct = CConfig.GetActivationByE2UK(smRequest.e2UK);
                    CLog.Log(string.Format("Ghost service notification. Activation ({0}):  {1} / {2} ({3})", oAct.guid, oAct.email, oAct.pen.penName, oAct.penUrl));
                    CConfig.RemoveActivation(oAct);
                    iErrCode = (int)CErrors.eError.errorActivationRemotelyRemoved;
                    return null;
                }
                if (smResponse.errCode == (int)CErrors.eError.clientVersionNotValid)
                {
                    //Request is performing with an invalid Client version (probably due a new package available). Check for update ASAP!
                    iErrCode = (int)CErrors.eError.clientVersionNotValid;
                    return null;
                }
                // Maintenance mode or an inaccessible portal triggers a fresh authority check of
                // the PEN. An invalid or unknown PEN removes the activation after a message.
                // Otherwise the validation time is set to now, and the caller gets
                // silentLoginRequired with a null response.
                if (IsInMaintenanceMode(smResponse.errCode))
                {
                    //check for bad certificate
                    var activation = CConfig.GetActivationByE2UK(smRequest.e2UK);
                    var activationName = activation.GetCaption(true);
                    if (CAuthPenInfo.IsInvalidOrUnknownPEN(CAuthorityServices.GetPenDetails(sPENId, sUrl, "CallSabrinaServiceInternal")))
                    {
                        COlUtils.Show(string.Format(Toolbar.securityUnknownE2CASActivation, activationName));
                        CConfig.RemoveActivation(activation);
                        return null;
                    }
                    //good certificate, delay the next check
                    activation.penDirValidationTimestamp = DateTime.Now;
                    iErrCode = (int)CErrors.eError.silentLoginRequired;
                    return null;
                }
                // newError means a message was already shown; the response is returned so callers
                // still have its payload.
                if (smResponse.errCode == (int)CErrors.eError.newError)
                {
                    iErrCode = (int)CErrors.eError.newError;
                    return smResponse;
                }
                // Any remaining server code is logged and passed to the caller along with the
                // server's description and the response itself.
                if (smResponse.errCode != (int)CErrors.eError.errorNone)
                {
                    iErrCode = smResponse.errCode;
                    CLog.Log("CallSabrinaServiceInternal error:" + 
                        "\n - Command: " + smRequest.command +
                        "\n - Error code: " + iErrCode + 
                        "\n - Description: '" + smResponse.errDesc + "'");
                    
                    sErrMsg = smResponse.errDesc;
                    return smResponse;
                }

                //********* CHECK TOOLBAR VERSION *******
                
                var act = CConfig.GetActivationByE2UK(smRequest.e2UK);

                // On success the reply may name a newer toolbar version. Each activation triggers
                // the update check at most once, through its toolbarUpgradeAvailableNotified flag.
                // When no activation matches the key, the version change is only logged.
                if (smResponse.currentToolbarVersion != null && COlState.toolbarVersion.CompareTo(smResponse.currentToolbarVersion) < 0)
                {
                    CLog.Log(String.Format("========  TOOLBAR UPGRADE AVAILABLE - from '{0}' to '{1}'", COlState.toolbarVersion, smResponse.currentToolbarVersion));

                    if (act != null && !act.toolbarUpgradeAvailableNotified)
                    {
                        CLog.Log("========  TOOLBAR UPGRADE NOTIFIED !!");
                        act.toolbarUpgradeAvailableNotified = true;
                        COlUIHandler.CheckForUpdates(false, false);
                    }
                }
                return smResponse;
            }
            catch (WebException webError)
            {
                // Web exceptions become errorCommuncationError. Other exceptions return null and
                // leave iErrCode at whatever value it held when the exception was raised, which
                // can still be errorNone, so callers recognise this case by the null response.
                CLog.Log(webError, "CallSabrinaServiceInternal", String.Format("CallSabrinaServiceInternal Web Exception:\n  - url: {0}\n  - email address: {1}\n  - Request command: {2}\n  - Request data: {3}", sUrl, sEmailAddress, smRequest.command, sAct));
                iErrCode = (int)CErrors.eError.errorCommuncationError;
                return null;
            }
            catch (System.Exception oException)
            {
                CLog.Log(oException, "CallSabrinaServiceInternal", String.Format("CallSabrinaServiceInternal unexpected error:\n  - url: {0}\n  - email address: {1}\n  - Request command: {2}\n  - Request data: {3}", sUrl, sEmailAddress, smRequest.command, sAct));
                return null;
            }
        }

        /// <summary>
        /// True for onMaintenanceMode and errorPortalNotAccessible; CallSabrinaServiceInternal
        /// gives both codes the same authority recheck.
        /// </summary>
        private static bool IsInMaintenanceMode(int errCode)
        {
            if (errCode == (int) CErrors.eError.onMaintenanceMode ||
                errCode == (int) CErrors.eError.errorPortalNotAccessible)
            {
                return true;
            }
            return false;
        }

        #endregion

        /// <summary>
        /// Obtains a session token for an activation. It posts smLogin directly rather than through
        /// CallSabrinaService, because that path refuses to send without a valid session. When the
        /// PEN directory validation has expired, RefreshPEN runs first, and a null PEN aborts with
        /// false. On success the token is stored with SetSessionToken, and the server version, when
        /// present, with SetPENServerVersion. The request carries an empty session token and the
        /// activation's current version numbers.
        /// </summary>
        internal static bool Login(CActivation oAct, out int iErrCode, out string sErrMsg)
        {
            iErrCode = (int)CErrors.eError.errorNone;
            sErrMsg = "";
            CResponseServiceMessage smResponse = null;
            try
            {
                if (oAct.isPenDirValidationExpired)
                {
                    var pen = RefreshPEN(oAct);
                    if (pen == null) return false;
                }
                var urlUsed = oAct.pen.servicesURL;
                if (string.IsNullOrEmpty(urlUsed))
                {
                    urlUsed = oAct.penUrl;
                }

                ////=> PREPARE the request msg
                var smRequest = new CRequestServiceMessage(EMail2Service.smLogin, CConfig.cpGUID, oAct.e2uk, oAct.penGuid, CConfig.cpType, CConfig.cpVersion, "",
                    oAct.pen.profileVersion, oAct.pen.mediafilesVersion, oAct.pen.captionsVersion, oAct.userServiceVersion, oAct.lastSentItemID);
                var oPost = new CHttpPostRequest();

                ////=> Set user-agent
                oPost.userAgent = COlState.userAgent;

                string sAct = smRequest.Encode();
                oPost.AddPostData("encodedData", sAct);

                ////=> POST the information to URL.  Logging in will return a session token and cache it.
                string sResponse = oPost.GetUrl(urlUsed, true, ref sErrMsg);
                if (sResponse.Length == 0 || sErrMsg.Length > 0)
                {
                    iErrCode = (int)CErrors.eError.errorCommuncationError;
                    CLog.Log(string.Format("Login communication error:\n - GetUrl Output: {0}\n - Error Message: {1}\n - Service: {2} ({3})", sResponse, sErrMsg, oAct.penGuid, urlUsed));
                    return false;
                }

                ////=> Get the response
                try
                {
                    smResponse = new CResponseServiceMessage(sResponse);
                }
                catch (InvalidEnumArgumentException oIEAException)
                {
                    CLog.Log(oIEAException);
                    iErrCode = (int)CErrors.eError.errorResponseFormat;
                    sErrMsg = "Response (login) format not recognized";
                    return false;
                }
                catch (System.Exception oException)
                {
                    CLog.Log(oException);
                    iErrCode = (int)CErrors.eError.errorCommuncationError;
                    sErrMsg = "Response format (login) not recognized";
                    return false;
                }
                if (smResponse == null)
                {
                    iErrCode = (int)CErrors.eError.errorCommuncationError;
                    sErrMsg = "Response format (login) not recognized (unknown)";
                    return false;
                }
                if (smResponse.errCode == (int)CErrors.eError.errorRequestFormatNotRecognized)
                {
                    iErrCode = (int)CErrors.eError.errorRequestFormat;
                    sErrMsg = "Request format was not recognized (501)";
                    return false;
                }
                ////=> This command should return a servicemessage, but the error was not translated properly
                if (smResponse.errCode != (int)CErrors.eError.errorNone)
                {
                    // outdatedUserServiceVersion updates the local activation from this reply and
                    // calls Login again, which builds a new request with the updated
                    // userServiceVersion. This repeats for as long as the server keeps returning
                    // that code.
                    if (smResponse.errCode == (int)CErrors.eError.outdatedUserServiceVersion)
                    {
                        UpdateActivation(oAct, smResponse);
                        smRequest.userServiceVersion = oAct.userServiceVersion;
                        return Login(oAct, out iErrCode, out sErrMsg);
                    }
                    // errorDupAccessDenied removes the activation from the configuration and then
                    // continues to the token check below instead of returning. Every other error
                    // returns false with the server's code and description.
                    if (smResponse.errCode == (int)CErrors.eError.errorDupAccessDenied)
                    {
                        CConfig.RemoveActivation(oAct);
                    }
                    else
                    {
                        iErrCode = smResponse.errCode;
                        sErrMsg = smResponse.errDesc;
                        return false;
                    }
                }

                ////=> SAVE Session token received
                string sToken = smResponse.GetValue("str-token");
                // A reply without a token ends the login with false while iErrCode is still
                // errorNone.
                if (string.IsNullOrEmpty(sToken)) return false;
                oAct.SetSessionToken(sToken, null);

                string sServerVersion = smResponse.GetValue("str-serverVersion");
                if (!String.IsNullOrEmpty(sServerVersion)) {
                    oAct.SetPENServerVersion(sServerVersion);
                }
                return true;
            }
            catch (System.Exception oException)
            {
                CLog.Log(oException);
                return false;
            }
        }

        /// <summary>
        /// Handles server codes that need client action, possibly resending the request; callers
        /// must pass a non-null response. Each pass reacts to the current response code. Version
        /// mismatches refresh the PEN profile, user service data or media files and set iTries to
        /// 1, so a code between 901 and 999 leads to a resend. User-facing refusals show a message
        /// and turn the code into newError. An invalid credential removes the activation, and an
        /// expired session is resent once with the stored token. The loop ends when iTries is 0 or
        /// a branch returns.
        /// </summary>
        private static void CheckErrorCode(ref CResponseServiceMessage oResponse, CRequestServiceMessage oRequest, string sPENGuid, string sUrl, string sEmailAddress, out int iErrCode, out string sErr)
        {
            sErr = string.Empty;
            iErrCode = (int)CErrors.eError.errorNone;
            if (oResponse != null && oResponse.errCode == (int)CErrors.eError.errorNone)
            {
                return;
            }
            CResponseServiceMessage oNewResponse = null;

            iErrCode = oResponse.errCode;
            int iTries = 0;
            do
            {
                // ETag mismatch: the activation for this email and PEN is looked up (returning if
                // there is none), the PEN is refreshed, and the new profile version is put on the
                // request before the resend.
                if (oResponse.errCode == (int)CErrors.eError.errorETagMismatch)
                {
                    CActivation oAct = CConfig.GetActivationByPENGuid(sEmailAddress, sPENGuid);
                    if (oAct == null) return;
                    CPEN oPEN = RefreshPEN(oAct);
                    if (oPEN != null)
                    {
                        oRequest.profileVersion = oPEN.profileVersion;
                        iTries = 1;
                    }
                }
                else if (oResponse.errCode == (int)CErrors.eError.outdatedUserServiceVersion)
                {
                    CActivation oAct = CConfig.GetActivationByPENGuid(sEmailAddress, sPENGuid);
                    if (oAct == null) return;
                    UpdateActivation(oAct, oResponse);
                    oRequest.userServiceVersion = oAct.userServiceVersion;
                    iTries = 1;
                }
                else if (oResponse.errCode == (int)CErrors.eError.errorMediaFilesMismatch)
                {
                    // Media files mismatch: the PEN's service images are refreshed, and the
                    // request carries the PEN's new media files version.
                    CLog.Log("updating PEN icons");
                    CPEN oPEN = CConfig.pens.GetPEN(sPENGuid);
                    UpdateServiceImagesDLL(oPEN, sEmailAddress, oRequest.e2UK, oPEN.servicesURL);
                    oRequest.mediaFilesVersion = oPEN.mediafilesVersion;
                    iTries = 1;
                }
                else if (oResponse.errCode == (int)CErrors.eError.errorNoDomainAccess)
                {
                    COlUtils.Show(Toolbar.serviceMsgNoDomainAccess, Toolbar.serviceMsgNoDomainAccessTitle);
                    oResponse.errCode = iErrCode = (int)CErrors.eError.newError;
                }
                else if (oResponse.errCode == (int)CErrors.eError.memberNotPartOfBlackList)
                {
                    COlUtils.Show(string.Format(Toolbar.serviceMsgBlockedMemeber, oResponse.GetValue("str-invalidRecipients")), Toolbar.serviceMsgBlockedMemeberTitle);
                    oResponse.errCode = iErrCode = (int)CErrors.eError.newError;
                }
                else if (oResponse.errCode == (int)CErrors.eError.memberDoesNotAllowMessages)
                {
                    // Refusal by member policy. With no admin address configured, only a notice is
                    // shown; for invites, a separate message is shown. Otherwise the user may
                    // choose to open a new message to the PEN admin, addressed as Name<address>
                    // when an admin name is set. The finally block turns the code into newError
                    // whatever happens, including exceptions.
                    try
                    {
                        CPEN pen = CConfig.pens.GetPEN(sPENGuid);
                        var adminEmailAddress = pen.penProfile.adminEmailAddress;
                        if (adminEmailAddress.Length < 1)
                        {
                            COlUtils.Show(Toolbar.serviceMsgMemeberNoAccess, Toolbar.serviceMsgMemeberNoAccessTitle);
                        }
                        else if (oRequest.GetValueAsBool("bool-isInvite"))
                        {
                            COlUtils.Show(Toolbar.CClientServices_CheckErrorCode_InvalidActionWithUserGroupProfile);
                        }
                        else if (DialogResult.Yes == COlUtils.Show(Toolbar.serviceMsgMemeberNoAccessContactAdmin, Toolbar.serviceMsgMemeberNoAccessTitle, EMail2MsgBoxType.selretecYesNo))
                        {
                            if (!string.IsNullOrEmpty(pen.penProfile.adminName))
                            {
                                adminEmailAddress = pen.penProfile.adminName + "<" + adminEmailAddress + ">";
                            }
                            COlState.adxModule.CreateNewE1mToPenAdminAsync(adminEmailAddress);

                            iTries = 0;
                        }
                    }
                    finally
                    {
                        iErrCode = (int)CErrors.eError.newError;
                        oResponse.errCode = iErrCode;
                    }

                }
                else if (oResponse.errCode == (int)CErrors.eError.noReply)
                {
                    // noReply and noForward show their message with the PEN name as the title.
                    // Only the response's code becomes newError, while iErrCode keeps the original
                    // code.
                    CPEN oPEN = CConfig.pens.GetPEN(sPENGuid);
                    COlUtils.Show(Toolbar.serviceMsgNoReply, oPEN.penName);
                    oResponse.errCode = (int)CErrors.eError.newError;
                }
                else if (oResponse.errCode == (int)CErrors.eError.noForward)
                {
                    CPEN oPEN = CConfig.pens.GetPEN(sPENGuid);
                    COlUtils.Show(Toolbar.serviceMsgNoForward, oPEN.penName);
                    oResponse.errCode = (int)CErrors.eError.newError;
                }
                else if (oResponse.errCode == (int)CErrors.eError.errorInvalidCredential)
                {
                    // An invalid credential removes the activation matching the request key,
                    // logging its details when an activation is found, and stops retrying.
                    CActivation activation = CConfig.GetActivationByE2UK(oRequest.e2UK);
                    if (activation != null && activation.pen != null)
                    {
                        CLog.Log(string.Format("InvalidCredential error. Activation is removed automatically. Activation ({0}):  {1} / {2} ({3})", activation.guid, activation.email, activation.pen.penName, activation.penUrl));
                    }
                    else if (activation != null)
                    {
                        CLog.Log(string.Format("InvalidCredential error. Activation is removed automatically. Activation ({0}):  {1} ({2})", activation.guid, activation.email, activation.penUrl));
                    }
                    CConfig.RemoveActivation(activation);
                    iTries = 0;
                }
                else if (oResponse.errCode == (int)CErrors.eError.errorNoComputer)
                {
                    CPEN oPEN = CConfig.pens.GetPEN(sPENGuid);
                    COlUtils.Show(Toolbar.serviceMsgMemberBlocked, oPEN.penName);
                    oResponse.errCode = iErrCode = (int)CErrors.eError.newError;
                }
                else if (oResponse.errCode == (int)CErrors.eError.errorNoComputers)
                {
                    CPEN oPEN = CConfig.pens.GetPEN(sPENGuid);
                    COlUtils.Show(string.Format(Toolbar.serviceMsgMembersBlock, oResponse.GetValue("str-invalidRecipients")), oPEN.penName);
                    oResponse.errCode = iErrCode = (int)CErrors.eError.newError;
                }
                else if (oResponse.errCode == (int)CErrors.eError.errorSlipCapPageBannedWordFound)
                {
                    COlUtils.Show(string.Format(Toolbar.serviceMsgBannedWords, oResponse.GetValue("str-bannedWordsFound")));
                    oResponse.errCode = iErrCode = (int)CErrors.eError.newError;
                }
                else if (oResponse.errCode == (int) CErrors.eError.errorDeliveryMethodNotAllowed)
                {
                    oResponse.errCode = iErrCode = (int)CErrors.eError.newError;
                }
                else
                {
                    // The embedded, full-inbox and invites-exceeded codes return straight away
                    // with the server's description. An outdated client starts an update check and
                    // returns newError.
                    if (oResponse.errCode == (int)CErrors.eError.errorEmbedded || 
                        oResponse.errCode == (int)CErrors.eError.errMemberHasFullSecureInbox || 
                        oResponse.errCode == (int)CErrors.eError.errMemberInvitesLeftExceeded)
                    {
                        iErrCode = oResponse.errCode;
                        sErr = oResponse.errDesc;
                        return;
                    }
                    else if (oResponse.errCode == (int)CErrors.eError.outdatedClient)
                    {
                        COlUIHandler.CheckForUpdates(true);//outdated client after installing a new version of the client is a valid condition
                        oResponse.errCode = iErrCode = (int)CErrors.eError.newError;
                        iErrCode = (int)CErrors.eError.newError;
                        return;
                    }
                }

                // Expired session: the token currently stored on the activation is put on the
                // request and the call is made once more. The expired code is passed as
                // iPrevErrCode so that a repeat of it does not come back here, and iTries 0 ends
                // the loop afterwards.
                if (oResponse.errCode == (int)CErrors.eError.errorSessionExpired)
                {
                    CActivation oAct = CConfig.GetActivationByE2UK(oRequest.e2UK);
                    if (oAct != null)
                    {
                        oRequest.sessionToken = oAct.sessionToken;
                        oNewResponse = CallSabrinaServiceInternal(sUrl, true, sEmailAddress, oRequest, sPENGuid, oResponse.errCode, out iErrCode, out sErr);
                        oResponse = oNewResponse;
                        iTries = 0;
                    }
                }
                else if (oResponse.errCode != (int)CErrors.eError.errorNone && oResponse.errCode > 900
                         && oResponse.errCode < 1000 && iTries > 0)
                {
                    // Resend for codes between 901 and 999 when a branch above asked for one. A
                    // null result ends the loop. Otherwise the new response is kept, and a fresh
                    // ETag or user service version mismatch is handled for another pass, while any
                    // other code ends the loop.
                    oNewResponse = CallSabrinaServiceInternal(sUrl, true, sEmailAddress, oRequest, sPENGuid, oResponse.errCode, out iErrCode, out sErr);
                    if (oNewResponse == null)
                    {
                        iTries = 0;
                    }
                    else
                    {
                        oResponse = oNewResponse;
                        if (iErrCode == (int)CErrors.eError.errorETagMismatch)
                        {
                            CActivation oAct = CConfig.GetActivationByPENGuid(sEmailAddress, sPENGuid);
                            if (oAct == null) return;
                            CPEN oPEN = RefreshPEN(oAct);
                            if (oPEN != null)
                            {
                                oRequest.profileVersion = oPEN.profileVersion;
                                iTries = 1;
                            }
                        }
                        else if (iErrCode == (int)CErrors.eError.outdatedUserServiceVersion)
                        {
                            CActivation oAct = CConfig.GetActivationByPENGuid(sEmailAddress, sPENGuid);
                            if (oAct == null) return;
                            UpdateActivation(oAct, oResponse);
                            oRequest.userServiceVersion = oAct.userServiceVersion;
                            iTries = 1;
                        }
                        else
                        {
                            iTries = 0;
                        }
                    }

                }
            } while (iTries > 0);
        }

        /// <summary>
        /// Copies a server reply into the stored activation. Default secure mode and blacklist mode
        /// keep the activation's current values unless the reply names new ones. The version,
        /// names, identities, package and feature set come from the reply and go to
        /// CConfig.UpdateActivation with the final flag set to true.
        /// </summary>
        private static void UpdateActivation(CActivation oAct, CResponseServiceMessage response)
        {
            EDefaultSecure eCurrentDefaultSecureModeCode = oAct.defaultSecureModeCode;
            if (response.Exists("defaultSecureMode"))
            {
                eCurrentDefaultSecureModeCode = CEnumHelper.GetEnumValue<EDefaultSecure>(response.GetValue("defaultSecureMode"));
            }

            EBlacklistMode eCurrentBlacklistModeCode = oAct.blacklistModeCode;
            if (response.Exists("blackListMode"))
            {
                eCurrentBlacklistModeCode = CEnumHelper.GetEnumValue<EBlacklistMode>(response.GetValue("blackListMode"));
            }

            //=> Update data stored locally
            CConfig.UpdateActivation(oAct, response.GetValueAsInt("int-currentVersion"),
                response.GetValue("str-firstName"),
                response.GetValue("str-lastName"),
                eCurrentDefaultSecureModeCode,
                eCurrentBlacklistModeCode,
                new CEncodingList(response.GetValueAsChild("enc-identities")),
                response.GetValue("json-package"),
                response.GetValue("json-featureSet"),
                true);
        }

        /// <summary>
        /// Asks the server which sent messages to sync and starts with the first one. It calls
        /// CallSabrinaServiceInternal directly with the PEN's services URL, so no session check is
        /// done and no returned token is saved. With no last sent item id, the request asks for a
        /// full sync. The comma-separated GUIDs go into settings.rtOps.syncSentItemsList:
        /// "g1,g2,g3" gives three entries, and only g1 goes to ProcessSyncSentItem. Exceptions are
        /// logged and still return the activation's lastSentItemID.
        /// </summary>
        public static string RefreshSentItems(CActivation act)
        {
            try
            {
                if (string.IsNullOrEmpty(act.lastSentItemID))
                {
                    act.lastSentItemID = "";
                }

                // The request is built with smGetPenInfo and then switched to smRecoverSentItems,
                // keeping the activation's key, token and versions set by CreateRequest.
                var smRequest = CreateRequest(EMail2Service.smGetPenInfo, act);
                smRequest.command = EMail2Service.smRecoverSentItems;

                if (string.IsNullOrEmpty(act.lastSentItemID))
                {
                    smRequest.SetValue("bool-syncAll", true);
                }
                // Sometimes the temporary lastSyncSentItems is left dirty and can't be processed 
                CConfig.settings.rtOps.syncSentItemsList = new List<string>();

                int iErr;
                string sErr;
                CResponseServiceMessage response = CallSabrinaServiceInternal(act.pen.servicesURL, true, act.email, smRequest, act.penGuid, 0, out iErr, out sErr);
                lastErrCode = iErr;
                lastErrDesc = sErr;
                if (response == null || iErr != (int)CErrors.eError.errorNone && iErr != (int)CErrors.eError.errCommAttach)
                {
                    // Every failure resets the list to null, so no partly filled sync list is left
                    // in settings.
                    CConfig.settings.rtOps.syncSentItemsList = null;
                    return null;
                }

                // A reply with an empty lastSentItemGUID is logged as a system error and treated
                // as a failure.
                if (string.IsNullOrEmpty(response.lastSentItemGUID))
                {
                    CConfig.settings.rtOps.syncSentItemsList = null;
                    CLog.Log(@"SYSTEM ERROR. The Response.lastSentItemID is empty.");
                    return null;
                }

                var sMisMatchedGuids = response.GetValue("str-sentMsgGuids");
                if (string.IsNullOrEmpty(sMisMatchedGuids))
                {
                    CConfig.settings.rtOps.syncSentItemsList = null;
                    return null;
                }

                var guids = new List<string>(sMisMatchedGuids.Split(','));
                if (guids == null || guids.Count == 0)
                {
                    return null;
                }
                else
                {
                    CConfig.settings.rtOps.syncSentItemsList = guids;
                    ProcessSyncSentItem(act.guid, guids[0]);
                }
            }
            catch (System.Exception exp)
            {
                CLog.Log(exp);
            }

            return act.lastSentItemID;
        }

        /// <summary>
        /// Creates and sends a plain-text Outlook mail item that marks one sent item for sync. The
        /// subject comes from resources, and the body embeds JSON with the activation and message
        /// GUIDs, such as {"actGUID":"A","msgGUID":"M"}. The item is registered with the sent-items
        /// folder handler and passed to SendStopper.Stop before being saved and sent. Exceptions
        /// are logged, and the COM object is released in finally on every path.
        /// </summary>
        public static void ProcessSyncSentItem(string sActGuid, string sMsgGuid)
        {
            _MailItem item = null;
            try
            {
                logger.Trace("Processing sync sent item...");
                item = COlState.adxModule.outlookApp.CreateItem(OlItemType.olMailItem) as _MailItem;
                item.To = "void@mailbox.example"; //Don't resolve user email address
                item.Subject = Toolbar.CClientServices_ProcessSyncSentItem_AutomaticSYNCSecureMessageTextInSubject;

                var kvp = new Dictionary<string, string>
                {
                    {"actGUID", sActGuid},
                    {"msgGUID", sMsgGuid}
                };
                item.BodyFormat = OlBodyFormat.olFormatPlain;
                item.Body = string.Format(Toolbar.CClientServices_ProcessSyncSentItem_SentItemsSYNCProcessTemporarySecureNotificationInBody, Serializer.Serialize(kvp));

                //Save to folders in order to act later on the Send/Receive event.
                AddinModule.CurrentInstance.sentItemsEvents.RegisterSentItemFolder(item);

                SendStopper.Stop(item);
                item.Save();

                item.Send();
                return;
            }
            catch (System.Exception exception)
            {
                CLog.Log(exception);
            }
            finally
            {
                COlUtils.ReleaseCOMObjects(new[] { item });
            }
        }

        #region Refresh Data

        /// <summary>
        /// Rechecks the activation's PEN against the authority and reloads its details. The
        /// validation time is cleared first, so any failure leaves no recent validation time on the
        /// activation. An invalid or unknown PEN is reported and the activation removed. A null
        /// result only logs. A result that is not valid shows an integrity warning but keeps the
        /// activation. Only after these checks pass are the timestamp and the PEN details updated,
        /// through the public GetPENDetails.
        /// </summary>
        private static CPEN RefreshPEN(CActivation oAct)
        {
            if (oAct == null)
            {
                return null;
            }

            oAct.penDirValidationTimestamp = null; //expire to next login

            //=> Get and Validate PEN Authority Info
            var authInfo = CAuthorityServices.GetPenDetails(oAct.penGuid, oAct.penUrl, @"Profile Update");
            var activationName = oAct.GetCaption(true);

            if (CAuthPenInfo.IsInvalidOrUnknownPEN(authInfo))
            {
                COlUtils.Show(string.Format(Toolbar.securityUnknownE2CASActivation, activationName), Toolbar.CClientServices_RefreshPEN_SecurityCheckTitle);
                CConfig.RemoveActivation(oAct);
                return null;
            }

            if (authInfo == null)
            {
                CLog.Log("Can't get pen info for pen.");
                return null;
            }
            if (!authInfo.isValid)
            {
                COlUtils.Show(string.Format(Toolbar.CClientServices_RefreshPEN_UnconfirmableSecureMessageIntegrityError, activationName), Toolbar.CClientServices_RefreshPEN_SecurityCheckTitle);
                return null;
            }

            //set authority expire time to next login.
            oAct.penDirValidationTimestamp = DateTime.Now;

            //=> Now we can get the PEN details.
            return GetPENDetails(oAct.e2uk, authInfo);
        }

        /// <summary>
        /// Calls smGetServiceImages with the activation key for this PEN, giving no PEN id for
        /// logging. On errorNone, the PEN's icons are reset and its details saved; the response
        /// content is not read here. Errors and exceptions are logged and return false.
        /// </summary>
        public static bool UpdateServiceImagesDLL(CPEN oPEN, string sEmailAddress, string sE2UK, string sUrl)
        {
            try
            {
                ////=> PREPARE the request msg
                var smRequest = CreateRequest(EMail2Service.smGetServiceImages, sE2UK, oPEN.penGuid);
                int iErr;
                string sErr;
                CResponseServiceMessage response = CallSabrinaServiceInternal(sUrl, true, sEmailAddress, smRequest, String.Empty, 0, out iErr, out sErr);
                if (response == null || iErr != (int)CErrors.eError.errorNone)
                {
                    CLog.Log("Error calling the UpdateServiceImagesDLL service.  Message: " + sErr);
                    return false;
                }

                oPEN.ResetPENIcons();
                CConfig.pens.SavePENDetails(oPEN.penGuid, oPEN);
                return true;
            }
            catch (System.Exception oException)
            {
                CLog.Log(oException);
                return false;
            }
        }
        #endregion
    }
}
