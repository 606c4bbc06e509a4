/*
 * Wraps three member calls to the galvadex API service: get, update and add. Each builds a typed
 * request, sends it through CallService, and returns the response's data. It returns null when the
 * response is null or CPENComm.lastErrCode is not COMERR_OK. Errors surface only through the
 * shared static CPENComm.lastErrCode and lastErrDesc. Callers read them after a null return, since
 * the next call may replace them.
 */
using System;
using static galvadex.API.apiSvc;
using galvadex.API;
using static galvadex.API.svcData;
using apiSvc = galvadex.API.apiSvc;

namespace galvadex.Client.API {
    /// <summary>
    /// Membership service library leveraging the new galvadex api services
    /// </summary>
    public class CPENMembershipServices : CPENServices {

        #region GetMemberProfile()
        /// <summary>
        /// Get data on member
        /// </summary>
        /// <param name="credentials">user credentials for api services</param>
        /// <param name="sEmail">member email</param>
        /// <returns>requested data or null on error</returns>
        public static apiSvc.GetMember.Response.Data GetMemberProfile(Credentials credentials, string sEmail) {
            try {
                var request = new apiSvc.GetMember.Request(true);
                // The email address is the only lookup key, and it goes out unchecked, null or
                // empty included.
                request.data.emailAddress = sEmail;
                // Success depends on the shared error code as well as the response, so a non-null
                // response is still discarded when lastErrCode is not COMERR_OK.
                Response response = CallService(credentials, request);

                if ((response == null) || (CPENComm.lastErrCode != CPENComm.COMERR_OK)) return null;
                else return (response as apiSvc.GetMember.Response).data;
            } catch (Exception ex) {
                // Any exception becomes COMERR_UnknownCommError with its message formatted into
                // lastErrDesc. This includes a null dereference when the response is not a
                // GetMember.Response, since the as-cast then yields null.
                CPENComm.lastErrCode = CPENComm.COMERR_UnknownCommError;
                CPENComm.lastErrDesc = String.Format(Resources.cPENMembershipServicesUnknownCommError, ex.Message);
                return null;
            }
        }
        #endregion

        #region UpdateMember()
        /// <summary>
        /// Update a member
        /// </summary>
        /// <param name="credentials">user credentials for api services</param>
        /// <param name="oProfile">user profile</param>
        /// <param name="oPackage">user package</param>
        /// <param name="oMetrics">user metrics</param>
        /// <returns>requested data or null on error</returns>
        public static apiSvc.UpdateMember.Response.Data UpdateMember(Credentials credentials, string sEmailAddress, EMail2UserState? eStatus, MemberProfile oProfile, PackageUsage oPackage, MetricsList oMetrics) {
            try {
                var request = new apiSvc.UpdateMember.Request(true);
                request.data.emailAddress = sEmailAddress;
                // Profile, metrics and package are copied as given, null included, unlike eStatus.
                request.data.memberProfile = oProfile;
                request.data.metrics = oMetrics;
                request.data.package = oPackage;
                // A null eStatus skips the assignment, leaving statusCode as the new request set
                // it.
                if (eStatus != null) request.data.statusCode = eStatus.Value;
                Response response = CallService(credentials, request);

                // Same success rule as GetMemberProfile: a null response or a non-OK lastErrCode
                // yields null.
                if ((response == null) || (CPENComm.lastErrCode != CPENComm.COMERR_OK)) return null;
                else return (response as apiSvc.UpdateMember.Response).data;
            } catch (Exception ex) {
                CPENComm.lastErrCode = CPENComm.COMERR_UnknownCommError;
                CPENComm.lastErrDesc = String.Format(Resources.cPENMembershipServicesUnknownCommError, ex.Message);
                return null;
            }
        }
        #endregion

        #region AddMember()
        /// <summary>
        /// Add a member
        /// </summary>
        /// <param name="credentials">user credentials for api services</param>
        /// <param name="oProfile">user profile</param>
        /// <param name="oPackage">user package</param>
        /// <returns>requested data or null on error</returns>
        public static apiSvc.AddMember.Response.Data AddMember(Credentials credentials, string sEmailAddress, EMail2UserState eStatus, MemberProfile oProfile, PackageUsage oPackage, bool bPreRegister, bool? bSkipRegConfirmation, string sPassword) {
            try {
                var request = new apiSvc.AddMember.Request(true);
                request.data.emailAddress = sEmailAddress;
                request.data.password = sPassword;
                request.data.memberProfile = oProfile;
                request.data.package = oPackage;
                // Unlike UpdateMember, status is required here and always sent, as is preRegister.
                request.data.statusCode = eStatus;
                request.data.preRegister = bPreRegister;
                // A null bSkipRegConfirmation leaves the request's own default, while true or
                // false is set explicitly.
                if (bSkipRegConfirmation != null) request.data.skipRegConfirmation = bSkipRegConfirmation.Value;
                Response response = CallService(credentials, request);

                if ((response == null) || (CPENComm.lastErrCode != CPENComm.COMERR_OK)) return null;
                else return (response as apiSvc.AddMember.Response).data;
            } catch (Exception ex) {
                CPENComm.lastErrCode = CPENComm.COMERR_UnknownCommError;
                CPENComm.lastErrDesc = String.Format(Resources.cPENMembershipServicesUnknownCommError, ex.Message);
                return null;
            }
        }
        #endregion
    }
}
