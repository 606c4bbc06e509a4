/*
 * Holds one transaction record: an id, a PTID, a txnType, a creation time and a CEncoding payload.
 * The constructor sets all of them once, and read-only getters expose them. The payload reference
 * is kept and returned as given.
 */
namespace galvadex.Utils {
    public class CPackageTranDetails  {
        private int _iId;
        private int _iPTID;
        private txnType _eType;
        private System.DateTime _dtCreated;
        private CEncoding _oData;

        public CPackageTranDetails(int id, int ptid, txnType type, System.DateTime created, CEncoding data)
        {
            _iId = id;
            _iPTID = ptid;
            _eType = type;
            _dtCreated = created;
            _oData = data;
        }

        public int id { get { return _iId; } }
        public int PTId { get { return _iPTID; } }
        public txnType type { get { return _eType; } }
        public System.DateTime created { get { return _dtCreated; } }
        public CEncoding data { get { return _oData; } }
    }
}
