/*
 * Tracks the state of one inspector: the Outlook entry and store ids, the current and previous
 * action, draft flags, and a map from activation GUID to per-activation message data in
 * CNewSELRETECInfo. The constructor and the Update and Set methods fill that map lazily, creating
 * an entry the first time a GUID is used. activationGUID picks which entry currentNewSELRETECInfo
 * and useGalvadex read. CNewSELRETECInfo exposes its message options to JSON only through their
 * encoded string form, and holds linked attachments by id and local attachments by file path.
 * CLocalAttach sets its include flag from whether its file has a non-zero size on disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using galvadex.Utils;
using Newtonsoft.Json;
using CEncoding = galvadex.Client.COMAddin.OL.Legacy.CEncoding;

namespace galvadex.Client
{
    public class CInspectorInfo
    {
        /// <summary>
        /// _eInspectorAction and _eInspectorPreviousAction form a pair. The action setter shifts
        /// the current value into the previous one, and actionCodes carries both through JSON
        /// because the action properties themselves are ignored.
        /// </summary>
        private EInspectorAction _eInspectorAction = 0;
        private EInspectorAction _eInspectorPreviousAction = EInspectorAction.NONE;
        public string olEntryID { get; set; }
        public string olStoreID { get; set; }

        /// <summary>
        /// Starts from a neutral state: no action, no parent message, no pending close and an empty
        /// activation map. useGalvadex therefore stays false until an entry with a pre-created id
        /// above zero is added.
        /// </summary>
        public CInspectorInfo()
        {
            olEntryID = String.Empty;
            olStoreID = String.Empty;
            activationGUID = String.Empty;
            selretecItem = null;
            state = EInspectorState.NONE;

            _eInspectorAction = EInspectorAction.NONE; ;
            _eInspectorPreviousAction = EInspectorAction.NONE;

            // -1 together with Guid.Empty marks that no parent message is known.
            parentMsgId = -1;
            parentMsgGuid = Guid.Empty;
            needClose = false;
            closed = false;
            startedByAutomation = false;

            preCreateToList = "";
            preCreateCcList = "";

            isEditingInspector = false;
            resolved = false;

            preCreateToList = "";
            preCreateCcList = "";

            doNotAllowChangePENonNewMsg = false;
            newSELRETECInfoList = new Dictionary<string, CNewSELRETECInfo>();
            isDraftSaved = false;
            isDraftManuallySaved = false;
            isDraftSent = false;
            isDraftSecLocked = false;
            loadedFromDraft = false;
            forceSecureConversion = false;
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so every field has its default before the
        /// given values are applied.
        /// </summary>
        public CInspectorInfo(string sOlEntryID, string sOlStoreID, EInspectorAction eInspectorAction, string sCurrentActivationGUID, int iPreCreateMsgId, CE2mItem oSelretecItem, bool bDoNotAllowChangePENonNewMsg, string sPreCreateToList, string sPreCreateCcList)
            : this()
        {
            // Both action fields start equal, so prevAction matches action until the action setter
            // first runs.
            _eInspectorAction = _eInspectorPreviousAction = eInspectorAction;
            olEntryID = sOlEntryID;
            olStoreID = sOlStoreID;
            activationGUID = sCurrentActivationGUID;
            selretecItem = oSelretecItem;
            preCreateToList = sPreCreateToList;
            preCreateCcList = sPreCreateCcList;
            doNotAllowChangePENonNewMsg = bDoNotAllowChangePENonNewMsg;

            // Per-activation data is created only when there is an activation GUID and a
            // pre-created message id above zero. Otherwise the list stays empty and useGalvadex is
            // false.
            if (!String.IsNullOrEmpty(sCurrentActivationGUID) && iPreCreateMsgId > 0)
            {
                this.newSELRETECInfoList.Add(sCurrentActivationGUID, new CNewSELRETECInfo());
                var newSelretecInfo = this.newSELRETECInfoList[sCurrentActivationGUID];
                newSelretecInfo.preCreateMsgId = iPreCreateMsgId;
                if (null != selretecItem)
                {
                    // add attachments
                    if (null != selretecItem.attachments && selretecItem.attachments.length > 0)
                    {
                        for (int i = 0; i < selretecItem.attachments.length; i++)
                        {
                            var x = selretecItem.attachments.GetChild(i);
                            // Each attachment id is read from the child's int-attachId value. A
                            // linked attachment starts included only when the action is RESOLVE,
                            // and otherwise it is added excluded. Example: three attachments under
                            // RESOLVE give three entries with include true, and under NEW_REPLY
                            // the same three are all false.
                            newSelretecInfo.AddLinkedAttach(x.GetValueAsInt("int-attachId"), eInspectorAction == EInspectorAction.RESOLVE);
                        }
                    }
                    // add options
                    if (null != selretecItem.options)
                    {
                        // The item's option data is taken as is. When the item has no options,
                        // msgOptions falls back to the defaults built in its getter on first read.
                        newSelretecInfo.msgOptions = selretecItem.options.data;
                    }
                }
            }
        }

        // Attributes that must be persisted
        public bool isDraftSaved { get; set; }
        public bool isDraftManuallySaved { get; set; }
        public bool isDraftSent { get; set; }

        public bool isDraftSecLocked { get; set; }

        /// <summary>
        /// loadedFromDraft and draftId are left out of JSON, so after deserialization they are
        /// false and null. CopyFrom still carries them between instances.
        /// </summary>
        [JsonIgnore]
        public bool loadedFromDraft { get; set; }

        [JsonIgnore]
        public string draftId { get; set; }

        /// <summary>
        /// Rebuilds the linked-attachment list for the activation from selretecItem, creating the entry
        /// if needed. The old list is cleared before the early return, so an item with no
        /// attachments leaves the list empty.
        /// </summary>
        internal void UpdateAttachments(String sActivationGUID, CE2mItem selretecItem)
        {
            // When the GUID is empty or the item is null, nothing changes, not even an existing
            // list.
            if (string.IsNullOrEmpty(sActivationGUID) || selretecItem == null)
            {
                return;
            }

            if (!newSELRETECInfoList.ContainsKey(sActivationGUID))
            {
                newSELRETECInfoList.Add(sActivationGUID, new CNewSELRETECInfo());
            }

            CNewSELRETECInfo newSelretecInfo = newSELRETECInfoList[sActivationGUID];

            newSelretecInfo.ClearAllLinkedAttachs();

            if (selretecItem.attachments == null || selretecItem.attachments.length == 0)
                return;

            for (int i = 0; i < selretecItem.attachments.length; i++)
            {
                var x = selretecItem.attachments.GetChild(i);
                // Unlike the constructor, the include flag comes from the current action property,
                // so a change of action between calls changes how a rebuilt list is flagged.
                newSelretecInfo.AddLinkedAttach(x.GetValueAsInt("int-attachId"), action == EInspectorAction.RESOLVE);
            }
        }

        internal void UpdateMsgOptions(String sActivationGUID, CE2mItem selretecItem)
        {
            // Returns without change for an empty GUID or a null item, as UpdateAttachments does.
            if (String.IsNullOrEmpty(sActivationGUID) || selretecItem == null)
            {
                return;
            }

            if (!newSELRETECInfoList.ContainsKey(sActivationGUID))
            {
                newSELRETECInfoList.Add(sActivationGUID, new CNewSELRETECInfo());
            }

            CNewSELRETECInfo newSelretecInfo = newSELRETECInfoList[sActivationGUID];
            // The option data is reset to null first. An item without options then leaves the
            // getter's defaults in effect on the next read instead of keeping stale options.
            newSelretecInfo.msgOptions = null;
            if (null != selretecItem.options)
            {
                newSelretecInfo.msgOptions = selretecItem.options.data;
            }
        }

        /// <summary>
        /// Keyed by activation GUID. Entries are created lazily by the constructor and the Update
        /// and Set methods, and no member of this class removes them.
        /// </summary>
        public Dictionary<string, CNewSELRETECInfo> newSELRETECInfoList { get; set; }
        [JsonIgnore]
        public bool isEmail2Action { get { return _eInspectorAction == EInspectorAction.NEW_COMPOSE || _eInspectorAction == EInspectorAction.NEW_REPLY || _eInspectorAction == EInspectorAction.NEW_FORWARD || _eInspectorAction == EInspectorAction.RESOLVE || (_eInspectorAction == EInspectorAction.OPEN && selretecItem != null); } }
        public EInspectorState state { get; set; }
        public CE2mItem selretecItem { get; set; }

        public bool doNotAllowChangePENonNewMsg { get; set; }

        public bool resolved { get; set; }

        [JsonIgnore]
        public EInspectorAction action
        {
            get
            {
                return _eInspectorAction;
            }
            set
            {
                _eInspectorPreviousAction = _eInspectorAction;
                _eInspectorAction = value;
            }
        }
        [JsonIgnore]
        public EInspectorAction prevAction
        {
            get
            {
                return _eInspectorPreviousAction;
            }
        }

        /// <summary>
        /// Serialized form of the action pair, ordered current then previous. The setter goes
        /// through action and then overwrites the previous value, so assigning a getter's result
        /// restores both fields exactly. A null array or any length other than two is ignored.
        /// </summary>
        public EInspectorAction[] actionCodes
        {
            get
            {
                return new EInspectorAction[] { _eInspectorAction, _eInspectorPreviousAction };
            }
            set
            {
                if (null == value || value.Length != 2)
                {
                    return;
                }
                action = value[0];
                _eInspectorPreviousAction = value[1];
            }
        }
        /// <summary>
        /// Selects the newSELRETECInfoList entry that currentNewSELRETECInfo and useGalvadex look
        /// at. An empty value makes both report no data.
        /// </summary>
        public string activationGUID { get; set; }

        [JsonIgnore]
        public CNewSELRETECInfo currentNewSELRETECInfo
        {
            get
            {
                return GetNewSelretecInfo(this.activationGUID);
            }
        }

        [JsonIgnore]
        public bool useGalvadex
        {
            get
            {
                CNewSELRETECInfo info = GetNewSelretecInfo(this.activationGUID);
                // Same test as the entry's inUse, with a missing entry counted as false.
                return null != info && info.preCreateMsgId > 0;
            }
        }

        public int parentMsgId { get; set; }
        public Guid parentMsgGuid { get; set; }
        public bool needClose { get; set; }
        public bool closed { get; set; }
        public bool startedByAutomation { get; set; }
        public string preCreateToList { get; set; }
        public string preCreateCcList { get; set; }
        public bool isEditingInspector { get; set; }
        public bool forceSecureConversion { get; set; }

        /// <summary>
        /// Copies by reference. newSELRETECInfoList and selretecItem end up shared with the source, so
        /// changes through either object show in both.
        /// </summary>
        public void CopyFrom(CInspectorInfo info)
        {
            this.newSELRETECInfoList = info.newSELRETECInfoList;
            // Going through actionCodes copies both the current and the previous action, which
            // assigning action alone would not do.
            this.actionCodes = info.actionCodes;
            this.activationGUID = info.activationGUID;
            this.closed = info.closed;
            this.doNotAllowChangePENonNewMsg = info.doNotAllowChangePENonNewMsg;
            this.draftFilePath = info.draftFilePath;
            this.selretecItem = info.selretecItem;
            this.needClose = info.needClose;
            this.olEntryID = info.olEntryID;
            this.olStoreID = info.olStoreID;
            this.parentMsgId = info.parentMsgId;
            this.parentMsgGuid = info.parentMsgGuid;
            this.preCreateCcList = info.preCreateCcList;
            this.preCreateToList = info.preCreateToList;
            this.resolved = info.resolved;
            this.startedByAutomation = info.startedByAutomation;
            this.state = info.state;
            this.isEditingInspector = info.isEditingInspector;
            this.isDraftSaved = info.isDraftSaved;
            this.isDraftManuallySaved = info.isDraftManuallySaved;
            this.isDraftSecLocked = info.isDraftSecLocked;
            this.isDraftSent = info.isDraftSent;
            this.loadedFromDraft = info.loadedFromDraft;
            this.draftId = info.draftId;
            this.forceSecureConversion = info.forceSecureConversion;
        }

        /// <summary>
        /// Returns -1 both when the GUID has no entry and when its entry never got an id, since new
        /// entries start at -1.
        /// </summary>
        public int GetPrecreateMsgId(string sActivationGUID)
        {
            if (!newSELRETECInfoList.ContainsKey(sActivationGUID))
            {
                return -1;
            }
            return newSELRETECInfoList[sActivationGUID].preCreateMsgId;
        }

        /// <summary>
        /// Creates the entry when needed and also makes this GUID the current activation, so
        /// currentNewSELRETECInfo and useGalvadex follow it. An empty GUID changes nothing.
        /// </summary>
        public void SetPrecreateMsgId(string sActivationGUID, int iValue)
        {
            if (string.IsNullOrEmpty(sActivationGUID))
            {
                return;
            }
            if (!newSELRETECInfoList.ContainsKey(sActivationGUID))
            {
                newSELRETECInfoList.Add(sActivationGUID, new CNewSELRETECInfo());
            }
            newSELRETECInfoList[sActivationGUID].preCreateMsgId = iValue;
            this.activationGUID = sActivationGUID;
        }

        /// <summary>
        /// Uses the same lookup-or-create as SetPrecreateMsgId but leaves activationGUID unchanged.
        /// </summary>
        public void SetVideoMsgId(string sActivationGUID, string sValue)
        {
            if (string.IsNullOrEmpty(sActivationGUID))
            {
                return;
            }
            if (!newSELRETECInfoList.ContainsKey(sActivationGUID))
            {
                newSELRETECInfoList.Add(sActivationGUID, new CNewSELRETECInfo());
            }
            newSELRETECInfoList[sActivationGUID].videoMsgId = sValue;
        }

        /// <summary>
        /// Read-only lookup that returns null for an empty GUID or a missing entry. Unlike the Set
        /// and Update methods, it never adds an entry.
        /// </summary>
        public CNewSELRETECInfo GetNewSelretecInfo(string sActivationGUID)
        {
            if (string.IsNullOrEmpty(sActivationGUID))
            {
                return null;
            }
            if (!newSELRETECInfoList.ContainsKey(sActivationGUID))
                return null;
            return newSELRETECInfoList[sActivationGUID];
        }

        public string draftFilePath { get; set; }
    }

    /// <summary>
    /// Per-activation data for one message: the pre-created message id, video id, option encoding,
    /// body and address texts, and linked and local attachment lists.
    /// </summary>
    public class CNewSELRETECInfo
    {
        /// <summary>
        /// A preCreateMsgId of -1 marks the entry as not in use. localAttachs stays null until the
        /// first AddLocalAttachment creates it.
        /// </summary>
        public CNewSELRETECInfo()
        {
            this.preCreateMsgId = -1;
            this.videoMsgId = string.Empty;
            this.fyeo = EForYourEyesOnlyType.None;
            this.fyeoUniquePassword = "";
            this._msgOptions = null;
            this._allAttachments = null;
            this.linkAttachs = null;
            this.linkedAttachmentNames = new List<string>();

            this.msgBody = "";
            this.msgSubject = "";
            this.msgTO = "";
            this.msgCC = "";
            this.msgBCC = "";
        }
        public string msgBody { get; set; }
        public string msgSubject { get; set; }
        public string msgTO { get; set; }
        public string msgCC { get; set; }
        public string msgBCC { get; set; }

        public List<string> linkedAttachmentNames { get; set; }

        #region Use SELRETEC info

        [JsonIgnore]
        public bool inUse
        {
            get
            {
                // Any id above zero counts, so both the constructor's -1 and zero mean not in use.
                return this.preCreateMsgId > 0;
            }
        }

        [JsonIgnore]
        public bool hasNewVideo
        {
            get
            {
                // Needs at least two characters, so the empty default and any one-character id
                // count as no video.
                return this.videoMsgId.Length > 1;
            }
        }

        public List<CLinkedAttach> linkAttachs { get; set; }
        public List<CLocalAttach> localAttachs { get; set; }

        public int preCreateMsgId { get; set; }
        public string videoMsgId { get; set; }

        public EForYourEyesOnlyType fyeo { get; set; }
        public string fyeoUniquePassword { get; set; }


        CEncoding _msgOptions = null;
        [JsonIgnore]
        public CEncoding msgOptions
        {
            get
            {
                if (null == this._msgOptions)
                {
                    this._msgOptions = new CEncoding();
                    this._msgOptions.SetValue("allowReply", true);
                    this._msgOptions.SetValue("allowForward", true);
                    this._msgOptions.SetValue("allowTracking", true);
                    this._msgOptions.SetValue("shareTracking", true);
                    this._msgOptions.SetValue("allowFileFreeze", false);
                    this._msgOptions.SetValue("forYourEyesOnlyType", CEnumHelper.GetEnumDescription(EForYourEyesOnlyType.None));
                }
                return _msgOptions;
            }
            set
            {
                _msgOptions = value;
            }
        }

        /// <summary>
        /// JSON carries the options through this encoded string because msgOptions is ignored.
        /// Reading it after a null assignment yields the encoded defaults. The setter skips an
        /// empty string, and a value whose parsing throws is logged while the previous options stay
        /// in place.
        /// </summary>
        public string srcMsgOptions
        {
            get
            {
                return msgOptions.Encode();
            }
            set
            {
                try
                {
                    if (String.IsNullOrEmpty(value))
                    {
                        return;
                    }
                    CEncoding newMsgOptions = new CEncoding(value);
                    if (null != newMsgOptions)
                    {
                        _msgOptions = newMsgOptions;
                    }
                }
                catch (Exception ex)
                {
                    CLog.Log(ex);
                }
            }
        }

        CEncoding _allAttachments = null;

        [JsonIgnore]
        public CEncoding allMsgAttachments
        {
            get
            {
                return _allAttachments;
            }
            set
            {
                _allAttachments = value;
            }
        }

        /// <summary>
        /// Encoded attachment data for JSON. Unlike the options there are no defaults: a null
        /// collection encodes as an empty string, which the setter in turn skips on load.
        /// </summary>
        public string srcMsgAttachments
        {
            get
            {
                if (null == allMsgAttachments)
                {
                    return "";
                }
                return allMsgAttachments.Encode();
            }
            set
            {
                try
                {
                    if (String.IsNullOrEmpty(value))
                    {
                        return;
                    }
                    CEncoding newAllAttachments = new CEncoding(value);
                    if (null != newAllAttachments)
                    {
                        _allAttachments = newAllAttachments;
                    }
                }
                catch (Exception ex)
                {
                    CLog.Log(ex);
                }
            }
        }

        [JsonIgnore]
        public bool hasLinkedAttachments
        {
            get
            {
                // True only when at least one linked entry is marked include. A null list, or one
                // whose entries are all excluded, gives false.
                if (this.linkAttachs == null)
                    return false;
                for (int i = 0; i < this.linkAttachs.Count; i++)
                {
                    if (this.linkAttachs[i].include)
                        return true;
                }
                return false;
            }
        }

        [JsonIgnore]
        public bool hasLocalAttachments
        {
            get
            {
                // Counts every local entry, whether or not its Include flag is set.
                return (this.localAttachs != null && this.localAttachs.Count > 0);
            }
        }



        [JsonIgnore]
        public bool msgOpAllowForward
        {
            get
            {
                // Each msgOp property reads or writes one key of msgOptions, so changes land in
                // the same encoding that srcMsgOptions serializes.
                return this.msgOptions.GetValueAsBool("allowForward");
            }
            set
            {
                this.msgOptions.SetValue("allowForward", value);
            }
        }

        [JsonIgnore]
        public bool msgOpAllowReply
        {
            get
            {
                return this.msgOptions.GetValueAsBool("allowReply");
            }
            set
            {
                this.msgOptions.SetValue("allowReply", value);
            }
        }

        [JsonIgnore]
        public bool msgOpAllowTracking
        {
            get
            {
                return this.msgOptions.GetValueAsBool("allowTracking");
            }
            set
            {
                this.msgOptions.SetValue("allowTracking", value);
            }
        }

        [JsonIgnore]
        public bool msgOpShareTracking
        {
            get
            {
                return this.msgOptions.GetValueAsBool("shareTracking");
            }
            set
            {
                this.msgOptions.SetValue("shareTracking", value);
            }
        }

        [JsonIgnore]
        public bool msgOpFileFreeze
        {
            get
            {
                return this.msgOptions.GetValueAsBool("allowFileFreeze");
            }
            set
            {
                this.msgOptions.SetValue("allowFileFreeze", value);
            }
        }

        [JsonIgnore]
        public EForYourEyesOnlyType msgOpFYEOType
        {
            get
            {
                // The option holds the enum's description text, as written by the setter. An empty
                // or missing value maps to None; any other text is converted back by CEnumHelper.
                string v = this.msgOptions.GetValue("forYourEyesOnlyType");
                if (String.IsNullOrEmpty(v))
                {
                    return EForYourEyesOnlyType.None;
                }
                return CEnumHelper.GetEnumValue<EForYourEyesOnlyType>(v);
            }
            set
            {
                this.msgOptions.SetValue("forYourEyesOnlyType", CEnumHelper.GetEnumDescription(value));
            }
        }

        #endregion

        #region Linked Attachment
        ////////////////////////////
        //
        //  LINKED ATTACHMENTS
        //
        /////////////////////////////

        public void ClearAllLinkedAttachs()
        {
            // Leaves an empty list rather than null, so linkAttachs is never null after a clear.
            if (null == this.linkAttachs)
            {
                this.linkAttachs = new List<CLinkedAttach>();
            }
            else
            {
                this.linkAttachs.Clear();
            }
        }

        /// <summary>
        /// Appends without checking ids, so the same id can appear twice. The other
        /// linked-attachment methods address entries by list position, not by id.
        /// </summary>
        public void AddLinkedAttach(int iId, Boolean bInclude)
        {
            if (null == this.linkAttachs)
            {
                this.linkAttachs = new List<CLinkedAttach>();
            }
            this.linkAttachs.Add(new CLinkedAttach(iId, bInclude));
        }

        public Boolean IsLinkedAttachIncluded(int iPos)
        {
            // Any position outside the list, or a null list, reads as not included.
            if (null == this.linkAttachs || iPos < 0 || iPos >= this.linkAttachs.Count)
            {
                return false;
            }
            return this.linkAttachs[iPos].include;
        }

        public void SetLinkAttachInclude(int iPos, Boolean bInclude)
        {
            // Positions outside the list are ignored without notice.
            if (null == this.linkAttachs || iPos < 0 || iPos >= this.linkAttachs.Count)
            {
                return;
            }
            this.linkAttachs[iPos].include = bInclude;
        }

        public void RemoveLinkedAttachment(int index)
        {
            if (null == this.linkAttachs || index < 0 || index >= this.linkAttachs.Count)
            {
                return;
            }
            // Removing shifts every later entry down one position, so positions callers hold past
            // index now point at the next entry.
            this.linkAttachs.RemoveAt(index);
        }

        #endregion

        #region Local Attachment

        /// <summary>
        /// Keeps at most one entry per FullPath: an entry with the same path is removed and the new
        /// one appended at the end. Returns true when the path was new and false when it replaced
        /// an entry; the first add, which creates the list, returns true.
        /// </summary>
        public bool AddLocalAttachment(CLocalAttach attach)
        {
            bool bRetval = false;
            if (null == this.localAttachs)
            {
                this.localAttachs = new List<CLocalAttach>();
            }
            else
            {
                bRetval = RemoveLocalAttachment(attach.FullPath);
            }
            this.localAttachs.Add(attach);
            return !bRetval;
        }

        public void RemoveLocalAttachment(int index)
        {
            if (null == this.localAttachs || index < 0 || index >= this.localAttachs.Count)
            {
                return;
            }
            this.localAttachs.RemoveAt(index);
        }

        public bool RemoveLocalAttachment(string path)
        {
            // Matches FullPath by exact, case-sensitive string comparison and removes only the
            // first match.
            for (int i = 0; i < this.localAttachs.Count; i++)
            {
                CLocalAttach attach = this.localAttachs[i];
                if (attach.FullPath == path)
                {
                    this.localAttachs.Remove(attach);
                    return true;
                }
            }
            return false;
        }

        public void SetLocalAttachInclude(int index, bool include)
        {
            if (null == this.localAttachs || index < 0 || index >= this.localAttachs.Count)
            {
                return;
            }
            this.localAttachs[index].Include = include;
        }


        public IEnumerator<CLocalAttach> GetLocalAttachments()
        {
            // Enumerates the live list, so adding or removing entries while iterating makes the
            // enumerator throw on its next step.
            return this.localAttachs.GetEnumerator();
        }

        #endregion

    }

    /// <summary>
    /// A linked attachment id with its include flag. The parameterless form gives id 0, excluded.
    /// </summary>
    public class CLinkedAttach
    {
        public int id;
        public bool include;

        public CLinkedAttach()
        {
            this.id = 0;
            this.include = false;
        }

        public CLinkedAttach(int iId, Boolean bInclude)
        {
            this.id = iId;
            this.include = bInclude;
        }
    }


    /// <summary>
    /// A file on disk offered as a local attachment. Setting the path also sets Include to whether
    /// the file currently has a size above zero.
    /// </summary>
    public class CLocalAttach
    {
        private string fullPath;
        private Nullable<long> size;

        public bool Include { get; set; }

        public string FullPath
        {
            get
            {
                return fullPath;
            }

            set
            {
                SetPath(value);
            }
        }

        public long Size
        {
            get
            {
                // The length is read from disk on the first access at which the file exists, and
                // that value is then kept. While the path is empty or the file is missing, nothing
                // is stored and 0 is returned, so a later call can still pick up the size.
                if (!this.size.HasValue && !string.IsNullOrEmpty(this.fullPath) && File.Exists(this.fullPath))
                {
                    FileInfo fileInfo = new System.IO.FileInfo(this.fullPath);
                    this.size = fileInfo.Length;
                }
                if (!this.size.HasValue)
                {
                    return 0;
                }
                else
                {
                    return this.size.Value;
                }
            }
        }

        public string FileName
        {
            get
            {
                // A null path gives null instead of being passed to Path.GetFileName.
                return (null == this.FullPath) ? null : Path.GetFileName(this.FullPath);
            }
        }

        /// <summary>
        /// Starts with a null path, so Size is 0 and Include is false.
        /// </summary>
        public CLocalAttach() : this(null)
        {
        }

        public CLocalAttach(string path)
        {
            SetPath(path);
        }

        private void SetPath(string path)
        {
            this.fullPath = path;
            // An empty or missing file leaves Include false. Include can still be changed later
            // through its setter or SetLocalAttachInclude.
            this.Include = (this.Size > 0);
        }

    }
}
