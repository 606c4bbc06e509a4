/*
 * Carries an error code and description alongside a support service command by extending the XML
 * header of CServiceMessage. AddHeaderInfo writes the two values after the base header fields, and
 * GetHeaderInfo reads the same element names back, so both methods must stay in step for a message
 * to round-trip.
 */
using System;
using System.Xml;
using EMail2Service = galvadex.Client.COMAddin.OL.Legacy.EMail2Service;


namespace galvadex.Services.Support
{
  public class CResponseSupportMessage : galvadex.Utils.CServiceMessage
  {
    private int _iErrCode;
    private string _sErrDesc;

    public CResponseSupportMessage( EMail2Service eCommand) : base(eCommand) 
    {
      _iErrCode = 0;
      _sErrDesc ="";
    }

    public CResponseSupportMessage( EMail2Service eCommand, int iErrCode, string sErrDesc) : base (eCommand)
    {
      _iErrCode = iErrCode;
      _sErrDesc = sErrDesc;
    }

    /// <summary>
    /// Assigns no error fields, so they keep their defaults until GetHeaderInfo sets them from the
    /// header.
    /// </summary>
    public CResponseSupportMessage(string sRawMessage) : base (sRawMessage ) 
    {}

    public CResponseSupportMessage( EMail2Service eCommand, string sRawData) : base(eCommand, sRawData) {}

    public CResponseSupportMessage( EMail2Service eCommand, string sRawData, int iErrCode, string sErrDesc) : base(eCommand, sRawData)
    {
      _iErrCode = iErrCode;
      _sErrDesc = sErrDesc;
    }

    public int errCode
    {
      get
      {
        return _iErrCode;
      }
    }

    public string errDesc
    {
      get
      {
        return _sErrDesc;
      }
    }

    protected override void AddHeaderInfo(XmlElement xmlHeader, XmlDocument xmlDoc)
    {
      base.AddHeaderInfo (xmlHeader, xmlDoc);

      // The code is written as decimal text, e.g. 0 becomes "0", and GetHeaderInfo parses this
      // same element.
      XmlElement nElem = xmlDoc.CreateElement("err-code");
      XmlText nText = xmlDoc.CreateTextNode(Convert.ToString(_iErrCode));
      nElem.AppendChild(nText);
      xmlHeader.AppendChild(nElem);

      nElem = xmlDoc.CreateElement("err-desc");
      nText = xmlDoc.CreateTextNode(_sErrDesc);
      nElem.AppendChild(nText);
      xmlHeader.AppendChild(nElem);
    }

    protected override void GetHeaderInfo(XmlNode oHeader) 
    {
      base.GetHeaderInfo (oHeader);

      string errCode = galvadex.Utils.CEncoding.GetValue(oHeader, "err-code");
      // An empty value means no error (0); non-numeric text makes Convert.ToInt32 throw a
      // FormatException.
      _iErrCode = errCode.Length > 0 ? Convert.ToInt32(errCode) : 0;

      _sErrDesc = galvadex.Utils.CEncoding.GetValue(oHeader, "err-desc");
    }
  }
}
