/*
 * Keeps PEN definitions in a dictionary keyed by lower-cased GUID, so every lookup, add and remove
 * ignores case. Load and GetSerializedList are the two sides of one storage format, where each
 * value is an encrypted JSON string under its GUID key. ImportFromV16 fills the same dictionary
 * from a nested key/value encoding. SavePENDetails swaps one entry under a lock, calls
 * CConfig.SavePENs and clears sessions on the activations that point at that PEN. CIconList and
 * CIcon are small holders that map icon ids to named icon entries.
 */
using System.Collections.Generic;
using NLog;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using ZendaVo.Common.Serialization;
using galvadex.Client.COMAddin.OL.Legacy.Security;
using galvadex.Client.COMAddin.OL.Legacy;

namespace galvadex.Client
{
    // Model (JSON)
    public class CPENList
    {
        /// <summary>
        /// Keys are always stored lower-cased, so callers reading this dictionary directly must
        /// lower-case their key first.
        /// </summary>
        public Dictionary<string, CPEN> penList { get; private set; }
        private static Logger logger = LogManager.GetCurrentClassLogger();

        public CPENList()
        {
            penList = new Dictionary<string, CPEN>();
        }

        public int count
        {
            get { return penList.Count; }
        }

        /// <summary>
        /// Adds to the current contents without clearing them first.
        /// </summary>
        public void Load(Dictionary<string, string> pensData)
        {
            // Load and decrypt "PENs" key from persistent storage

            // Members that CPEN lacks, and members that fail to deserialize, are skipped and logged.
            foreach (KeyValuePair<string, string> cEncEntry in pensData)
            {
                // MissingMemberHandling.Ignore lets a stored PEN JSON that has members CPEN lacks
                // still deserialize.
                var jsonSettings = new JsonSerializerSettings { MissingMemberHandling = MissingMemberHandling.Ignore };

                jsonSettings.Error = (sender, eventArgs) =>
                {
                    logger.Info($"CPENs.Load :: Warning. Found error while de-serializing PEN definition (ignored). Member: {eventArgs.ErrorContext.Member} [{eventArgs.ErrorContext.Path}]");
                    // Marking the error as handled makes Json.NET skip the bad member and go on,
                    // instead of throwing out of Load.
                    eventArgs.ErrorContext.Handled = true;
                };

                CPEN pen = JsonConvert.DeserializeObject<CPEN>(CCryptoEngine.Decrypt(cEncEntry.Value), jsonSettings);
                // Dictionary.Add throws if the key is already present, and two stored keys that
                // differ only in case (such as "ABC" and "abc") collide once lower-cased.
                this.penList.Add(cEncEntry.Key.ToLower(), pen);
            }
        }

        /// <summary>
        /// Returns null, not an empty dictionary, when no PENs are held, so callers must check for
        /// null before saving.
        /// </summary>
        public Dictionary<string, string> GetSerializedList()
        {
            if (penList == null || penList.Count == 0) return null;
            Dictionary<string, string> list = new Dictionary<string, string>();

            foreach (KeyValuePair<string, CPEN> kVPEN in this.penList)
            {
                list.Add(kVPEN.Key.ToLower(), CCryptoEngine.Encrypt(Serializer.Serialize(kVPEN.Value)));
            }

            return list;
        }
        /// <summary>
        /// Reads a "count" value and then one child package per index, so a count of 2 reads
        /// "pckg0" and "pckg1".
        /// </summary>
        public void ImportFromV16(string sData)
        {
            CEncoding cEnc = new CEncoding(sData);
            if (cEnc == null) return;

            int iLoadedPENs = cEnc.GetValueAsInt("count");
            CEncoding cEncPckg;
            string sIndex;

            for (int i = 0; i < iLoadedPENs; i++)
            {
                sIndex = i.ToString();
                cEncPckg = cEnc.GetValueAsChild("pckg" + sIndex);
                CPEN pen = new CPEN(cEncPckg);

                pen.penCode = cEncPckg.GetValue("str-penCode");
                pen.penName = cEncPckg.GetValue("str-penName");
                pen.servicesURL = cEncPckg.GetValue("str-penServicesUrl");
                pen.wciUrl = cEncPckg.GetValue("str-penWCIUrl");
                // The values read from the "str-" keys replace whatever the CPEN constructor set
                // from the same package.
                pen.certLevel = cEncPckg.GetValueAsInt("str-penCertLevel");

                // Keyed by the PEN's own GUID, so a GUID that is already in the list makes
                // Dictionary.Add throw.
                this.penList.Add(pen.penGuid.ToLower(), pen);
            }
        }

