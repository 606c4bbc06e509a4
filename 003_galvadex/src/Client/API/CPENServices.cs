/*
 * Sends typed pen-service commands on top of the HTTP layer. Each request has its header stamped
 * with the client identity, a UTC timestamp and the session token; it is then serialized, posted,
 * and the reply deserialized into the response type for its command. Every failure path sets
 * lastErrCode and lastErrDesc and, when OnCommError has subscribers, raises it so that a handler
 * can ask for a retry through tryAgain. ConfigClient should run before any call, because the
 * header's client name and version come from its static properties.
 */
using galvadex.API;
using static galvadex.API.apiSvc;
using galvadex.Utils;
using System;
using System.Collections.Generic;

namespace galvadex.Client.API
{
    public class CPENServices : CPENComm
    {
        public delegate void CommErrorEventHandler(CommErrorEventArgs e);
        /// <summary>
        /// Both events are static and raised synchronously inside CallService, on the calling
        /// thread.
        /// </summary>
        public static event CommErrorEventHandler OnCommError;
        public static event CommErrorEventHandler OnCommSuccess;


        /// <summary>
        /// Also passed to OnCommSuccess, where errorCode is COMERR_OK and response is the parsed
        /// reply. For transport and parse failures, response is null.
        /// </summary>
        public class CommErrorEventArgs
        {
            public Email2PenCommand command { get; set; }
            public galvadex.API.apiSvc.Request request { get; set; }
            public galvadex.API.apiSvc.Response response { get; set; }
            public int errorCode { get; set; }
            public string errorDescription { get; set; }

            public bool tryAgain { get; set; }

            public CommErrorEventArgs() : this(Email2PenCommand.Missing, 0, String.Empty, null, null) { }

            public CommErrorEventArgs(Email2PenCommand eCommand, int iErrCode, string sErrDesc, galvadex.API.apiSvc.Request req, galvadex.API.apiSvc.Response resp)
            {
                request = req;
                response = resp;
                command = eCommand;
                errorCode = iErrCode;
                errorDescription = sErrDesc;
                // A retry happens only when a handler sets this to true.
                tryAgain = false;
            }
        }

        /// <summary>
        /// Sets the client name and version stamped into every later request header; until it runs,
        /// both are null.
        /// </summary>
        public static void ConfigClient(string sClientType, string sClientVersion)
        {
            clientType = sClientType;
            clientVersion = sClientVersion;
        }

        public static string clientType { get; protected set; }
        public static string clientVersion { get; set; }



        /// <summary>
        /// Returns default(ResponseT) on any failure. Unlike the Credentials overload, this one
        /// sends no X- header, does no pen revalidation, and checks the reply with
        /// TryParseResponseHeader before full deserialization. The retry passes bAllowTryAgain as
        /// false, so it happens at most once. The header's error code is not copied into
        /// lastErrCode, which keeps the COMERR_OK that Post set after a completed exchange.
        /// </summary>
        protected static ResponseT CallService<ResponseT>(string sPenServicesUrl, string sSessionToken, galvadex.API.apiSvc.Request request,
            int iTimeoutSeconds, bool bAllowTryAgain)
        {
            request.header.clientName = clientType;
            request.header.clientVersion = clientVersion;
            request.header.timestamp = DateTime.UtcNow;
            request.header.token = sSessionToken;

            string sEmail2Request = CAPIUtils.SerializeObject(request);

            // Post returns null on transport failure and has already recorded the error code.
            string sEmail2Response = Post(sPenServicesUrl, sEmail2Request, iTimeoutSeconds);

            // handle comm errors
            if (string.IsNullOrEmpty(sEmail2Response) || lastErrCode != COMERR_OK)
            {
                // With no subscriber there is no one to ask about a retry, so the failure returns
                // directly.
                if (OnCommError == null)
                    return default(ResponseT);

                CommErrorEventArgs e = new CommErrorEventArgs(request.header.commandCode, lastErrCode, lastErrDesc, request, null);
                OnCommError(e);

                if (bAllowTryAgain && e.tryAgain)
                    return CallService<ResponseT>(sPenServicesUrl, sSessionToken, request, iTimeoutSeconds, false);

                return default(ResponseT);
            }

            galvadex.API.apiSvc.Response.Header header;

            // A reply whose header cannot be parsed is reported as COMERR_GeneralCommError, with
            // the raw reply in the description.
            if (!galvadex.API.apiSvc.Response.TryParseResponseHeader(sEmail2Response, out header))
            {
                lastErrCode = COMERR_GeneralCommError;
                lastErrDesc = String.Format(Resources.cPENServicesGeneralCommError, request.header.command, sEmail2Response);

                if (OnCommError == null)
                    return default(ResponseT);

                CommErrorEventArgs e = new CommErrorEventArgs(request.header.commandCode, lastErrCode, lastErrDesc, request, null);
                OnCommError(e);

                if (bAllowTryAgain && e.tryAgain)
                    return CallService<ResponseT>(sPenServicesUrl, sSessionToken, request, iTimeoutSeconds, false);

                return default(ResponseT);
            }

            ResponseT response;
            try
            {
                // Failure here becomes COMERR_ResponseFormatError, with the exception message in
                // the description.
                response = CAPIUtils.DeserializeObject<ResponseT>(sEmail2Response);
            }
            catch (Exception ex)
            {
                lastErrCode = COMERR_ResponseFormatError;
                lastErrDesc = String.Format(Resources.cPENServicesResponseFormatError, request.header.command, ex.Message);
                if (OnCommError == null)
                    return default(ResponseT);

                CommErrorEventArgs e = new CommErrorEventArgs(request.header.commandCode, lastErrCode, lastErrDesc, request, null);
                OnCommError(e);

                if (bAllowTryAgain && e.tryAgain)
                    return CallService<ResponseT>(sPenServicesUrl, sSessionToken, request, iTimeoutSeconds, false);

                return default(ResponseT);
            }
            return response;
        }

