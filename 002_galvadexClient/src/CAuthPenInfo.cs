/*
 * Holds one directory entry for a PEN: its GUID, name, URLs, cert level and a lifecycle state. The
 * code and banner URL are derived from homeUrl whenever they are read. The instance flags and the
 * static helpers classify an entry by state, and the static helpers also accept null entries.
 */
using System;
using System.Collections.Generic;

namespace galvadex.Client
{
    public class CAuthPenInfo
    {
        /// <summary>
        /// Builds an empty entry in the Unavailable state, which is also the enum's zero value.
        /// </summary>
        public CAuthPenInfo()
            : this("", "", "", "", 0, AuthPenInfoState.Unavailable)
        { }

        public CAuthPenInfo(string sID, AuthPenInfoState state)
            : this(sID, "", "", "", 0, state)
        { }

        public CAuthPenInfo(string guid, string name, string servicesUrl, string homeUrl, int certLevel, AuthPenInfoState state)
        {
            this.penDirState = state;

            this.penGUID = guid;
            this.penName = name;
            this.servicesUrl = servicesUrl;
            this.homeUrl = homeUrl;
            this.certLevel = certLevel;
        }

// Any service can be stored in this entry as an object to be used per session
        public object Service{ get; set; }

        // The PENDirectory object state
        public AuthPenInfoState penDirState{ get; set; }

        public string penGUID{ get; set; }
        public string penName{ get; set; }
        public string servicesUrl{ get; set; }
        public string homeUrl{ get; set; }
        public int certLevel{ get; set; }

        public string penCode
        {
            get {
                if(string.IsNullOrEmpty(homeUrl)) {
                    return string.Empty;
                }
                string url = homeUrl;       // url with possible trailing /
                int apps = url.LastIndexOf("/web");
                // A missing "/web", or one at index 0, leaves nothing to cut before, so the code
                // is empty.
                if(apps <= 0) {
                    return string.Empty;
                }
                url = url.Remove(apps);                 // remove the '/web[andtrailing chars]'
                return url.Substring(url.LastIndexOf("/")+1);       // the last piece
            }
        }

        public string bannerUrl {
            get {
                if(string.IsNullOrEmpty(homeUrl)) {
                    return string.Empty;
                }
                string letter = homeUrl.TrimEnd(new char[]{'/'});                       // in case of trailing '/'
                return string.Format("{0}/_assets/banner_{1}.jpg",  letter, penCode);
            }
        }

        public bool isValid {
            get {
                // if the entry is complete and has a certLevel, this is a valid PEN entry
                return (penDirState == AuthPenInfoState.Complete) && (certLevel > 0);
            }
        }

        public bool isUnknown {
            get {
                return (penDirState == AuthPenInfoState.Unknown);
            }
        }

        public bool isUnavailable {
            get {
                return (penDirState == AuthPenInfoState.Unavailable);
            }
        }

        public static bool IsInvalidOrUnknownPEN(CAuthPenInfo penInfo)
        {
            // Null is treated as invalid, but Unavailable is excluded. Unknown, any other state,
            // or Complete with certLevel 0 all count as invalid or unknown.
            return  (penInfo == null) || 
                    ((penInfo != null) && !penInfo.isUnavailable && (penInfo.isUnknown || !penInfo.isValid));
        }

        public static bool IsUnavailablePENInfo(CAuthPenInfo penInfo)
        {
            return  (penInfo != null) && penInfo.isUnavailable;
        }

        public static bool IsUnknownPEN(CAuthPenInfo penInfo)
        {
            // Unlike IsUnavailablePENInfo, a null entry counts as unknown here.
            return (penInfo == null) || (penInfo.penDirState == AuthPenInfoState.Unknown);
        }

        public static bool IsValidPEN(CAuthPenInfo penInfo)
        {
            return  (penInfo != null) && penInfo.isValid;
        }

        public enum AuthPenInfoState
        {
            Unavailable = 0,
            Unknown,
            Complete
        }
    }
}
