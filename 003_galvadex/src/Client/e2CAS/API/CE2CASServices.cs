/*
 * Client calls to the e2CAS service for single sign-on, PEN lookup and ping. Each call serializes
 * a CE2CASRequest built from the command name, posts it to CE2CASServicesSettings.Url through
 * CHttpWeb.ExecRequest and gets back a typed CE2CASResponse from HandleResponse. ValidateResponse
 * then judges success by whether the expected data arrived, and on failure copies the header's
 * error code and description into lastErrCode and lastErrDesc.
 */
using System.Collections.Generic;
using System.Net;
using ZendaVo.Common.Serialization;
using galvadex.Utils.Helpers;
using galvadex.Client.API;

namespace galvadex.Client.e2CAS.API
{
    public class CE2CASServices : CPENComm
    {
        /// <summary>
        /// Response callback for ExecRequest: ignores the request and extra arguments and
        /// deserializes the body into the envelope for T; the caller casts the returned object back
        /// to that type.
        /// </summary>
        private static object HandleResponse<T>(HttpWebRequest request, string data, params object[] args)
        {
            return Serializer.Deserialize<CE2CASResponse<T>>(data);
        }

        public static List<PEN> SingleSignOn(string sUserId, string sPassword, string clientName, string clientVersion)
        {
            List<PEN> penList = new List<PEN>();

            string sRequestContent = Serializer.Serialize(new CE2CASRequest(clientName, clientVersion,
                "SSO", sUserId, sPassword));

            CE2CASResponse<CE2CASSSOResponseData> response =
                (CE2CASResponse<CE2CASSSOResponseData>)CHttpWeb.ExecRequest(
                    CE2CASServicesSettings.Url, null, sRequestContent,
                    new CHttpWeb.ResponseHandler(HandleResponse<CE2CASSSOResponseData>));

            // Success means data with a pen list arrived; on failure the method returns the empty
            // list rather than null.
            if (ValidateResponse(
                response.data != null && response.data.penList != null,
                response.header))
            {
                foreach (CE2CASSSOPEN ssopen in response.data.penList)
                {
                    penList.Add(new PEN(ssopen.penInfo));
                }
            }

            return penList;
        }

        public static PEN GetPenInfo(string guid, string clientName, string clientVersion)
        {
            string sRequestContent = Serializer.Serialize(new CE2CASRequest(clientName, clientVersion,
                "PenInfo", guid));

            CE2CASResponse<CE2CASPENInfo> response =
                (CE2CASResponse<CE2CASPENInfo>)CHttpWeb.ExecRequest(
                    CE2CASServicesSettings.Url, null, sRequestContent,
                    new CHttpWeb.ResponseHandler(HandleResponse<CE2CASPENInfo>));

            // Returns null, with the error details recorded, when no PEN data came back.
            return
                ValidateResponse(
                    response.data != null,
                    response.header)
                ? new PEN(response.data)
                : null;
        }

        public static CE2CASPingInfo GetPingInfo(string clientName, string clientVersion)
        {
            string sRequestContent = Serializer.Serialize(new CE2CASRequest(clientName, clientVersion,
                "PingInfo"));

            CE2CASResponse<CE2CASPingInfo> response =
                (CE2CASResponse<CE2CASPingInfo>)CHttpWeb.ExecRequest(
                    CE2CASServicesSettings.Url, null, sRequestContent,
                    new CHttpWeb.ResponseHandler(HandleResponse<CE2CASPingInfo>));

            return
                ValidateResponse(
                    response.data != null,
                    response.header)
                ? response.data
                : null;
        }


        /// <summary>
        /// Validity comes only from the caller's data check, not from errCode; error details are
        /// stored only when invalid and a header exists, so otherwise the earlier values stay.
        /// </summary>
        private static bool ValidateResponse(bool isValid, CE2CASResponseHeader header)
        {
            if (!isValid && header != null)
            {
                lastErrCode = header.errCode;
                lastErrDesc = header.errDesc;
            }

            return isValid;
        }
    }
}
