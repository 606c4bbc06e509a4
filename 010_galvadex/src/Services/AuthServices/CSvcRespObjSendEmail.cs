/*
 * Defines the response to sendemail, whose payload holds a notification email list as one string.
 * Both constructors name the command through CSvcReqObjSendEmail.commandStr and create an empty
 * payload; the second also passes a timestamp, error code and message to the CSvcRespObj base.
 */
using System;
using Newtonsoft.Json;

using galvadex.Security;
using galvadex.DataStructures;

namespace galvadex.Services.AuthServices
{
    public class CSvcRespDataSendEmail : CSvcRespData
    {
        /// <summary>
        /// A single string rather than a list, matching the single-string recipient lists in the
        /// request payload.
        /// </summary>
        private string _sNotificationEmailList;

        public CSvcRespDataSendEmail()
        {
        }
        public string notificationEmailList
        {
            get { return _sNotificationEmailList; }
            set { _sNotificationEmailList = value; }
        }
    }

    /// <summary>
    /// Response to a request to send an email.
    /// </summary>
    public class CSvcRespObjSendEmail : CSvcRespObj
    {
        protected CSvcRespDataSendEmail _oData;

        public CSvcRespObjSendEmail()
            : base(CSvcReqObjSendEmail.commandStr)
        {
            _oData = new CSvcRespDataSendEmail();
        }

        public CSvcRespObjSendEmail(DateTime dtTimeStamp, int iErrCode, string sErrMsg)
            : base(CSvcReqObjSendEmail.commandStr, dtTimeStamp, iErrCode, sErrMsg)
        {
            _oData = new CSvcRespDataSendEmail();
        }

        public CSvcRespDataSendEmail data
        {
            get { return _oData; }
            set { _oData = value; }
        }
    }
}
