/*
 * Holds one user's id, GUID, name, password, registration time, role ids and a CEncoding for extra
 * data. The constructor fixes the scalar fields, and only getters expose them.
 */
namespace galvadex.Utils
{
    public class CUsers
    {
        private int _iId;
        private string _sGuid;
        private string _sUserName;
        private string _sPassword;
        private System.DateTime _dRegisteredOn;
        private galvadex.Utils.CEncoding _oData;
        private System.Collections.Generic.List<int> _aiRoles;
        private int _iRoleCount;

        public CUsers(int iId, string sGuid, string sUserName, System.DateTime dRegisteredOn, string sPassword)
        {
            _iId = iId;
            _sGuid = sGuid;
            _sUserName = sUserName;
            _dRegisteredOn = dRegisteredOn;
            _sPassword = sPassword;
            // Each user gets its own empty CEncoding and role list, so data and roles start
            // non-null.
            _oData = new galvadex.Utils.CEncoding();
            _aiRoles = new System.Collections.Generic.List<int>();
            _iRoleCount = 0;
        }

        public int id
        {
            get { return _iId; }
        }

        public string guid
        {
            get { return _sGuid; }
        }

        public string username
        {
            get { return _sUserName; }
        }

        public System.DateTime registeredOn
        {
            get { return _dRegisteredOn; }
        }

        public string password
        {
            get { return _sPassword; }
        }

        /// <summary>
        /// Returns the live list; adding to it directly bypasses AddRole, and then roleCount no
        /// longer equals roles.Count.
        /// </summary>
        public System.Collections.Generic.List<int> roles
        {
            get { return _aiRoles; }
        }

        public int roleCount
        {
            get { return _iRoleCount; }
        }

        public galvadex.Utils.CEncoding data
        {
            get { return _oData; }
        }

        /// <summary>
        /// Appends the role id to the end of roles and increments roleCount, keeping the two in
        /// step.
        /// </summary>
        public void AddRole(int iIndex, int iRoleId)
        {
            _aiRoles.Add(iRoleId);
            _iRoleCount++;
        }
    }
}
