using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Controls;
using Microsoft.Win32;

using galvadex.Client.COMAddin.OL.Legacy.Utils;

using System.Runtime.InteropServices;

using ICSharpCode.SharpZipLib.Zip;

namespace galvadex.Client.COMAddin.OL.Legacy
{
	/// <summary>
	/// Class of generic static utilities
	/// </summary>
	public class CUtils
	{
        /// <summary>
        /// Each of these is built on first use by its Get...Regex method and then reused for the
        /// life of the process.
        /// </summary>
        private static Regex _regexParseEMailAddress = null;
        private static Regex _regexParseSingleEMailAddress = null;
        private static Regex _regexParseEMailAddressList = null;


        /// <summary>
        /// The pattern has no anchors, so it finds an address anywhere in a string. The two
        /// properties below wrap it to match whole strings. The character classes are lowercase
        /// only; uppercase input still matches because CreateRegEx adds IgnoreCase.
        /// </summary>
        private const string REGEX_PARSE_CONTAINS_EMAIL_ADDRESS = @"[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?>(?:\.[a-z0-9!.#$%&'*+/=?^_`{|}~-]+)*)@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?";//to be placed inside REGEX_PARSE_SINGLE_EMAIL_ADDRESS  or REGEX_PARSE_EMAIL_LIST (not a full string)
		private static string REGEX_PARSE_SINGLE_EMAIL_ADDRESS { get { return string.Format(@"^{0}$", REGEX_PARSE_CONTAINS_EMAIL_ADDRESS); } }//match entire email
		private static string REGEX_PARSE_EMAIL_LIST { get { return string.Format(@"^({0};)+$", REGEX_PARSE_CONTAINS_EMAIL_ADDRESS); } }//match list and has to end with ;
		/// <summary>
		/// IgnoreCase is what lets the lowercase classes above accept uppercase. CultureInvariant
		/// keeps case folding independent of the current culture. Compiled raises construction
		/// cost, which pays off because each pattern is cached in a static field.
		/// </summary>
		private static Regex CreateRegEx(string pattern)
		{
			return new Regex
			(
				pattern,
                RegexOptions.IgnoreCase
				|
				RegexOptions.Compiled
				|
				RegexOptions.CultureInvariant
			);
            
		}
		private static Regex GetSingleEmailRegex()
		{
			if (_regexParseSingleEMailAddress == null)
                _regexParseSingleEMailAddress = CreateRegEx(REGEX_PARSE_SINGLE_EMAIL_ADDRESS); 
			return _regexParseSingleEMailAddress;
		}
		private static Regex GetContainsEmailRegex()
		{
            if (_regexParseEMailAddress == null)
                _regexParseEMailAddress = CreateRegEx(REGEX_PARSE_CONTAINS_EMAIL_ADDRESS);
			return _regexParseEMailAddress; 
		}

        private static Regex GetEmailListRegex()
        {
            if (_regexParseEMailAddressList == null)
                _regexParseEMailAddressList = CreateRegEx(REGEX_PARSE_EMAIL_LIST);
            return _regexParseEMailAddressList;
        }

        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        #region Type conversion utilities
        /// <summary>
		/// Convert a "Y" or "N" string into a bool
		/// </summary>
		public static bool ConvertToBool(string sBoolValue)
		{
			// Only an exact uppercase "Y" is true. "y", "yes", null and empty all give false.
			if (sBoolValue == "Y") return true;
			return false;
		}

		/// <summary>
		/// Convert a string into a double (floating point) value
		/// </summary>
		/// <param name="dValue"></param>

		public static double ConvertToDouble(string dValue)
		{
			double result = 0;
			if (double.TryParse(dValue, out result))
			{
				return result;
			}
			// NaN is turned back into "" by ConvertFromDouble, so an empty value round-trips.
			return double.NaN; //absence of value
		}

		/// <summary>
		/// Convert a double (floating point) value into a string
		/// </summary>
		/// <param name="dValue"></param>
		public static string ConvertFromDouble(double dValue)
		{
			if (double.IsNaN(dValue))
			{
				return string.Empty; //absence of value
			}
			// The "r" format parses back to exactly the same double.
			return dValue.ToString("r");//lossless conversion and round trip
		}
		/// <summary>
		/// Convert bool into a "Y" or "N" string
		/// </summary>
		public static string ConvertFromBool(bool bBoolValue)
		{
			if (bBoolValue) return "Y";
			return "N";
		}
		/// <summary>
		/// Convert a date stored as a string into a DateTime
		/// </summary>
		public static DateTime ConvertToDate(string sDate)
		{
			// ConvertFromDate always writes 23 characters, e.g. 17 May 2009 19:15:01.512 becomes
			// "2009.05.17-19:15:01:512". Length 24 allows a four-digit millisecond field.
			if (sDate == null || (sDate.Length != 23 && sDate.Length != 24)) //2009.5.17-19:15:01:512
			{
				return DateTime.MinValue;
			}

			Regex oRegEx = new Regex(@"^(?<year>\d{4})\.(?<month>\d{2})\.(?<day>\d{2})-(?<hour>\d{1,2}):(?<min>\d{2}):(?<sec>\d{2}):(?<msec>\d{3,4})$");
			Match oMatch = oRegEx.Match(sDate);

			if (!oMatch.Success)
			{
				return DateTime.MinValue;
			}
			else
			{
				try
				{
					// Parts the regex accepts but DateTime rejects throw here and map to MinValue.
					// Examples are month 13 or a millisecond above 999.
					return new DateTime
						(
							Convert.ToInt32(oMatch.Groups["year"].Value),
							Convert.ToInt32(oMatch.Groups["month"].Value),
							Convert.ToInt32(oMatch.Groups["day"].Value),
							Convert.ToInt32(oMatch.Groups["hour"].Value),
							Convert.ToInt32(oMatch.Groups["min"].Value),
							Convert.ToInt32(oMatch.Groups["sec"].Value),
							Convert.ToInt32(oMatch.Groups["msec"].Value)
						);
				}
				catch (Exception ex)
				{
					logger.Info(ex);
					return DateTime.MinValue;
				}
			}
		}

		/// <summary>
		/// Convert a DateTime into a string
		/// </summary>
		public static string ConvertFromDate(DateTime dDate)
		{
			// DateTimeKind is not written, so ConvertToDate returns an Unspecified value.
			return dDate.ToString("yyyy.MM.dd-HH:mm:ss:fff");
		}
        /// <summary>
        /// Convert a DateTime into a string
        /// </summary>
        public static string ConvertFromDate(DateTime? dDate)
        {
            if (!dDate.HasValue)
            {
                return string.Empty;
            }
            return ConvertFromDate(dDate.Value);
        }

