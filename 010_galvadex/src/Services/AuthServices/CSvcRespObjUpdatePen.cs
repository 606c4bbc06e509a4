/*
 * Defines the response to updatepen, with a payload that has no fields. Both constructors pass the
 * literal updatepen, the same text the request object hard-codes, and the second also passes a
 * timestamp, error code and message to the CSvcRespObj base.
 */
using System;
using Newtonsoft.Json;

using galvadex.Security;
using galvadex.DataStructures;

namespace galvadex.Services.AuthServices
{
    public class CSvcRespDataUpdatePen : CSvcRespData
    {
        public CSvcRespDataUpdatePen()
        {
        }
    }

    /// <summary>
    /// Responds to a request to update a PEN.
    /// </summary>
    public class CSvcRespObjUpdatePen : CSvcRespObj
    {
        protected CSvcRespDataUpdatePen _oData;

        public CSvcRespObjUpdatePen()
            : base("updatepen")
        {
            _oData = new CSvcRespDataUpdatePen();
        }

        public CSvcRespObjUpdatePen(DateTime dtTimeStamp, int iErrCode, string sErrMsg)
            : base("updatepen", dtTimeStamp, iErrCode, sErrMsg)
        {
            _oData = new CSvcRespDataUpdatePen();
        }

        public CSvcRespDataUpdatePen data
        {
            get { return _oData; }
            set { _oData = value; }
        }
    }
}
