/*
 * Sends requests of an activation to its messaging service. CreateRequest stamps a request with
 * the activation's key, PEN, session and version fields. CallService runs the exchange on a task,
 * logs in first when no valid session exists, and turns any nonzero final code into a
 * MessagingException. CallSabrinaServiceInternal posts the encoded request, decodes the reply and
 * maps service codes to local ones. CheckErrorCode repairs what it can by refreshing the PEN,
 * updating the activation or logging in again, then re-posts with the handled code as
 * iPrevErrCode. Some outcomes remove activations from the shared configuration or show message
 * boxes.
 */
using System;
using System.Collections.Generic;
using galvadex.Utils;
using System.ComponentModel;
using System.Net;
using galvadex.Client.COMAddin.OL.Implementation.Async;
using EMail2Service = galvadex.Client.COMAddin.OL.Legacy.EMail2Service;

namespace galvadex.Client.COMAddin.OL.Implementation
{
    /// <summary>
    /// Sabrina 1.0 MessagingServiceClient implementation.
    /// </summary>
    public class MessagingServiceClient
    {
        /// <summary>
        /// Creates a blank messaging service request with the version and id details of the activation.
        /// </summary>
        /// <param name="eService">The service to call.</param>
        /// <param name="oAct">The activation to use (optional). If non-null, determines the user key, PEN, session and versions; if null, uses the defaults.</param>
        /// <returns>The newly created communication object that is ready to have the calling method fill in the necessary fields for that service.</returns>
        public CRequestServiceMessage CreateRequest(EMail2Service eService, CActivation oAct)
        {
            // With no activation, the eight-argument constructor is used: the client GUID, a blank
            // key and PEN id, and four zeros. There is no client type or version, session token or
            // last sent item.
            if (oAct == null)
            {
                return new CRequestServiceMessage(eService,
                                    CConfig.cpGUID, "",
                                    "",
                                    0, 0, 0, 0);
            }
            else
            {
                // The profile, media files and captions versions come from the activation's PEN,
                // so the request tells the service which PEN assets this client holds.
                // CheckErrorCode handles a profile mismatch (901) and a media files update (902)
                // by refreshing these versions and resending.
                var pen = oAct.pen;
                return new CRequestServiceMessage(eService,
                                    CConfig.cpGUID, oAct.e2uk,
                                    oAct.penGuid,
                                    CConfig.cpType, CConfig.cpVersion,
                                    oAct.sessionToken,
                                    pen.profileVersion, pen.mediafilesVersion, pen.captionsVersion,
                                    oAct.userServiceVersion,
                                    oAct.lastSentItemID);
            }
        }

        /// <summary>
        /// Calls the PEN service with the specified request on a background task.
        /// </summary>
        /// <param name="oAct">The activation of the user to serve. Determines the service URL to use and other parameters as necessary.</param>
        /// <param name="smRequest">The request structure with all of the required and optional fields specified.</param>
        /// <returns>The response from the service. Do not assume that it is non-null.</returns>
        /// <remarks>
        /// <para>This modifies <paramref name="smRequest"/> and logs in first when the activation has no valid session.</para>
        /// <para>A failed login or a service error code faults the task with a <see cref="MessagingException"/>.</para>
        /// </remarks>
        public async System.Threading.Tasks.Task<CResponseServiceMessage> CallService(CActivation oAct, CRequestServiceMessage smRequest)
        {
            // The exchange is blocking HTTP work, so it is wrapped in Task.Factory.StartNew and
            // awaited. Exceptions thrown inside, MessagingException included, fault the task and
            // are rethrown at the await.
            var result = await System.Threading.Tasks.Task<CResponseServiceMessage>.Factory.StartNew(() =>
            {
                // This is only logged: a call from the UI thread is allowed, but it blocks nothing
                // else here because the work runs inside the task.
                if (OutlookTaskRunner.IsOutlookUIThread)
                {
                    CLog.Debug("Calling Sabrina from UI thread.");
                }

                // Shared by Login and the service call below; the service call overwrites whatever
                // Login left in them.
                int errCode;
                string errMsg;

                // Get the PEN URL from the activation details.
                string sUrl = oAct.pen.servicesURL;

                // An empty services URL on the PEN falls back to the URL saved on the activation.
                // The log records the PEN fields that explain why.
                if (string.IsNullOrEmpty(sUrl))
                {
                    CLog.Log(string.Format("Detected missing PEN URL on CallSabrinaService. Using previously cached location detected on Activation.\n" +
                                           " - PEN isDummy: {0}, name: {1}\n" +
                                           " - ServiceURL: {2}",
                                           oAct.pen.isDummy, oAct.pen.penName, oAct.pen.servicesURL));

                    sUrl = oAct.penUrl;
                }

                // Check for any existing session token and login if it's not available.
                if (oAct.hasValidSession)
                {
                    // A still-valid token is copied as is. Otherwise Login first stores a fresh
                    // token and user service version on the activation, and both are then copied
                    // into the request.
                    smRequest.sessionToken = oAct.sessionToken;
                }
                else if (Login(oAct, out errCode, out errMsg))
                {
                    smRequest.sessionToken = oAct.sessionToken;
                    smRequest.userServiceVersion = oAct.userServiceVersion;
                }
                else
                {
                    // A failed login ends the call before anything is posted. errMsg can be empty,
                    // for example when the login reply had no token and Login left the code at 0.
                    throw new MessagingException(errMsg, errCode);
                }

                // Applied on every path that reaches this point, whichever branch above supplied
                // the token.
                smRequest.UpdateSessionToken(oAct.sessionToken);

                // bKnownUrl is true because the URL comes from the activation. iPrevErrCode 0
                // means no code has been handled yet, so any service error in the reply may go
                // through CheckErrorCode.
                var response = CallSabrinaServiceInternal(sUrl, true, oAct.email, smRequest, oAct.penGuid, 0, out errCode, out errMsg);

                // Every nonzero local code fails the task, even when a response object came back
                // (such as 25, -1 or a plain service error). Callers therefore only receive a
                // response when the final code is 0, and it may still be null.
                if (errCode != 0) throw new MessagingException(errMsg, errCode);

                // A reply that carries a new session token replaces the one on the activation, so
                // requests built later from the activation carry it.
                if (response != null && !string.IsNullOrEmpty(response.sessionToken))
                {
                    oAct.sessionToken = response.sessionToken;
                }

                return response;
            });

            return result;
        }

