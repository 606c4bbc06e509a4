/*
 * Holds at most one certificate per lowercased address in a process-wide store, so a certificate
 * accepted once can be recognised again. The public static methods lock on the type object and
 * forward to a single lazily created instance; its sorted dictionary is created by the first Add
 * and set back to null by ClearAll.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace galvadex.Utils
{
	public sealed class CCertificateCache
	{
		private SortedDictionary<String, X509Certificate> _aoCertificates;
		private	static CCertificateCache _oCache;

		// Constructor
		private CCertificateCache()
		{
			_aoCertificates = null;
		}

		// Instance
		private static CCertificateCache cache
		{
			get
			{
				if (_oCache == null)
					_oCache = new CCertificateCache();

				return _oCache;
			}
		}

		// Methods
		public static void ClearAll()
		{
			lock (typeof(CCertificateCache))
			{
				cache.Clear();
			}
		}

		public static void AddCertificate(String address, X509Certificate certificate)
		{
			lock (typeof(CCertificateCache))
			{
				cache.Add(address, certificate);
			}
		}

		public static void RemoveCertificate(String address)
		{
			lock (typeof(CCertificateCache))
			{
				cache.Remove(address);
			}
		}

		public static Boolean IsInCache(String address)
		{
			lock (typeof(CCertificateCache))
			{
				return cache.Exists(address);
			}
		}

		public static Boolean IsTrusted(String address, X509Certificate certificate)
		{
			lock (typeof(CCertificateCache))
			{
				return cache.Matches(address, certificate);
			}
		}

		private void Add(String address, X509Certificate certificate)
		{
			address = address.ToLower();
			if (_aoCertificates == null)
				_aoCertificates = new SortedDictionary<string, X509Certificate>();

			// An existing entry is never overwritten; to replace a certificate, call
			// RemoveCertificate first and then AddCertificate.
			if (!Exists(address))
			{
				_aoCertificates.Add(address, certificate);
			}
		}

		private void Clear()
		{
			if (_aoCertificates != null)
			{
				_aoCertificates.Clear();
				_aoCertificates = null;
			}
		}

		private void Remove(String address)
		{
			address = address.ToLower();
			if (_aoCertificates != null)
				_aoCertificates.Remove(address);
		}

		private Boolean Exists(String address)
		{
			address = address.ToLower();
			return _aoCertificates != null && _aoCertificates.ContainsKey(address);
		}

		private Boolean Matches(String address, X509Certificate certificate)
		{
			address = address.ToLower();
			X509Certificate cached;
			// A null certificate, an empty store, an unknown address or a null stored entry all
			// count as not trusted.
			if (certificate == null || _aoCertificates == null || !_aoCertificates.TryGetValue(address, out cached) || cached == null)
				return false;

			// Two certificates match when their hash strings are equal, so a different certificate
			// for the same address is rejected.
			return cached.GetCertHashString() == certificate.GetCertHashString();
		}
	}
}