        public static string SerializeDateTime(DateTime timestamp)
        {
            // This gives milliseconds since 1970-01-01 UTC. An Unspecified value is treated as
            // local time. One second after the epoch gives "1000", and sub-millisecond ticks show
            // as a fraction.
            return timestamp.ToUniversalTime().Subtract(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds.ToString();
        }

        public static DateTime? DeserializeDateTime(string timestamp)
        {
            double ts;
            if (double.TryParse(timestamp, out ts))
            {
                // The result has Kind Utc. A value beyond the DateTime range throws
                // ArgumentOutOfRangeException here and is not caught.
                return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(ts);
            }
            return null;
        }

        public static bool HasHappened(DateTime? dDate)
        {
            // This compares against UtcNow without checking Kind, so callers pass UTC values.
            return dDate != null && dDate < DateTime.UtcNow;
        }

        /// <summary>
        /// A negative period moves into the past. A week is 7 days. An unrecognized period type
        /// throws.
        /// </summary>
        public static DateTime GetDate(PeriodType periodType, int period)
        {
            switch (periodType)
            {
                case PeriodType.Year:
                    return DateTime.UtcNow.AddYears(period);
                case PeriodType.Month:
                    return DateTime.UtcNow.AddMonths(period);
                case PeriodType.Week:
                    return DateTime.UtcNow.AddDays(period * 7);
                case PeriodType.Day:
                    return DateTime.UtcNow.AddDays(period);
                case PeriodType.Hour:
                    return DateTime.UtcNow.AddHours(period);
                default:
                    throw new IndexOutOfRangeException("Period type is unknown.");
            }
        }

        public static DateTime? GetDate(bool cond, DateTime? date, PeriodType periodType, int period)
        {
            // When cond is false the result is null even if a date is supplied. When cond is true
            // a supplied date wins over the computed one.
            return cond ? (date ?? GetDate(periodType, period)) : (DateTime?)null;
        }

        /// <summary>
        /// This compares against local Now, so dtDate is expected in local time. It is true only
        /// strictly after dtDate plus the offset.
        /// </summary>
        public static bool CheckDateTimedOut(DateTime dtDate, int iMinuteOffset)
		{
			// Return true if this session has entered a timed-out condition
			return DateTime.Now.CompareTo(dtDate.AddMinutes(iMinuteOffset)) > 0;
		}

		/// <summary>
		/// Safely convert an object into a string
		/// </summary>
		public static string ConvertToStr(object data)
		{
			if (data == null || data == System.DBNull.Value)
			{
				return string.Empty;
			}
			return Convert.ToString(data);
		}
		/// <summary>
		/// Safely convert an object into an int
		/// </summary>
		public static int ConvertToInt(object data)
		{
			return ConvertToInt(data, -1);
		}
		/// <summary>
		/// Safely convert an object into an int
		/// </summary>
		public static int ConvertToInt(object data, int iDefaultValue)
		{
			if (data == null || data == System.DBNull.Value)
			{
				return iDefaultValue;
			}

			int iRetval;
			// The value goes through its string form, so 12.5 or "12.0" gives the default. -1 is
			// indistinguishable from a stored -1.
			if (int.TryParse(Convert.ToString(data), out iRetval))
			{
				return iRetval;
			}

			return iDefaultValue;
		}
		/// <summary>
		/// Safely convert an object into a date
		/// </summary>
		public static DateTime ConvertToDate(object data)
		{
			if (data == null || data == System.DBNull.Value)
			{
				return DateTime.MinValue;
			}
			// Unparseable input throws FormatException here. It is not caught.
			return Convert.ToDateTime(data);
		}
		#endregion

		#region Date\Time and Size utilities
		/// <summary>
		/// Format a number of bytes as a file size string (e.g. "5000 bytes", "0.2 KB", "1.2 MB"
		/// </summary>
		public static string FormatBytes(UInt64 iSizeInBytes)
		{
			string sRetVal = "N/A";

			if (iSizeInBytes < 1024)
			{
				sRetVal = iSizeInBytes.ToString() + " bytes";
			}
			else if (iSizeInBytes < 1048576)
			{
				// Units are 1024-based and "N" adds group separators and the culture's decimals.
				// 1536 gives "1.50 KB" and 1048576 gives "1.00 MB".
				sRetVal = Math.Round(Convert.ToDouble(iSizeInBytes) / 1024.0, 2).ToString("N") + " KB";
			}
			else
			{
				sRetVal = Math.Round(Convert.ToDouble(iSizeInBytes) / 1048576.0, 2).ToString("N") + " MB";
			}

			return sRetVal;
		}

		/// <summary>
		/// Format a number of bytes as a file size string (e.g. "5000 bytes", "0.2 KB", "1.2 MB"
		/// </summary>
		public static string FormatBytes(long iSizeInBytes)
		{
			string sRetVal = "N/A";
			// Negative sizes give "N/A". The string overload below returns "" instead.
			if (iSizeInBytes > -1)
			{
				if (iSizeInBytes < 1024)
				{
					sRetVal = iSizeInBytes.ToString() + " bytes";
				}
				else if (iSizeInBytes < 1048576)
				{
					sRetVal = Math.Round(Convert.ToDouble(iSizeInBytes) / 1024.0, 2).ToString("N") + " KB";
				}
				else
				{
					sRetVal = Math.Round(Convert.ToDouble(iSizeInBytes) / 1048576.0, 2).ToString("N") + " MB";
				}
			}
			return sRetVal;
		}

		/// <summary>
		/// Format a string containing a number of bytes as a file size string (e.g. "5000 bytes", "0.2 KB", "1.2 MB"
		/// </summary>
		public static string FormatBytes(string sSizeInBytes)
		{
			if (sSizeInBytes == null || sSizeInBytes.Length == 0) return "";

			long lSize;

			if (!long.TryParse(sSizeInBytes, out lSize))
			{
				return "";
			}

			if (lSize < 0)
			{
				return "";
			}
			else if (lSize < 1024)
			{
				return lSize.ToString() + " bytes";
			}
			else if (lSize < 1048576)
			{
				return Math.Round(Convert.ToDouble(lSize) / 1024.0, 2).ToString("N") + " KB";
			}
			else
			{
				return Math.Round(Convert.ToDouble(lSize) / 1048576.0, 2).ToString("N") + " MB";
			}
		}
		/// <summary>
		/// Format a string containing a number of kb as a file size string of KB or MB
		/// 1024KB = 1 MB
		/// </summary>
		public static string FormatKB(string sSizeInBytes)
		{
			// The input is already in KB: "512" gives "512.00 KB" and "2048" gives "2.00 MB".
			// Null, empty, non-numeric or negative input gives "".
			if (sSizeInBytes == null || sSizeInBytes.Length == 0) return "";

			long lSize;

			if (!long.TryParse(sSizeInBytes, out lSize))
			{
				return "";
			}

			if (lSize < 0)
			{
				return "";
			}
			else if (lSize < 1024)
			{
				return Math.Round(Convert.ToDouble(lSize), 2).ToString("N") + " KB";
			}
			else
			{
				return Math.Round(Convert.ToDouble(lSize) / 1024.0, 2).ToString("N") + " MB";
			}
		}

		public static string FormatBytesShort(long sizeInBytes)
		{
			if(sizeInBytes < 0) {
				return string.Empty;
			}

			// Everything under 1 KB, zero included, shows "1 KB". Math.Round rounds halves to
			// even: 1536 bytes is "2 KB" but 2560 bytes is "2 KB" too. 1572864 bytes is "1.5 MB".
			if (sizeInBytes < 1024) { // less than 1024 bytes
				return "1 KB";
			}
			if (sizeInBytes < 1024*1024)
			{ // less than 1024 Kbytes
				return string.Format("{0:0} KB", Math.Round(Convert.ToDouble(sizeInBytes) / 1024));
			}

			return string.Format("{0:0.0} MB", Math.Round(Convert.ToDouble(sizeInBytes) / (1024*1024), 1));
		}

		/// <summary>
		/// Format a DateTime (include time) as a short date for display in a list
		/// </summary>
        public static string FormatShortDate(DateTime dDate)
        {
            return FormatShortDate(dDate, 0);
        }

        public static string FormatShortDate(DateTime dDate, int iTzOffset)
        {

            // The hour offset is applied before every comparison below. Only calendar fields are
            // compared, not elapsed time.
            dDate = dDate.AddHours(iTzOffset);

            string sDate = dDate.ToString("MMM dd, yyyy");

            //If it's an older year
            if (DateTime.Now.Year > dDate.Year)
            {
                //Feb 3, 2005
                sDate = dDate.ToString("MMM dd, yyyy");
            }
            else if (DateTime.Now.Month > dDate.Month)
            {
                //Feb 3
                sDate = dDate.ToString("MMM dd");
            }
            else if ((dDate.Day != DateTime.Now.Day) && (dDate.Day < (DateTime.Now.Day + 7)) && (dDate.Day > (DateTime.Now.Day - 7)))
            {
                //Wed 4:04 PM
                sDate = dDate.ToString("ddd h:mm tt");
            }
            else if (dDate.Day == DateTime.Now.Day)
            {
                //4:05 PM
                sDate = dDate.ToString("h:mm tt");
            }

            // This only affects cultures whose designators are "AM" and "PM".
            sDate = sDate.Replace("PM", "pm");
            sDate = sDate.Replace("AM", "am");

            return sDate;

        }

		/// <summary>
		/// Format a DateTime (include time) as a long date for display
		/// </summary>
        public static string FormatLongDate(DateTime dDate)
        {
            return FormatLongDate(dDate, 0);
        }

        public static string FormatLongDate(DateTime dDate, int iTzOffset)
        {
            dDate = dDate.AddHours(iTzOffset);

            return dDate.ToString("MMM dd, yyyy h:mm tt");

        }
        #endregion

		#region HTML\String utilities

		/// <summary>
		/// Format a List of strings into a comma-delimited list with no trailing space or comma
		/// </summary>
        public static string FormatCSV(List<string> oItems, bool bSpaceAfterComma)
        {
            if (oItems == null) return string.Empty;

            string sRetVal = string.Empty;

            foreach (string sComponent in oItems)
            {
                // Items are not quoted, so an item containing a comma splits on re-reading.
                sRetVal += string.Format("{0}{1}{2}", sComponent, ",", bSpaceAfterComma ? " " : string.Empty);
            }

            if (!string.IsNullOrEmpty(sRetVal))
            {
                if (bSpaceAfterComma)
                {
                    sRetVal = sRetVal.TrimEnd(' ');
                }
                // Trailing spaces and commas are trimmed from the whole string. A last item ending
                // in "," or " " loses them too.
                sRetVal = sRetVal.TrimEnd(',');
            }
            return sRetVal;
        }


        /// <summary>
		/// Strip HTML tags from a string
		/// </summary>
		public static string StripHTML(string sSource)
		{
			return StripHTML(sSource, false);
		}

		/// <summary>
		/// Strip HTML tags from a string.  All options...
		/// </summary>
		public static string StripHTML(string sSource, bool bPreserveSimpleFormatting)
		{

			try
			{
				if (!bPreserveSimpleFormatting)
					// Just strip everything
					return Regex.Replace(sSource, @"<[^>]+?>", "");

				// replace \r with space
				sSource = sSource.Replace("\r", " ");

				// replace \n with space
				sSource = sSource.Replace("\n", " ");

				// replace tab with space
				sSource = sSource.Replace("\t", " ");

				// Remove multiple spaces
				sSource = Regex.Replace(sSource, @"( )+", " ");

				// Remove HEAD
				sSource = Regex.Replace(sSource, @"<( )*head([^>])*>", "<head>", RegexOptions.IgnoreCase);
				sSource = Regex.Replace(sSource, @"(<( )*(/)( )*head( )*>)", "</head>", RegexOptions.IgnoreCase);
				// Steps 521-522 first reduce every head tag variant to a bare "<head>"/"</head>"
				// so this pattern can find them. Line breaks were turned into spaces above, so
				// ".*" spans the whole document. ".*" is greedy, so it removes everything from the
				// first <head> to the last </head>.
				sSource = Regex.Replace(sSource, "(<head>).*(</head>)", string.Empty, RegexOptions.IgnoreCase);

				// remove all scripts
				sSource = Regex.Replace(sSource, @"<( )*script([^>])*>", "<script>", RegexOptions.IgnoreCase);
				sSource = Regex.Replace(sSource, @"(<( )*(/)( )*script( )*>)", "</script>", RegexOptions.IgnoreCase);
				// Unlike the head step this is lazy: each script block is removed on its own.
				sSource = Regex.Replace(sSource, "(<script>).*?(</script>)", string.Empty, RegexOptions.IgnoreCase);

				// remove all styles
				sSource = Regex.Replace(sSource, @"<( )*style([^>])*>", "<style>", RegexOptions.IgnoreCase);
				sSource = Regex.Replace(sSource, @"(<( )*(/)( )*style( )*>)", "</style>", RegexOptions.IgnoreCase);
				sSource = Regex.Replace(sSource, "(<style>).*?(</style>)", string.Empty, RegexOptions.IgnoreCase);

				// insert tabs in spaces of <td> tags
				sSource = Regex.Replace(sSource, @"<( )*td([^>])*>", "\t", RegexOptions.IgnoreCase);

				// insert line breaks in places of <BR> and <LI> tags
				sSource = Regex.Replace(sSource, @"<( )*br( )*>", "\r", RegexOptions.IgnoreCase);
				sSource = Regex.Replace(sSource, @"<( )*li( )*>", "\r- ", RegexOptions.IgnoreCase);

				// insert double line breaks in place of <DIV> <TR> and <P> tags
				sSource = Regex.Replace(sSource, @"<( )*div([^>])*>", "\r\r", RegexOptions.IgnoreCase);
				sSource = Regex.Replace(sSource, @"<( )*tr([^>])*>", "\r\r", RegexOptions.IgnoreCase);
				// Closing tags such as "</p>" are not matched here, because "/" cannot follow "<(
				// )*". They fall through to the generic rule below and become a single space. Any
				// tag whose name starts with "p" (e.g. <pre>) also becomes a double break here.
				sSource = Regex.Replace(sSource, @"<( )*p([^>])*>", "\r\r", RegexOptions.IgnoreCase);

				// Remove remaining tags like <a>, links, images, comments etc - anything thats enclosed inside <>
				sSource = Regex.Replace(sSource, @"<[^>]*>", " ", RegexOptions.IgnoreCase);

				// replace special characters:
				sSource = Regex.Replace(sSource, @" ", " ", RegexOptions.IgnoreCase);

				sSource = Regex.Replace(sSource, @"&nbsp;", " ", RegexOptions.IgnoreCase);

				sSource = Regex.Replace(sSource, @"&bull;", " * ", RegexOptions.IgnoreCase);
				sSource = Regex.Replace(sSource, @"&lsaquo;", "<", RegexOptions.IgnoreCase);
				sSource = Regex.Replace(sSource, @"&rsaquo;", ">", RegexOptions.IgnoreCase);
				sSource = Regex.Replace(sSource, @"&trade;", "(tm)", RegexOptions.IgnoreCase);
				sSource = Regex.Replace(sSource, @"&frasl;", "/", RegexOptions.IgnoreCase);
				// Entities are decoded only after every tag has been stripped, so a decoded
				// "&lt;b&gt;" stays as the literal text "<b>". These specific replacements must
				// run before the catch-all below, which turns any remaining "&xx;" into a space.
				sSource = Regex.Replace(sSource, @"&lt;", "<", RegexOptions.IgnoreCase);
				sSource = Regex.Replace(sSource, @"&gt;", ">", RegexOptions.IgnoreCase);
				sSource = Regex.Replace(sSource, @"&copy;", "(c)", RegexOptions.IgnoreCase);
				sSource = Regex.Replace(sSource, @"&reg;", "(r)", RegexOptions.IgnoreCase);

				// Remove all others. More can be added, see
				// http://hotwired.lycos.com/webmonkey/reference/special_characters/
				sSource = Regex.Replace(sSource, @"&(.{2,6});", " ", RegexOptions.IgnoreCase);

				// make line breaking consistent
				sSource = sSource.Replace("\n", "\r");

				// Remove extra line breaks and tabs:
				// replace over 2 breaks with 2 and over 4 tabs with 4. 
				// Prepare first to remove any whitespaces in between
				// the escaped characters and remove redundant tabs in between line breaks
				sSource = Regex.Replace(sSource, @"(\r)( )+(\r)", "\r\r", RegexOptions.IgnoreCase);
				sSource = Regex.Replace(sSource, @"(\t)( )+(\t)", "\t\t", RegexOptions.IgnoreCase);
				sSource = Regex.Replace(sSource, @"(\t)( )+(\r)", "\t\r", RegexOptions.IgnoreCase);
				sSource = Regex.Replace(sSource, @"(\r)( )+(\t)", "\r\t", RegexOptions.IgnoreCase);
				sSource = Regex.Replace(sSource, @"(\r)(\t)+(\r)", "\r\r", RegexOptions.IgnoreCase);
				sSource = Regex.Replace(sSource, @"(\r)(\t)+", "\r\t", RegexOptions.IgnoreCase);

				// Remove redundant tabs
				string breaks = "\r\r\r";
				string tabs = "\t\t\t\t\t";

				// Each pass collapses runs of three or more breaks to two and five or more tabs to
				// four. The searched run also grows by one each pass, which catches what a
				// non-overlapping Replace leaves behind: five breaks become four on the first pass
				// and two on the second.
				for (int index = 0; index < sSource.Length; index++)
				{
					sSource = sSource.Replace(breaks, "\r\r");
					sSource = sSource.Replace(tabs, "\t\t\t\t");
					breaks = breaks + "\r";
					tabs = tabs + "\t";
				}

				// Thats it.
				return sSource;
			}
			catch (Exception ex)
			{
				// A null source makes Regex.Replace or string.Replace throw. It lands here, so
				// null in gives null out.
				logger.Info(ex);
				return sSource;
			}
		}

		/// <summary>
		/// Get a 10-character random password
		/// </summary>
		public static string GetRandomPassword()
		{
			return GetRandomPassword(10);
		}

		/// <summary>
		/// Get a random password of length iLength
		/// </summary>
		public static string GetRandomPassword(int iLength)
		{
			// The result contains only 0-9 and a-f. Lengths above 32 are capped at the 32 hex
			// digits of a GUID, so asking for 40 returns 32 characters.
			if (iLength <= 0)
			{
				throw new ArgumentException("Length must be between grater than 1");
			}

			string sGuid = System.Guid.NewGuid().ToString();
			sGuid = sGuid.Replace("-", string.Empty);

			if (iLength > sGuid.Length)
			{
				iLength = sGuid.Length;
			}

			return sGuid.Substring(0, iLength);
		}

		/// <summary>
		/// Get the base portion of a filename (without the extension)
		/// </summary>
		public static string GetFileNameWithoutExt(string sFileName)
		{
			try
			{
				string sRetval = sFileName;

				// "> 0" keeps a leading-dot name such as ".profile" whole. "a.b.txt" gives "a.b".
				if (sRetval.LastIndexOf(".") > 0)
				{
					sRetval = sRetval.Substring(0, sRetval.LastIndexOf("."));
				}
				return sRetval;

			}
			catch (Exception ex)
			{
				logger.Info(ex);
				return string.Empty;
			}
		}

		/// <summary>
		/// Get the extension portion of a filename
		/// </summary>
		public static string GetFileNameExtension(string sFileName)
		{
			try
			{
				// With no dot, LastIndexOf is -1, so the whole name is returned. "archive.tar.gz"
				// gives "gz".
				int iStartIndex = sFileName.LastIndexOf(".") + 1;
				return sFileName.Substring(iStartIndex);
			}
			catch (Exception ex)
			{
				logger.Info(ex);
				return string.Empty;
			}
		}

		/// <summary>
		/// Get the base portion of a (relative) URL
		/// </summary>
		public static string GetBaseURL(string sURL)
		{
			string sRetval = null;

			if (sURL == null || sURL == string.Empty)
			{
				return sRetval;
			}

			Uri uri = new Uri(sURL);

			string sPathAndQuery = uri.PathAndQuery;
			sRetval = uri.AbsoluteUri;

			if (sPathAndQuery.Length > 0)
			{
				sRetval = sRetval.Substring(0, sRetval.LastIndexOf(sPathAndQuery));
			}

			return sRetval;
		}

		/// <summary>
		/// Safely combine URL strings, making sure that the first string has a trailing '/'
		/// </summary>
		public static string CombineUrlString(string str1, string str2)
        {
            if (!str1.EndsWith("/"))
            {
                str1 = string.Format("{0}/",str1);
            }

            if (str2.StartsWith("/"))
            {
                str2 = str2.Substring(1);
            }

            return string.Format("{0}{1}", str1, str2);
        }
		#endregion
		#region E-Mail address\recipient-list utilities
		/// <summary>
		/// Normalize a comma-separated-list (CSV) of email addresses, replacing 
		/// semicolons with commas, removing spaces and performing other cleanup
		/// </summary>
		public static void NormalizeCSVList(ref string sCSVList)
		{
			if (sCSVList != null && sCSVList != string.Empty)
			{
				sCSVList = sCSVList.Replace(" ", string.Empty);
				sCSVList = sCSVList.Replace(";", ",");

				while (sCSVList.EndsWith(","))
				{
					sCSVList = sCSVList.Remove(sCSVList.Length - 1, 1);
				}
			}
		}

		/// <summary>
		/// Determine whether a message contains 1 or more instances of a keyword
		/// </summary>
		public static bool MessageContainsKeywords
		(
			 string sRegex
			,string sMessage
			,List<string> asItemsFound
		)
		{
			if (string.IsNullOrEmpty(sRegex) || string.IsNullOrEmpty(sMessage))
			{
				return false;
			}

			try
			{
				int iMatches = 0;
				// With IgnorePatternWhitespace, literal spaces in sRegex are ignored and "#"
				// starts a comment, so the caller must escape them. An invalid pattern throws, is
				// caught, and gives false.
				Regex oRegEx = new Regex(sRegex, RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);
				foreach (Match oMatch in oRegEx.Matches(sMessage))
				{
					iMatches++;
					// The regex ignores case but this check does not, so "Secret" and "SECRET" are
					// both recorded. The result is true even when every match was already in the
					// list. asItemsFound must not be null once a match is found.
					if (!asItemsFound.Contains(oMatch.Value))
					{
						asItemsFound.Add(oMatch.Value);
					}
				}
				return iMatches > 0;
			}
			catch (Exception ex)
			{
				logger.Info(ex);
				return false;
			}
		}

		/// <summary>
		/// Determine whether a message recipient list contains 1 or more instances of an email address or domain
		/// </summary>
		public static bool RecipientContainsEmailOrDomains
		(
			List<string> toList
			, List<string> ccList
			, List<string> bccList
			, List<string> domains
			, out List<string> asRecipients
		) {

			// When there is nothing to check, the result is true and asRecipients stays null, so
			// callers must test for null before using it.
			asRecipients = null;

			if (domains == null || domains.Count < 1 || 
				(toList == null && ccList == null && bccList == null)) {
				return true; //no domains to check against
			}

			asRecipients = new List<string>();

			if (toList != null) {
				foreach (string sRecipient in toList) {
					foreach (string sDomain in domains) {
						if (sDomain.Contains("@") && sRecipient == sDomain) {
							asRecipients.Add(sRecipient);
						}
						else if (sRecipient.EndsWith(string.Format("@{0}", sDomain))) {
							asRecipients.Add(sRecipient);
						}
					}
				}
			}
			if (ccList != null) {
				foreach (string sRecipient in ccList) {
					foreach (string sDomain in domains) {
						if (sDomain.Contains("@") && sRecipient == sDomain) {
							asRecipients.Add(sRecipient);
						}
						else if (sRecipient.EndsWith(string.Format("@{0}", sDomain))) {
							asRecipients.Add(sRecipient);
						}
					}
				}
			}
			if (bccList != null) {
				foreach (string sRecipient in bccList) {
					foreach (string sDomain in domains) {
						if (sDomain.Contains("@") && sRecipient == sDomain) {
							asRecipients.Add(sRecipient);
						}
						else if (sRecipient.EndsWith(string.Format("@{0}", sDomain))) {
							asRecipients.Add(sRecipient);
						}
					}
				}
			}
			return asRecipients.Count > 0;
		}

		/// <summary>
		/// Match two strings as if they were email addresses based on whether their
		/// domains match
		/// </summary>
		public static bool MatchDomains(string domain1, string domain2)
		{
            if (string.IsNullOrEmpty(domain1) ||
                string.IsNullOrEmpty(domain2) ||
                !domain1.Contains("@") ||
                !domain2.Contains("@"))
            {
                return false; //not email addresses
            }

            return (domain1.Substring(domain1.IndexOf("@")) == domain2.Substring(domain2.IndexOf("@")));
		}

        /// <summary>
        /// Get a string of email addresses formatted as: 'value1','value2','value3'
        /// </summary>
		public static string GetSQLList(List<string> asList)
		{
			if (asList == null || asList.Count < 1)
			{
				return string.Empty;
			}

			string sSQLList = string.Empty;
			foreach (string sItem in asList)
			{
				// Single quotes are doubled, so O'Neil becomes 'O''Neil', and a null item becomes
				// ''.
				sSQLList += string.Format("'{0}',", sItem == null ? null : sItem.Replace("'", "''"));
			}

			return sSQLList.TrimEnd(',');
		}

		/// <summary>
		/// Convert a comma separated list of email addresses into a list of strings
		/// </summary>
        public static List<string> ConvertCSVToList(string sCSVList)
        {
            List<string> asList = new List<string>();

            // Null or empty input gives null, not an empty list. Empty elements such as those in
            // "a,,b" are dropped. Items are not trimmed.
            if (string.IsNullOrEmpty(sCSVList))
            {
                return null;
            }

            string[] asTempList = sCSVList.Split(',');
            foreach (string sItem in asTempList)
            {
                if (!string.IsNullOrEmpty(sItem))
                {
                    asList.Add(sItem);
                }
            }

            return asList;
        }

        /// <summary>
        /// Convert a list of strings into a comma separated list of email addresses
        /// </summary>
        public static string ConvertListToCSV(List<string> asList)
        {
            string sRetval = string.Empty;

            if (asList == null || asList.Count < 1)
            {
                return sRetval;
            }

            foreach (string sItem in asList)
            {
                if (!string.IsNullOrEmpty(sItem))
                {
                    sRetval += string.Format("{0},",sItem);
                }
            }

            return sRetval.TrimEnd(',');
        }

        /// <summary>
        /// Determine if an email address (list) is valid
        /// </summary>
        public static bool IsEmailListValid(string sEmailAddressList)
        {
            try
            {
                if (string.IsNullOrEmpty(sEmailAddressList))
                {
                    return false;
                }

                // Only the ";"-terminated form produced by StandardizeList can match.
                return GetEmailListRegex().IsMatch(sEmailAddressList);

            }
            catch (Exception ex)
            {
                logger.Info(ex);
                return false;
            }
        }

        /// <summary>
        /// Determine if an email address is valid
        /// </summary>
        public static bool IsEmailAddressValid(string sEmailAddress)
        {
            try
            {
                if (string.IsNullOrEmpty(sEmailAddress))
                {
                    return false;
                }

                return GetContainsEmailRegex().IsMatch(sEmailAddress);

            }
            catch (Exception ex)
            {
                logger.Info(ex);
                return false;
            }
        }
        
        /// <summary>
		/// Determine if an email address is valid
		/// </summary>
		public static bool IsSingleEmailAddressValid(string sEmailAddress)
		{
            try
            {
                if (string.IsNullOrEmpty(sEmailAddress))
                {
                    return false;
                }

                return GetSingleEmailRegex().IsMatch(sEmailAddress);

            }
            catch (Exception ex)
            {
                logger.Info(ex);
                return false;
            }
        }

		/// <summary>
		/// Parse an email list (string) into an array of email addresses
		/// </summary>
		public static string[] ParseEMailAddressList(string sEmailList)
		{
			return ParseEMailAddressList(sEmailList, true);
		}

		/// <summary>
		/// Parse an email list (string) into an array of email addresses
		/// </summary>
		public static string[] ParseEMailAddressList(string sEmailList, bool bRequireValidList)
		{
			try
			{
                // This changes only the local copy, so the caller's string is untouched. The
                // addresses returned are lowercased and kept in input order, duplicates included.
                StandardizeList(ref sEmailList);

				string[] asRetval = new string[0];

				// With bRequireValidList false, addresses are pulled out of any text. With it
				// true, one malformed entry empties the whole result.
				if (IsEmailListValid(sEmailList) || !bRequireValidList)
				{

					MatchCollection oMatches = GetContainsEmailRegex().Matches(sEmailList);

					int iMatches = oMatches.Count;

					if (iMatches > 0)
					{
						asRetval = new string[iMatches];

						for (int iMatchIndex = 0; iMatchIndex < iMatches; iMatchIndex++)
						{
							asRetval[iMatchIndex] = oMatches[iMatchIndex].ToString();
						}
					}
				}

				return asRetval;
			}
			catch (Exception ex)
			{
				logger.Info(ex);
				return new string[0];
			}
		}


        /// <summary>
        /// Extract the email addresses from a list (string) of email addresses and text into an array of strings
        /// </summary>
        public static string[] ExtractEMailsFromText(string sEmailList)
        {
            try
            {
                string[] asRetval = new string[0];

                // Null input throws inside Matches and gives an empty array. Unlike
                // ParseEMailAddressList, case is preserved.
                MatchCollection oMatches = GetContainsEmailRegex().Matches(sEmailList);

                int iMatches = oMatches.Count;

                if (iMatches > 0)
                {
                    asRetval = new string[iMatches];

                    for (int iMatchIndex = 0; iMatchIndex < iMatches; iMatchIndex++)
                    {
                        asRetval[iMatchIndex] = oMatches[iMatchIndex].ToString();
                    }
                }

                return asRetval;
            }
            catch (Exception ex)
            {
                logger.Info(ex);
                return new string[0];
            }
        }

        /// <summary>
        /// Create a comma-separated-list (CSV) from a List of email addresses
        /// </summary>
        public static string GetRecipientCSV(List<string> asRecips)
        {
            if (asRecips == null || asRecips.Count < 1)
            {
                return string.Empty;
            }

            string sRetval = string.Empty;

            foreach (string sEMail in asRecips)
            {
                // Empty entries are kept as empty slots: ["a", "", "b"] gives "a,,b".
                // ConvertListToCSV skips them.
                sRetval += sEMail + ",";
            }

            return sRetval.TrimEnd(',');
        }

        /// <summary>
        /// Compile a list of unique email addresses from the "To", "Cc" and "Bcc" lists
        /// </summary>
        public static List<string> GetUniqueEmails(string sTo, string sCC, string sBCC)
        {
            // If any part of the combined list fails validation, NormalizeRecipientsList returns
            // "" and the result is an empty list, not just the good addresses.
            return GetUniqueEmails(NormalizeRecipientsList(sTo, sCC, sBCC));
        }

        /// <summary>
        /// Compile a list of unique email addresses from the "To" list
        /// </summary>
        public static List<string> GetUniqueEmails(string sTo)
        {
            return GetUniqueEmails(GetEmailList(sTo));
        }

        /// <summary>
        /// Compile a list of unique email addresses from a list of email addresses
        /// </summary>
        public static List<string> GetUniqueEmails(List<string> asEmails)
        {
            return GetUniqueEmails(new List<List<string>> { asEmails });
        }

        /// <summary>
        /// Compile a list of unique email addresses from "To", "Cc" and "Bcc" lists of email addresses
        /// </summary>
        public static List<string> GetUniqueEmails(List<string> asTo, List<string> asCc, List<string> asBcc)
        {
            List<List<string>> asEmailLists = new List<List<string>>();
            if (asTo != null) asEmailLists.Add(asTo);
            if (asCc != null) asEmailLists.Add(asCc);
            if (asBcc != null) asEmailLists.Add(asBcc);
            // Null lists are skipped. If all three are null, the outer list is empty and the
            // result is null.
            return GetUniqueEmails(asEmailLists);
        }

        /// <summary>
        /// Compile a list of unique email addresses from a list of list of email addresses
        /// </summary>
        public static List<string> GetUniqueEmails(List<List<string>> asEmailLists)
        {
            // A null or empty outer list gives null. A list holding only empty lists gives an
            // empty list. Comparison is case-sensitive and first-seen order is kept.
            if (asEmailLists == null || asEmailLists.Count == 0)
            {
                return null;
            }

            List<string> asUniqueEmails = new List<string>();

            foreach (List<string> asEmails in asEmailLists)
            {
                if (asEmailLists != null && asEmailLists.Count > 0)
                {
                    foreach (string sEmail in asEmails)
                    {
                        if (!asUniqueEmails.Contains(sEmail))
                        {
                            asUniqueEmails.Add(sEmail);
                        }
                    }
                }
            }

            return asUniqueEmails;
        }

        public static List<string> GetEmailList(string sEmailList)
        {
            List<string> asList = new List<string>();

            string[] sEmails = ParseEMailAddressList(sEmailList);
            foreach (string sEmail in sEmails)
            {
                if (!asList.Contains(sEmail))
                {
                    asList.Add(sEmail);
                }
            }

            return asList;
        }

        /// <summary>
        /// Normalize a email (CSV) list into a canonical representation
        /// </summary>
        public static void StandardizeList(ref string sList)
        {
            // Null or empty input is returned unchanged, without the trailing ";", so
            // IsEmailListValid still rejects it.
            if (sList == null || sList == string.Empty)
            {
                return;
            }

            // Replace spaces with empty

            sList = sList.Replace(" ", "");

            // Remove trailing , or ;

            while (sList.EndsWith(",") || sList.EndsWith(";"))
            {
                sList = sList.Substring(0, sList.Length - 1);
            }

            // Lowercase it

            sList = sList.ToLower();

            // Standardize it on ";" as the separator
            // (so that empty element array opertations aren't required)
                
            sList = sList.Replace(',', ';');
            // This is a single non-overlapping pass, so "a;;;b" becomes "a;;b", which
            // IsEmailListValid rejects.
            sList = sList.Replace(";;", ";");

            if (sList.StartsWith(";")) 
                sList = sList.Substring(1);

            sList = sList = sList + ";";
        }

        /// <summary>
        /// Normalize the "To", "Cc" and "Bcc" recepient lists into one standard list
        /// </summary>
        public static string NormalizeRecipientsList(string sTo, string sCC, string sBCC)
        {
            StandardizeList(ref sTo);

            if (sCC != null && sCC != string.Empty)
            {
                StandardizeList(ref sCC);
                // No separator is added because each standardized part already ends with ";". The
                // combined string is validated as a whole below.
                sTo += (sCC);
            }

            if (sBCC != null && sBCC != string.Empty)
            {
                StandardizeList(ref sBCC);
                sTo += (sBCC);
            }


            if (sTo.Length <= 0)
            {
                return string.Empty;
            }

            if (!IsEmailListValid(sTo))
            {
                return string.Empty;
            }

            return sTo;
        }
		#endregion

		#region Process-start, URL-opening and Workflow utilities
		/// <summary>
		/// Execute a command in the working folder and wait for iTimeout ms
		/// </summary>
		public static int ExecuteCommand(string sCommand, string sArguments, int iTimeout, string sWorkFolder, string sOutputFileName)
		{
			//execute the command line tool
			StreamReader sReader = null;
			StreamReader sErrorReader = null;

			try
			{
				logger.Info("ExecuteCommand 1");
				ProcessStartInfo oProcessStartInfo = new ProcessStartInfo(sCommand);
				oProcessStartInfo.CreateNoWindow = true;
				oProcessStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
				// Redirecting output and error requires UseShellExecute false, so sCommand must
				// name an executable, not a document or URL.
				oProcessStartInfo.UseShellExecute = false;
				oProcessStartInfo.Arguments = sArguments;
				oProcessStartInfo.RedirectStandardOutput = true;
				oProcessStartInfo.RedirectStandardError = true;
				oProcessStartInfo.WorkingDirectory = sWorkFolder;

				logger.Info("ExecuteCommand 2");
				// Always log output to a file in the target folder
				Process oProcess = Process.Start(oProcessStartInfo);
				logger.Info("ExecuteCommand 3");
				var tOutput = oProcess.StandardOutput.ReadToEndAsync();
				var tError = oProcess.StandardError.ReadToEndAsync();
				// On timeout WaitForExit returns false. The process is then ended and -1 is
				// returned. A child exiting with -1 gives the same value.
				if (!oProcess.WaitForExit(iTimeout))
				{
					oProcess.Kill();
					oProcess.WaitForExit();
					oProcess.Close();
					return -1;
				}
				logger.Info("ExecuteCommand 4");
				int iExitCode = oProcess.ExitCode;
				logger.Info("ExecuteCommand 5");

				sReader = oProcess.StandardOutput;
				if (null != sReader)
				{
					string sOutput = tOutput.Result;
					// Standard output goes to sOutputFileName in the work folder, and standard
					// error goes to the same name plus ".err".
					CfsHelper.SaveFileContent(Path.Combine(sWorkFolder, sOutputFileName), sOutput);
					sReader.Close();
				}
				else
				{
					logger.Info("Warning: Cmd reports no output");
				}

				logger.Info("ExecuteCommand 6");
				sErrorReader = oProcess.StandardError;
				if (null != sErrorReader)
				{
					string sError = tError.Result;
					CfsHelper.SaveFileContent(System.IO.Path.Combine(sWorkFolder, sOutputFileName + ".err"), sError);
					sErrorReader.Close();
				}

				oProcess.Close();
				return iExitCode;
			}
			catch (Exception ex)
			{
				logger.Info(ex);
				return -1;
			}
			finally
			{
				// These repeat the Close calls made on the success path. Closing a reader twice is
				// allowed.
				if (null != sReader) sReader.Close();
				if (null != sErrorReader) sErrorReader.Close();
			}

		}

		/// <summary>
		/// Execute an FTP command in the working folder and return
		/// </summary>
        public static int ExecuteFTP(string sWorkFolder, string sCmd, string sOutputFileName)
        {
            try
            {
                ProcessStartInfo oProcessStartInfo = new ProcessStartInfo("cmd.exe");
                oProcessStartInfo.UseShellExecute = false;
                oProcessStartInfo.RedirectStandardOutput = true;
                oProcessStartInfo.RedirectStandardInput = true;
                oProcessStartInfo.RedirectStandardError = true;
                oProcessStartInfo.WorkingDirectory = sWorkFolder;

                Process oProcess = Process.Start(oProcessStartInfo);
                StreamReader sOutput = oProcess.StandardOutput;
                StreamWriter sInput = oProcess.StandardInput;

                sInput.WriteLine(sCmd);
                sInput.WriteLine("EXIT");
                sInput.Close();
                oProcess.Close();

                string sResult = sOutput.ReadToEnd().Trim();
                sOutput.Close();
                
                // The result is 0 whenever no exception occurs, whatever the command itself did.
                return 0;

            }
            catch (Exception ex)
            {
                logger.Info(ex);
                return -1;
            }
        }

		/// <summary>
		/// Open a page in the default web browser
		/// </summary>
        public static void OpenDefaultBrowser(string sUrl)
        {
            if (sUrl == null || sUrl.Length == 0)
            {
                return;
            }

            try
            {
                // On .NET Framework UseShellExecute defaults to true, so the URL opens with the
                // handler registered for its scheme.
                Process.Start(new ProcessStartInfo(sUrl));
            }
            catch (Exception ex)
            {
                logger.Info(ex, "OpenDefaultBrowser",string.Format("Url: {0}",sUrl));
            }
        }

		/// <summary>
		/// Open a page in the specified browser
		/// </summary>
        public static void OpenBrowser(string sBrowser, string sURL)
        {
            if (sURL == null || sURL.Length == 0) return;

            Process oProcess = new Process();

            oProcess.StartInfo.FileName = sBrowser;
            oProcess.StartInfo.Arguments = sURL;
            oProcess.Start();
        }

		/// <summary>
		/// Determine the full path to EXE for the default browser
		/// </summary>
        public static string GetDefaultBrowser()
        {
            string sRetVal = string.Empty;
            RegistryKey oRegistryKey = null;

            try
            {
                oRegistryKey = Registry.ClassesRoot.OpenSubKey(@"HTTP\shell\open\command", false);
                // There is no catch here, so a missing key or value throws to the caller. For
                // example, "\"C:\\Apps\\B\\b.exe\" -- \"%1\"" is lowercased and unquoted to
                // "c:\\apps\\b\\b.exe -- %1", then cut just after ".exe".
                sRetVal = oRegistryKey.GetValue(null).ToString().ToLower().Replace("\"", "");

                if (!sRetVal.EndsWith("exe"))
                {
                    sRetVal = sRetVal.Substring(0, sRetVal.LastIndexOf(".exe") + 4);
                }
            }
            finally
            {
                if (oRegistryKey != null)
                {
                    oRegistryKey.Close();
                }
            }

            return sRetVal;
        }
		#endregion

		#region Enum-related utilities
		/// <summary>
		/// Convert a string to a Email2RegType enum member
		/// </summary>
		public static Email2RegType StringToRegType(string sRegType)
		{
			try
			{
				// Any exception from the lookup maps to e2rtNull.
				return CEnumHelper.GetEnumValue<Email2RegType>(sRegType);
			}
			catch (Exception ex)
			{
				logger.Info(ex);
				return Email2RegType.e2rtNull;
			}
		}
        
		/// <summary>
		/// Convert a Email2RegType enum member to a string
		/// </summary>
		public static string RegTypeToString(Email2RegType eRegType)
		{
			return CEnumHelper.GetEnumDescription(eRegType);
		}

		/// <summary>
		/// Convert a string to a EMail2RegActions enum member
		/// </summary>
		public static EMail2RegActions StringToRegAction(string sRegAction)
		{
			try
			{
				// Case is ignored. Null or an unknown name is caught and maps to e2aNull.
				return (EMail2RegActions)Enum.Parse(typeof(EMail2RegActions), sRegAction, true);
			}
			catch (Exception ex)
			{
				logger.Info(ex);
				return EMail2RegActions.e2aNull;
			}
		}

		/// <summary>
		/// Convert a EMail2RegActions enum member to a string
		/// </summary>
		public static string RegActionToString(EMail2RegActions eRegAction)
		{
			return eRegAction.ToString();
		}

		/// <summary>
		/// Convert a string to a EMail2UserState enum member
		/// </summary>
		public static EMail2UserState StringToUserState(string sUserStateType)
		{
			// Null input throws here, because there is no catch.
			sUserStateType = sUserStateType.ToLower();

			if (sUserStateType == "active") return EMail2UserState.e2msActive;
			if (sUserStateType == "inactive") return EMail2UserState.e2msInactive;
			return EMail2UserState.e2msNull;
		}

		/// <summary>
		/// Convert a EMail2UserState enum member to a string
		/// </summary>
		public static string UserStateToString(EMail2UserState eUserStateType)
		{
			//We diverge here from our standard convention of capitializing the first letter.
			if (eUserStateType == EMail2UserState.e2msActive)
				return "active";
			else if (eUserStateType == EMail2UserState.e2msInactive)
				return "inactive";
			else
				return "";
		}

		/// <summary>
		/// Convert a EMail2MemberMsgState enum member to a string
		/// </summary>
		public static string MemberMsgStateToString(EMail2MemberMsgState eMemberMsgState)
		{
			// These codes must stay in step with StringToMemberMsgState below.
			if (eMemberMsgState == EMail2MemberMsgState.e2mmsActive)
				return "MMA";
			else if (eMemberMsgState == EMail2MemberMsgState.e2mmsArchived)
				return "MMAR";
			else if (eMemberMsgState == EMail2MemberMsgState.e2mmsBlocked)
				return "MMB";
			else if (eMemberMsgState == EMail2MemberMsgState.e2mmsDeleted)
				return "MMD";
			else if (eMemberMsgState == EMail2MemberMsgState.e2mmsPurged)
				return "MMP";
			else
				return "";
		}

		/// <summary>
		/// Convert a string to a MemberMsgState enum member
		/// </summary>
		public static EMail2MemberMsgState StringToMemberMsgState(string sMemberMsgState)
		{
			sMemberMsgState = sMemberMsgState.ToLower();

			if (sMemberMsgState == "mma") return EMail2MemberMsgState.e2mmsActive;
			if (sMemberMsgState == "mmar") return EMail2MemberMsgState.e2mmsArchived;
			if (sMemberMsgState == "mmb") return EMail2MemberMsgState.e2mmsBlocked;
			if (sMemberMsgState == "mmd") return EMail2MemberMsgState.e2mmsDeleted;
			if (sMemberMsgState == "mmp") return EMail2MemberMsgState.e2mmsPurged;
			return EMail2MemberMsgState.e2mmsNull;

		}
		#endregion

		#region Dictionary<string,string> utilities

		/// <summary>
		/// Determine if a Dictionary contains a certain key, case-insensitive
		/// </summary>
		public static bool DictContainsKey(Dictionary<string, string> oDict, string sKey)
		{
			foreach (string sExistingKey in oDict.Keys)
			{
                if (sExistingKey.ToLower() == sKey.ToLower())
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Safely get the value of a specified Dictionary item 
		/// </summary>
		public static string GetDictValue(Dictionary<string, string> oDict, string sKey)
		{
			// The key is lowercased and the lookup uses it directly, so the dictionary is expected
			// to hold only lowercase keys. SetDictValue keeps to that rule because it also
			// lowercases keys before storing.
			sKey = sKey.ToLower();

			if (DictContainsKey(oDict, sKey))
			{
				return oDict[sKey];
			}
			else
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Safely set the value of a Dictionary item 
		/// </summary>
		public static void SetDictValue(Dictionary<string, string> oDict, string sKey, string sValue)
		{
			sKey = sKey.ToLower();

			if (DictContainsKey(oDict, sKey))
			{
				oDict[sKey] = sValue;
			}
			else
			{
				oDict.Add(sKey, sValue);
			}
		}

		/// <summary>
		/// Safely get the value of a specified Dictionary item as an int
		/// </summary>
		public static int GetDictValueAsInt(Dictionary<string, string> oDict, string sKey)
		{
            string value = GetDictValue(oDict, sKey);
            if(string.IsNullOrEmpty(value))
                return -1;
			// A missing or empty value gives -1. Non-numeric or out-of-range text throws
			// FormatException or OverflowException.
			return Convert.ToInt32(value);
		}

        /// <summary>
        /// Safely get the value of a specified Dictionary item as a long
        /// </summary>
        public static long GetDictValueAsLong(Dictionary<string, string> oDict, string sKey)
        {
            string value = GetDictValue(oDict, sKey);
            if (string.IsNullOrEmpty(value))
                return -1;
            return Convert.ToInt64(value);
        }

		/// <summary>
		/// Safely set the int value of a Dictionary item 
		/// </summary>
		public static void SetDictValue(Dictionary<string, string> oDict, string sKey, int iValue)
		{
			SetDictValue(oDict, sKey, iValue.ToString());
		}

        /// <summary>
        /// Safely set the long value of a Dictionary item 
        /// </summary>
        public static void SetDictValue(Dictionary<string, string> oDict, string sKey, long iValue)
        {
            SetDictValue(oDict, sKey, iValue.ToString());
        }

		/// <summary>
		/// Safely get the value of a specified Dictionary item as a bool
		/// </summary>
		public static bool GetDictValueAsBool(Dictionary<string, string> oDict, string sKey)
		{
			return ConvertToBool(GetDictValue(oDict, sKey));
		}

		/// <summary>
		/// Safely set the bool value of a Dictionary item 
		/// </summary>
		public static void SetDictValue(Dictionary<string, string> oDict, string sKey, bool bValue)
		{
			SetDictValue(oDict, sKey, ConvertFromBool(bValue));
		}

		/// <summary>
		/// Safely get the value of a specified Dictionary item as a date
		/// </summary>
		public static DateTime GetDictValueAsDate(Dictionary<string, string> oDict, string sKey)
		{
            // This resolves to the string overload of ConvertToDate, so a missing key or a
            // malformed value gives DateTime.MinValue.
            return ConvertToDate(GetDictValue(oDict, sKey));
		}

		/// <summary>
		/// Safely set the date value of a Dictionary item 
		/// </summary>
		public static void SetDictValue(Dictionary<string, string> oDict, string sKey, DateTime bValue)
		{
            // The value is stored as "yyyy.MM.dd-HH:mm:ss:fff", which GetDictValueAsDate parses
            // back. DateTimeKind is not kept.
            SetDictValue(oDict, sKey, ConvertFromDate(bValue));
		}
		#endregion
	}

}
