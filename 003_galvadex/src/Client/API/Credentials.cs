/*
 * Holds a user's pen, login details and session state, and revalidates the pen through the
 * directory lookup. sessionToken and lastPenValidation are marked JsonIgnore, so a copy restored
 * from JSON starts with no session token and counts as never validated. CPENServices calls
 * Validate before each Credentials-based service call, and hasPen decides whether the pen is
 * usable.
 */
using galvadex.Client.e2CAS.API;
using Newtonsoft.Json;
using System;

namespace galvadex.Client.API
{
    public class Credentials
    {
        #region Properties
        public PEN pen { get; set; }
        public string email { get; set; }
        public string pwd { get; set; }
        public DateTime? keepMeLoggedInExpiryDate { get; set; }
        private string authKey { get; set; }
        [JsonIgnore]
        public string sessionToken { get; set; }
        [JsonIgnore]
        public DateTime lastPenValidation { get; set; }
        #endregion

        #region Computed properties
        [JsonIgnore]
        public bool hasPenValidationPending
        {
            get
            {
                // Never validated counts as pending. Otherwise the pen is pending after more than
                // COMM_REVALIDATION_PERIOD hours: validated 90 minutes ago gives 1.5 > 1, so it is
                // pending.
                if (lastPenValidation == DateTime.MinValue)
                    return true;
                else
                    return (DateTime.Now - lastPenValidation).TotalHours > CPENComm.COMM_REVALIDATION_PERIOD;
            }
        }
        [JsonIgnore]
        public bool hasPen { get { return (pen != null && pen.certLevel > 0); } }
        [JsonIgnore]
        public bool hasCachedAuthentication
        {
            get
            {
                // The expiry is compared with today's date, so an expiry of today still counts as
                // cached; with no date there is no cached login.
                if (keepMeLoggedInExpiryDate.HasValue)
                    return keepMeLoggedInExpiryDate.Value.CompareTo(DateTime.Today) >= 0;

                return false;
            }
        }
        [JsonIgnore]
        public bool hasActiveSession { get { return !string.IsNullOrWhiteSpace(sessionToken); } }
        #endregion

        #region Construction
        public Credentials()
        {
            pen = null;
            email = "";
            pwd = "";
            authKey = "";
            sessionToken = String.Empty;

            // default information
            keepMeLoggedInExpiryDate = null;
        }

        public Credentials(PEN penProfile, string sEmail, string sPwd)
            : this()
        {
            pen = penProfile;
            email = sEmail;
            pwd = sPwd;
        }
        #endregion

        #region Validation
        /// <summary>
        /// When the flag is true, pen is replaced by a fresh lookup of its GUID (so pen must
        /// already be set), lastPenValidation is stamped, and the shared last error is cleared. A
        /// lookup exception is recorded in CPENComm and returns false. With the flag false nothing
        /// is fetched, and hasPen alone decides the result.
        /// </summary>
        public bool Validate(bool hasPenValidationPending = true)
        {
            if (hasPenValidationPending)
            {
                try
                {
                    pen = CE2CASServices.GetPenInfo(pen.penGUID, "", "");
                    lastPenValidation = DateTime.Now;

                    CPENComm.ResetLastError();
                }
                catch (Exception ex)
                {
                    // standard COMM error management
                    CPENComm.ResetLastError(ex);
                    return false;
                }
            }
            return hasPen;
        }
        #endregion

        #region Session Helpers
        public void ClearSession()
        {
            // Also drops keep-me-logged-in, so hasCachedAuthentication turns false; the pen and
            // login details stay.
            sessionToken = String.Empty;
            keepMeLoggedInExpiryDate = null;
        }
        #endregion
    }
}
