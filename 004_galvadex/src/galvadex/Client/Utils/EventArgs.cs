/*
 * Defines the event argument types for attachment transfers. AttachBaseEventArgs carries a list of
 * CAttachXferInfo records, a cancelled flag, and an entry id and store id. The downloaded variant
 * adds an embedded error message. The uploaded variant passes empty strings for both ids.
 * AttachUploadProgressEventArgs does not derive from EventArgs and holds only the current
 * attachment id, part number, and byte and percent counts.
 */
using System;
using System.Collections.Generic;

namespace galvadex.Client.Utils {

  //---------------------
  public class AttachBaseEventArgs:EventArgs
  {
    private List<CAttachXferInfo> _attachList;
    private bool _bCancelled;
    private string _sOlEntryID;
    private string _sOlStoreID;

    //---- GETs/SETs
    public List<CAttachXferInfo> attachList   {get {return _attachList;} set {_attachList = value;}}
    public bool cancelled   {get {return _bCancelled;} set {_bCancelled = value;}}
    public string olEntryID   {get {return _sOlEntryID;} set {_sOlEntryID = value;}}
    public string olStoreID   {get {return _sOlStoreID;} set {_sOlStoreID = value;}}

    //---- Constructor
    public AttachBaseEventArgs()
    {
      // olStoreID is not set here and stays null, while olEntryID and the list start empty.
      _bCancelled = false;
      _sOlEntryID = "";
      _attachList = new List<CAttachXferInfo>();
    }

    //---- Constructor
    public AttachBaseEventArgs(string sOlEntryID, string sOlStoreID, bool bCancelled, List<CAttachXferInfo> statusList)
    {
      _sOlEntryID = sOlEntryID;
      _sOlStoreID = sOlStoreID;
      // The caller's list is stored by reference, so later changes to it show through attachList,
      // and a null list stays null.
      _attachList = statusList;
      _bCancelled = bCancelled;
    }

  }

  //---------------------
  public class AttachDownloadedEventArgs: AttachBaseEventArgs
  {
    //---------------------

    public AttachDownloadedEventArgs(string sOlEntryID, string sOlStoreID, bool bCancelled, List<CAttachXferInfo> statusList) : base(sOlEntryID, sOlStoreID, bCancelled, statusList) 
    {
      // This starts null and is meant to be assigned after construction.
      embeddedErrorMessage = null;
    }

    //--------
    public string embeddedErrorMessage {get; set;}


  }

  //------------
  public class AttachUploadProgressEventArgs
  {
    public int currAttachId {get; set;}
    public int currPart {get; set;}
    public long partBytesUploaded {get; set;}
    public int partPctUploaded { get; set; }
    public long totalBytesUploaded {get; set;}
    public int totalPctUploaded {get; set;}


    //---------------------
    public AttachUploadProgressEventArgs(int iCurrAttachID, int iCurrPart, long iPartBytesUploaded, int iPartPctUploaded, long iTotalBytesUploaded, int iTotalPctUploaded)
    {
      currAttachId = iCurrAttachID;
      currPart = iCurrPart;
      partBytesUploaded = iPartBytesUploaded;
      partPctUploaded = iPartPctUploaded;
      totalBytesUploaded = iTotalBytesUploaded;
      totalPctUploaded = iTotalPctUploaded;
    }
  }


  //---------------------
  public class AttachUploadedEventArgs: AttachBaseEventArgs
  {
    //---------------------
    public AttachUploadedEventArgs(bool bCancelled, List<CAttachXferInfo> statusList)
      : base("","",bCancelled, statusList)
    {
    }

  }

}
