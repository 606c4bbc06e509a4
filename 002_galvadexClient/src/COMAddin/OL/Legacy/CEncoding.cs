/*
 * Holds key/value data as child elements under one root element of an XML document, and turns it
 * to and from a string. Keys are normalized by changing spaces to hyphens and lowercasing, and
 * lookups return the first child whose lowercased name matches. Values are stored as text or
 * CDATA. Nested records are copied between instances with ImportNode, so a returned child is a
 * separate copy. Typed getters return a default value for a missing key, except GetValueAsLong,
 * which throws.
 */
using System;
using System.Xml;
using System.IO;
using System.Collections;
using System.Text.RegularExpressions;

namespace galvadex.Client.COMAddin.OL.Legacy
{
	public class CEncoding
	{
		private XmlDocument __xmlData;
		/// <summary>
		/// On each access, inserts a UTF-8 declaration before the root if the first node is not
		/// one, so Encode, WriteTo and every lookup see a document that starts with a declaration.
		/// </summary>
		protected XmlDocument _xmlData
		{
			get
			{
				if(!(__xmlData.FirstChild is XmlDeclaration))
				{
					XmlNode declaration=__xmlData.CreateXmlDeclaration("1.0","UTF-8",null);
					__xmlData.InsertBefore(declaration,__xmlData.DocumentElement);
				}

				return __xmlData;
			}
		}

