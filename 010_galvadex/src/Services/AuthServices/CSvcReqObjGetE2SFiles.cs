/*
 * Defines the gete2sfiles request, whose payload holds only an E2S version string. The request
 * object passes the gete2sfiles command string, token and timestamp to the CSvcReqObj base, and
 * its full constructor creates the empty payload.
 */
using System;
using Newtonsoft.Json;

using galvadex.Security;
using galvadex.DataStructures;

namespace galvadex.Services.AuthServices
{
    public class CSvcReqDataGetE2SFiles : CSvcReqData
    {
        /// <summary>
        /// Stored as free text; this class neither parses nor compares it.
        /// </summary>
        private string _sE2SVersion;

        public CSvcReqDataGetE2SFiles()
            : base()
        {
        }
        public string e2sVersion
        {
            get { return _sE2SVersion; }
            set { _sE2SVersion = value; }
        }
    }

    /// <summary>
    /// A request for E2S files
    /// </summary>
    public class CSvcReqObjGetE2SFiles : CSvcReqObj
    {
        protected CSvcReqDataGetE2SFiles _oData;

        public static string commandStr
        {
            get { return "gete2sfiles"; }
        }

        public CSvcReqObjGetE2SFiles()
            : base()
        {
        }

        public CSvcReqObjGetE2SFiles(string sToken, DateTime dtTimeStamp)
            : base(commandStr, sToken, dtTimeStamp)
        {
            _oData = new CSvcReqDataGetE2SFiles();
        }

        public CSvcReqDataGetE2SFiles data
        {
            get { return _oData; }
            set { _oData = value; }
        }
    }
}
