/*
 * Fills text templates from CEncoding data. ParseTemplate merges the supplied objects into one,
 * then rewrites the source with regex replacements in a fixed order: IF blocks, then [%key%]
 * values, then loop blocks. Each match is resolved by an instance callback that reads the merged
 * data. A loop body uses ($key$) placeholders, which are filled for each child through the
 * _encCurrListItem field. Two static events let subscribers rewrite a found value before it is
 * inserted. Unresolved placeholders and blocks are removed from the output.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;

namespace galvadex.Utils
{
	public class CTemplate
	{
		/// <summary>
		/// The constructor adds exactly one merged entry, so count is 1 and index 0 is the only one
		/// read.
		/// </summary>
		ArrayList _aoData;

		private int _currentObj;

		/// <summary>
		/// A handler may replace sValue through ref; the third argument is the data's str-msgformat
		/// value.
		/// </summary>
		public delegate void FoundSimpleMatch(string sKey, ref string sValue, string sTemplateFormat);
		public delegate void FoundListMatch(string sKey, ref string sValue);

		/// <summary>
		/// These are static, so a handler subscribed once applies to every ParseTemplate call.
		/// </summary>
		public static event FoundSimpleMatch onFoundSimpleMatch;
		public static event FoundListMatch onFoundListMatch;

		/// <summary>
		/// Evaluates IF blocks and values but leaves loop and group blocks as literal text.
		/// </summary>
		public static string ParseTemplate(string sSource, params CEncoding[] oDataObjs)
		{
			return ParseTemplate(sSource, false, true, oDataObjs);
		}

        public static string ParseTemplate(string sSource, bool bParseLists, bool bParseIfs, params CEncoding[] oDataObjs)
        {
            Regex regexLists = null;
            Regex regexIfs = null;

            if (bParseIfs)
            {
                // Blocks do not nest, because the lazy groups stop at the first [$ELSE] and
                // [$ENDIF]. A block without [$ELSE] never matches and stays in the text.
                regexIfs = new Regex(@"\[\$IF\s+EXISTS\s*=\s*""(?<key>[^""]+)""\](?<true>.*?)\[\$ELSE\](?<false>.*?)\[\$ENDIF\]",
                    RegexOptions.IgnoreCase | RegexOptions.Compiled |
                    RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace |
                    RegexOptions.CultureInvariant);
            }

            if (bParseLists)
            {
                // The greedy body and the \k<key> back-reference extend a match to the last
                // closing tag with the same key.
                regexLists = new Regex(@"\[\$(?<key>[^\s]+)\s+type\s*=\s*""(?<type>loop|group)""\s*\](?<body>.*)\[\/\$\k<key>\]",
                    RegexOptions.IgnoreCase | RegexOptions.Compiled |
                    RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace |
                    RegexOptions.CultureInvariant);
            }

            Regex regexValues = new Regex(@"\[%(?<key>[^%]+)%\]",
                            RegexOptions.IgnoreCase | RegexOptions.Compiled |
                            RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);

            CTemplate tmTemplate = new CTemplate(oDataObjs);

            int iObjCount = tmTemplate.count;
            for (int iObj = 0; iObj < iObjCount; iObj++)
            {
                if (bParseIfs)
                {
                    sSource = regexIfs.Replace(sSource, new MatchEvaluator(tmTemplate.CaptureIfMatch));
                }

                // Values are filled before lists, so a [%key%] inside a loop body takes the
                // top-level value; item fields must use ($key$).
                sSource = regexValues.Replace(sSource, new MatchEvaluator(tmTemplate.CaptureSimpleMatch));

                if (bParseLists)
                {
                    sSource = regexLists.Replace(sSource, new MatchEvaluator(tmTemplate.CaptureListMatch));
                }

                tmTemplate._currentObj++;
            }

            return sSource;
        }

        public CTemplate(params CEncoding[] oDataObjs)
        {
            _aoData = new ArrayList();

            _currentObj = 0;

            _encCurrListItem = null;

            CEncoding encMerged = new CEncoding();

            foreach (CEncoding enc in oDataObjs)
            {
                encMerged.ImportData(enc);
            }

            _aoData.Add(encMerged);
        }

		/// <summary>
		/// Example: with name=Ann, [%name%] becomes Ann. Empty data or a missing or empty value
		/// goes to GetNoSuccessValue.
		/// </summary>
		private string CaptureSimpleMatch(Match oMatch)
		{
			CEncoding enc = (CEncoding)_aoData[currentObj];

			if (enc == null || enc.length < 1)
			{
				return GetNoSuccessValue(oMatch);
			}

			string sKey = oMatch.Groups["key"].ToString();

			string sValue = enc.GetValue(sKey);

			if (sValue == null || sValue == "")
			{
				return GetNoSuccessValue(oMatch);
			}

			if (onFoundSimpleMatch != null)
			{
				onFoundSimpleMatch(sKey, ref sValue, enc.GetValue("str-msgformat"));
			}

			return sValue;
		}

		/// <summary>
		/// Set by CaptureListMatch before each Replace, so that CaptureListItemMatch reads the
		/// current child.
		/// </summary>
		CEncoding _encCurrListItem = null;

		/// <summary>
		/// A missing or empty child list drops the whole block. For a loop, the body is emitted
		/// once per non-empty child, so two items yield the body twice, in order.
		/// </summary>
		private string CaptureListMatch(Match oMatch)
		{
			CEncoding enc = (CEncoding)_aoData[currentObj];

			string sKey = oMatch.Groups["key"].ToString();
			string sType = oMatch.Groups["type"].ToString().ToLower();
			string sBody = oMatch.Groups["body"].ToString();

			CEncoding encList = enc.GetValueAsChild(sKey);

            if ("group.loop".IndexOf(sType) < 0 || encList == null || encList.length == 0)
			{
				return GetNoSuccessValue(oMatch);
			}

			string sReturn = "";

			if (sType == "group")
			{
			}
			else if (sType == "loop")
			{
				Regex regexListItems = new Regex(@"\(\$(?<key>[^\$]+)\$\)",
								RegexOptions.IgnoreCase | RegexOptions.Compiled |
								RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);

				for (int i = 0; i < encList.length; i++)
				{
					CEncoding encListItem = encList.GetChild(i);

					if (encListItem == null || encListItem.length == 0)
					{
						continue;
					}

					_encCurrListItem = encListItem;

					sReturn += regexListItems.Replace(sBody, new MatchEvaluator(CaptureListItemMatch));
				}
			}

			return sReturn;
		}

		/// <summary>
		/// A missing item value becomes an empty string directly, without calling
		/// GetNoSuccessValue.
		/// </summary>
		private string CaptureListItemMatch(Match oMatch)
		{
			string sKey = oMatch.Groups["key"].ToString();

			string sValue = _encCurrListItem.GetValue(sKey);

			if (sValue == null || sValue == "")
			{
				return "";
			}

			if (onFoundListMatch != null)
			{
				onFoundListMatch(sKey, ref sValue);
			}

			return sValue;
		}

        /// <summary>
        /// Returns the branch text only, without the surrounding tags.
        /// </summary>
        private string CaptureIfMatch(Match oMatch)
        {
            CEncoding enc = (CEncoding)_aoData[currentObj];

            string sKey = oMatch.Groups["key"].ToString();
            string sTrue = oMatch.Groups["true"].ToString();
            string sFalse = oMatch.Groups["false"].ToString();

            string sValue = enc.GetValue(sKey);

            if (sValue == null || sValue.Length == 0)
            {
                return sFalse;
            }

            return sTrue;
        }

        /// <summary>
        /// With one merged object, currentObj 0 &lt; count - 1 = 0 is false, so this returns an
        /// empty string.
        /// </summary>
        private string GetNoSuccessValue(Match oMatch)
        {
            if (currentObj < count - 1)
                return oMatch.Value;

            return "";
        }

        public int count { get { return _aoData.Count; } }

        public int currentObj { get { return _currentObj; } set { _currentObj = value; } }
    }
}
