/*
 * Keeps member identity data and, per activation, a cache of members keyed by lower-cased email
 * address. CActivationMemberList returns a CMember for any address. When none is stored, it builds
 * a placeholder from the address and adds the address to a pending list. A member is a placeholder
 * while its guid and state are both empty. needServiceCall reports whether any addresses are
 * pending, and GetMemberInfo removes an address from that list when it finds the stored member is
 * no longer a placeholder.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace galvadex.Client
{
    public class CMember {
        private string _sGuid;
        private string _sMainEmail;
        private string _sFullName;
        private string _sShortName;
        private string _sState;
        private bool _bIsMaster;

        public bool isMaster {
            get { return _bIsMaster;  }
            set { _bIsMaster = value; }
        }

        public CMember() {
            _sGuid = "";
            _sMainEmail = "";
            _sFullName = "";
            _sShortName = "";
            _sState = "";
            _bIsMaster = false;
        }

        public CMember(string sEmail) : this() {
            _sMainEmail = sEmail;
            _sFullName = _sShortName = GetTempShortName(sEmail);
        }

        public bool isDummy {
            get {
                // A member with either guid or state set is no longer treated as a placeholder.
                return _sGuid.Length == 0 && _sState.Length == 0;
            }
        }

        public string guid {
            get { return _sGuid; }
            set { _sGuid = value; }
        }

        public string email {
            get { return _sMainEmail; }
            set { _sMainEmail = value; }
        }
        
        public string  fullName {
            get { return _sFullName; }
            set { _sFullName = value; }
        }
        
        public string shortName {
            get { return _sShortName; }
            set {
                _sShortName = value.Trim();

                if (_sShortName.Length <= 1) {
                    _sShortName = GetTempShortName(_sMainEmail);
                }
            }
        }
        
        public string state {
            get { return _sState; }
            set { _sState = value; }
        }

        public void UpdateInfo(string sGuid, string sEmail, string sFullName, string sShortName, string sState, bool isMasterIdentity) {
            _sGuid = sGuid;
            _bIsMaster = isMasterIdentity;
            // The email is set before shortName so that the setter's fallback uses the new
            // address.
            _sMainEmail = sEmail;
            _sFullName = sFullName;
            // This goes through the property so the trim and length fallback apply, unlike the
            // copy overload below.
            shortName = sShortName;
            _sState = sState;
        }

        public void UpdateInfo(CMember copyFrom) {
            _sGuid      = copyFrom.guid;
            _sMainEmail = copyFrom.email;
            _sFullName  = copyFrom.fullName;
            // This copies the value directly, without the setter's trim or fallback.
            _sShortName = copyFrom.shortName;
            _sState     = copyFrom.state;
            _bIsMaster  = copyFrom.isMaster;
        }
        
        public static string GetTempShortName(string sEmailAddress) {

            int iIndex = sEmailAddress.IndexOf("@");

            // The check catches both a missing "@" (-1) and a leading one (0); in both cases the
            // whole address is returned, so "@host" stays "@host".
            if (iIndex <= 0) {
                return sEmailAddress;
            }
            
            return sEmailAddress.Substring(0, iIndex);
        }
    }

    public class CActivationMemberList {
        private string _sActGuid;
        private Dictionary<string, CMember> _members;
        private List<string> _unknownEmails;

        public CActivationMemberList() {
            _sActGuid = "";
            _members = new Dictionary<string, CMember>();
            _unknownEmails = new List<string>();
        }

        public CActivationMemberList(string sActGuid) : this() {
            _sActGuid = sActGuid;
        }

        public string actGuid {
            get {
                return _sActGuid;
            }
            set {
                _sActGuid = value;
            }
        }

        public bool needServiceCall {
            get {
                return _unknownEmails != null && _unknownEmails.Count > 0;
            }
        }

        public void AddMemberInfo(CMember memberInfo) {

            // Keys are stored lower-cased, as in GetMemberInfo, so a mixed-case address
            // added here is found there without a second entry being created.
            if (memberInfo == null || _members.ContainsKey(memberInfo.email.ToLower())) {
                return;
            }

            _members.Add(memberInfo.email.ToLower(), memberInfo);
           
            // Only placeholder members are queued for lookup.
            if (memberInfo.isDummy && !_unknownEmails.Contains(memberInfo.email.ToLower())) {
                _unknownEmails.Add(memberInfo.email.ToLower());
            }
        }

        public CMember GetMemberInfo(string sEmailAddress) {

            sEmailAddress = sEmailAddress.ToLower();
            
            if (_members.ContainsKey(sEmailAddress)) {

                // A pending address is cleared only when it is looked up after its member gained a
                // guid or state.
                if (_unknownEmails.Contains(sEmailAddress) && !_members[sEmailAddress].isDummy) {
                    _unknownEmails.Remove(sEmailAddress);
                }

                return _members[sEmailAddress];
            }

            if (!_unknownEmails.Contains(sEmailAddress)) {
                _unknownEmails.Add(sEmailAddress);
            }

            // The placeholder is cached, so a repeated lookup returns the same object and later
            // updates to it are seen here.
            CMember newMember = new CMember(sEmailAddress);
            _members.Add(sEmailAddress, newMember);
            return newMember;
        }

        internal bool Exists(string sEmail) {
            // This only checks for the key; it neither creates a member nor changes the pending
            // list.
            return _members.ContainsKey(sEmail.ToLower());
        }
    }
}