		#region Constructors
		public  CEncoding()
		{
			__xmlData = new XmlDocument();
			// With no resolver, loading does not fetch external DTDs or entities.
			__xmlData.XmlResolver = null;
			__xmlData.AppendChild(__xmlData.CreateElement("data"));
		}
		public CEncoding(string sRawData) : this()
		{
			Decode(sRawData);
		}
		/// <summary>
		/// Wraps the given document without copying it, so the declaration added by _xmlData
		/// changes the caller's document.
		/// </summary>
		protected CEncoding(XmlDocument xmlDoc)
		{
			__xmlData = xmlDoc;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Counts every child node of the root, including text or comment nodes, not only key
		/// elements.
		/// </summary>
		public int length
		{
			get
			{return _xmlData.DocumentElement.ChildNodes.Count;}
		}
		/// <summary>
		/// Appends deep copies of the other instance's entries without merging, so a duplicate key
		/// is added again and later lookups still find the first one.
		/// </summary>
		public void ImportData(CEncoding encData)
		{
			XmlNode newNode;
			XmlElement rootElement=_xmlData.DocumentElement;
			
			foreach(XmlNode childNode in encData._xmlData.DocumentElement.ChildNodes)
			{
				newNode=_xmlData.ImportNode(childNode,true);
				rootElement.AppendChild(newNode);
			}
			
		}
		#endregion

		#region Methods
		public virtual string Encode()
		{
			return _xmlData.InnerXml;
		}
		public virtual void Decode(string sRawData)
		{
			try
			{
				// Replaces the whole document, root included, so after decoding the root name is
				// whatever the input uses.
				_xmlData.LoadXml(sRawData);
			}
			catch(XmlException)
			{
				// Retry after escaping every '&' so raw ampersands parse; entities that were
				// already escaped become doubled, e.g. "&amp;" turns into "&amp;amp;" and reads
				// back as "&amp;".
				string tempRawData=sRawData.Replace("&","&amp;");
				// If the escaped text still fails to parse, the XmlException reaches the caller.
				_xmlData.LoadXml(tempRawData);
			}
		}
		


		public string GetValue(string sKey)
		{
			return GetValue(_xmlData.DocumentElement, sKey);
		}

		public bool GetValueAsBool(string sKey)
		{
			if(sKey==null || sKey=="")
				return false;

			string tmpValue=GetValue(_xmlData.DocumentElement, sKey);
			if(tmpValue==null || tmpValue=="")
				return false;

			return CUtils.ConvertToBool(tmpValue);
		}


		public double GetValueAsDouble(string sKey)
		{
			if(sKey==null || sKey=="")
				return double.NaN;
			
			string tmpValue=GetValue(_xmlData.DocumentElement, sKey);
			if(tmpValue==null || tmpValue=="")
				return double.NaN;
			
			return CUtils.ConvertToDouble(tmpValue);
		}

		/// <summary>
		/// Returns -1 only for an empty key or a missing or empty value; non-numeric text makes
		/// Convert.ToInt32 throw.
		/// </summary>
		public int GetValueAsInt(string sKey)
		{
			int value=-1;
			if(sKey!=null && sKey!="")
			{
				string tmpValue=GetValue(_xmlData.DocumentElement, sKey);
				if(tmpValue!=null && tmpValue!="")
					value=Convert.ToInt32(tmpValue);
			}

			return value;
		}

		public DateTime GetValueAsDate(string sKey)
		{
			if(sKey==null || sKey=="")
				return DateTime.MinValue;

			string tmpValue=GetValue(_xmlData.DocumentElement, sKey);
			if(tmpValue==null || tmpValue=="")
				return DateTime.MinValue;
			
			return CUtils.ConvertToDate(tmpValue);
		}
		/// <summary>
		/// Returns null when the key is missing or empty, or when its first child is text rather
		/// than an element.
		/// </summary>
		public CEncoding GetValueAsChild(string sKey)
		{
			XmlNode tmpNode=GetNode(sKey);
			if(tmpNode==null || tmpNode.FirstChild==null || (!(tmpNode.FirstChild is XmlElement)))
				return null;
			
			CEncoding childXMLData=new CEncoding();
			XmlNode newNode;
			XmlElement rootElement=childXMLData._xmlData.DocumentElement;

			foreach(XmlNode childNode in tmpNode.ChildNodes)
			{
				newNode=childXMLData._xmlData.ImportNode(childNode,true);
				rootElement.AppendChild(newNode);
			}
			return childXMLData;
		}
		/// <summary>
		/// Unlike the other typed getters, throws for an empty key or a missing or empty value
		/// instead of returning a default.
		/// </summary>
		public long GetValueAsLong(string key)
		{
            if (string.IsNullOrEmpty(key))
                throw new ArgumentNullException("key");

            var value = GetValue(_xmlData.DocumentElement, key);
            if (string.IsNullOrEmpty(value))
                throw new ApplicationException(string.Format("Key '{0}' does not exist in the CEncoding instance", key));
            

			return Convert.ToInt64(value);
		}
		
		
		
		/// <summary>
		/// Same copy as GetValueAsChild, but the entry is chosen by its position under the root.
		/// </summary>
		public CEncoding GetChild(int iPos)
		{
			XmlNode tmpNode=GetNode(iPos);
			if(tmpNode==null || tmpNode.FirstChild==null || (!(tmpNode.FirstChild is XmlElement)))
				return null;
			

			CEncoding childXMLData=new CEncoding();
			XmlNode newNode;
			XmlElement rootElement=childXMLData._xmlData.DocumentElement;

			foreach(XmlNode childNode in tmpNode.ChildNodes)
			{
				newNode=childXMLData._xmlData.ImportNode(childNode,true);
				rootElement.AppendChild(newNode);
			}

			return childXMLData;
		}
		public Hashtable GetHashTable()
		{
			int totalChildren=_xmlData.DocumentElement.ChildNodes.Count;
			Hashtable hashTable=new Hashtable();

			for(int childCount=0; childCount<totalChildren; childCount++)
			{
				// Text values pass this check because a text node has no children. So does
				// <a><b/></a>, which is added as "<b />", while <a><b>x</b></a> is skipped.
				XmlNode tmpNode=GetNode(childCount);
				// An empty element is added with an empty value; a duplicate element name makes
				// Hashtable.Add throw ArgumentException.
				if(tmpNode!=null && (tmpNode.FirstChild==null || tmpNode.FirstChild.HasChildNodes==false))
					hashTable.Add(tmpNode.Name,tmpNode.InnerXml);

			}
			return hashTable;
		}

		public void SetValue(string sKey, int iValue)
		{
			SetValue(sKey, iValue.ToString());
		}
		public void SetValue(string sKey, double dValue)
		{
			// The "r" format writes a string that parses back to the same double.
			SetValue(sKey, dValue.ToString("r"));
		}
		public void SetValue(string sKey, long lValue)
		{
			SetValue(sKey, lValue.ToString());
		}
		/// <summary>
		/// Reuses the first matching element and clears its children and attributes with RemoveAll,
		/// or appends a new one. For example, "Last Name" is stored as &lt;last-name&gt;.
		/// </summary>
		public void SetValue(string sKey, string sValue)
		{
			XmlNode tmpNode=GetNode(sKey);
			if(tmpNode==null)
				tmpNode=AddNode(sKey);
			else
				tmpNode.RemoveAll();

			tmpNode.AppendChild(_xmlData.CreateTextNode(sValue));
		}
		/// <summary>
		/// Stores the value in CDATA so markup characters are written unescaped; GetValue reads
		/// CDATA as well as text.
		/// </summary>
		public void SetProtectedValue(string sKey, string sValue)
		{
			XmlNode tmpNode=GetNode(sKey);
			if(tmpNode==null)
				tmpNode=AddNode(sKey);
			else
				tmpNode.RemoveAll();

			XmlCDataSection cData=_xmlData.CreateCDataSection(sValue);
			tmpNode.AppendChild(cData);
		}
		public void SetValue(string sKey, CEncoding oChild)
		{
			XmlNode tmpNode=GetNode(sKey);
			if(tmpNode==null)
				tmpNode=AddNode(sKey);
			else
				tmpNode.RemoveAll();

			// The element has already been created or cleared, so a null child leaves an empty
			// element under the key.
			if(oChild==null || oChild._xmlData==null || oChild._xmlData.DocumentElement==null)
				return;

			XmlNode newNode;
			
		
			foreach(XmlNode childNode in oChild._xmlData.DocumentElement.ChildNodes)
			{
				newNode=_xmlData.ImportNode(childNode,true);
				tmpNode.AppendChild(newNode);
			}

		}
		public void SetValue(string sKey, bool bValue)
		{
			string sTemp=CUtils.ConvertFromBool(bValue);
			SetValue(sKey, sTemp);
		}
		public void SetValue(string sKey, System.DateTime dValue)
		{
			string sTemp=CUtils.ConvertFromDate(dValue);
			SetValue(sKey, sTemp);
		}

		public bool Exists(string sKey)
		{
			return (GetNode(sKey)!=null);
		}
		/// <summary>
		/// Meant for use as a Regex MatchEvaluator; the pattern needs a group named "key", and an
		/// unknown key yields "".
		/// </summary>
		public string CaptureText(Match oMatch)
		{
			string key=oMatch.Groups["key"].ToString();
			string value=GetValue(key);

			return value;
		}


		public void WriteTo(System.IO.TextWriter oWriter) 
		{
			_xmlData.Save(oWriter);
		}
		public void LoadFrom(System.IO.TextReader oReader) 
		{
			_xmlData.Load(oReader);
		}
		#endregion

		#region Private Methods
		private XmlNode GetNode(string sKey)
		{
			// For example, "First Name" becomes "first-name", which also matches an element named
			// "First-Name".
			sKey=sKey.Replace(" ","-").ToLower();
			foreach(XmlNode tmpNode in _xmlData.DocumentElement.ChildNodes)
			{
				if(tmpNode.Name.ToLower()==sKey)
					return tmpNode;
			}
			return null;				
		}
		/// <summary>
		/// Returns null for a position outside 0 to count minus one.
		/// </summary>
		private XmlNode GetNode(int iPos)
		{
			int totalChildren=_xmlData.DocumentElement.ChildNodes.Count;

			if(iPos<0 || iPos >=totalChildren)
				return null;
			
			return  _xmlData.DocumentElement.ChildNodes[iPos];
		}
		private XmlNode AddNode(string sKey)
		{
			// Names must be valid XML names after normalizing, or CreateNode throws.
			sKey=sKey.Replace(" ","-").ToLower();

			XmlNode newNode=_xmlData.CreateNode(XmlNodeType.Element,sKey,"");
			_xmlData.DocumentElement.AppendChild(newNode);

			return newNode;
		}
		#endregion

		

		#region Static Methods
		protected static XmlNode GetNode(XmlNode oRootNode,string sKey)
		{
			sKey=sKey.Replace(" ","-").ToLower();
			foreach(XmlNode tmpNode in oRootNode.ChildNodes)
			{
				if(tmpNode.Name.ToLower()==sKey)
					return tmpNode;
			}
			return null;			
		}
		/// <summary>
		/// Returns "" rather than null for a missing key or a non-text value, and reads only the
		/// first child, so &lt;a&gt;x&lt;b/&gt;y&lt;/a&gt; gives "x".
		/// </summary>
		protected static string GetValue(XmlNode oRootNode,string sKey)
		{
			XmlNode tmpNode=GetNode(oRootNode, sKey); 
			
			if(tmpNode==null || tmpNode.FirstChild==null || (!(tmpNode.FirstChild is XmlText) && tmpNode.FirstChild.NodeType!=XmlNodeType.CDATA))
				return "";

			return tmpNode.FirstChild.Value;
		}
		/// <summary>
		/// Static form of GetValueAsInt for any parent node; returns -1 when the first child is
		/// neither text nor CDATA.
		/// </summary>
		protected static int GetValueAsInt(XmlNode oRootNode, string sKey)
		{
			XmlNode tmpNode=GetNode(oRootNode, sKey); 
			if(tmpNode==null || tmpNode.FirstChild==null || (!(tmpNode.FirstChild is XmlText) && tmpNode.FirstChild.NodeType!=XmlNodeType.CDATA))
				return -1;

			return Convert.ToInt32(tmpNode.FirstChild.Value);
		}
		#endregion
	}
}
