/*
 * Defines the createpen request: an eleven-field payload describing a PEN, its URLs, its contact
 * and its company, wrapped in a request object that sends the createpen command string with a
 * token and timestamp through the CSvcReqObj base. The full constructor leaves every payload field
 * null, and callers set each one through the data property.
 */
using System;
using Newtonsoft.Json;

using galvadex.Security;
using galvadex.DataStructures;

namespace galvadex.Services.AuthServices
{
    public class CSvcReqDataCreatePen : CSvcReqData
    {
        /// <summary>
        /// Held as a string rather than a Guid type, so any text is accepted and no format is
        /// checked here.
        /// </summary>
        private string _sPenServerGuid;
        private string _sCode;
        private string _sName;
        private string _sDesc;
        /// <summary>
        /// homeUrl and servicesUrl are stored as plain strings; nothing in this class parses or
        /// validates them.
        /// </summary>
        private string _sHomeUrl;
        private string _sServicesUrl;
        private string _sContactName;
        private string _sContactPhone;
        private string _sContactEmail;
        private string _sCompanyName;
        private string _sCompanyAddress;

        public CSvcReqDataCreatePen()
            : base()
        {
        }
        public string penServerGuid
        {
            get { return _sPenServerGuid; }
            set { _sPenServerGuid = value; }
        }
        public string code
        {
            get { return _sCode; }
            set { _sCode = value; }
        }
        public string name
        {
            get { return _sName; }
            set { _sName = value; }
        }
        public string desc
        {
            get { return _sDesc; }
            set { _sDesc = value; }
        }
        public string homeUrl
        {
            get { return _sHomeUrl; }
            set { _sHomeUrl = value; }
        }
        public string servicesUrl
        {
            get { return _sServicesUrl; }
            set { _sServicesUrl = value; }
        }
        public string contactName
        {
            get { return _sContactName; }
            set { _sContactName = value; }
        }
        public string contactPhone
        {
            get { return _sContactPhone; }
            set { _sContactPhone = value; }
        }
        public string contactEmail
        {
            get { return _sContactEmail; }
            set { _sContactEmail = value; }
        }
        public string companyName
        {
            get { return _sCompanyName; }
            set { _sCompanyName = value; }
        }
        public string companyAddress
        {
            get { return _sCompanyAddress; }
            set { _sCompanyAddress = value; }
        }
    }

    /// <summary>
    /// A request to create a new PEN.
    /// </summary>
    public class CSvcReqObjCreatePen : CSvcReqObj
    {
        /// <summary>
        /// Null after the parameterless constructor; the four-argument constructor sets it to a
        /// fresh, empty payload.
        /// </summary>
        protected CSvcReqDataCreatePen _oData;

        /// <summary>
        /// CSvcRespObjCreatePen passes this same string to its base, which ties the response to
        /// this request's command name.
        /// </summary>
        public static string commandStr
        {
            get { return "createpen"; }
        }

        public CSvcReqObjCreatePen()
            : base()
        {
        }

        public CSvcReqObjCreatePen(string sToken, DateTime dtTimeStamp, string sServerGuid, string sPassword)
            : base(commandStr, sToken, dtTimeStamp)
        {
            _oData = new CSvcReqDataCreatePen();
        }

        public CSvcReqDataCreatePen data
        {
            get { return _oData; }
            set { _oData = value; }
        }
    }
}
