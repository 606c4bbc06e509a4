/*
 * Holds the state of one attachment transfer: its id, names, local path, size, an embedded flag,
 * and an error code with a description. The default constructor sets the path, file name and
 * description to empty strings and the error code to 0. The pending-download constructor chains to
 * the default one, then overwrites every field and marks the record as pending.
 */
namespace galvadex.Client.Utils
{
  public class CAttachXferInfo
  {
    private int _iID;
    private string _sBaseName;
    private string _sOriginalFileName;
    private string _sFileName;
    private string _sFullPath;
    private long _iFileSize;
    private bool _bIsEmbedded;
    private int _iErrCode;
    private string _sErrDesc;

    //--------
    //---- GETs / SETs
    //--------
    public int id { 
      get {return _iID;}
      set {_iID = value;}
    }
    public string baseName { 
      get {return _sBaseName;}
      set {_sBaseName = value;}
    }
    /// <summary>
    /// This is read-only and stays null unless the pending-download constructor ran. It keeps the
    /// first name even if fileName is later changed.
    /// </summary>
    public string originalFileName { 
      get {return _sOriginalFileName;}
    }
    public string fileName { 
      get {return _sFileName;}
      set {_sFileName = value;}
    }
    public string fullPath { 
      get {return _sFullPath;}
      set {_sFullPath = value;}
    }
    public long fileSize { 
      get {return _iFileSize;}
      set {_iFileSize = value;}
    }
    public bool isEmbedded { 
      get {return _bIsEmbedded;}
      set {_bIsEmbedded = value;}
    }
    public int errCode { 
      get {return _iErrCode;}
      set {_iErrCode = value;}
    }
    public string errDesc { 
      get {return _sErrDesc;}
      set {_sErrDesc = value;}
    }

    //---- Default Constructor
    public CAttachXferInfo()
    {
      // baseName and originalFileName are not set here, so they stay null.
      _sFileName = _sFullPath = _sErrDesc = "";
      _iErrCode = 0;

    }

    /// <summary>
    /// This is the "pending download" constructor
    /// </summary>
    public CAttachXferInfo(int iID, string sBaseName, string sFileName, long iFileSize, bool bIsEmbedded) : this()
    {
      _iID = iID;
      _sOriginalFileName = sFileName;
      _sFileName = sFileName;
      _sBaseName = sBaseName;
      _sFullPath = "";
      _iFileSize = iFileSize;
      _bIsEmbedded = bIsEmbedded;
      _sErrDesc = "Pending download";
      _iErrCode = 502;  // Indicate PENDING
    }

  }
}
