/*
 * Records e-mail tracking events and flattens them into CEncoding form. CTracking stores an
 * address, a date, a track type and a subtype. CReplyTracking adds a recipients string.
 * CTrackingList collects both kinds through AddValues and AddReplyValues, then builds a
 * CEncodingList with one entry per item plus header values in the list's data.
 */
namespace galvadex.Utils {
    public class CTracking {
        public string email;
        public System.DateTime retievedDate;
        public EMail2Track trackType;
        public EMail2TrackSubType trackSubType;

        public CTracking(string sEmail, System.DateTime drRetrievedDate, EMail2Track eTrackType, EMail2TrackSubType eTrackSubType) {
            email = sEmail;
            retievedDate = drRetrievedDate;
            trackType = eTrackType;
            trackSubType = eTrackSubType;
        }

        [System.Obsolete("We should not be using CEncoding for holding data. We are keeping this becuase old Toolbars depend on the structure.")]
        public virtual CEncoding GetEnc() {
            CEncoding newEnc = new CEncoding();
            newEnc.SetValue("str-email", email);
            newEnc.SetValue("str-retieveddate", retievedDate);
            newEnc.SetValue("str-type", CEnumHelper.GetEnumDescription(trackType));
            newEnc.SetValue("str-subtype", CEnumHelper.GetEnumDescription(trackSubType));
            return newEnc;
        }       
    }

    //-------------------------------------------------------------------------------------------

    public class CReplyTracking : CTracking {
        public string recipients;

        public CReplyTracking(string sEmail, System.DateTime drRetrievedDate, EMail2Track eTrackType, EMail2TrackSubType eTrackSubType, string sRecipients) : base(sEmail, drRetrievedDate, eTrackType, eTrackSubType) {
            recipients = sRecipients;
        }

        [System.Obsolete("We should not be using CEncoding for holding data. We are keeping this becuase old Toolbars depend on the structure.")]
        public override CEncoding GetEnc() {
            CEncoding newEnc = new CEncoding();
            newEnc.SetValue("str-email", email);
            newEnc.SetValue("str-retieveddate", retievedDate);
            newEnc.SetValue("str-type", CEnumHelper.GetEnumDescription(trackType));
            newEnc.SetValue("str-recipients", recipients);
            return newEnc;
        }
    }

    //-------------------------------------------------------------------------------------------

    public class CTrackingList {
        private System.Collections.Generic.List<CTracking> _trackingItems;
        private bool _newTrack;

        public CTrackingList() {
            _trackingItems = new System.Collections.Generic.List<CTracking>();
            _newTrack = false;
        }

        /// <summary>
        /// Returns the live list, so changes made through it show up in later GetEnc output.
        /// </summary>
        public System.Collections.Generic.List<CTracking> trackingItems { get { return _trackingItems; } }

        /// <summary>
        /// Only echoed into the header as bool-newTrack.
        /// </summary>
        public bool newTrack { get { return _newTrack; } set { _newTrack = value; } }

        public void AddValues(string sEmail, System.DateTime dtDate, EMail2Track eTrackType, EMail2TrackSubType eTrackSubType) {
            _trackingItems.Add(new CTracking(sEmail, dtDate, eTrackType, eTrackSubType));
        }

        /// <summary>
        /// Replies always get e2stNull as their subtype.
        /// </summary>
        public void AddReplyValues(string sEmail, System.DateTime dtDate, EMail2Track eTrackType, string sRecipients) {
            _trackingItems.Add(new CReplyTracking(sEmail, dtDate, eTrackType, EMail2TrackSubType.e2stNull, sRecipients));
        }

        [System.Obsolete("We should not be using CEncoding for holding data. We are keeping this becuase old Toolbars depend on the structure.")]
        public CEncodingList GetEnc(EMail2Track etType, EMail2Status2 msgStatus, int iMaxRecips) {
            CEncodingList newElist = new CEncodingList();
            foreach (CTracking track in _trackingItems) {
                newElist.AddEnc(track.GetEnc());
            }

            newElist.data.SetValue("bool-newTrack", _newTrack);
            newElist.data.SetValue("int-maxrecips", iMaxRecips);
            newElist.data.SetValue("str-newtracktype", CEnumHelper.GetEnumDescription(etType));
            newElist.data.SetValue("str-messagestate", CEnumHelper.Status2ToString(msgStatus));

            return newElist;
        }
    }
}
