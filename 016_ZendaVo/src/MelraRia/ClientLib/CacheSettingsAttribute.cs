/*
 * Attribute that stores one expiration as a TimeSpan. It can be set or read in minutes, hours or
 * days and is returned by GetExpiration. PermanentErrorCodes is a plain array with no logic here.
 */
using System;

namespace MelraRia.ClientLib
{
    public class CacheSettingsAttribute : Attribute
    {
        /// <summary>
        /// All three unit properties share this one field, so the last setter used wins. Setting
        /// ExpirationInHours = 1 makes ExpirationInMinutes read 60. If none is set, it stays a zero
        /// TimeSpan.
        /// </summary>
        private TimeSpan expiration;
        public int[] PermanentErrorCodes { get; set; }

        public CacheSettingsAttribute()
        {
        }

        public double ExpirationInMinutes
        {
            get
            {
                return expiration.TotalMinutes;
            }
            set
            {
                expiration = TimeSpan.FromMinutes(value);
            }
        }

        public double ExpirationInHours
        {
            get
            {
                return expiration.TotalHours;
            }
            set
            {
                expiration = TimeSpan.FromHours(value);
            }
        }

        public double ExpirationInDays
        {
            get
            {
                return expiration.TotalDays;
            }
            set
            {
                expiration = TimeSpan.FromDays(value);
            }
        }

        public TimeSpan GetExpiration()
        {
            return expiration;
        }
    }
}
