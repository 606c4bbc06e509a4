/*
 * Defines the getspfiles request for sendPortal files, whose payload holds only an SP version
 * string. The request object passes the getspfiles command string, token and timestamp to the
 * CSvcReqObj base, and its full constructor creates the empty payload.
 */
using System;
using Newtonsoft.Json;

using galvadex.Security;
using galvadex.DataStructures;

namespace galvadex.Services.AuthServices
{
    public class CSvcReqDataGetSPFiles : CSvcReqData
    {
        /// <summary>
        /// Stored as free text; this class neither parses nor compares it.
        /// </summary>
        private string _sSPVersion;

        public CSvcReqDataGetSPFiles()
            : base()
        {
        }
        public string spVersion
        {
            get { return _sSPVersion; }
            set { _sSPVersion = value; }
        }
    }

    /// <summary>
    /// A request for sendPortal files
    /// </summary>
    public class CSvcReqObjGetSPFiles : CSvcReqObj
    {
        protected CSvcReqDataGetSPFiles _oData;

        public static string commandStr
        {
            get { return "getspfiles"; }
        }

        public CSvcReqObjGetSPFiles()
            : base()
        {
        }

        public CSvcReqObjGetSPFiles(string sToken, DateTime dtTimeStamp)
            : base(commandStr, sToken, dtTimeStamp)
        {
            _oData = new CSvcReqDataGetSPFiles();
        }

        public CSvcReqDataGetSPFiles data
        {
            get { return _oData; }
            set { _oData = value; }
        }
    }
}
