/*
 * Defines the activateconsole request: a payload holding a contact name, company, email address
 * and phone number, wrapped in a request object that passes the command string, token and
 * timestamp to the CSvcReqObj base. A request is built with the token-and-timestamp constructor,
 * which also creates an empty payload whose properties are then filled through data.
 */
using System;
using Newtonsoft.Json;

using galvadex.Security;
using galvadex.DataStructures;

namespace galvadex.Services.AuthServices
{
    public class CSvcReqDataActivateConsole : CSvcReqData
    {
        private string _sContactName;
        private string _sCompany;
        private string _sEmailAddress;
        private string _sPhoneNumber;

        public CSvcReqDataActivateConsole()
            : base()
        {
        }
        public string contactName
        {
            get { return _sContactName; }
            set { _sContactName = value; }
        }
        public string company
        {
            get { return _sCompany; }
            set { _sCompany = value; }
        }
        public string emailAddress
        {
            get { return _sEmailAddress; }
            set { _sEmailAddress = value; }
        }
        public string phoneNumber
        {
            get { return _sPhoneNumber; }
            set { _sPhoneNumber = value; }
        }
    }

    /// <summary>
    /// A request to create an account for PEN access.
    /// </summary>
    public class CSvcReqObjActivateConsole : CSvcReqObj
    {
        /// <summary>
        /// Null after the parameterless constructor. Only the token-and-timestamp constructor
        /// creates an empty payload, so a request built the other way needs data assigned before
        /// its fields are set.
        /// </summary>
        protected CSvcReqDataActivateConsole _oData;

        public static string commandStr
        {
            get { return "activateconsole"; }
        }

        public CSvcReqObjActivateConsole()
            : base()
        {
        }

        public CSvcReqObjActivateConsole(string sToken, DateTime dtTimeStamp)
            : base(commandStr, sToken, dtTimeStamp)
        {
            _oData = new CSvcReqDataActivateConsole();
        }

        public CSvcReqDataActivateConsole data
        {
            get { return _oData; }
            set { _oData = value; }
        }
    }
}