        /// <summary>
        /// Both public overloads allow retries; the shorter one uses defaultTimeout (15 seconds).
        /// </summary>
        protected static galvadex.API.apiSvc.Response CallService(Credentials credentials, galvadex.API.apiSvc.Request request)
        { return CallService(credentials, request, CPENComm.defaultTimeout, true); }
        protected static galvadex.API.apiSvc.Response CallService(Credentials credentials, galvadex.API.apiSvc.Request request, int iTimeoutSeconds)
        { return CallService(credentials, request, iTimeoutSeconds, true); }
        /// <summary>
        /// Returns the command's concrete response as the base Response type, or null on failure;
        /// the credentials must hold a pen, because the post goes to pen.apiUrl.
        /// </summary>
        private static galvadex.API.apiSvc.Response CallService(Credentials credentials, galvadex.API.apiSvc.Request request,
            int iTimeoutSeconds, bool bAllowTryAgain)
        {
            // Looks the pen up again only if it was never validated or was validated more than
            // COMM_REVALIDATION_PERIOD (1 hour) ago. A successful lookup also resets lastErrCode
            // to COMERR_OK before the post.
            credentials.Validate(credentials.hasPenValidationPending);
            request.header.clientName = clientType;
            request.header.clientVersion = clientVersion;
            request.header.timestamp = DateTime.UtcNow;
            request.header.token = credentials.sessionToken;

            var dicHttpHeaders = new Dictionary<string, string>();
            // Post prefixes every key with "X-", so the command name travels as the HTTP header
            // X-email2Cmd.
            dicHttpHeaders.Add("email2Cmd", request.header.command);

            string sEmail2Request = CAPIUtils.SerializeObject(request);

            string sEmail2Response = Post(credentials.pen.apiUrl, sEmail2Request, dicHttpHeaders, iTimeoutSeconds);

            // handle comm errors
            if (string.IsNullOrEmpty(sEmail2Response) || lastErrCode != COMERR_OK)
            {
                if (OnCommError == null)
                    return null;

                var e = new CommErrorEventArgs(request.header.commandCode, lastErrCode, lastErrDesc, request, null);
                OnCommError(e);

                // The retry passes the same bAllowTryAgain, so the handler is asked again after
                // each failed attempt and decides when to stop.
                if (bAllowTryAgain && e.tryAgain)
                    return CallService(credentials, request, iTimeoutSeconds, bAllowTryAgain);

                return null;
            }

            // load responses
            galvadex.API.apiSvc.Response response = null;

            try
            {
                // The command code picks the concrete response type. A code not listed here leaves
                // response null, and the null check below reports that as COMERR_GeneralCommError.
                if (request.header.commandCode == Email2PenCommand.Login)
                    response = CAPIUtils.DeserializeObject<Login.Response>(sEmail2Response);
                else if (request.header.commandCode == Email2PenCommand.Authenticate)
                    response = CAPIUtils.DeserializeObject<Authenticate.Response>(sEmail2Response);
                else if (request.header.commandCode == Email2PenCommand.ForgotPassword)
                    response = CAPIUtils.DeserializeObject<ForgotPassword.Response>(sEmail2Response);
                else if (request.header.commandCode == Email2PenCommand.GetMember)
                    response = CAPIUtils.DeserializeObject<GetMember.Response>(sEmail2Response);
                else if (request.header.commandCode == Email2PenCommand.UpdateMember)
                    response = CAPIUtils.DeserializeObject<UpdateMember.Response>(sEmail2Response);
                else if (request.header.commandCode == Email2PenCommand.AddMember)
                    response = CAPIUtils.DeserializeObject<AddMember.Response>(sEmail2Response);
                else if (request.header.commandCode == Email2PenCommand.PreCreateMessage)
                    response = CAPIUtils.DeserializeObject<PreCreateMessage.Response>(sEmail2Response);
                else if (request.header.commandCode == Email2PenCommand.SaveMessage)
                    response = CAPIUtils.DeserializeObject<SaveMessage.Response>(sEmail2Response);
                else if (request.header.commandCode == Email2PenCommand.AddAttachments)
                    response = CAPIUtils.DeserializeObject<AddAttachments.Response>(sEmail2Response);
                else if (request.header.commandCode == Email2PenCommand.SendMessage)
                    response = CAPIUtils.DeserializeObject<SendMessage.Response>(sEmail2Response);
                else if (request.header.commandCode == Email2PenCommand.GetUnreadCount)
                    response = CAPIUtils.DeserializeObject<GetUnreadCount.Response>(sEmail2Response);
                else if (request.header.commandCode == Email2PenCommand.GetMessageList)
                    response = CAPIUtils.DeserializeObject<GetMessageList.Response>(sEmail2Response);
                else if (request.header.commandCode == Email2PenCommand.GetMessageDetails)
                    response = CAPIUtils.DeserializeObject<GetMessageDetails.Response>(sEmail2Response);
                else if (request.header.commandCode == Email2PenCommand.RecallMessage)
                    response = CAPIUtils.DeserializeObject<RecallMessage.Response>(sEmail2Response);
                else if (request.header.commandCode == Email2PenCommand.DeleteMessage)
                    response = CAPIUtils.DeserializeObject<DeleteMessage.Response>(sEmail2Response);
                else if (request.header.commandCode == Email2PenCommand.ArchiveMessage)
                    response = CAPIUtils.DeserializeObject<ArchiveMessage.Response>(sEmail2Response);
                else if (request.header.commandCode == Email2PenCommand.GetMessageTracking)
                    response = CAPIUtils.DeserializeObject<GetMessageTracking.Response>(sEmail2Response);
            }
            catch (Exception ex)
            {
                // A reply that fails to deserialize is recorded under COMERR_RequestFormatError,
                // with both the exception message and the raw reply in the description.
                lastErrCode = COMERR_RequestFormatError;
                lastErrDesc = string.Format(Resources.cPENServicesRequestFormatError, request.header.command, ex.Message, sEmail2Response);
                if (OnCommError == null)
                    return null;

                CommErrorEventArgs e = new CommErrorEventArgs(request.header.commandCode, lastErrCode, lastErrDesc, request, response);
                OnCommError(e);

                if (bAllowTryAgain && e.tryAgain)
                    return CallService(credentials, request, iTimeoutSeconds, bAllowTryAgain);

                return null;
            }

            if (response == null || response.header == null)
            {
                lastErrCode = COMERR_GeneralCommError;
                lastErrDesc = String.Format(Resources.cPENServicesGeneralCommError, request.header.command, sEmail2Response);
                if (OnCommError == null)
                    return null;

                CommErrorEventArgs e = new CommErrorEventArgs(request.header.commandCode, lastErrCode, lastErrDesc, request, response);
                OnCommError(e);

                if (bAllowTryAgain && e.tryAgain)
                    return CallService(credentials, request, iTimeoutSeconds, bAllowTryAgain);

                return null;
            }

            // The server's own code becomes the last error. When OnCommError has no subscribers, a
            // non-null response can still carry an error, so callers must check lastErrCode, as
            // DoLogin does.
            lastErrCode = response.header.errCode;
            lastErrDesc = response.header.errDesc;

            // When the server reports maintenance mode (1001009) and a fresh pen lookup succeeds,
            // the request is sent once more with retries off. It goes to the refreshed pen's
            // apiUrl, and Validate(true) has already reset lastErrCode.
            if ((response.header.errCode == COMERR_PenInMaintenanceMode && credentials.Validate(true)) &&
                bAllowTryAgain)
                return CallService(credentials, request, iTimeoutSeconds, false);

            // With subscribers, a server error returns null after the handler runs; without them
            // the response is returned with lastErrCode set.
            if (response.header.errCode != COMERR_OK && OnCommError != null)
            {
                CommErrorEventArgs e = new CommErrorEventArgs(request.header.commandCode, lastErrCode, lastErrDesc, request, response);
                OnCommError(e);

                if (bAllowTryAgain && e.tryAgain)
                    return CallService(credentials, request, iTimeoutSeconds, bAllowTryAgain);

                return null;
            }

            // Raised only for error code 0, after lastErrCode has been set to that value.
            if (response.header.errCode == COMERR_OK && OnCommSuccess != null)
            {
                CommErrorEventArgs e = new CommErrorEventArgs(request.header.commandCode, lastErrCode, lastErrDesc, request, response);
                OnCommSuccess(e);
            }

            return response;
        }
    }
}