        /// <summary>
        /// Calls the specified PEN service with the specified request.
        /// </summary>
        /// <param name="sUrl">The service URL to use.</param>
        /// <param name="smRequest">The request structure with all of the required and optional fields specified.</param>
        /// <param name="bKnownUrl">Specifies whether or not the specified URL is known (on the user device via an activation).</param>
        /// <param name="sEmailAddress">The user's email address.</param>
        /// <param name="sPENId">The PEN guid.</param>
        /// <param name="iPrevErrCode">The error code previously handled and retried here.</param>
        /// <param name="iErrCode">Output; the generic service communication error that occurred, if any.</param>
        /// <param name="sErrMsg">Output; the descriptive service communication error that occurred, if any.</param>
        /// <returns>The response from the service. Do not assume that it is non-null after this call, but instead use the error code/message to find out why it's null.</returns>
        /// <remarks>
        /// <para>This performs the encoding, communication and most processing of the service responses, or returns a generic code to be handled by the caller.</para>
        /// </remarks>
        private CResponseServiceMessage CallSabrinaServiceInternal(string sUrl,
                                                                   bool bKnownUrl,
                                                                   string sEmailAddress,
                                                                   CRequestServiceMessage smRequest,
                                                                   string sPENId,
                                                                   int iPrevErrCode,
                                                                   out int iErrCode,
                                                                   out string sErrMsg)
        {
            // Outputs start as success with an empty message; each early return below sets its own
            // code.
            CResponseServiceMessage result = null;
            iErrCode = 0;
            sErrMsg = "";
            // this string type return is used to get information from the CHttpPostRequest (error messages or null response).
            string url;
            // Declared outside the try so that both exception handlers at the end can log the
            // encoded request.
            string encodedDataString = ""; // for error reporting only
            try
            {
                // it is assumed that URL Encoded Form is used in all interactions
                CHttpPostRequest postData = new CHttpPostRequest(EFormEncType.URLEncodedFormat);

                postData.userAgent = COlState.userAgent;

                // The whole request is serialized into one string and sent as a single form field
                // named encodedData.
                encodedDataString = smRequest.Encode();

                // use a fixed name for the parameter
                postData.AddPostData("encodedData", encodedDataString);

                // Commands in _lengthyCommandsSet get a timeOut of 60 and SendFile gets 180. Every
                // other command keeps the default of CHttpPostRequest.
                if (_lengthyCommandsSet.Contains(smRequest.command))
                {
                    postData.timeOut = 60;
                }
                else if (smRequest.command == EMail2Service.SendFile)
                {
                    postData.timeOut = 180;
                }

                // GetUrl posts the form and returns the raw reply text. It can report a transport
                // problem through sErrMsg rather than by throwing.
                url = postData.GetUrl(sUrl, bKnownUrl, ref sErrMsg);

                // analyze the response from the service before attempting to decode it
                if (url.Length == 0 || sErrMsg.Length > 0)
                {
                    // generic communication error from the service call to Sabrina
                    iErrCode = -2;
                    // An empty reply or any GetUrl message is local code -2, with the GetUrl
                    // message passed out unchanged and no response.
                    CLog.Log(string.Format("CallSabrinaServiceInternal communication error:\n" +
                                           " - GetUrl Output: {0}\n" +
                                           " - Error Message: {1}\n" +
                                           " - Command: {5}\n" +
                                           " - Service: {2} ({3})\n" +
                                           " - PrevErrCode: {4}",
                                           url, sErrMsg, sPENId, sUrl, iPrevErrCode, smRequest.command));

                    return null;
                }

                // Decode using a generic set of fields specified to contain the error code and the status code.
                try
                {
                    // Parse failures are split by type. An InvalidEnumArgumentException, a value
                    // outside a known enumeration, becomes -9; any other parse exception becomes
                    // -2. Both log the raw reply.
                    result = new CResponseServiceMessage(url);
                }
                catch (InvalidEnumArgumentException ex)
                {
                    iErrCode = -9;
                    sErrMsg = "Response format not recognized";

                    CLog.Log(ex, "CallSabrinaServiceInternal", string.Format("CallSabrinaServiceInternal unexpected error:\n" +
                                                                             "  - url: {0}\n" +
                                                                             "  - email address: {1}\n" +
                                                                             "  - Request command: {2}\n" +
                                                                             "  - Request data: {3}\n" +
                                                                             "  - Response (raw): {4}",
                                                                             sUrl, sEmailAddress, smRequest.command, smRequest.data.Encode(), url));

                    return null;
                }
                catch (Exception ex)
                {
                    iErrCode = -2;
                    sErrMsg = "Error communicating with the service";

                    CLog.Log(ex, "CallSabrinaServiceInternal", string.Format("CallSabrinaServiceInternal unexpected error:\n" +
                                                                             "  - url: {0}\n" +
                                                                             "  - email address: {1}\n" +
                                                                             "  - Request command: {2}\n" +
                                                                             "  - Request data: {3}\n" +
                                                                             "  - Response (raw): {4}",
                                                                             sUrl, sEmailAddress, smRequest.command, smRequest.data.Encode(), url));

                    return null;
                }

                // A null result without an exception still counts as an unrecognized reply, code
                // -2.
                if (result == null)
                {
                    iErrCode = -2;
                    sErrMsg = "Response format not recognized";
                    return null;
                }

                // A service code of 501 means the service could not read the request. It is
                // reported locally as -8, and the request data is logged for comparison.
                if (result.errCode == 501)
                {
                    // The service did not recognize the request format.
                    iErrCode = -8;
                    sErrMsg = "Request format was not recognized";

                    CLog.Log(string.Format("CallSabrinaServiceInternal unexpected error:\n" +
                                           "  - url: {0}\n" +
                                           "  - email address: {1}\n" +
                                           "  - Request command: {2}\n" +
                                           "  - Request data: {3}\n" +
                                           "  - Response (raw): {4}",
                                           sUrl, sEmailAddress, smRequest.command, smRequest.data.Encode(), url));

                    return null;
                }



                // CheckErrorCode runs only for a code that differs from iPrevErrCode, so a re-post
                // does not handle the same code again. Example: a first reply of 901 (iPrevErrCode
                // 0) refreshes the PEN and re-posts with iPrevErrCode 901. If that reply is 901
                // again, this block is skipped and the generic branch returns it with iErrCode
                // 901.
                if (result.errCode != 0 &&
                    result.errCode != iPrevErrCode)
                {
                    // 25 goes straight back with the response, with no dialog, activation change
                    // or retry.
                    if(result.errCode == 25)
                    {
                        // return immediately -- no checking or anything else.
                        iErrCode = 25;

                        return result;
                    }

                    // result is passed by ref because CheckErrorCode may replace it with a retried
                    // reply, which can be null, or rewrite its errCode, for example to -1 after
                    // showing a message. The checks below read the possibly changed result.
                    CheckErrorCode(ref result,
                                   smRequest,
                                   sPENId,
                                   sUrl,
                                   sEmailAddress,
                                   out iErrCode,
                                   out sErrMsg);

                    // 915 comes back from CheckErrorCode with the service description in sErrMsg,
                    // and the response is returned without further processing.
                    if (iErrCode == 915)
                    {
                        return result;
                    }

                    // 36 and 37 are passed through the same way as 915.
                    if (iErrCode == 36 ||
                        iErrCode == 37)
                    {
                        return result;
                    }

                    // A -1 whose originalErrCode is 20 is the case where CheckErrorCode answered a
                    // 20 by starting an update check; the response is returned at once.
                    if (iErrCode == -1 &&
                        result != null &&
                        result.originalErrCode == 20)
                    {
                        return result;
                    }
                }

                if (result == null)
                {
                    // Reached when CheckErrorCode replaced the response with a null retry result.
                    // The code and message from that retry are logged and kept as the outputs.
                    CLog.Log(string.Format("CallSabrinaServiceInternal unexpected error (handling):\n" +
                                           "  - url: {0}\n" +
                                           "  - email address: {1}\n" +
                                           "  - Request command: {2}\n" +
                                           "  - Request data: {3}\n" +
                                           "  - Response: {4} - {5}",
                                           sUrl, sEmailAddress, smRequest.command, smRequest.data.Encode(), iErrCode, sErrMsg));

                    return null;
                }

                #region Other Error Code/Status Processing

                // 912, 5 and 19 are each passed out as the local code with no response and no
                // message; 19 is also logged with the PEN URL.
                if (result.errCode == 912)
                {
                    iErrCode = 912;
                    return null;
                }
                else if (result.errCode == 5)
                {
                    iErrCode = 5;
                    return null;
                }
                else if (result.errCode == 19)
                {
                    CLog.Log("e1M / selreTec comparison-validation failed while trying to perform a retrieve action from PEN URL " + sUrl + ".");
                    iErrCode = 19;
                    return null;
                }
                else if (result.errCode == 920 &&
                    smRequest.command != EMail2Service.CreateRequestMembership) // SPECIAL LOGIC HERE - CreateRequestMembership is sent before the membership exists.
                {
                    // 920 means the activation is not registered. The user is told, the activation
                    // found by the request's e2UK is removed from configuration, and 920 is
                    // returned. CreateRequestMembership is excluded because it is sent before the
                    // membership exists, so for that command 920 reaches the generic error branch.
                    COlUtils.Show(Client.COMAddin.OL.Properties.Toolbar.serviceMsgMemberNotRegistered);
                    var act = CConfig.GetActivationByE2UK(smRequest.e2UK);
                    CLog.Log(string.Format("Activation without registration detected. Activation ({0}):  {1} / {2} ({3})",
                                           act.guid, act.email, act.pen.penName, act.penUrl));
                    CConfig.RemoveActivation(act);
                    iErrCode = 920;
                    return null;
                }
                else if (result.errCode == 917)
                {
                    // 917 removes the matching activation the same way, but shows nothing before
                    // returning 917.
                    var ghostActivation = CConfig.GetActivationByE2UK(smRequest.e2UK);
                    CLog.Log(string.Format("Ghost service notification. Activation ({0}):  {1} / {2} ({3})",
                                           ghostActivation.guid, ghostActivation.email, ghostActivation.pen.penName, ghostActivation.penUrl));
                    CConfig.RemoveActivation(ghostActivation);
                    iErrCode = 917;
                    return null;
                }
                else if (result.errCode == 20)
                {
                    // 20 is returned as the local code with no response.
                    iErrCode = 20;
                    return null;
                }
                else if (IsInMaintenanceMode(result.errCode))
                {
                    // PEN Directory check required...
                    var act = CConfig.GetActivationByE2UK(smRequest.e2UK);
                    string actCaption = act.GetCaption(true);

                    // Only code 50 counts as maintenance here. The PEN is checked with the
                    // authority service: an invalid or unknown PEN shows a warning naming the
                    // activation and removes it. A valid one renews the validation timestamp and
                    // the call reports 999.
                    var penInfo = CAuthorityServices.GetPenDetails(sPENId,
                                                                   sUrl,
                                                                   "CallSabrinaServiceInternal");

                    if (CAuthPenInfo.IsInvalidOrUnknownPEN(penInfo))
                    {
                        // Evidence that the PEN URL has been compromised or the PEN landing page is down. Either way
                        // the workstation user should be told to contact their PEN administrator.
                        COlUtils.Show(
                            string.Format(Client.COMAddin.OL.Properties.Toolbar.securityUnknownE2CASActivation,
                                          actCaption));

                        CConfig.RemoveActivation(act);
                        // After the removal the call returns null, and iErrCode keeps the value
                        // CheckErrorCode left, normally 50.
                        return null;
                    }

                    // This is the same PEN directory validation timestamp that RefreshPEN clears
                    // and sets; the call still fails with 999.
                    act.penDirValidationTimestamp = DateTime.Now;

                    iErrCode = 999;
                    return null;
                }
                else if (result.errCode == -1)
                {
                    // -1 is what CheckErrorCode leaves after handling a code itself, usually by
                    // showing the user a message (905, 906, 15, 16, 17). The response is returned
                    // with that code.
                    iErrCode = -1;

                    return result;
                }
                else if (result.errCode != 0)
                {
                    // Any other nonzero code is passed out with the service description as the
                    // message and the response attached.
                    iErrCode = result.errCode;
                    CLog.Log("CallSabrinaServiceInternal error:\n" +
                             " - Command: " + smRequest.command + "\n" +
                             " - Error code: " + iErrCode + "\n" +
                             " - Description: '" + result.errDesc + "'");
                    sErrMsg = result.errDesc;
                    return result;
                }

                #endregion

                // Only a reply with code 0 reaches here. It may carry a newer toolbar version or a
                // new last sent item GUID. At most one of the two is acted on per reply, and the
                // upgrade check comes first.
                var activation = CConfig.GetActivationByE2UK(smRequest.e2UK);
                if(result.currentToolbarVersion != null && COlState.toolbarVersion.CompareTo(result.currentToolbarVersion) < 0)
                {
                    CLog.Log("========  TOOLBAR UPGRADE AVAILABLE - from '" + COlState.toolbarVersion + "' to '" + result.currentToolbarVersion + "'");

                    // The log line repeats on every such reply. The flag set on the activation
                    // stops later replies for the same activation from prompting again, and
                    // nothing is shown when no activation matches.
                    if(activation != null && !activation.toolbarUpgradeAvailableNotified)
                    {
                        CLog.Log("========  TOOLBAR UPGRADE NOTIFIED !!");
                        activation.toolbarUpgradeAvailableNotified = true;
                        COlUIHandler.CheckForUpdates(false, false);
                    }
                }
                else if (activation != null && activation.pen != null && activation.pen.penProfile.syncSentItems && !string.IsNullOrEmpty(result.lastSentItemGUID))
                {
                    // The sync runs when the PEN profile enables it and the activation's saved
                    // last sent item ID is empty or differs from the GUID in the reply. The
                    // refresh itself runs inside Features.Locks.SyncSentRun.
                    if (string.IsNullOrEmpty(activation.lastSentItemID) ||
                        activation.lastSentItemID != result.lastSentItemGUID)
                    {
                        Features.Locks.SyncSentRun(() =>
                        {
                            // Skip the refresh when a sent items list already exists, to avoid duplicate retrieve requests.
                            if (!CConfig.settings.rtOps.syncSentItemsListExist)
                            {
                                CClientServices.RefreshSentItems(activation);
                            }
                        });
                    }
                }
                
                return result;
            }
            catch (WebException ex)
            {
                // Transport exceptions become -2. sErrMsg keeps whatever GetUrl set, possibly
                // empty, and the encoded request is logged.
                iErrCode = -2;
                CLog.Log(ex, "CallSabrinaServiceInternal", string.Format("CallSabrinaServiceInternal Web Exception:\n" +
                                                                         "  - url: {0}\n" +
                                                                         "  - email address: {1}\n" +
                                                                         "  - Request command: {2}\n" +
                                                                         "  - Request data: {3}",
                                                                         sUrl, sEmailAddress, smRequest.command, encodedDataString));

                return null;
            }
            catch (Exception ex)
            {
                // Either a service misconfiguration, program corruption, or other catastrophic problem.
                CLog.Log(ex, "CallSabrinaServiceInternal", string.Format("CallSabrinaServiceInternal unexpected error:\n" +
                                                                         "  - url: {0}\n" +
                                                                         "  - email address: {1}\n" +
                                                                         "  - Request command: {2}\n" +
                                                                         "  - Request data: {3}",
                                                                         sUrl, sEmailAddress, smRequest.command, encodedDataString));

                // iErrCode is not changed here, so it keeps whatever was set before the exception,
                // 0 if nothing was. A caller may then see success with a null response.
                return null;
            }
        }

