/*
 * Defines the updatepen request, whose payload type adds no fields of its own. The request object
 * passes the literal command string updatepen, the token and the timestamp to the CSvcReqObj base.
 */
using System;
using Newtonsoft.Json;

using galvadex.Security;
using galvadex.DataStructures;

namespace galvadex.Services.AuthServices
{
    public class CSvcReqDataUpdatePen : CSvcReqData
    {
        public CSvcReqDataUpdatePen()
            : base()
        {
        }
    }

    /// <summary>
    /// A request to update a PEN.
    /// </summary>
    public class CSvcReqObjUpdatePen : CSvcReqObj
    {
        protected CSvcReqDataUpdatePen _oData;

        public CSvcReqObjUpdatePen()
            : base()
        {
        }

        /// <summary>
        /// Unlike the sibling requests, this one writes the command text inline and has no static
        /// commandStr. CSvcRespObjUpdatePen repeats the same literal, so the two must change
        /// together.
        /// </summary>
        public CSvcReqObjUpdatePen(string sToken, DateTime dtTimeStamp, string sServerGuid, string sPassword)
            : base("updatepen", sToken, dtTimeStamp)
        {
            _oData = new CSvcReqDataUpdatePen();
        }

        public CSvcReqDataUpdatePen data
        {
            get { return _oData; }
            set { _oData = value; }
        }
    }
}
