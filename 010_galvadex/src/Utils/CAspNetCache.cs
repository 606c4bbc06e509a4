/*
 * Keeps one ASP.NET session cookie value per site, keyed by the lowercased scheme and authority of
 * a URL, so later requests to that site can resend it. The public static methods take one shared
 * lock and forward to a single lazily created instance whose dictionary every call shares. An
 * entry is dropped when set with an empty value, or when read more than 1080 seconds after its
 * last access; each successful read restarts that window.
 */
using System;
using System.Collections.Generic;

namespace galvadex.Utils
{
	public sealed class CAspNetCache
	{
		private class CSessionItem
		{
			public String url { get; set; }
			public String sessionId { get; set; }
			public DateTime issued { get; set; }
			public DateTime lastAccessed { get; set; }

			public CSessionItem(String sUrl, String sSessionId, DateTime dTimestamp)
			{
				url = sUrl;
				sessionId = sSessionId;
				issued = lastAccessed = dTimestamp;
			}
		}

		private	static CAspNetCache _cache;

		// Member
		private Dictionary<String, CSessionItem> sessions
		{
			get;
			set;
		}

		// Constructor
		private CAspNetCache()
		{
			sessions = new Dictionary<String, CSessionItem>();			
		}

		// Instance
		private static CAspNetCache cache
		{
			get
			{
				if (_cache == null)
					_cache = new CAspNetCache();

				return _cache;
			}
		}

		private static object _aspNetSessionLock = new object();

		// Methods
		public static void Clear()
		{
			lock (_aspNetSessionLock)
			{
				cache.ClearSessions();
			}
		}

		public static String Get(String sUrl)
		{
			lock (_aspNetSessionLock)
			{
				return cache.FindSession(sUrl);
			}
		}

		public static void Set(String sUrl)
		{
			lock (_aspNetSessionLock)
			{
				cache.SetSession(sUrl, String.Empty);
			}
		}

		public static void Set(String sUrl, String sSessionId)
		{
			lock (_aspNetSessionLock)
			{
				cache.SetSession(sUrl, sSessionId);
			}
		}

		private void ClearSessions()
		{
			sessions.Clear();
		}

		private void SetSession(String sUrl, String sSessionId)
		{
			if (String.IsNullOrEmpty(sUrl))
				return;

			String sNormalized = NormalizeUri(sUrl);
			// On an existing key an empty id deletes the entry; on a missing key an empty id adds
			// nothing.
			if (sessions.ContainsKey(sNormalized))
			{
				if (String.IsNullOrEmpty(sSessionId))
				{
					sessions.Remove(sNormalized);
					return;
				}

				CSessionItem oItem = sessions[sNormalized];
				// Setting the same id again counts as a reissue and resets issued; either way
				// lastAccessed moves to now, which restarts the expiry window checked in
				// FindSession.
				if (oItem.sessionId == sSessionId)
					oItem.issued = DateTime.Now;
				
				oItem.sessionId = sSessionId;
				oItem.lastAccessed = DateTime.Now;

				return;
			}
			
			if(!String.IsNullOrEmpty(sSessionId))
				sessions.Add(sNormalized, new CSessionItem(sUrl, sSessionId, DateTime.Now));
		}

		/// <summary>
		/// Returns the ASP.NET_SessionId cookie string for the provided url, if such a session exists in the cache
		/// </summary>
		private String FindSession(String sUrl)
		{
			if (String.IsNullOrEmpty(sUrl))
				return String.Empty;

			String sNormalized = NormalizeUri(sUrl);
			if (sessions.ContainsKey(sNormalized))
			{
				CSessionItem oItem = sessions[sNormalized];
				TimeSpan delta = DateTime.Now - oItem.lastAccessed;	//ASP.NET Session timeout =  20' and we cache it as valid for 18'
				if (delta.TotalSeconds > 1080)		//18' * 60s = 1080s
				{
					sessions.Remove(sNormalized);
					return String.Empty;
				}

				// Reading counts as access, so an entry read at least every 18 minutes never
				// expires here.
				oItem.lastAccessed = DateTime.Now;
				return oItem.sessionId;
			}
			else
				return String.Empty;
		}

		private String NormalizeUri(String sUri)
		{
			Uri addr = new Uri(sUri, UriKind.Absolute);
			return addr.GetLeftPart(UriPartial.Authority).ToLower();
		}

	}

}