        /// <summary>
        /// Only errCode 50 counts as maintenance mode.
        /// </summary>
        private bool IsInMaintenanceMode(int errCode)
        {
            if (errCode == 50)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Resolves a service error. Some codes are fixed locally and the request is re-posted: a
        /// PEN refresh for 901, an activation update for 916, new media files for 902, a fresh
        /// login for 811. Others are shown to the user and rewritten to -1, and a few are passed
        /// through. oResponse may be replaced by the retried reply; iErrCode and sErr end with the
        /// last outcome. retryCount acts as a flag: 1 asks for another pass of the loop, 0 ends it.
        /// </summary>
        private void CheckErrorCode(ref CResponseServiceMessage oResponse, CRequestServiceMessage oRequest, string sPENGuid, string sUrl, string sEmailAddress, out int iErrCode, out string sErr)
        {
            #region Error Handling

            sErr = string.Empty;
            iErrCode = 0;

            // A success response needs no handling and leaves the outputs at 0 and empty.
            if (oResponse != null && oResponse.errCode == 0)
                return;

            CResponseServiceMessage oRpsNew = null;
            // Until a branch changes it, the local code equals the service code, so codes with no
            // branch leave unchanged.
            iErrCode = oResponse.errCode;
            int retryCount = 0;

            // Sabrina 1.0
            do
            {
                // First chain: act on the current code. A 9xx code whose branch sets retryCount to
                // 1 is re-posted by the second chain further down.
                if (oResponse.errCode == 901)
                {
                    // Means the client's PEN does not match the server, and the PEN will have to be updated.
                    var activation = CConfig.GetActivationByPENGuid(sEmailAddress, sPENGuid);
                    // Without an activation for this email and PEN, the method returns with
                    // iErrCode still 901 and the response unchanged.
                    if (activation == null) return;
                    var pen = RefreshPEN(activation);

                    // When RefreshPEN returns null, retryCount stays 0 and 901 goes back to the
                    // caller; RefreshPEN may already have removed the activation.
                    if (pen != null)
                    {
                        oRequest.profileVersion = pen.profileVersion;
                        retryCount = 1;
                    }
                }
                else if (oResponse.errCode == 916)
                {
                    // Means the client's user service does not match the server, and the activation will have to be updated.
                    var activation = CConfig.GetActivationByPENGuid(sEmailAddress, sPENGuid);
                    if (activation == null) return;

                    // Stores the new user service version and profile fields from the error reply,
                    // so the resent request carries the updated version.
                    UpdateActivation(activation, oResponse);

                    oRequest.userServiceVersion = activation.userServiceVersion;
                    retryCount = 1;
                }
                else if (oResponse.errCode == 902)
                {
                    CLog.Log("updating PEN icons");
                    var pen = CConfig.pens.GetPEN(sPENGuid);
                    // Updates the PEN's service images, then the request is resent with the PEN's
                    // current media files version.
                    CClientServices.UpdateServiceImagesDLL(pen, sEmailAddress, oRequest.e2UK, pen.servicesURL);

                    oRequest.mediaFilesVersion = pen.mediafilesVersion;
                    retryCount = 1;
                }
                else if (oResponse.errCode == 905)
                {
                    // 905, 906, 15, 16 and 17 show a message, with 906, 16 and 17 inserting values
                    // named in the response. They rewrite both the response code and the local
                    // code to -1, so there is no retry.
                    COlUtils.Show(Client.COMAddin.OL.Properties.Toolbar.serviceMsgNoDomainAccess, Client.COMAddin.OL.Properties.Toolbar.serviceMsgNoDomainAccessTitle);
                    oResponse.errCode = iErrCode = -1;
                }
                else if (oResponse.errCode == 906)
                {
                    COlUtils.Show(
                        string.Format(Client.COMAddin.OL.Properties.Toolbar.serviceMsgBlockedMemeber,
                                      oResponse.GetValue("str-invalidRecipients")),
                        Client.COMAddin.OL.Properties.Toolbar.serviceMsgBlockedMemeberTitle);
                    oResponse.errCode = iErrCode = -1;
                }
                else if (oResponse.errCode == 907)
                {
                    // The try/finally makes every exit of this branch end with -1 on both the
                    // local and response codes. That includes the break statements, which leave
                    // the do-while loop.
                    try
                    {
                        var pen = CConfig.pens.GetPEN(sPENGuid);
                        string sAdminEmail = pen.penProfile.adminEmailAddress;
                        // With no administrator address, the user only gets the no-access message.
                        if (sAdminEmail.Length < 1)
                        {
                            COlUtils.Show(
                                Client.COMAddin.OL.Properties.Toolbar.serviceMsgMemeberNoAccess,
                                Client.COMAddin.OL.Properties.Toolbar.serviceMsgMemeberNoAccessTitle);
                            break;
                        }

                        // User asked to send an invite for a group which can't be invited
                        if (oRequest.GetValueAsBool("bool-isInvite"))
                        {
                            COlUtils.Show(
                                Client.COMAddin.OL.Properties.Toolbar.CClientServices_CheckErrorCode_InvalidActionWithUserGroupProfile);
                            break;
                        }

                        // The user is asked whether to write to the PEN administrator. On Yes, a
                        // new message is opened, addressed to adminName followed by the address in
                        // angle brackets when a name is set, or to the bare address otherwise.
                        var result = COlUtils.Show(
                                                       Client.COMAddin.OL.Properties.Toolbar.
                                                           serviceMsgMemeberNoAccessContactAdmin,
                                                       Client.COMAddin.OL.Properties.Toolbar.
                                                           serviceMsgMemeberNoAccessTitle,
                                                       Legacy.EMail2MsgBoxType.selretecYesNo);
                        if (result == System.Windows.Forms.DialogResult.Yes)
                        {
                            if (!string.IsNullOrEmpty(pen.penProfile.adminName))
                            {
                                sAdminEmail = pen.penProfile.adminName + "<" + sAdminEmail + ">";
                            }

                            COlState.adxModule.CreateNewE1mToPenAdminAsync(sAdminEmail);
                            // No retry in either case; the loop ends because the code becomes -1
                            // and retryCount is 0.
                            retryCount = 0;
                        }
                    }
                    finally
                    {
                        iErrCode = -1;
                        oResponse.errCode = iErrCode;
                    }
                }
                else if (oResponse.errCode == 908)
                {
                    var pen = CConfig.pens.GetPEN(sPENGuid);
                    COlUtils.Show(Client.COMAddin.OL.Properties.Toolbar.serviceMsgNoReply, pen.penName);
                    // 908 and 909 show a message with the PEN name and set only the response code
                    // to -1. iErrCode keeps 908 or 909 here, and the caller's -1 branch later
                    // replaces it.
                    oResponse.errCode = -1;
                }
                else if (oResponse.errCode == 909)
                {
                    var pen = CConfig.pens.GetPEN(sPENGuid);
                    COlUtils.Show(Client.COMAddin.OL.Properties.Toolbar.serviceMsgNoForward, pen.penName);
                    oResponse.errCode = -1;
                }
                else if (oResponse.errCode == 911)
                {
                    // Invalid credentials prove that the activation is invalid, so it is removed.
                    var act = CConfig.GetActivationByE2UK(oRequest.e2UK);

                    // Logs the activation with or without its PEN name; nothing is logged when no
                    // activation matches the e2UK.
                    if (act != null && act.pen != null)
                    {
                        CLog.Log(
                            string.Format(
                                "InvalidCredential error. Activation is removed automatically. Activation ({0}):  {1} / {2} ({3})",
                                act.guid, act.email, act.pen.penName, act.penUrl));
                    }
                    else
                    {
                        if (act != null)
                        {
                            CLog.Log(
                                string.Format(
                                    "InvalidCredential error. Activation is removed automatically. Activation ({0}):  {1} ({2})",
                                    act.guid, act.email, act.penUrl));
                        }
                    }

                    // The activation is removed without a retry. iErrCode stays 911, which the
                    // caller passes out through its generic error branch.
                    CConfig.RemoveActivation(act);
                    retryCount = 0;
                }
                else if (oResponse.errCode == 15)
                {
                    var pen = CConfig.pens.GetPEN(sPENGuid);
                    COlUtils.Show(Client.COMAddin.OL.Properties.Toolbar.serviceMsgMemberBlocked, pen.penName);
                    oResponse.errCode = iErrCode = -1;
                }
                else if (oResponse.errCode == 16)
                {
                    var pen = CConfig.pens.GetPEN(sPENGuid);
                    COlUtils.Show(
                        string.Format(Client.COMAddin.OL.Properties.Toolbar.serviceMsgMembersBlock,
                                      oResponse.GetValue("str-invalidRecipients")), pen.penName);
                    oResponse.errCode = iErrCode = -1;
                }
                else if (oResponse.errCode == 17)
                {
                    COlUtils.Show(
                        string.Format(Client.COMAddin.OL.Properties.Toolbar.serviceMsgBannedWords,
                                      oResponse.GetValue("str-bannedWordsFound")));
                    oResponse.errCode = iErrCode = -1;
                }
                else if (oResponse.errCode == 18)
                {
                    // 18 is rewritten to -1 without showing anything.
                    oResponse.errCode = iErrCode = -1;
                }
                else if (oResponse.errCode == 915 ||
                         oResponse.errCode == 37 ||
                         oResponse.errCode == 36)
                {
                    // 915, 37 and 36 leave at once with the service description, skipping the
                    // retry chain below.
                    iErrCode = oResponse.errCode;
                    sErr = oResponse.errDesc;
                    return;
                }
                else if (oResponse.errCode == 20)
                {
                    // 20 starts an update check, rewrites the code to -1 and returns. The caller
                    // recognizes this case by originalErrCode 20.
                    COlUIHandler.CheckForUpdates(true);
                    oResponse.errCode = iErrCode = -1;
                    iErrCode = -1;
                    return;
                }

                // Second chain: re-post the request after a new login for 811, or when the first
                // chain asked for a retry.
                if (oResponse.errCode == 811)
                {
                    // After a successful Login, the new token and user service version go into the
                    // request. It is re-posted with iPrevErrCode 811, and the reply, possibly
                    // null, replaces oResponse. A failed Login leaves its own code and message in
                    // the outputs; with no matching activation, iErrCode stays 811.
                    var activation = CConfig.GetActivationByE2UK(oRequest.e2UK);
                    if (activation != null)
                    {
                        if (Login(activation, out iErrCode, out sErr))
                        {
                            oRequest.sessionToken = activation.sessionToken;
                            oRequest.userServiceVersion = activation.userServiceVersion;

                            oRpsNew = CallSabrinaServiceInternal(sUrl,
                                                                 true,
                                                                 sEmailAddress,
                                                                 oRequest,
                                                                 sPENGuid,
                                                                 oResponse.errCode,
                                                                 out iErrCode,
                                                                 out sErr);

                            oResponse = oRpsNew;
                            retryCount = 0;
                        }
                    }
                }
                else if (oResponse.errCode != 0 &&
                         oResponse.errCode > 900 && oResponse.errCode < 1000 &&
                         retryCount > 0)
                {
                    // Only continue when errCode is not Success, which means this is service error response.
                    oRpsNew = CallSabrinaServiceInternal(sUrl,
                                                         true,
                                                         sEmailAddress,
                                                         oRequest,
                                                         sPENGuid,
                                                         oResponse.errCode,
                                                         out iErrCode,
                                                         out sErr);
                    // A null retried reply ends the loop. oResponse stays the earlier reply, while
                    // iErrCode and sErr hold the retry's outcome. continue in a do-while jumps to
                    // the condition, which is now false.
                    if (oRpsNew == null)
                    {
                        retryCount = 0;
                        continue;
                    }

                    // The nested call had this code as iPrevErrCode, so it did not run
                    // CheckErrorCode for a repeat of the same code. A repeated 901 or 916 is
                    // therefore handled here with another refresh or update and another pass.
                    oResponse = oRpsNew;

                    if (iErrCode == 901)
                    {
                        // Means the client's PEN does not match the server, and the PEN will have to be updated.
                        var activation = CConfig.GetActivationByPENGuid(sEmailAddress, sPENGuid);
                        if (activation == null) return;
                        var pen = RefreshPEN(activation);
                        if (pen != null)
                        {
                            oRequest.profileVersion = pen.profileVersion;
                            retryCount = 1;
                        }
                    }
                    else if (iErrCode == 916)
                    {
                        // Means the client's user service does not match the server, and the activation will have to be updated.
                        var activation = CConfig.GetActivationByPENGuid(sEmailAddress, sPENGuid);
                        if (activation == null) return;

                        UpdateActivation(activation, oResponse);

                        oRequest.userServiceVersion = activation.userServiceVersion;
                        retryCount = 1;
                    }
                    else
                    {
                        // No more internal rpc after previous call has returned error
                        retryCount = 0;
                    }
                }
            } while (retryCount > 0);
            #endregion
        }

        /// <summary>
        /// Updates the activation based on the specified response.
        /// </summary>
        /// <param name="oAct">The activation. Must not be null.</param>
        /// <param name="response">The response. Must not be null.</param>
        private void UpdateActivation(CActivation oAct, CResponseServiceMessage response)
        {
            // The secure and blacklist modes keep the activation's current values unless the
            // response carries defaultSecureMode or blackListMode, which are converted to their
            // enum values.
            var mDefaultSecureMode = oAct.defaultSecureModeCode;
            if (response.Exists("defaultSecureMode"))
            {
                mDefaultSecureMode = CEnumHelper.GetEnumValue<Legacy.EDefaultSecure>(response.GetValue("defaultSecureMode"));
            }
            var mBlacklistMode = oAct.blacklistModeCode;
            if (response.Exists("blackListMode"))
            {
                mBlacklistMode = CEnumHelper.GetEnumValue<Legacy.EBlacklistMode>(response.GetValue("blackListMode"));
            }

            // The version, names, identities list, package and feature set are read straight from
            // the response and passed to CConfig.UpdateActivation, with true as the last argument.
            CConfig.UpdateActivation(oAct,
                response.GetValueAsInt("int-currentVersion"),
                response.GetValue("str-firstName"),
                response.GetValue("str-lastName"),
                mDefaultSecureMode,
                mBlacklistMode,
                new CEncodingList(response.GetValueAsChild("enc-identities")),
                response.GetValue("json-package"),
                response.GetValue("json-featureSet"),
                true
                );
        }

        /// <summary>
        /// Re-validates the activation's PEN with the authority service and, when it checks out,
        /// fetches fresh PEN details; returns null for a null activation or a failed check. An
        /// invalid or unknown PEN also removes the activation. A PEN whose details cannot be
        /// confirmed keeps the activation, with its validation timestamp left cleared.
        /// </summary>
        internal CPEN RefreshPEN(CActivation oAct)
        {
            if (oAct == null)
                return null;

            // Clear the old validation timestamp, as we are refreshing the PEN again...
            oAct.penDirValidationTimestamp = null;

            var penInfo = CAuthorityServices.GetPenDetails(oAct.penGuid,
                                                           oAct.penUrl,
                                                           "Profile Update");

            string actCaption = oAct.GetCaption(true);

            if (CAuthPenInfo.IsInvalidOrUnknownPEN(penInfo))
            {
                // Evidence that the PEN URL has been compromised or the landing page is giving unknown results indicating its retirement.
                COlUtils.Show(string.Format(Client.COMAddin.OL.Properties.Toolbar.securityUnknownE2CASActivation, actCaption), Client.COMAddin.OL.Properties.Toolbar.CClientServices_RefreshPEN_SecurityCheckTitle);
                CConfig.RemoveActivation(oAct);
                return null;
            }
            else if (!penInfo.isValid)
            {
                // The PEN details could not be confirmed, so they are not used.
                COlUtils.Show(string.Format(Client.COMAddin.OL.Properties.Toolbar.CClientServices_RefreshPEN_UnconfirmableSecureMessageIntegrityError, actCaption), Client.COMAddin.OL.Properties.Toolbar.CClientServices_RefreshPEN_SecurityCheckTitle);
                return null;
            }

            // Enable asserted PENDIR information (or prove the PEN is legit) allowing future operations until next expiration.
            oAct.penDirValidationTimestamp = DateTime.Now;
            // CheckErrorCode copies the versions of the returned PEN into the request it resends.
            return CClientServices.GetPENDetails(oAct.e2uk, penInfo);
        }

        /// <summary>
        /// Signs the activation in with a UserLogin request, then stores the returned token, and
        /// the server version when present, on the activation. On failure it returns false with
        /// iErrCode and sErrMsg set. It uses the same local codes as CallSabrinaServiceInternal: -2
        /// for transport or parse, -9 for an unknown enum value, -8 for 501, otherwise the service
        /// code and description.
        /// </summary>
        private bool Login(CActivation oAct, out int iErrCode, out string sErrMsg)
        {
            #region Login

            iErrCode = 0;
            sErrMsg = "";
            CResponseServiceMessage oRps = null;

            try
            {
                // Check for stale activation validation (PEN Directory)
                if (oAct.isPenDirValidationExpired)
                {
                    // An expired PEN directory validation forces RefreshPEN first. A null result
                    // stops the login with iErrCode 0 and an empty message.
                    if (RefreshPEN(oAct) == null)
                    {
                        // Stop processing, authority server knows PEN is invalid
                        return false;
                    }
                }

                string sUrl = oAct.pen.servicesURL;

                // Preserve generic URL fallback.
                if (string.IsNullOrEmpty(sUrl))
                {
                    sUrl = oAct.penUrl;
                }

                // Provide known PEN and user service version information as the service assets may not have been updated.
                var oRqs = new CRequestServiceMessage(EMail2Service.UserLogin,
                                                      CConfig.cpGUID,
                                                      oAct.e2uk,
                                                      oAct.penGuid,
                                                      CConfig.cpType,
                                                      CConfig.cpVersion,
                                                      "",
                                                      oAct.pen.profileVersion,
                                                      oAct.pen.mediafilesVersion,
                                                      oAct.pen.captionsVersion,
                                                      oAct.userServiceVersion,
                                                      oAct.lastSentItemID);

                // The request is built with an empty session token, since this request is what
                // obtains one. It is sent in the same encodedData field as service calls.
                var oData = new CHttpPostRequest(EFormEncType.URLEncodedFormat);

                oData.userAgent = COlState.userAgent;

                string sPacket = oRqs.Encode();
                oData.AddPostData("encodedData", sPacket);

                // this string type return is used to get information from the CHttpPostRequest (error messages or null response).
                string sRps = oData.GetUrl(sUrl, true, ref sErrMsg);

                // Login posts directly rather than through CallSabrinaServiceInternal.
                // CheckErrorCode never runs for it, so only the codes handled below get special
                // treatment.
                if (sRps.Length == 0 || sErrMsg.Length > 0)
                {
                    iErrCode = -2;
                    CLog.Log(string.Format("Login communication error:\n" +
                                           " - GetUrl Output: {0}\n" +
                                           " - Error Message: {1}\n" +
                                           " - Service: {2} ({3})",
                                           sRps, sErrMsg, oAct.penGuid, sUrl));

                    return false;
                }

                try
                {
                    oRps = new CResponseServiceMessage(sRps);
                }
                catch (InvalidEnumArgumentException ex)
                {
                    CLog.Log(ex);

                    iErrCode = -9;
                    sErrMsg = "Response (login) format not recognized";
                    return false;
                }
                catch (Exception ex)
                {
                    CLog.Log(ex);

                    iErrCode = -2;
                    sErrMsg = "Response format (login) not recognized";
                    return false;
                }

                if (oRps == null)
                {
                    iErrCode = -2;
                    sErrMsg = "Response format (login) not recognized (unknown)";
                    return false;
                }

                if (oRps.errCode == 501)
                {
                    iErrCode = -8;
                    sErrMsg = "Request format was not recognized (501)";
                    return false;
                }

                if (oRps.errCode != 0)
                {
                    // 916 updates the activation from the reply and calls Login again from the
                    // start, which builds a new request carrying the updated user service version.
                    if (oRps.errCode == 916)
                    {
                        UpdateActivation(oAct, oRps);
                        oRqs.userServiceVersion = oAct.userServiceVersion;
                        return Login(oAct, out iErrCode, out sErrMsg);
                    }
                    else if (oRps.errCode == 911)
                    {
                        // 911 removes the activation from the shared configuration.
                        CConfig.RemoveActivation(oAct);
                    }
                    else
                    {
                        iErrCode = oRps.errCode;
                        sErrMsg = oRps.errDesc;
                        return false;
                    }
                }

                // A missing or empty str-token ends the login with false, while iErrCode stays 0
                // and sErrMsg empty.
                string sNewToken = oRps.GetValue("str-token");
                if (string.IsNullOrEmpty(sNewToken))
                {
                    return false;
                }

                oAct.sessionToken = sNewToken;

                var serverVersion = oRps.GetValue("str-serverVersion");
                if (!string.IsNullOrEmpty(serverVersion))
                {
                    // The server version is stored only when the reply provides one.
                    oAct.SetPENServerVersion(serverVersion);
                }

                return true;
            }
            catch (Exception ex)
            {
                // Any other exception is only logged. The outputs keep the values set before it, 0
                // and empty if none.
                CLog.Log(ex);
                return false;
            }
            #endregion
        }

        /// <summary>
        /// Commands that get a timeOut of 60 in CallSabrinaServiceInternal; SendFile is checked
        /// separately and gets 180.
        /// </summary>
        private readonly List<EMail2Service> _lengthyCommandsSet = new List<EMail2Service>()
        {
            EMail2Service.SendMessage,
            EMail2Service.CreateRequestMembership,
            EMail2Service.RequestEmail,
            EMail2Service.ConfigPEN
        };

        /// <summary>
        /// Optional context a MessagingException can carry: the activation, item and encoding
        /// involved. The throws in this class do not fill it.
        /// </summary>
        public class MessagingExceptionMessageInfo
        {
            public CActivation Activation { get; set; }
            public CE2mItem SELRETECItem { get; set; }
            public CEncoding EncDetails { get; set; }
        }

        public class MessagingException : Exception
        {
            /// <summary>
            /// The local code from CallSabrinaServiceInternal or Login, such as -2, -1 or a service
            /// code.
            /// </summary>
            public readonly int ErrorCode;
            public readonly string ServiceErrorMessage;
            public readonly string ExtraMessage;

            public readonly MessagingExceptionMessageInfo MessageInfo;

            /// <summary>
            /// The base message combines both values. For code 911 and message x it reads: Service
            /// returned error code: 911 and message "x".
            /// </summary>
            public MessagingException(string serviceErrorMessage,
                int errorCode,
                string extraMessage = null,
                MessagingExceptionMessageInfo msgInfo = null)
                : base(string.Format("Service returned error code: {0} and message \"{1}\".", errorCode, serviceErrorMessage))
            {
                ServiceErrorMessage = serviceErrorMessage;
                ErrorCode = errorCode;
                ExtraMessage = extraMessage;
                MessageInfo = msgInfo;
            }
        }
    }
}