        /// <summary>
        /// Returns null for a null or empty GUID and for a GUID that isn't in the list, so "ABC-1"
        /// finds an entry stored as "abc-1".
        /// </summary>
        public CPEN GetPEN(string sPENGuid)
        {
            if (string.IsNullOrEmpty(sPENGuid)) return null;

            if (this.penList.ContainsKey(sPENGuid.ToLower()) == false) return null; // Inexisting PEN
            return this.penList[sPENGuid.ToLower()];
        }

        /// <summary>
        /// Returns false without changing the list when the PEN is null, has no GUID, or its GUID
        /// is already present, so it never overwrites an entry.
        /// </summary>
        public bool Add(CPEN pen)
        {
            if (pen == null || string.IsNullOrEmpty(pen.penGuid))
            {
                logger.Info($"System error. CPenList.Add received invalid PEN reference: {(pen == null ?"null reference" : "empty penGUID")}.");
                return false;
            }

            if(this.penList.ContainsKey(pen.penGuid.ToLower()))
            {
                // Logs the existing and the new PEN as serialized text, so the two can be compared
                // in the log.
                logger.Info($"Warning. CPenList.Add found PEN GUID {pen.penGuid} that already exists in the list.\nExisting PEN: {Serializer.Serialize(this.penList[pen.penGuid.ToLower()])}\nNew PEN: {Serializer.Serialize(pen)}");
                return false;
            }
            this.penList.Add(pen.penGuid.ToLower(), pen);
            return true;
        }


        /// <summary>
        /// Matches by the GUID of the given PEN, not by reference; a GUID that isn't in the list is
        /// ignored without logging.
        /// </summary>
        public void Remove(CPEN pen)
        {
            if (pen == null || string.IsNullOrEmpty(pen.penGuid))
            {
                logger.Info($"System error. CPenList.Remove received invalid PEN reference: {(pen == null ? "null reference" : "empty penGUID")}.");
                return;
            }

            if (this.penList.ContainsKey(pen.penGuid.ToLower()))
            {
                this.penList.Remove(pen.penGuid.ToLower());
            }
        }

        // Replaces the details of one PEN, saves the PEN list and clears the sessions of its activations.
        public void SavePENDetails(string sPENGuid, CPEN pen)
        {
            // The lock makes the Remove and Add steps a single swap for any other code that also
            // locks this dictionary.
            lock (this.penList)
            {
                // The entry is keyed by pen.penGuid, while the activation check below uses
                // sPENGuid, so both should name the same PEN.
                this.Remove(pen);
                this.Add(pen);

                CConfig.SavePENs();

                foreach (CActivation activation in CConfig.activations.activationsList.Values)
                {
                    // ClearSessionToken runs only for activations whose penGuid matches, ignoring
                    // case; the cached pen is dropped only when it returns true.
                    if (activation.penGuid.Equals(sPENGuid, System.StringComparison.InvariantCultureIgnoreCase) && activation.ClearSessionToken())
                    {
                        activation.pen = null;
                        logger.Info(
                            $"PEN Profile Update:: Removing session timestamp for activation {activation.penUrl} :: {activation.email} ({activation.guid})");
                    }
                }
            }
        }
    }

    public class CIconList
    {
        Dictionary<EPenIconId, CIcon> _icons;

        public CIconList()
        {
            _icons = new Dictionary<EPenIconId, CIcon>();
        }

        public Dictionary<EPenIconId, CIcon> icons { get { return _icons; } }

        // The DLL is not read (no Win32 calls): only an empty 24px pin icon is set.
        public void Load(string sDLLFileName)
        {
            // The entry is keyed by the 24px pin icon id, so each call replaces the previous entry
            // rather than adding one.
            icons[EPenIconId.pinPenIcon24x] = new CIcon { name = "" };
        }
    }

    /// <summary>
    /// Abstract Icon definition
    /// </summary>
    public class CIcon
    {
        string _sName;
        string _sId;

        #region Properties

        /// <summary>
        /// Access the name of the icon
        /// </summary>
        public string name
        {
            get { return _sName; }

            set
            {
                this._sName = value;
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Access the id of the icon
        /// </summary>
        public string id
        {
            get { return _sId; }

            set
            {
                this._sId = value;
            }
        }
        #endregion

        public CIcon()
        { }
    }
}
