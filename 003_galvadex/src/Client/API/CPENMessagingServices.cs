using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using static galvadex.API.apiSvc;
using galvadex.API;
using static galvadex.API.svcData;
using apiSvc = galvadex.API.apiSvc;
using svcData = galvadex.API.svcData;

namespace galvadex.Client.API {
    /// <summary>
    /// Messaging service library leveraging the new galvadex api services
    /// </summary>
    public class CPENMessagingServices : CPENServices {

        #region MessageFactory
        #region CreateMessage()
        /// <summary>
        /// Create a message object (new, reply, reply all, forward) - synchronous
        /// </summary>
        /// <param name="credentials">user credentials for api services</param>
        /// <returns>new message id or null on error</returns>
        public static apiSvc.PreCreateMessage.Response.Data CreateMessage(Credentials credentials) {
            return CreateMessage(credentials, Email2NewMsgAction.New, null);
        }

        /// <summary>
        /// Create a message object (new, reply, reply all, forward) - synchronous
        /// </summary>
        /// <param name="credentials">user credentials for api services</param>
        /// <param name="eAction">type of message</param>
        /// <param name="sParentMsgGuid">original message id (if not new)</param>
        /// <returns>new message id or null on error</returns>
        public static apiSvc.PreCreateMessage.Response.Data CreateMessage(Credentials credentials, Email2NewMsgAction eAction, string sParentMsgGuid) {
            try {
                // Every call below follows the same rule: null on failure, with details in
                // CPENComm.lastErrCode and lastErrDesc.
                var request = new apiSvc.PreCreateMessage.Request(true);
                request.data.actionCode = eAction;
                // A null or empty parent id is left off the request, which is what a new message
                // needs.
                if (!string.IsNullOrEmpty(sParentMsgGuid)) request.data.parentMsgGuid = sParentMsgGuid;
                Response response = CallService(credentials, request);

                // A response is only trusted when no error code was recorded during the call.
                if ((response == null) || (CPENComm.lastErrCode != CPENComm.COMERR_OK)) return null;
                else return (response as apiSvc.PreCreateMessage.Response).data;
            } catch (Exception ex) {
                // Any exception, a failed cast included, is reported as -7 with the messaging
                // error text.
                CPENComm.lastErrCode = CPENComm.COMERR_UnknownCommError;
                CPENComm.lastErrDesc = String.Format(Resources.cPENMessagingServicesUnknownCommError, ex.Message);
                return null;
            }
        }
        #endregion

        #region SaveMessage()
        /// <summary>
        /// Save a message object given specified recipients, subject and msg body (synchronous)
        /// </summary>
        /// <param name="credentials">user credentials for api services</param>
        /// <param name="sMsgGuid">id of the serviceMessage (e.g. DraftMsgGuid) to update</param>
        /// <param name="rcptsList">list of recipients</param>
        /// <param name="sSubject">message subject</param>
        /// <param name="eMsgFormat">message format</param>
        /// <param name="sMsgBody">message content</param>
        /// <param name="msgOptions">message options (e.g. delivery, expiration) - null for don't care</param>
        /// <returns>data on message saved</returns>
        public static apiSvc.SaveMessage.Response.Data SaveMessage(Credentials credentials, string sMsgGuid, Recipients rcptsList, string sSubject, EMail2Format eMsgFormat, string sMsgBody, MsgOptions msgOptions) {
            // This overload always asks the service to save the message, not only validate it.
            return SaveMessage(credentials, sMsgGuid, rcptsList, sSubject, eMsgFormat, sMsgBody, msgOptions, false);
        }

