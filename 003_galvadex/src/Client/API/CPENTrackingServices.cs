using System;
using static galvadex.API.apiSvc;
using galvadex.API;
using static galvadex.API.svcData;
using apiSvc = galvadex.API.apiSvc;

namespace galvadex.Client.API {
    /// <summary>
    /// Tracking services library leveraging the new galvadex api services
    /// </summary>
    public class CPENTrackingServices : CPENServices {
        #region GetUnreadCount
        /// <summary>
        /// get the count of unread messages of the member
        /// </summary>
        /// <param name="credentials">user credentials for api services</param>
        /// <returns>requested data or null on error</returns>
        public static apiSvc.GetUnreadCount.Response.Data GetUnreadCount(Credentials credentials) {
            // The request has no parameters, so the count is for the member the credentials
            // identify.
            try {
                var request = new apiSvc.GetUnreadCount.Request();
                Response response = CallService(credentials, request);

                // Null means failure; read CPENComm.lastErrCode for the reason.
                if ((response == null) || (CPENComm.lastErrCode != CPENComm.COMERR_OK)) return null;
                else return (response as apiSvc.GetUnreadCount.Response).data;
            } catch (Exception ex) {
                // Exceptions become error code -7 using the tracking services message.
                CPENComm.lastErrCode = CPENComm.COMERR_UnknownCommError;
                CPENComm.lastErrDesc = String.Format(Resources.cPENTrackingServicesUnknownCommError, ex.Message);
                return null;
            }
        }
        #endregion

    }
}
