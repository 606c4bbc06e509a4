/*
 * Stores a flat list of named values as child elements under one root XML element, and turns that
 * list into an XML string and back. Setters create or overwrite a child element named after the
 * key, lowercased with spaces turned into hyphens, and getters find the same normalized name and
 * convert its text. A nested list is stored by deep-copying another instance's top-level entries
 * under a key element, and read back by copying them into a new instance, so the two instances
 * never share nodes. Reads through the _xmlData property add an XML declaration in front of the
 * root whenever one is missing.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections;

//*****************************************************************************************
// Encoding Class
//
// This classes sole responsibilty is to encapsulate the data in a list and allow symetrical 
// encoding and decoding of that list into a text string for data transfer (eg across a 
// tcp/ip socket connection, or to be written to a log file). Currently we are using XML as
// the encoding format for this data file.
//*****************************************************************************************

namespace galvadex.Utils
{
	/// <summary>
	/// Summary description for CEncoding.
	/// </summary>
	public class CEncoding
	{
		#region Internal Data
		/// <summary>
		/// The parameterless constructor gives this a "data" root, but Decode and LoadFrom replace
		/// the whole document, so the root element can have any name.
		/// </summary>
		private XmlDocument								__xmlData;
		#endregion Internal Data

		#region Constructors
		/// <summary>
		/// Checked on every access: if the first node is not a declaration, a 1.0/UTF-8 declaration
		/// is inserted before the root, so Encode and WriteTo output begins with it.
		/// </summary>
		protected XmlDocument _xmlData
		{
			get
			{
				if(!(__xmlData.FirstChild is XmlDeclaration))
				{
					XmlNode declNode = __xmlData.CreateXmlDeclaration("1.0", "UTF-8", null);
					__xmlData.InsertBefore(declNode, __xmlData.DocumentElement);
				}
				return __xmlData;
			}
		}

		public CEncoding()
		{
			__xmlData = new XmlDocument();
			__xmlData.AppendChild(__xmlData.CreateElement("data"));
		}

		/// <summary>
		/// this() runs first and builds the "data" root; Decode then replaces that document with
		/// the parsed text.
		/// </summary>
		public CEncoding(string sRawData): this()
		{
			Decode(sRawData);
		}

		/// <summary>
		/// Wraps the caller's document without copying it, so later changes made through this
		/// instance show up in that document.
		/// </summary>
		protected CEncoding(XmlDocument xmlDoc)
		{
			__xmlData = xmlDoc;
		}
		#endregion Constructors

		#region Data Properties
		/// <summary>
		/// Counts every child node of the root, so text or comment nodes in loaded XML are counted
		/// alongside the entries.
		/// </summary>
		public int length
		{
			get { return _xmlData.DocumentElement.ChildNodes.Count; }
		}
		#endregion Data Properties

		#region Data Methods
		/// <summary>
		/// Each top-level entry of encData is deep-copied and appended; entries already present are
		/// not replaced, so a repeated name leaves two elements and keyed lookups find only the
		/// first.
		/// </summary>
		public void ImportData(CEncoding encData)
		{
			XmlNode oChild;
			XmlElement oRoot = _xmlData.DocumentElement;
			foreach (XmlNode oNode in encData._xmlData.DocumentElement.ChildNodes)
			{
				oChild = _xmlData.ImportNode(oNode, true);
				oRoot.AppendChild(oChild);
			}
		}

		/// <summary>
		/// InnerXml of the whole document, so the string starts with the declaration that _xmlData
		/// adds.
		/// </summary>
		public virtual string Encode()
		{
			return _xmlData.InnerXml;
		}

		public virtual void Decode(string sRawData)
		{
			try
			{
				_xmlData.LoadXml(sRawData);
			}
			catch(XmlException)
			{
				// A second try escapes every ampersand, so text with bare ampersands still loads;
				// if that also fails the XmlException reaches the caller. Already escaped entities
				// get escaped twice, e.g. "&amp;" becomes "&amp;amp;".
				string sXmlSafeString = sRawData.Replace("&", "&amp;");
				_xmlData.LoadXml(sXmlSafeString);
			}
		}

		public string GetValue(string sKey)
		{
			return GetValue(_xmlData.DocumentElement, sKey);
		}

		/// <summary>
		/// An empty key, or a missing or empty value, gives false instead of an error.
		/// </summary>
		public bool GetValueAsBool(string sKey)
		{
			if (sKey == null || sKey == "")
				return false;

			string sVal = GetValue(_xmlData.DocumentElement, sKey);

			if (sVal == null || sVal == "")
				return false;
			else
				return CUtils.ConvertToBool(sVal);
		}

		/// <summary>
		/// NaN marks an empty key or a missing value.
		/// </summary>
		public double GetValueAsDouble(string sKey)
		{
			if (sKey == null || sKey == "")
				return double.NaN;

			string sVal = GetValue(_xmlData.DocumentElement, sKey);

			if (sVal == null || sVal == "")
				return double.NaN;
			else
				return CUtils.ConvertToDouble(sVal);
		}

		/// <summary>
		/// -1 marks a missing or empty value, so a stored -1 cannot be told apart from an absent
		/// key; non-numeric text makes Convert.ToInt32 throw FormatException.
		/// </summary>
		public int GetValueAsInt(string sKey)
		{
			if (sKey == null || sKey == "")
				return -1;

			string sVal = GetValue(_xmlData.DocumentElement, sKey);

			if (sVal == null || sVal == "")
				return -1;
			else
				return Convert.ToInt32(sVal);
		}

		/// <summary>
		/// DateTime.MinValue marks an empty key or a missing value.
		/// </summary>
		public DateTime GetValueAsDate(string sKey)
		{
			if (sKey == null || sKey == "")
				return DateTime.MinValue;

			string sVal = GetValue(_xmlData.DocumentElement, sKey);

			if (sVal == null || sVal == "")
				return DateTime.MinValue;
			else
				return CUtils.ConvertToDate(sVal);
		}

		/// <summary>
		/// Returns null when the key is absent, has no content, or starts with text rather than an
		/// element; otherwise all of the key's child nodes are copied into a fresh instance.
		/// </summary>
		public CEncoding GetValueAsChild(string sKey)
		{
			XmlNode oNodeFromKey = GetNode(sKey);
			if ((oNodeFromKey == null) || (oNodeFromKey.FirstChild == null) || !(oNodeFromKey.FirstChild is XmlElement))
				return null;
			CEncoding oChildNode = new CEncoding();
			XmlElement oRoot = oChildNode._xmlData.DocumentElement;
			XmlNode oChild;
			foreach (XmlNode oNode in oNodeFromKey.ChildNodes)
			{
				oChild = oChildNode._xmlData.ImportNode(oNode, true);
				oRoot.AppendChild(oChild);
			}
			return oChildNode;
		}

		/// <summary>
		/// Unlike the other typed getters, this throws for an empty key or for a missing or empty
		/// value instead of returning a marker value.
		/// </summary>
		public long GetValueAsLong(string key)
		{
			if (string.IsNullOrEmpty(key))
			{
				throw new ArgumentNullException("key");
			}

			string value = GetValue(_xmlData.DocumentElement, key);

			if (string.IsNullOrEmpty(value))
			{
				throw new ApplicationException(string.Format("Key '{0}' does not exist in the CEncoding instance", key));
			}
			else
			{
				return Convert.ToInt64(value);
			}
		}

		/// <summary>
		/// Position counts all of the root's child nodes; an index outside 0..count-1 gets null
		/// from GetNode(int) and so returns null.
		/// </summary>
		public CEncoding GetChild(int iPos)
		{
			XmlNode oNodeFromKey = GetNode(iPos);
			if ((oNodeFromKey == null) || (oNodeFromKey.FirstChild == null) || !(oNodeFromKey.FirstChild is XmlElement))
				return null;
			CEncoding oChildNode = new CEncoding();
			XmlElement oRoot = oChildNode._xmlData.DocumentElement;
			XmlNode oChild;
			foreach (XmlNode oNode in oNodeFromKey.ChildNodes)
			{
				oChild = oChildNode._xmlData.ImportNode(oNode, true);
				oRoot.AppendChild(oChild);
			}
			return oChildNode;
		}

		public Hashtable GetHashTable()
		{
			int iCount = _xmlData.DocumentElement.ChildNodes.Count;
			Hashtable oTable = new Hashtable();
			for (int i = 0; i < iCount; i++)
			{
				XmlNode oNodeFromKey = GetNode(i);
				// Only leaf entries are kept. An entry with no content is kept with an empty value,
				// and a repeated name throws from Hashtable.Add.
				if ((oNodeFromKey != null) && (oNodeFromKey.FirstChild == null || !oNodeFromKey.FirstChild.HasChildNodes))
				{
					oTable.Add(oNodeFromKey.Name, oNodeFromKey.InnerXml);
				}
			}
			return oTable;
		}

		public void SetValue(string sKey, int iValue)
		{
			this.SetValue(sKey, iValue.ToString());
		}

		public void SetValue(string sKey, double dValue)
		{
			// The "r" round-trip format keeps enough digits for the double to parse back to the
			// same value.
			this.SetValue(sKey, dValue.ToString("r"));
		}

		public void SetValue(string sKey, long lValue)
		{
			SetValue(sKey, lValue.ToString());
		}

		/// <summary>
		/// An existing entry is emptied and gets one text node, so any nested entries under that
		/// key are discarded; special characters are escaped when the document is written out.
		/// </summary>
		public void SetValue(string sKey, string sValue)
		{
			XmlNode oNode = GetNode(sKey);
			if (oNode == null)
				oNode = AddNode(sKey);
			else
				oNode.RemoveAll();

			oNode.AppendChild(_xmlData.CreateTextNode(sValue));
		}

		/// <summary>
		/// The value goes into a CDATA section, and GetValue reads CDATA as well as text, so the
		/// value reads back the same way.
		/// </summary>
		public void SetProtectedValue(string sKey, string sValue)
		{
			XmlNode oNode = GetNode(sKey);
			if (oNode == null)
				oNode = AddNode(sKey);
			else
				oNode.RemoveAll();

			XmlCDataSection cdataNode = _xmlData.CreateCDataSection(sValue);
			oNode.AppendChild(cdataNode);
		}

		/// <summary>
		/// The key element is created or cleared before the null check, so passing null leaves an
		/// empty entry under that key.
		/// </summary>
		public void SetValue(string sKey, CEncoding oChild)
		{
			XmlNode oNode = GetNode(sKey);
			if (oNode == null)
				oNode = AddNode(sKey);
			else
				oNode.RemoveAll();

			if (oChild == null || oChild._xmlData == null || oChild._xmlData.DocumentElement == null)
				return ;

			XmlNode oChildNode;
			foreach(XmlNode oChildNode1 in oChild._xmlData.DocumentElement.ChildNodes)
			{
			    oChildNode = _xmlData.ImportNode(oChildNode1, true);
			    oNode.AppendChild(oChildNode);
			}
		}

		public void SetValue(string sKey, bool bValue)
		{
			SetValue(sKey, CUtils.ConvertFromBool(bValue));
		}

		public void SetValue(string sKey, DateTime dValue)
		{
			SetValue(sKey, CUtils.ConvertFromDate(dValue));
		}

		public bool Exists(string sKey)
		{
			return (GetNode(sKey) != null);
		}

		/// <summary>
		/// Usable as a Regex MatchEvaluator: the named group "key" selects the entry, and a missing
		/// entry gives "".
		/// </summary>
		public string CaptureText(Match oMatch)
		{
			string sKey = oMatch.Groups["key"].ToString();
			return GetValue(sKey);
		}

		public void WriteTo(TextWriter oWriter)
		{
			_xmlData.Save(oWriter);
		}

		/// <summary>
		/// Replaces the whole document, so the root element afterwards is whatever the reader
		/// supplies.
		/// </summary>
		public void LoadFrom(TextReader oReader)
		{
			_xmlData.Load(oReader);
		}

		/// <summary>
		/// Case-insensitive linear scan where the first match wins; for example "First Name"
		/// becomes "first-name" and matches an element named "First-Name".
		/// </summary>
		private XmlNode GetNode(string sKey)
		{
			sKey = sKey.Replace(" ", "-").ToLower();
			foreach(XmlNode oNode in _xmlData.DocumentElement.ChildNodes)
			{
				if (oNode.Name.ToLower() == sKey) return oNode;
			}
			return null;			
		}

		private XmlNode GetNode(int iPos)
		{
			int iCount = _xmlData.DocumentElement.ChildNodes.Count;
			if (iPos < 0 || iPos >= iCount) 
			{
				return null;
			}
			return _xmlData.DocumentElement.ChildNodes[iPos];
		}

		/// <summary>
		/// Uses the same normalization as GetNode so later lookups find the element; a key that is
		/// not a valid XML name, such as one starting with a digit, makes CreateNode throw.
		/// </summary>
		private XmlNode AddNode(string sKey)
		{
			sKey = sKey.Replace(" ", "-").ToLower();
			XmlNode oNode = _xmlData.CreateNode(XmlNodeType.Element, sKey, "");
			_xmlData.DocumentElement.AppendChild(oNode);
			return oNode;
		}
		#endregion Data Methods

		#region Static Data Methods
		/// <summary>
		/// Same matching as the instance GetNode, but under any given node.
		/// </summary>
		protected static XmlNode GetNode(XmlNode oRootNode, string sKey)
		{
			sKey = sKey.Replace(" ", "-").ToLower();
			foreach(XmlNode oNode in oRootNode.ChildNodes)
			{
				if (oNode.Name.ToLower() == sKey) return oNode;
			}
			return null;			
		}

		/// <summary>
		/// Returns "" when the key is absent or empty, or when its first child is neither text nor
		/// CDATA, so a nested entry reads as "".
		/// </summary>
		protected static string GetValue(XmlNode oRootNode, string sKey)
		{
			XmlNode oNode = GetNode(oRootNode, sKey);
			if ((oNode == null) || (oNode.FirstChild == null) || (!(oNode.FirstChild is XmlText) && oNode.FirstChild.NodeType != XmlNodeType.CDATA))
			{
				return "";
			}
			return oNode.FirstChild.Value;
		}

		/// <summary>
		/// Same checks as GetValue but returns -1 as its marker; non-numeric text throws from
		/// Convert.ToInt32.
		/// </summary>
		protected static int GetValueAsInt(XmlNode oRootNode, string sKey)
		{
			XmlNode oNode = GetNode(oRootNode, sKey);
			if ((oNode == null) || (oNode.FirstChild == null) || (!(oNode.FirstChild is XmlText) && oNode.FirstChild.NodeType != XmlNodeType.CDATA))
			{
				return -1;
			}
			return Convert.ToInt32(oNode.FirstChild.Value);
		}

		#endregion Static Data Methods
	}
}
