/*
 * Keeps a numbered list inside a CEncoding: an entry stored as "icount" holds the count, and the
 * items sit under "item1", "item2" and so on. AddEnc increments the count before it stores the
 * item, so numbering starts at 1 and GetEnc and SetEnc take that same 1-based number.
 */
using System;

namespace galvadex.Utils
{
	/// <summary>
	/// Summary description for CEncodingList.
	/// </summary>
	public class CEncodingList
	{
		#region Internal Data
		private CEncoding			_oData;
		#endregion Internal Data

		#region Constructors
		public CEncodingList()
		{
			_oData = new CEncoding();
			_oData.SetValue("iCount", 0);
		}

		/// <summary>
		/// Wraps encData as it is; count reads -1 when it has no iCount entry.
		/// </summary>
		public CEncodingList(CEncoding encData)
		{
			_oData = encData;
		}
		#endregion Constructors

		#region Properties
		public CEncoding data
		{
			get { return _oData; }
		}

		public int count
		{
			set { _oData.SetValue("iCount", value); }
			get { return _oData.GetValueAsInt("iCount"); }
		}
		#endregion Properties

		#region Methods
		public CEncoding GetEnc(int iCount)
		{
			return _oData.GetValueAsChild("item" + iCount.ToString());
		}

		public void SetCount(int iCount)
		{
			_oData.SetValue("iCount", iCount);
		}

		public void SetEnc(int iCount, CEncoding oEnc)
		{
			_oData.SetValue("item" + iCount.ToString(), oEnc);
		}

		public int GetCount()
		{
			return Convert.ToInt32(_oData.GetValueAsInt("iCount"));
		}

		public void AddEnc(CEncoding oEnc)
		{
			count++;
			_oData.SetValue("item" + count, oEnc);
		}
		#endregion Methods
	}
}