        /// <summary>
        /// Save a message object given specified recipients, subject and msg body (synchronous)
        /// </summary>
        /// <param name="credentials">user credentials for api services</param>
        /// <param name="sMsgGuid">id of the serviceMessage (e.g. DraftMsgGuid) to update</param>
        /// <param name="rcptsList">list of recipients</param>
        /// <param name="sSubject">message subject</param>
        /// <param name="eMsgFormat">message format</param>
        /// <param name="sMsgBody">message content</param>
        /// <param name="msgOptions">message options (e.g. delivery, expiration) - null for don't care</param>
        /// <param name="bValidateDraft">set to true to force first send call to validate data and return rather than save and return</param>
        /// <returns>data on message saved</returns>
        public static apiSvc.SaveMessage.Response.Data SaveMessage(Credentials credentials, string sMsgGuid, Recipients rcptsList, string sSubject, EMail2Format eMsgFormat, string sMsgBody, MsgOptions msgOptions, bool bValidateDraft) {
            try {
                var request = new apiSvc.SaveMessage.Request(true);
                request.data.msgGuid = sMsgGuid;
                request.data.recipients = rcptsList;
                request.data.subject = sSubject;
                // The body is HTML-encoded before sending, whatever eMsgFormat says, so a caller
                // should pass raw text, not text that is already encoded.
                request.data.rawBody = WebUtility.HtmlEncode(sMsgBody);
                request.data.msgOptions = msgOptions;
                request.data.formatCode = eMsgFormat;
                // When true, the service is asked to validate the draft and return rather than
                // save it.
                request.data.validateDraft = bValidateDraft;
                Response response = CallService(credentials, request);

                if ((response == null) || (CPENComm.lastErrCode != CPENComm.COMERR_OK)) return null;
                else return (response as apiSvc.SaveMessage.Response).data;
            } catch (Exception ex) {
                // The -7 code marks a client-side exception, set apart from errors the service
                // reports.
                CPENComm.lastErrCode = CPENComm.COMERR_UnknownCommError;
                CPENComm.lastErrDesc = String.Format(Resources.cPENMessagingServicesUnknownCommError, ex.Message);
                return null;
            }
        }
        #endregion

        #region AddAttachments()
        /// <summary>
        /// Create attachment placeholders as part of a message (synchronous)
        /// </summary>
        /// <param name="credentials">user credentials for api services</param>
        /// <param name="sMsgGuid">id of the serviceMessage (e.g. DraftMsgGuid) to update</param>
        /// <param name="attachList">list of attachments to add</param>
        /// <returns>data on attachments</returns>
        public static apiSvc.AddAttachments.Response.Data AddAttachments(Credentials credentials, string sMsgGuid, List<svcData.MsgAttachUpload> attachList) {
            try {
                // This only creates placeholders on the service; the file contents are uploaded
                // later using the returned tokens.
                var request = new apiSvc.AddAttachments.Request(true);
                request.data.attachments = attachList;
                request.data.msgGuid = sMsgGuid;
                Response response = CallService(credentials, request);

                // A null result makes PublishAndUploadAttachments report a publishing error.
                if ((response == null) || (CPENComm.lastErrCode != CPENComm.COMERR_OK)) return null;
                else return (response as apiSvc.AddAttachments.Response).data;
            } catch (Exception ex) {
                CPENComm.lastErrCode = CPENComm.COMERR_UnknownCommError;
                CPENComm.lastErrDesc = String.Format(Resources.cPENMessagingServicesUnknownCommError, ex.Message);
                return null;
            }
        }
        #endregion

        #region SendMessage()
        /// <summary>
        /// Send a message object to selected recipients (synchronous)
        /// </summary>
        /// <param name="credentials">user credentials for api services</param>
        /// <param name="sMsgGuid">id of the serviceMessage (e.g. DraftMsgGuid) to send</param>
        /// <returns>data on message sent</returns>
        public static apiSvc.SendMessage.Response.Data SendMessage(Credentials credentials, string sMsgGuid) {
            // By default no new accounts are created for recipients who do not have one.
            return SendMessage(credentials, sMsgGuid, false);
        }

