/*
 * Signs a user in to the pen service and stores the resulting session token on the Credentials
 * object. Login, LoginAndRequestAuthKey and GetMemberToken all go through DoLogin, which
 * revalidates the pen, sends a Login request through CallService and returns null on any failure.
 * Authenticate instead trades an auth key for a token. Failures are reported through the shared
 * lastErrCode and lastErrDesc, not through exceptions.
 */
using static galvadex.API.apiSvc;
using galvadex.Utils;
using System;

namespace galvadex.Client.API
{
    public class CPENAuthenticationServices : CPENServices
    {
        public static bool Login(Credentials credentials, string clientName, string clientVersion)
        {
            // Cleared first so that a failed login leaves no stale token behind and
            // hasActiveSession reads false.
            credentials.sessionToken = null;
            Login.Response resp = DoLogin(credentials, false);
            if (resp == null)
                return false;

            credentials.sessionToken = resp.data.token;
            return true;
        }
        public static Login.Response.Data LoginAndRequestAuthKey(Credentials credentials)
        {
            credentials.sessionToken = null;
            Login.Response resp = DoLogin(credentials, true);
            if (resp == null)
                return null;

            credentials.sessionToken = resp.data.token;
            return resp.data;
        }

        public static string GetMemberToken(Credentials credentials)
        {
            // Unlike the other two login entry points, this neither clears nor stores the session
            // token on the credentials; it only returns it.
            Login.Response resp = DoLogin(credentials, true);
            if (resp == null)
                return null;

            return resp.data.token;
        }

        private static Login.Response DoLogin(Credentials credentials, bool requestAuthKey)
        {
            try
            {
                // Validate() with its default argument always refreshes the pen info, so a failed
                // lookup or a pen with certLevel 0 ends the login here.
                if (!credentials.Validate())
                    return null;

                Login.Request request = new Login.Request(true);
                request.data.emailAddress = credentials.email;
                request.data.password = credentials.pwd;
                request.data.requestAuthKey = requestAuthKey;

                galvadex.API.apiSvc.Response resp = CallService(credentials, request, 10);

                // CallService copies the server's header error code into lastErrCode, so a reply
                // that carries a server error counts as a failure here even when no OnCommError
                // handler turned it into null.
                if (resp == null || lastErrCode != CPENComm.COMERR_OK)
                    return null;

                return resp as Login.Response;
            }
            catch (Exception ex)
            {
                // Any exception becomes COMERR_UnknownCommError (-7), with its message formatted
                // into the description.
                lastErrCode = COMERR_UnknownCommError;
                lastErrDesc = string.Format(Resources.cPENAuthenticationServicesUnknownCommError, ex.Message);
                return null;
            }
        }

        public static bool Authenticate(Credentials credentials, string authKey)
        {
            // Same clear-first rule as Login: the token is set again only after a successful
            // reply.
            credentials.sessionToken = null;

            try
            {
                Authenticate.Request request = new Authenticate.Request(true);
                request.data.authKey = authKey;

                galvadex.API.apiSvc.Response resp = CallService(credentials, request, 10);

                if (resp == null || lastErrCode != CPENComm.COMERR_OK)
                    return false;

                Authenticate.Response objResp = resp as Authenticate.Response;

                credentials.sessionToken = objResp.data.token;

                return true;
            }
            catch (Exception ex)
            {
                lastErrCode = COMERR_UnknownCommError;
                lastErrDesc = string.Format(Resources.cPENAuthenticationServicesUnknownCommError, ex.Message);
                return false;
            }
        }
    }
}
