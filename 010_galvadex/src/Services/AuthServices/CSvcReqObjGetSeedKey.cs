/*
 * Defines a request whose command string is downloadinfo. Its payload holds a PEN GUID and a seed,
 * and the request object passes the command string, token and timestamp to the CSvcReqObj base,
 * creating an empty payload in its full constructor.
 */
using System;
using Newtonsoft.Json;

using galvadex.Security;
using galvadex.DataStructures;
using galvadex.Utils;

namespace galvadex.Services.AuthServices
{
    public class CSvcReqDataGetSeedKey : CSvcReqData
    {
        private string _sPenGuid;
        private string _sSeed;

        public CSvcReqDataGetSeedKey()
            : base()
        {
        }
        public string penGuid
        {
            get { return _sPenGuid; }
            set { _sPenGuid = value; }
        }
        public string seed
        {
            get { return _sSeed; }
            set { _sSeed = value; }
        }
    }

    /// <summary>
    /// A request for download info with the seed key.
    /// </summary>
    public class CSvcReqObjGetSeedKey : CSvcReqObj
    {
        protected CSvcReqDataGetSeedKey _oData;

        public static string commandStr
        {
            // Changing this string also changes the command named by CSvcRespObjGetSeedKey,
            // CSvcRespObjGetE2SFiles and CSvcRespObjGetSPFiles, whose constructors each pass it to
            // their base.
            get { return "downloadinfo"; }
        }

        public CSvcReqObjGetSeedKey()
            : base()
        {
        }

        public CSvcReqObjGetSeedKey(string sToken, DateTime dtTimeStamp)
            : base(commandStr, sToken, dtTimeStamp)
        {
            _oData = new CSvcReqDataGetSeedKey();
        }

        public CSvcReqDataGetSeedKey data
        {
            get { return _oData; }
            set { _oData = value; }
        }
    }
}