        /// <summary>
        /// Send a message object to pre-created recipients (synchronous)
        /// </summary>
        /// <param name="credentials">user credentials for api services</param>
        /// <param name="sMsgGuid">id of the serviceMessage (e.g. DraftMsgGuid) to send</param>
        /// <param name="bCreateNewMembers">create new members for recipients without existing galvadex accounts</param>
        /// <returns>data on message sent</returns>
        public static apiSvc.SendMessage.Response.Data SendMessage(Credentials credentials, string sMsgGuid, bool bCreateNewMembers) {
            try {
                var request = new apiSvc.SendMessage.Request(true);
                request.data.msgGuid = sMsgGuid;
                // When true, the service is asked to create accounts for recipients who do not
                // already have one.
                request.data.createNewMembers = bCreateNewMembers;
                Response response = CallService(credentials, request);

                if ((response == null) || (CPENComm.lastErrCode != CPENComm.COMERR_OK)) return null;
                else return (response as apiSvc.SendMessage.Response).data;
            } catch (Exception ex) {
                // On failure the caller cannot tell from the return value alone whether the
                // message was sent.
                CPENComm.lastErrCode = CPENComm.COMERR_UnknownCommError;
                CPENComm.lastErrDesc = String.Format(Resources.cPENMessagingServicesUnknownCommError, ex.Message);
                return null;
            }
        }
        #endregion
        #endregion

        #region BoxFactory
        #region GetMessageList()
        /// <summary>
        /// get a list of messages to display to a user (synchronous)
        /// </summary>
        /// <param name="credentials">user credentials for api services</param>
        /// <param name="pageNum">response page number/null is don't care</param>
        /// <param name="responseTypeCode">response type</param>
        /// <param name="pageSize">number of items to return in the page</param>
        /// <param name="filter">message list filter object</param>
        /// <param name="sort">object for sorting results</param>
        /// <returns>data on service message list</returns>
        public static apiSvc.GetMessageList.Response.Data GetMessageList(Credentials credentials, int? pageNum, Email2MsgDetailsReponseType responseTypeCode, int? pageSize, MsgListFilter filter, MsgListSort sort) {
            try {
                // Null page number or page size is passed through, leaving the choice to the
                // service.
                var request = new apiSvc.GetMessageList.Request(true);
                request.data.pageNum = pageNum;
                request.data.responseTypeCode = responseTypeCode;
                request.data.pageSize = pageSize;
                request.data.filter = filter;
                request.data.sort = sort;
                Response response = CallService(credentials, request);

                // An empty list and a failure differ: only a failure returns null.
                if ((response == null) || (CPENComm.lastErrCode != CPENComm.COMERR_OK)) return null;
                else return (response as apiSvc.GetMessageList.Response).data;
            } catch (Exception ex) {
                CPENComm.lastErrCode = CPENComm.COMERR_UnknownCommError;
                CPENComm.lastErrDesc = String.Format(Resources.cPENMessagingServicesUnknownCommError, ex.Message);
                return null;
            }
        }
        #endregion

        #region GetMessageDetails()
        /// <summary>
        /// Get message data
        /// </summary>
        /// <param name="credentials">user credentials for api services</param>
        /// <param name="guid">message to retrieve</param>
        /// <param name="password">password of the message</param>
        /// <param name="responseTypeCode">response type</param>
        /// <returns>object containing data on all valid messages if not null</returns>
        public static apiSvc.GetMessageDetails.Response.Data GetMessageDetails(Credentials credentials, string guid, string password, Email2ResponseType responseTypeCode) {
            try {
                // The message password is sent with the request as given; null is passed through
                // unchanged.
                var request = new apiSvc.GetMessageDetails.Request(true);
                request.data.guid = guid;
                request.data.messagePassword = password;
                request.data.reponseTypeCode = responseTypeCode;
                Response response = CallService(credentials, request);

                // The result is null on any error, including a wrong message password reported by
                // the service.
                if ((response == null) || (CPENComm.lastErrCode != CPENComm.COMERR_OK)) return null;
                else return (response as apiSvc.GetMessageDetails.Response).data;
            } catch (Exception ex) {
                CPENComm.lastErrCode = CPENComm.COMERR_UnknownCommError;
                CPENComm.lastErrDesc = String.Format(Resources.cPENMessagingServicesUnknownCommError, ex.Message);
                return null;
            }
        }
        #endregion

