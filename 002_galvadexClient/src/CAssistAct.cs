/*
 * Holds an assist activation record made of an ID, a pen GUID and a UTC request time, and is
 * serialized with Newtonsoft.Json. Expiry is always 120 minutes after requestedTimeUTC. The
 * [JsonIgnore] members are recomputed against the clock on each read and are not stored.
 */
using System;
using Newtonsoft.Json;

namespace galvadex.Client
{
    internal class CAssistAct
    {
        #region declarations

        public CAssistAct()
        {
        }

        /// <summary>
        /// dExpires is stored as the request time, not the expiry, so expiry comes 120 minutes
        /// after this value.
        /// </summary>
        public CAssistAct(string sExID, string sPenGUID, DateTime dExpires)
        {
            exID			= sExID;
            requestedTimeUTC = dExpires;
            penGUID			= sPenGUID;
        }
        #endregion declarations

        #region properties

        public string exID { get; set; }
		
        public string penGUID { get; set; }
		
        public DateTime requestedTimeUTC { get; set; }

		/// <summary>
		/// Matches both strings case-insensitively and also requires the record not to have
		/// expired.
		/// </summary>
		public bool IsValid(string sExID, string sPenGUID)
		{
			return (	this.exID.ToLower() == sExID.ToLower() && 
						this.penGUID.ToLower() == sPenGUID.ToLower() &&
						!this.isExpired
			);
		}
		[JsonIgnore]
		public bool isExpired { get { return( (requestedTimeUTC.AddMinutes(MINUTES_TO_EXPIRE) < DateTime.UtcNow) ); } }

		[JsonIgnore]
		public DateTime expiresAtLocalTime { get { return ( (requestedTimeUTC.AddMinutes(MINUTES_TO_EXPIRE)).ToLocalTime() ); } }

		[JsonIgnore]
		public TimeSpan timespanToExpire
		{
			get
			{
				if(isExpired) return TimeSpan.Zero;
				return (requestedTimeUTC.AddMinutes(MINUTES_TO_EXPIRE) - DateTime.UtcNow);
			}
		}

		[JsonIgnore]
		public int minutesToExpire
		{
			get
			{
				if(isExpired) return 0;
				// The cast truncates toward zero, so 90.7 minutes left reports 90.
				return (int)(requestedTimeUTC.AddMinutes(MINUTES_TO_EXPIRE) - DateTime.UtcNow).TotalMinutes;
			}
		}
		#endregion properties

		private const double MINUTES_TO_EXPIRE = 120.0;
    }
}