        #region RecallMessage()
        /// <summary>
        /// recall message (sent only) and delete from recipients outbox
        /// </summary>
        /// <param name="credentials">user credentials for api services</param>
        /// <param name="guid">message to recall</param>
        /// <param name="message">message to reply back</param>
        /// <returns>object containing data on recall</returns>
        public static apiSvc.RecallMessage.Response.Data RecallMessage(Credentials credentials, string guid, string message) {
            try {
                // The reply text goes into the request unchanged; it is not HTML-encoded as
                // SaveMessage encodes its body.
                var request = new apiSvc.RecallMessage.Request(true);
                request.data.guid = guid;
                request.data.message = message;
                Response response = CallService(credentials, request);

                // Null means the recall failed; check lastErrCode for the reason.
                if ((response == null) || (CPENComm.lastErrCode != CPENComm.COMERR_OK)) return null;
                else return (response as apiSvc.RecallMessage.Response).data;
            } catch (Exception ex) {
                CPENComm.lastErrCode = CPENComm.COMERR_UnknownCommError;
                CPENComm.lastErrDesc = String.Format(Resources.cPENMessagingServicesUnknownCommError, ex.Message);
                return null;
            }
        }
        #endregion

        #region DeleteMessage()
        /// <summary>
        /// delete message
        /// </summary>
        /// <param name="credentials">user credentials for api services</param>
        /// <param name="guid">message to delete</param>
        /// <returns>object containing data on delete</returns>
        public static apiSvc.DeleteMessage.Response.Data DeleteMessage(Credentials credentials, string guid) {
            try {
                var request = new apiSvc.DeleteMessage.Request(true);
                // The request only takes the guid; the result of a delete is reported in the
                // returned data.
                request.data.guid = guid;
                Response response = CallService(credentials, request);

                if ((response == null) || (CPENComm.lastErrCode != CPENComm.COMERR_OK)) return null;
                else return (response as apiSvc.DeleteMessage.Response).data;
            } catch (Exception ex) {
                // Exceptions are recorded as -7 rather than passed to the caller.
                CPENComm.lastErrCode = CPENComm.COMERR_UnknownCommError;
                CPENComm.lastErrDesc = String.Format(Resources.cPENMessagingServicesUnknownCommError, ex.Message);
                return null;
            }
        }
        #endregion

        #region ArchiveMessage()
        /// <summary>
        /// Mark a message as archived
        /// </summary>
        /// <param name="credentials">user credentials for api services</param>
        /// <param name="guid">message to archive</param>
        /// <returns>object containing data on archive</returns>
        public static apiSvc.ArchiveMessage.Response.Data ArchiveMessage(Credentials credentials, string guid) {
            try {
                // Archiving only marks the message; it takes no other parameters.
                var request = new apiSvc.ArchiveMessage.Request(true);
                request.data.guid = guid;
                Response response = CallService(credentials, request);

                if ((response == null) || (CPENComm.lastErrCode != CPENComm.COMERR_OK)) return null;
                else return (response as apiSvc.ArchiveMessage.Response).data;
            } catch (Exception ex) {
                // Same -7 convention as the other messaging calls.
                CPENComm.lastErrCode = CPENComm.COMERR_UnknownCommError;
                CPENComm.lastErrDesc = String.Format(Resources.cPENMessagingServicesUnknownCommError, ex.Message);
                return null;
            }
        }
        #endregion
        #endregion
    }
}
