/*
 * Static helpers that convert between strings and typed values (Y/N flags, dotted timestamps,
 * epoch milliseconds, integers), format sizes and dates for display, strip HTML, and parse,
 * validate and merge email recipient lists. The email checks share three lazily built regexes that
 * all come from one address pattern: one finds an address anywhere, one must match the whole
 * input, and one expects a "a;b;" list. StandardizeList reshapes raw recipient text into that list
 * form, so ParseEMailAddressList and NormalizeRecipientsList call it before the list regex is
 * tried. Other helpers run external processes and save their output to files, open browsers, map
 * enum values to and from short codes, and read or write a string dictionary through the Y/N and
 * timestamp converters. Most failures are logged through CLog and turned into a default such as
 * DateTime.MinValue, an empty string, -1 or false.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Security;
using CfsHelper = galvadex.Client.COMAddin.OL.Legacy.Utils.CfsHelper;

namespace galvadex.Utils
{
	/// <summary>
	/// Holds only static members; the one piece of shared state is the three cached Regex fields,
	/// which stay null until their getter is first called.
	/// </summary>
	public class CUtils
	{
        #region Constants
        /// <summary>
        /// Has no anchors, so it finds an address anywhere inside longer text. The local part is
        /// one run of allowed characters followed by dot-led segments inside an atomic group, which
        /// keeps the engine from backtracking into those segments. After the '@' comes one or more
        /// dot-terminated labels and a final label that neither starts nor ends with a hyphen. Only
        /// a-z is listed, so uppercase input matches only because CreateRegEx adds IgnoreCase.
        /// </summary>
        private const string REGEX_PARSE_CONTAINS_EMAIL_ADDRESS = @"[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?>(?:\.[a-z0-9!.#$%&'*+/=?^_`{|}~-]+)*)@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?"; //sets regexstrings
        /// <summary>
        /// Wraps the shared pattern in ^ and $, so the whole input must be exactly one address with
        /// nothing before or after it.
        /// </summary>
        private static string REGEX_PARSE_SINGLE_EMAIL_ADDRESS { get { return string.Format(@"^{0}$", REGEX_PARSE_CONTAINS_EMAIL_ADDRESS); } } //sets regexstrings
        private static string REGEX_PARSE_EMAIL_LIST { get { return string.Format(@"^({0};)+$", REGEX_PARSE_CONTAINS_EMAIL_ADDRESS); } } //sets regexstrings
        #endregion
        
        #region CreateRegEx
        /// <summary>
        /// All three cached regexes are built here. IgnoreCase lets the lowercase-only character
        /// classes accept uppercase addresses, and CultureInvariant keeps that case folding
        /// independent of the thread's current culture.
        /// </summary>
        private static System.Text.RegularExpressions.Regex CreateRegEx(string pattern)
        {
          // Compile working templates (fast, but consumes memory and slows startup).
          return new System.Text.RegularExpressions.Regex(pattern,
            System.Text.RegularExpressions.RegexOptions.IgnoreCase |
            System.Text.RegularExpressions.RegexOptions.Compiled |
                                                // Compilation doubles speed, but it consumes runtime memory and
                                                // loads into memory on startup.
            System.Text.RegularExpressions.RegexOptions.CultureInvariant);
        }
        #endregion

        /// <summary>
        /// Cache for the unanchored pattern, shared by IsEmailAddressValid, ParseEMailAddressList
        /// and ExtractEMailsFromText.
        /// </summary>
        private static Regex _regexParseEMailAddress;
        /// <summary>
        /// Cache for the fully anchored single-address pattern, used only by
        /// IsSingleEmailAddressValid.
        /// </summary>
        private static Regex _regexParseSingleEMailAddress;
        /// <summary>
        /// Cache for the ';'-terminated list pattern, used by IsEmailListValid and so by every list
        /// parser that validates first.
        /// </summary>
        private static Regex _regexParseEMailAddressList;

        #region RegexMethods
        /// <summary>
        /// gets the single email
        /// </summary>
        /// <returns></returns>
        private static Regex GetSingleEmailRegex()
        {
            // The compiled regex is built on first use and then reused for the life of the
            // process, so the cost of RegexOptions.Compiled is paid once.
            if (_regexParseSingleEMailAddress == null)
            {
                _regexParseSingleEMailAddress = CreateRegEx(REGEX_PARSE_SINGLE_EMAIL_ADDRESS);
            }

            return _regexParseSingleEMailAddress;
        }

        private static Regex GetContainsEmailRegex()
        {
            // Same lazy build as the single-address getter, but with the unanchored pattern.
            if (_regexParseEMailAddress == null)
            {
                _regexParseEMailAddress = CreateRegEx(REGEX_PARSE_CONTAINS_EMAIL_ADDRESS);
            }

            return _regexParseEMailAddress;
        }

        private static Regex GetEmailListRegex()
        {
            // Same lazy build, for the list pattern.
            if (_regexParseEMailAddressList == null)
            {
                _regexParseEMailAddressList = CreateRegEx(REGEX_PARSE_EMAIL_LIST);
            }

            return _regexParseEMailAddressList;
        }
        #endregion

        #region Conversion
        /// <summary>
        /// Only the exact uppercase string "Y" is true; "y", "yes", "N", an empty string and null
        /// all give false. This matches the "Y"/"N" form that ConvertFromBool writes.
        /// </summary>
        public static bool ConvertToBool(string sBoolValue)
        {
            if (sBoolValue == "Y") return true;
            return false;
        }

        /// <summary>
        /// Converts string to double
        /// </summary>
        /// <param name="sValue"></param>
        /// <returns></returns>
        public static double ConvertToDouble(string sValue)
        {
            // On failure the out value is reset to 0, so the explicit NaN below is what tells a
            // caller the text was not a number.
            double retval = 0;
            // TryParse uses the current culture, so the decimal separator it accepts depends on
            // the machine. Text that does not parse, including null or empty, gives NaN rather
            // than 0.
            if (double.TryParse(sValue, out retval))
            {
                return retval;
            }

            return Double.NaN;
        }

        /// <summary>
        /// converts double to string
        /// </summary>
        /// <param name="dValue"></param>
        /// <returns></returns>
        public static string ConvertFromDouble(double dValue)
        {
            // NaN becomes an empty string, so "" read by ConvertToDouble comes back as "" here.
            if (Double.IsNaN(dValue)) { return string.Empty; }

            // The "r" round-trip format writes enough digits that parsing the text again gives
            // back the same double.
            return dValue.ToString("r");
        }

        /// <summary>
        /// Converts a boolean value to Galvadex Boolean format
        /// </summary>
        /// <param name="bBoolValue"></param>
        /// <returns></returns>
        public static string ConvertFromBool(bool bBoolValue)
        {
            if (bBoolValue) return "Y";
            return "N";
        }

        /// <summary>
        /// converts to date type
        /// </summary>
        /// <param name="sDate"></param>
        /// <returns></returns>
        public static DateTime ConvertToDate(string sDate)
        {
            // Null, wrong length, a wrong shape or out-of-range fields all give DateTime.MinValue,
            // which callers treat as "no date".
            if (sDate == null)
            {
                return DateTime.MinValue;
            }

            // The accepted shape is yyyy.MM.dd-HH:mm:ss:fff. Counting 4+1+2+1+2+1+2+1+2+1+2+1+3
            // gives 23 characters; a four-digit millisecond field makes 24. A one-digit hour with
            // three-digit milliseconds gives 22 and is rejected here, even though the regex below
            // would allow it.
            if (sDate.Length != 23 && sDate.Length != 24) //23 for versions before 10/02
            {
                return DateTime.MinValue;
            }

            // Named groups capture each field. The regex is built again on every call and is not
            // one of the cached instances.
            Regex regex = new Regex(@"^(?<year>\d{4})\.(?<month>\d{2})\.(?<day>\d{2})-(?<hour>\d{1,2}):(?<min>\d{2}):(?<sec>\d{2}):(?<msec>\d{3,4})$");

            Match m = regex.Match(sDate);
            if (!m.Success)
            {
                return DateTime.MinValue;
            }

            // The regex checks only digit counts, so values such as month 13, day 32, or a
            // four-digit millisecond field above 999 reach the DateTime constructor. It throws for
            // them, and the exception is logged and turned into MinValue.
            try
            {
                return new DateTime(
                    Convert.ToInt32(m.Groups["year"].Value),
                    Convert.ToInt32(m.Groups["month"].Value),
                    Convert.ToInt32(m.Groups["day"].Value),
                    Convert.ToInt32(m.Groups["hour"].Value),
                    Convert.ToInt32(m.Groups["min"].Value),
                    Convert.ToInt32(m.Groups["sec"].Value),
                    Convert.ToInt32(m.Groups["msec"].Value)
                );
            }
            catch (Exception ex)
            {
                CLog.Log(ex);
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Writes the 23-character form that ConvertToDate(string) accepts. DateTime.Kind is not
        /// written, so whether the value was local or UTC is lost in the text.
        /// </summary>
        public static string ConvertFromDate(DateTime dDate)
        {
          return dDate.ToString("yyyy.MM.dd-HH:mm:ss:fff");
        }

        /// <summary>
        /// converts from data type
        /// </summary>
        /// <param name="dDate"></param>
        /// <returns></returns>
        public static string ConvertFromDate(DateTime? dDate)
        {
            // A missing date becomes an empty string. ConvertToDate reads that back as
            // DateTime.MinValue, not as null.
            if (!dDate.HasValue) 
            {
                return string.Empty;
            }

            return ConvertFromDate(dDate.Value);
        }

        /// <summary>
        /// serializes date
        /// </summary>
        /// <param name="timestamp"></param>
        /// <returns></returns>
        public static string SerializeDateTime(DateTime timestamp)
        {
            // Gives milliseconds since 1970-01-01 UTC. ToUniversalTime treats a value of kind
            // Unspecified as local time before converting it. For example, a UTC time one and a
            // half seconds after the epoch gives "1500". Sub-millisecond ticks can add a decimal
            // fraction to the text.
            return timestamp.ToUniversalTime().Subtract(new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc)).TotalMilliseconds.ToString();
        }

        /// <summary>
        /// returns the value/date of the serialized string/date
        /// </summary>
        /// <param name="timestamp"></param>
        /// <returns></returns>
        public static DateTime? DeserializeDateTime(string timestamp)
        {
            double serializeMonitor = 0;
            // This is the inverse of SerializeDateTime. The result has DateTimeKind.Utc, and text
            // that does not parse as a number gives null instead of throwing.
            if (double.TryParse(timestamp, out serializeMonitor))
            {
                return new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).AddMilliseconds(serializeMonitor);
            }
            else 
            {
                return new DateTime?();
            }
        }

        public static bool HasHappened(DateTime? dDate)
        {
          if (dDate.HasValue)
          {
            // The lifted comparison compares ticks against UtcNow and ignores Kind, so the
            // argument should already be in UTC. Null is never counted as having happened.
            return dDate < DateTime.UtcNow;
          }

          return false;
        }

        /// <summary>
        /// Offsets the current UTC time by a signed number of periods, so a negative period moves
        /// into the past. A week is seven days, so Week with period 2 adds 14 days. An enum value
        /// not listed here throws IndexOutOfRangeException.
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

        /// <summary>
        /// When cond is false the result is null, even if a date is given. When cond is true, a
        /// given date is returned unchanged and only a missing one is computed from now.
        /// </summary>
        public static DateTime? GetDate(bool cond, DateTime? date, PeriodType periodType, int period)
        {
            DateTime? retVal = null;

            if (cond)
            {
                retVal = date ?? GetDate(periodType, period);
            }

            return retVal;
        }

        public static bool CheckDateTimedOut(DateTime dtDate, int iMinuteOffset)
        {
          // Uses local DateTime.Now, unlike HasHappened, so dtDate should be local time. With
          // dtDate at 10:00 and an offset of 30, the result is true only after 10:30. A negative
          // offset moves the deadline earlier.
          return DateTime.Now.CompareTo(dtDate.AddMinutes(iMinuteOffset)) > 0;
        }

        /// <summary>
        /// converts to string
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string ConvertToStr(object data)
        {
            // DBNull.Value, as read from a database field, is treated like null and gives an empty
            // string.
            if (data == null || data == DBNull.Value)
            {
                return string.Empty;
            }

            return Convert.ToString(data);
        }

        /// <summary>
        /// converts int
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static int ConvertToInt(object data)
        {
            // Falls back to -1 for null, DBNull or anything that is not a whole number.
            return ConvertToInt(data, -1);
        }

        /// <summary>
        /// converts data to int with a default
        /// </summary>
        /// <param name="data"></param>
        /// <param name="iDefaultValue"></param>
        /// <returns></returns>
        public static int ConvertToInt(object data, int iDefaultValue)
        {
            if (data == null || data == DBNull.Value)
            {
                return iDefaultValue;
            }

            int retval = 0;
            // The value goes through its string form, so a boxed 3.0 becomes "3" and parses to 3,
            // while 3.5 becomes "3.5", fails to parse and gives the default. Values outside the
            // Int32 range also give the default.
            if (int.TryParse(Convert.ToString(data), out retval))
            {
                return retval;
            }

            return iDefaultValue;
        }

        /// <summary>
        /// converts to datetime
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static DateTime ConvertToDate(object data)
        {
            // Unlike the string overload, text that cannot be parsed throws FormatException from
            // Convert.ToDateTime here, instead of returning MinValue. A string argument typed as
            // string is bound to the other overload at compile time.
            if (data == null || data == DBNull.Value)
            {
                return DateTime.MinValue;
            }

            return Convert.ToDateTime(data);
        }
        #endregion

        #region Formatting
        /// <summary>
        /// Formats Bytes to kb, mb, bytes etc.
        /// </summary>
        /// <param name="iSizeInBytes"></param>
        /// <returns></returns>
        public static string FormatBytes(ulong iSizeInBytes)
        {
            // The thresholds are 1024 and 1048576 (1024 × 1024). There is no GB step, so 5 GiB
            // shows as "5,120.00 MB".
            string sSize = "N/A";

            if (iSizeInBytes < 1024)
            {
                sSize = iSizeInBytes.ToString() + " bytes";
            }
            else if (iSizeInBytes < 1048576)
            {
                // The "N" format gives two decimals with group separators, so 1536 bytes becomes
                // 1.5 and shows as "1.50 KB".
                sSize = Math.Round(Convert.ToDouble(iSizeInBytes) / 1024.0, 2).ToString("N") + " KB";
            }
            else
            {
                sSize = Math.Round(Convert.ToDouble(iSizeInBytes) / 1048576.0, 2).ToString("N") + " MB";
            }
            
            return sSize;
        }

        /// <summary>
        /// formats bytes from long
        /// </summary>
        /// <param name="iSizeInBytes"></param>
        /// <returns></returns>
        public static string FormatBytes(long iSizeInBytes)
        {
            // The long overload uses the same thresholds but returns "N/A" for any negative size.
            string sSize = "N/A";

            if (iSizeInBytes > -1)
            {
                if (iSizeInBytes < 1024)
                {
                    sSize = iSizeInBytes.ToString() + " bytes";
                }
                else if (iSizeInBytes < 1048576)
                {
                    sSize = Math.Round(Convert.ToDouble(iSizeInBytes) / 1024.0, 2).ToString("N") + " KB";
                }
                else
                {
                    sSize = Math.Round(Convert.ToDouble(iSizeInBytes) / 1048576.0, 2).ToString("N") + " MB";
                }
            }

            return sSize;
        }

        /// <summary>
        /// formats bytes from string
        /// </summary>
        /// <param name="sSizeInBytes"></param>
        /// <returns></returns>
        public static string FormatBytes(string sSizeInBytes)
        {
            // Null, empty, non-numeric and negative input all give an empty string rather than
            // "N/A".
            if (sSizeInBytes == null || sSizeInBytes.Length == 0) { return ""; }

            long iSize = 0;
            if (!long.TryParse(sSizeInBytes, out iSize))
            {
                return "";
            }

            if (iSize > -1)
            {
                if (iSize < 1024)
                {
                    return iSize.ToString() + " bytes";
                }
                else if (iSize < 1048576)
                {
                    return Math.Round(Convert.ToDouble(iSize) / 1024.0, 2).ToString("N") + " KB";
                }
                else
                {
                    return Math.Round(Convert.ToDouble(iSize) / 1048576.0, 2).ToString("N") + " MB";
                }
            }

            return "";
        }

        /// <summary>
        /// formats kb from string
        /// </summary>
        /// <param name="sSizeInBytes"></param>
        /// <returns></returns>
        public static string FormatKB(string sSizeInBytes)
        {
            // The input is already in kilobytes. For example, "512" gives "512.00 KB" and "2048"
            // gives "2.00 MB". Null, empty, non-numeric or negative input gives "".
            if (sSizeInBytes == null || sSizeInBytes.Length == 0) { return ""; }
            long iSize = 0;
            if (!long.TryParse(sSizeInBytes, out iSize))
            {
                return "";
            }

            if (iSize > -1)
            {
                if (iSize < 1024)
                {
                    return Math.Round(Convert.ToDouble(iSize), 2).ToString("N") + " KB";
                }
                else
                {
                    return Math.Round(Convert.ToDouble(iSize) / 1024.0, 2).ToString("N") + " MB";
                }
            }

            return "";
        }

        /// <summary>
        /// converts to short string 
        /// </summary>
        /// <param name="sizeInBytes"></param>
        /// <returns></returns>
        public static string FormatBytesShort(long sizeInBytes)
        {
            // Negative sizes give an empty string.
            if (sizeInBytes < 0)
            {
                return string.Empty;
            }

            // Anything under 1024 bytes, including 0, shows as "1 KB", so a file that exists never
            // reads as zero.
            if (sizeInBytes < 1024)
            {
                return "1 KB";
            }
            else if (sizeInBytes < 1048576)
            {
                // Math.Round rounds halves to even, so 1536 bytes (1.5) gives "2 KB" while 2560
                // bytes (2.5) also gives "2 KB".
                return string.Format("{0:0} KB", Math.Round(Convert.ToDouble(sizeInBytes) / 1024.0, 0));
            }
            else
            {
                // Rounded to one decimal, so 1572864 bytes gives "1.5 MB".
                return string.Format("{0:0.0} MB", Math.Round(Convert.ToDouble(sizeInBytes) / 1048576.0, 1));
            }
        }

        /// <summary>
        /// formats date as short string
        /// </summary>
        /// <param name="dDate"></param>
        /// <returns></returns>
        public static string FormatShortDate(DateTime dDate)
        {
            return FormatShortDate(dDate, 0);
        }

        /// <summary>
        /// formats a date with a timeoffset
        /// </summary>
        /// <param name="dDate"></param>
        /// <param name="iTzOffset"></param>
        /// <returns></returns>
        public static string FormatShortDate(DateTime dDate, int iTzOffset)
        {
            // The offset is a whole number of hours and is applied before the comparisons below,
            // which measure against local DateTime.Now.
            dDate = dDate.AddHours(iTzOffset);

            // The full "MMM dd, yyyy" form is the result when none of the branches below applies.
            string sDate = dDate.ToString("MMM dd, yyyy");

            // Branches in order: an earlier year gives the full date, and an earlier month gives
            // month and day. A different day number within six days of today's gives weekday and time,
            // and the same day number gives time only. Any other case keeps the full date set
            // above.
            if (DateTime.Now.Year > dDate.Year)
            {
                sDate = dDate.ToString("MMM dd, yyyy");
            }
            else if (DateTime.Now.Month > dDate.Month)
            {
                sDate = dDate.ToString("MMM dd");
            }
            else if (dDate.Day != DateTime.Now.Day
                 && dDate.Day < DateTime.Now.Day + 7
                 && dDate.Day > DateTime.Now.Day - 7)
            {
                sDate = dDate.ToString("ddd h:mm tt");
            }
            else if (dDate.Day == DateTime.Now.Day)
            {
                sDate = dDate.ToString("h:mm tt");
            }

            // Lowercases the AM/PM designator from "tt". Only the exact strings "AM" and "PM" are
            // changed, so other cultures' designators stay as they are.
            sDate = sDate.Replace("PM", "pm").Replace("AM", "am");

            return sDate;
        }

        /// <summary>
        /// formats long date
        /// </summary>
        /// <param name="dDate"></param>
        /// <returns></returns>
        public static string FormatLongDate(DateTime dDate)
        {
            // Uses a zero offset, so the date is shown as given.
            return FormatLongDate(dDate, 0);
        }

        /// <summary>
        /// formats long dates with time offset
        /// </summary>
        /// <param name="dDate"></param>
        /// <param name="iTzOffset"></param>
        /// <returns></returns>
        public static string FormatLongDate(DateTime dDate, int iTzOffset)
        {
            // Unlike FormatShortDate, this always uses one fixed layout and leaves AM/PM in
            // uppercase.
            dDate = dDate.AddHours(iTzOffset);
            return dDate.ToString("MMM dd, yyyy h:mm tt");
        }

        /// <summary>
        /// Creates a csv seperated from a list
        /// </summary>
        /// <param name="oItems">List of items to convert.</param>
        /// <returns>Comma seperated list</returns>
        public static string FormatCSV(List<string> oItems, bool bSpaceAfterComma)
        {
            // A null list gives an empty string. An empty list also ends up empty, because the
            // loop adds nothing.
            if (oItems == null)
                return string.Empty;

            string sResult = string.Empty;
            foreach (string oItem in oItems)
            {
                // Every item, the last one included, gets a comma and an optional space after it;
                // the surplus at the end is trimmed below. For ["a","b"] with the space option
                // this builds "a, b, ".
                sResult += string.Format("{0}{1}{2}", oItem, ",", bSpaceAfterComma == true ? " " : string.Empty);
            }

            if (!string.IsNullOrEmpty(sResult))
            {
                if (bSpaceAfterComma == true)
                {
                    // Spaces are trimmed before commas because the text ends in ", ". "a, b, "
                    // becomes "a, b," and then "a, b". Trailing commas or spaces inside the last
                    // item are trimmed as well.
                    sResult = sResult.TrimEnd(new Char[] { ' ' });
                }

                sResult = sResult.TrimEnd(new Char[] { ',' });
            }

            return sResult;
        }

        /// <summary>
        /// Strips Html code from message
        /// </summary>
        /// <param name="sSource"></param>
        /// <returns></returns>
        public static string StripHTML(string sSource)
        {
            // Uses the plain mode, which only removes tags.
            return StripHTML(sSource, false); //Default to false to be backwards compatible
        }

        /// <summary>
        /// strips the html keeping \t \r etc depending on flag and provided only for backwards compat
        /// </summary>
        /// <param name="sSource"></param>
        /// <param name="bPreserveSimpleFormatting"></param>
        /// <returns></returns>
        public static string StripHTML(string sSource, bool bPreserveSimpleFormatting)
        {
            try
            {
                if (bPreserveSimpleFormatting == false)
                {
                    // The lazy match removes everything from each '<' to the next '>', tags only.
                    // Entities such as "&amp;" stay encoded. A null source throws inside the try
                    // and is handled by the catch below.
                    return Regex.Replace(sSource, "<[^>]+?>", "");
                }
                else
                {
                    string sOriginalString = sSource;
                    // All line breaks and tabs become spaces and runs of spaces collapse to one.
                    // After this, the only breaks and tabs in the result are the ones added below
                    // for block-level tags.
                    sOriginalString = sOriginalString.Replace("\r", " ");
                    sOriginalString = sOriginalString.Replace("\n", " ");
                    sOriginalString = sOriginalString.Replace("\t", " ");
                    sOriginalString = Regex.Replace(sOriginalString, @"( )+", " ");
                    //remove head
                    sOriginalString = Regex.Replace(sOriginalString, @"<( )*head([^>])*>", "<head>", RegexOptions.IgnoreCase);
                    sOriginalString = Regex.Replace(sOriginalString, @"(<( )*(/)( )*head( )*>)", "</head>", RegexOptions.IgnoreCase); // matching the whole string initialized with <head> with </head>.
                    // The greedy .* removes everything from the first <head> to the last </head>.
                    // No Singleline option is needed because the newlines were already replaced.
                    sOriginalString = Regex.Replace(sOriginalString, @"(<head>).*(</head>)", string.Empty, RegexOptions.IgnoreCase);
                    //remove script
                    sOriginalString = Regex.Replace(sOriginalString, @"<( )*script([^>])*>", "<script>", RegexOptions.IgnoreCase);
                    sOriginalString = Regex.Replace(sOriginalString, @"(<( )*(/)( )*script( )*>)", "</script>", RegexOptions.IgnoreCase);
                    // The lazy .*? removes each script block on its own, so text between two
                    // scripts is kept. Style blocks are handled the same way.
                    sOriginalString = Regex.Replace(sOriginalString, @"(<script>).*?(</script>)", string.Empty, RegexOptions.IgnoreCase);
                    //remove style
                    sOriginalString = Regex.Replace(sOriginalString, @"<( )*style([^>])*>", "<style>", RegexOptions.IgnoreCase);
                    sOriginalString = Regex.Replace(sOriginalString, @"(<( )*(/)( )*style( )*>)", "</style>", RegexOptions.IgnoreCase);
                    sOriginalString = Regex.Replace(sOriginalString, @"(<style>).*?(</style>)", string.Empty, RegexOptions.IgnoreCase);
                    // remove the unwanted tags
                    // remove the new spaces and tabs here
                    sOriginalString = Regex.Replace(sOriginalString, @"<( )*td([^>])*>", "\t", RegexOptions.IgnoreCase);
                    sOriginalString = Regex.Replace(sOriginalString, @"<( )*br( )*>", "\r", RegexOptions.IgnoreCase);
                    sOriginalString = Regex.Replace(sOriginalString, @"<( )*li( )*>", "\r- ", RegexOptions.IgnoreCase);
                    sOriginalString = Regex.Replace(sOriginalString, @"<( )*div([^>])*>", "\r\r", RegexOptions.IgnoreCase);
                    sOriginalString = Regex.Replace(sOriginalString, @"<( )*tr([^>])*>", "\r\r", RegexOptions.IgnoreCase);
                    sOriginalString = Regex.Replace(sOriginalString, @"<( )*p([^>])*>", "\r\r", RegexOptions.IgnoreCase);

                    // Entities are decoded only after all tags are gone, so a decoded "&lt;"
                    // cannot be taken for a tag and stripped.
                    sOriginalString = Regex.Replace(sOriginalString, "<[^>]*>", " ", RegexOptions.IgnoreCase);
                    sOriginalString = Regex.Replace(sOriginalString, @" ", " ", RegexOptions.IgnoreCase);//ascii 160=32
                    sOriginalString = Regex.Replace(sOriginalString, "&nbsp;", " ", RegexOptions.IgnoreCase);
                    sOriginalString = Regex.Replace(sOriginalString, "&bull;", " * ", RegexOptions.IgnoreCase);
                    sOriginalString = Regex.Replace(sOriginalString, "&lsaquo;", "<", RegexOptions.IgnoreCase);
                    sOriginalString = Regex.Replace(sOriginalString, "&rsaquo;", ">", RegexOptions.IgnoreCase);
                    sOriginalString = Regex.Replace(sOriginalString, "&trade;", "(tm)", RegexOptions.IgnoreCase);
                    sOriginalString = Regex.Replace(sOriginalString, "&frasl;", "/", RegexOptions.IgnoreCase);
                    sOriginalString = Regex.Replace(sOriginalString, "&lt;", "<", RegexOptions.IgnoreCase);
                    sOriginalString = Regex.Replace(sOriginalString, "&gt;", ">", RegexOptions.IgnoreCase);
                    sOriginalString = Regex.Replace(sOriginalString, "&copy;", "(c)", RegexOptions.IgnoreCase);
                    sOriginalString = Regex.Replace(sOriginalString, "&reg;", "(r)", RegexOptions.IgnoreCase);
                    // Any entity not decoded above, with a 2 to 6 character name, becomes a space.
                    // For example, "&eacute;" is replaced, and so is a numeric form such as
                    // "&#169;".
                    sOriginalString = Regex.Replace(sOriginalString, @"&(.{2,6});", " ", RegexOptions.IgnoreCase);
                    //-------------------------
                    sOriginalString = sOriginalString.Replace("\n", "\r");
                    // Removes spaces between breaks and tabs, so "\r  \r" becomes "\r\r" and the
                    // run-shortening loop below sees neighbouring control characters.
                    sOriginalString = Regex.Replace(sOriginalString, @"(\r)( )+(\r)", "\r\r", RegexOptions.IgnoreCase);
                    sOriginalString = Regex.Replace(sOriginalString, @"(\t)( )+(\t)", "\t\t", RegexOptions.IgnoreCase);
                    sOriginalString = Regex.Replace(sOriginalString, @"(\t)( )+(\r)", "\t\r", RegexOptions.IgnoreCase);
                    sOriginalString = Regex.Replace(sOriginalString, @"(\r)( )+(\t)", "\r\t", RegexOptions.IgnoreCase);
                    sOriginalString = Regex.Replace(sOriginalString, @"(\r)(\t)+(\r)", "\r\r", RegexOptions.IgnoreCase);
                    sOriginalString = Regex.Replace(sOriginalString, @"(\r)(\t)+", "\r\t", RegexOptions.IgnoreCase);
                    
                    //Remove extra line breaks and tabs:replacing multiple carriage returns with only two carraige returns
                    //and multiple tabs with four tabs

                    string sOriginal = "\r\r\r";
                    string sOriginalTab = "\t\t\t\t\t";

                    // Each pass replaces occurrences of the current pattern, then lengthens both
                    // patterns by one character. The loop bound is read again from the shrinking
                    // string on every pass.
                    for (int i = 0; i < sOriginalString.Length; i++)
                    {
                        sOriginalString = sOriginalString.Replace(sOriginal, "\r\r");
                        sOriginalString = sOriginalString.Replace(sOriginalTab, "\t\t\t\t");
                        sOriginal += "\r";
                        sOriginalTab += "\t";
                    }

                    return sOriginalString;
                }
            }
            catch (Exception ex) 
            {
                // On any exception the input is returned unchanged after logging, so a null source
                // gives back null.
                CLog.Log(ex);
                return sSource; 
            }
        }
        #endregion

        #region FileNames
        
        public static string GetRandomPassword()
        {
            // Uses the default length of 10 characters.
            return GetRandomPassword(10);
        }

        /// <summary>
        /// Gets a random password of the length you specify
        /// </summary>
        /// <param name="iLength"></param>
        /// <returns></returns>
        public static string GetRandomPassword(int iLength)
        {
            // Zero or negative lengths throw ArgumentException.
            if (iLength <= 0)
            {
                throw new ArgumentException("Length must be between grater than 1");
            }

            // A new GUID with its hyphens removed is 32 hexadecimal characters, so the result
            // contains only 0-9 and a-f. Longer requests are capped at 32. With the default length
            // of 10, the first ten hex digits are returned.
            string sResult = Guid.NewGuid().ToString();
            sResult = sResult.Replace("-", string.Empty);
            if (iLength > sResult.Length)
            {
                iLength = sResult.Length;
            }

            return sResult.Substring(0, iLength);
        }

        /// <summary>
        /// returns the name of the file
        /// </summary>
        /// <param name="sFileName"></param>
        /// <returns></returns>
        public static string GetFileNameWithoutExt(string sFileName)
        {
            try
            {
                string sResult = sFileName;

                // A dot must appear after position 0, so a name such as ".config" is returned
                // unchanged. "a.tar.gz" gives "a.tar". A null name throws, which is logged and
                // returns an empty string.
                if (sResult.LastIndexOf(".") > 0)
                {
                    sResult = sResult.Substring(0, sResult.LastIndexOf("."));
                }

                return sResult;
            }
            catch (Exception ex)
            {
                CLog.Log(ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the extension of a file.
        /// </summary>
        /// <param name="sFileName"></param>
        /// <returns></returns>
        public static string GetFileNameExtension(string sFileName)
        {
            try
            {
                // LastIndexOf gives -1 when there is no dot, so the index becomes 0 and the whole
                // name is returned. "a.tar.gz" gives "gz", and a name ending in "." gives an empty
                // string.
                int index = sFileName.LastIndexOf(".") + 1;
                return sFileName.Substring(index);
            }
            catch (Exception ex)
            {
                CLog.Log(ex);
                return string.Empty;
            }
        }
        #endregion

        #region URLStrings
        /// <summary>
        /// returns baseurl 
        /// </summary>
        /// <param name="sURL"></param>
        /// <returns></returns>
        public static string GetBaseURL(string sURL)
        {
            // Null or empty input gives null, not an empty string.
            string sBaseURL = null;

            if (sURL == null || sURL == String.Empty)
            {
                return sBaseURL;
            }

            // The Uri constructor throws on relative or malformed input. There is no catch here,
            // so the exception reaches the caller.
            Uri uri = new Uri(sURL);

            string sPathAndQuery = uri.PathAndQuery;
            sBaseURL = uri.AbsoluteUri;

            if (sPathAndQuery.Length > 0)
            {
                sBaseURL = sBaseURL.Substring(0, sBaseURL.LastIndexOf(sPathAndQuery));
            }

            return sBaseURL;
        }

        /// <summary>
        /// combines two urls in parts into one
        /// </summary>
        /// <param name="str1"></param>
        /// <param name="str2"></param>
        /// <returns></returns>
        public static string CombineUrlString(string str1, string str2)
        {
            // Makes sure exactly one slash joins the parts. "a" + "b" and "a/" + "/b" both give
            // "a/b". Only one leading slash is removed from str2, so "a/" + "//b" gives "a//b".
            // Null arguments throw.
            if (!str1.EndsWith("/"))
            {
                str1 = string.Format("{0}/", str1);
            }

            if (str2.StartsWith("/"))
            {
                str2 = str2.Substring(1);
            }

            return string.Format("{0}{1}", str1, str2);
        }
        #endregion

        #region EmailLists
        /// <summary>
        /// Normalizes email list
        /// </summary>
        /// <param name="sCSVList"></param>
        public static void NormalizeCSVList(ref string sCSVList)
        {
            // Works on the caller's variable through ref. All spaces are removed, semicolons
            // become commas, and trailing commas are stripped, so "a; b;" becomes "a,b". Null or
            // empty input is left as it is.
            if (sCSVList != null && sCSVList != String.Empty)
            {
                sCSVList = sCSVList.Replace(" ", String.Empty);
                sCSVList = sCSVList.Replace(";", ",");
                while (sCSVList.EndsWith(",")) sCSVList = sCSVList.Remove(sCSVList.Length - 1, 1);
            }
        }

        /// <summary>
        /// Parses HTML message and strips html 
        /// </summary>
        /// <param name="sHtmlMessage"></param>
        /// <param name="bFailed"></param>
        /// <returns></returns>
        public static string ParseHTMLMessage(string sHtmlMessage, out bool bFailed)
        {
            try
            {
                // Set first so that every return path below, except the catch, has already
                // assigned the out flag.
                bFailed = false;

                //This tends to get formatted a little off-want to make sure its as close to the original as possible
                //We can safely do a string compare knowing CM12 will put it in lower case
                int iBodyPos = sHtmlMessage.IndexOf("<body", 0);
                int iBodyPosCaps = sHtmlMessage.IndexOf("<BODY", 0);
                int iBodyPosEncoded = -1;


                // When no plain body tag exists, the HTML may itself be entity-encoded, so the
                // same search is repeated with "&lt;" in place of '<'.
                if (iBodyPos == -1 && iBodyPosCaps == -1)
                {
                    //this is a CM8 encoded message
                    iBodyPos = sHtmlMessage.IndexOf("&lt;body", 0);
                    iBodyPosCaps = sHtmlMessage.IndexOf("&lt;BODY", 0);

                    // The lowercase tag is preferred and the uppercase one is used only when there
                    // is no lowercase one. The plain branch follows the same rule.
                    if (iBodyPos == -1 && iBodyPosCaps != -1) { iBodyPos = iBodyPosCaps; }

                    // Text with neither a plain nor an encoded body tag is returned unchanged and
                    // counts as success, not failure.
                    if (iBodyPos == -1)
                    {
                        bFailed = false;
                        return sHtmlMessage;
                    }

                    // This is the length of "&gt;". The body starts just after the encoded closing
                    // bracket of the opening tag.
                    int intBodyEncoding = 4;

                    // Finds the encoded closing bracket of the opening body tag. Any attributes
                    // inside the tag are skipped because the content starts after this bracket.
                    iBodyPosEncoded = sHtmlMessage.IndexOf("&gt;", iBodyPos);

                    if (iBodyPosEncoded == -1)
                    {
                        bFailed = true;
                        return sHtmlMessage;
                    }

                    int iEndBodyPos = sHtmlMessage.IndexOf("&lt;/body&gt;", iBodyPosEncoded);
                    int iEndBodyPosCaps = sHtmlMessage.IndexOf("&lt;/BODY&gt;", iBodyPosEncoded);

                    if (iEndBodyPos == -1 && iEndBodyPosCaps != -1) { iEndBodyPos = iEndBodyPosCaps; }

                    if (iEndBodyPos == -1)
                    {
                        bFailed = true;
                        return sHtmlMessage;
                    }

                    // For "&lt;body x&gt;Hi&lt;/body&gt;", the "&gt;" is at 10, so the content
                    // starts at 14. The end tag is at 16, which gives a length of 2 and the text
                    // "Hi".
                    sHtmlMessage = sHtmlMessage.Substring(iBodyPosEncoded + intBodyEncoding, iEndBodyPos - (iBodyPosEncoded + intBodyEncoding));
                    // Decoding turns the encoded markup inside the body back into real HTML.
                    return HttpUtility.HtmlDecode(sHtmlMessage);

                }
                else
                {

                    if (iBodyPos == -1 && iBodyPosCaps != -1) { iBodyPos = iBodyPosCaps; }

                    // The first '>' after "<body" closes the opening tag, whatever attributes it
                    // carries.
                    iBodyPosEncoded = sHtmlMessage.IndexOf('>', iBodyPos);

                    if (iBodyPosEncoded == -1)
                    {
                        bFailed = true;
                        return sHtmlMessage;
                    }

                    // The end tag is searched only after the opening tag, so an earlier stray
                    // "</body>" is ignored.
                    int iEndBodyPos = sHtmlMessage.IndexOf("</body>", iBodyPosEncoded);
                    int iEndBodyPosCaps = sHtmlMessage.IndexOf("</BODY>", iBodyPosEncoded);

                    if (iEndBodyPos == -1 && iEndBodyPosCaps != -1) { iEndBodyPos = iEndBodyPosCaps; }

                    if (iEndBodyPos == -1)
                    {
                        bFailed = true;
                        return sHtmlMessage;
                    }
                    const int intBodyEncoding = 1;
                    // For "<body>Hi</body>", the '>' is at 5, so the content starts at 6. The end
                    // tag is at 8, which gives "Hi".
                    sHtmlMessage = sHtmlMessage.Substring(iBodyPosEncoded + intBodyEncoding, iEndBodyPos - (iBodyPosEncoded + intBodyEncoding));

                    // Entities inside a plain body are decoded too, so "&amp;" becomes "&".
                    return HttpUtility.HtmlDecode(sHtmlMessage);
                }
            }
            catch (Exception ex)
            {
                CLog.Log(ex);
                // A null message, or an unexpected index error, ends here and gives an empty
                // string with bFailed set.
                bFailed = true;
                return "";
            }
        }

        // THIS API IS NEW, SIMPLER
        public static bool MessageContainsKeywords(string sRegex, string sMessage, out List<string> asItemsFound)
        {
            // The list stays null unless at least one match is found, so callers must check for
            // null as well as reading the return value.
            asItemsFound = null;

            if (String.IsNullOrEmpty(sRegex) || string.IsNullOrEmpty(sMessage))
            {
                return false;
            }

            try
            {
                int iCount = 0;

                // The caller's pattern is compiled on every call. With IgnorePatternWhitespace,
                // literal spaces in it are ignored and '#' starts a comment, so a space to match
                // has to be written as \s or escaped. An invalid pattern throws ArgumentException,
                // which is logged and gives false.
                Regex re = new Regex(sRegex, RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);

                MatchCollection matches = re.Matches(sMessage);

                foreach (Match match in matches)
                {
                    iCount++;

                    if (asItemsFound == null)
                    {
                        asItemsFound = new List<string>();
                    }

                    // Match texts are kept once each, in order of first appearance. The Contains
                    // check is case-sensitive, so "Foo" and "foo" are both kept even though
                    // matching ignores case.
                    if (!asItemsFound.Contains(match.Value))
                    {
                        asItemsFound.Add(match.Value);
                    }
                }

                return iCount > 0;
            }
            catch (Exception ex)
            {
                CLog.Log(ex);
                return false;
            }
        }

        public static bool RecipientContainsEmailOrDomains(List<string> toList, List<string> ccList, List<string> bccList, List<string> domains, out List<string> asRecipients)
        {
            asRecipients = null;

            // With no domain filter, or no recipient lists at all, the result is true and
            // asRecipients stays null. In that case every recipient counts as allowed, without a
            // list being built.
            if(domains == null || domains.Count < 1 || (toList == null && ccList == null && bccList == null))
            {
                return true;
            }

            asRecipients = new List<string>();

            if(toList != null)
            {
                foreach (string sTo in toList)
                {
                    foreach(string sDomain in domains)
                    {
                        if( sDomain.Contains("@") && sTo == sDomain)
                        {
                            asRecipients.Add(sTo);
                        }
                        else if(sTo.EndsWith(string.Format("@{0}", sDomain)))
                        {
                            asRecipients.Add(sTo);
                        }
                    }
                }
            }

            if (ccList != null)
            {
                foreach (string sCc in ccList)
                {
                    foreach (string sDomain in domains)
                    {
                        if (sDomain.Contains("@") && sCc == sDomain)
                        {
                            asRecipients.Add(sCc);
                        }
                        else if (sCc.EndsWith(string.Format("@{0}", sDomain)))
                        {
                            asRecipients.Add(sCc);
                        }
                    }
                }
            }

            if (bccList != null)
            {
                foreach (string sBcc in bccList)
                {
                    foreach (string sDomain in domains)
                    {
                        if (sDomain.Contains("@") && sBcc == sDomain)
                        {
                            asRecipients.Add(sBcc);
                        }
                        else if (sBcc.EndsWith(string.Format("@{0}", sDomain)))
                        {
                            asRecipients.Add(sBcc);
                        }
                    }
                }
            }

            // True only when at least one recipient in any of the three lists matched an entry.
            return asRecipients.Count > 0;
        }

        public static bool MatchDomains(string domain1, string domain2)
        {
            if (string.IsNullOrEmpty(domain1) || string.IsNullOrEmpty(domain2)) { return false; }

            // Both values must contain '@'. Bare domains without one give false.
            if (!domain1.Contains("@") || !domain2.Contains("@")) { return false; }

            return domain1.Substring(domain1.IndexOf("@")) == domain2.Substring(domain2.IndexOf("@"));
        }

        public static string GetSQLList(List<string> asList)
        {
            if (asList == null || asList.Count < 1) { return string.Empty; }

            string sResult = string.Empty;

            foreach(string sValue in asList)
            {
                // Each value is wrapped in single quotes, with embedded quotes doubled:
                // ["a","o'b"] gives "'a','o''b'". A null value is formatted as empty, which gives
                // ''.
                sResult = string.Format("{0}'{1}',", sResult, sValue == null ? null : sValue.Replace("'", "''"));
            }

            return sResult.TrimEnd(new Char[] { ',' });
        }

        public static List<string> ConvertCSVToList(string sCSVList)
        {
            List<string> asList = new List<string>();

            // Null or empty input gives null, not an empty list.
            if (string.IsNullOrEmpty(sCSVList)) { return null; }

            // Splits on commas only and does not trim, so "a,,b" gives ["a","b"] and "a, b" gives
            // ["a"," b"].
            string[] arrayValues = sCSVList.Split(new Char[] { ',' });

            foreach (string sArrayValue in arrayValues)
            {
                if (!string.IsNullOrEmpty(sArrayValue))
                {
                    asList.Add(sArrayValue);
                }
            }

            return asList;
        }

        public static string ConvertListToCSV(List<string> asList)
        {
            string sCSV = string.Empty;

            // Null or empty lists give an empty string. Null or empty items are skipped, so they
            // never produce back-to-back commas.
            if(asList == null || asList.Count < 1) { return sCSV; }

            foreach(string sValue in asList)
            {
                if(!string.IsNullOrEmpty(sValue))
                {
                    sCSV += string.Format("{0},", sValue);
                }
            }

            return sCSV.TrimEnd(new Char[] { ',' });
        }

        public static bool IsEmailListValid(string sEmailAddressList)
        {
            try
            {
                if (string.IsNullOrEmpty(sEmailAddressList)) { return false; }

                return GetEmailListRegex().IsMatch(sEmailAddressList);
            }
            catch (Exception ex)
            {
                CLog.Log(ex);
                return false;
            }
        }

        public static bool IsEmailAddressValid(string sEmailAddress)
        {
            try
            {
                if (string.IsNullOrEmpty(sEmailAddress)) { return false; }

                return GetContainsEmailRegex().IsMatch(sEmailAddress);
            }
            catch (Exception ex)
            {
                CLog.Log(ex);
                return false;
            }
        }

        public static bool IsSingleEmailAddressValid(string sEmailAddress)
        {
            try
            {
                if (string.IsNullOrEmpty(sEmailAddress)) { return false; }

                return GetSingleEmailRegex().IsMatch(sEmailAddress);
            }
            catch (Exception ex)
            {
                CLog.Log(ex);
                return false;
            }
        }

        public static string[] ParseEMailAddressList(string sEmailList)
        {
            // Requires the whole list to be valid before anything is extracted.
            return ParseEMailAddressList(sEmailList, true);
        }

        public static string[] ParseEMailAddressList(string sEmailList, bool bRequireValidList)
        {
            try
            {
                // The ref argument is the local parameter, so the caller's string is not changed.
                // Standardizing lowercases the addresses and adds the trailing ';' that the list
                // check needs.
                CUtils.StandardizeList(ref sEmailList);

                string[] asEmailsFound = new string[0];

                // When a valid list is required, one malformed entry makes the result empty. When
                // it is not required, whatever addresses can be found are extracted. Duplicates
                // are kept.
                if (IsEmailListValid(sEmailList) || !bRequireValidList)
                {
                    MatchCollection matches = GetContainsEmailRegex().Matches(sEmailList);
                    int iMatchesCount = matches.Count;

                    if (iMatchesCount > 0)
                    {
                        asEmailsFound = new string[iMatchesCount];

                        for (int i = 0; i < iMatchesCount; i++)
                        {
                            asEmailsFound[i] = matches[i].ToString();
                        }
                    }
                }

                return asEmailsFound;
            }
            catch (Exception ex)
            {
                CLog.Log(ex);
                // A null list with validation turned off makes Matches throw; that exception is
                // logged and gives an empty array.
                return new string[0];
            }
        }

        public static string[] ExtractEMailsFromText(string sEmailList)
        {
            try
            {
                string[] asEmailsFound = new string[0];

                // Unlike ParseEMailAddressList, the text is not standardized, so case is kept and
                // surrounding text does not matter. Null input throws, and the exception is logged
                // and gives an empty array.
                MatchCollection matches = GetContainsEmailRegex().Matches(sEmailList);
                int iMatchesCount = matches.Count;

                if (iMatchesCount > 0)
                {
                    asEmailsFound = new string[iMatchesCount];

                    for (int i = 0; i < iMatchesCount; i++)
                    {
                        asEmailsFound[i] = matches[i].ToString();
                    }
                }

                return asEmailsFound;
            }
            catch (Exception ex)
            {
                CLog.Log(ex);
                return new string[0];
            }
        }

        public static string GetRecipientCSV(List<string> asRecips)
        {
            if (asRecips == null || asRecips.Count < 1)
            {
                return string.Empty;
            }

            string sResult = string.Empty;
            foreach (string sRecip in asRecips)
            {
                // Unlike ConvertListToCSV, null or empty items are kept as empty fields between
                // commas; only trailing commas are trimmed.
                sResult = sResult + sRecip + ",";
            }

            return sResult.TrimEnd(new Char[] { ',' });
        }

        public static List<string> GetUniqueEmails(string sTo, string sCC, string sBCC)
        {
            // The three fields are merged into one standardized list. If any address in any field
            // is invalid, NormalizeRecipientsList returns an empty string, so the result is an
            // empty list.
            return GetUniqueEmails(NormalizeRecipientsList(sTo, sCC, sBCC));
        }

        public static List<string> GetUniqueEmails(string sTo)
        {
            // GetEmailList standardizes, validates and lowercases, so an invalid list gives an
            // empty result.
            return GetUniqueEmails(GetEmailList(sTo));
        }

        public static List<string> GetUniqueEmails(List<string> asEmails)
        {
            // A null list here is wrapped as a single null element, so the result is an empty list
            // rather than null.
            return GetUniqueEmails(new List<List<string>>() { asEmails });
        }

        /// <summary>
        /// Only non-null lists are passed on. When all three are null, the outer list is empty and
        /// the result is null.
        /// </summary>
        public static List<string> GetUniqueEmails(List<string> asTo, List<string> asCc, List<string> asBcc)
        {
            List<List<string>> asEmailLists = new List<List<string>>();

            if (asTo != null)
            {
                asEmailLists.Add(asTo);
            }

            if (asCc != null)
            {
                asEmailLists.Add(asCc);
            }

            if (asBcc != null)
            {
                asEmailLists.Add(asBcc);
            }

            return GetUniqueEmails(asEmailLists);
        }

        public static List<string> GetUniqueEmails(List<List<string>> asEmailLists)
        {
            // Null is returned only when there are no lists at all. Lists that are present but
            // empty give an empty result.
            if (asEmailLists == null || asEmailLists.Count == 0)
            {
                return null;
            }

            List<string> asUniqueEmails = new List<string>();

            foreach (List<string> asEmails in asEmailLists)
            {
                if (asEmails != null && asEmails.Count > 0)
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
            List<string> emailList = new List<string>();

            foreach (string sEmailAddress in ParseEMailAddressList(sEmailList))
            {
                // ParseEMailAddressList has already lowercased every address, so this removes
                // duplicates regardless of the case they were typed in.
                if (!emailList.Contains(sEmailAddress))
                {
                    emailList.Add(sEmailAddress);
                }
            }

            return emailList;
        }

        public static void StandardizeList(ref string sList)
        {
            // Null or empty input is left as it is, with no ';' added, so an empty list stays
            // empty.
            if (sList == null || sList == String.Empty)
            {
                return;
            }

            sList = sList.Replace(" ", "");

            while (sList.EndsWith(",") || sList.EndsWith(";"))
            {
                sList = sList.Substring(0, sList.Length - 1);
            }

            sList = sList.ToLower();

            sList = sList.Replace(',', ';');

            // This is a single pass, so ";;" becomes ";" but ";;;" only becomes ";;".
            sList = sList.Replace(";;", ";");

            if (sList.StartsWith(";"))
            {
                sList = sList.Substring(1);
            }

            // Every non-empty result ends in ';', which is what the list pattern expects after
            // each address.
            sList += ";";
        }

        /// <summary>
        /// Normalizes recipient list
        /// </summary>
        /// <param name="sTo"></param>
        /// <param name="sCC"></param>
        /// <param name="sBCC"></param>
        /// <remarks> Double comma is replaced by single comma </remarks>
        public static string NormalizeRecipientsList(string sTo, string sCC, string sBCC)
        {
            StandardizeList(ref sTo);

            if (sCC != null && sCC != string.Empty)
            {
                // Add CCs
                StandardizeList(ref sCC);
                sTo += sCC;
            }

            if (sBCC != null && sBCC != string.Empty)
            {
                // Add BCCs
                StandardizeList(ref sBCC);
                sTo += sBCC;
            }

            if (sTo.Length <= 0)
            {
                return string.Empty;
            }

            // The combined list is validated as a whole, so one bad address in To, CC or BCC makes
            // the whole result empty. Duplicates across the fields are kept.
            if (!IsEmailListValid(sTo))
            {
                return string.Empty;
            }

            return sTo;
        }
        #endregion

        #region CommandLine and Other Functions

        /// <summary>
        /// Executes a command
        /// </summary>
        /// <param name="sCommand"></param>
        /// <param name="sArguments"></param>
        /// <param name="iTimeout"></param>
        /// <param name="sWorkFolder"></param>
        /// <param name="sOutputFileName"></param>
        /// <returns></returns>
        public static int ExecuteCommand(string sCommand, string sArguments, int iTimeout, string sWorkFolder, string sOutputFileName)
        {
            StreamReader sr = null;
            StreamReader sr2 = null;
            Process process = null;
            try
            {
                #region Startup Info

                // The numbered log lines show how far a call got if it stalls or fails.
                CLog.Log("ExecuteCommand 1");

                ProcessStartInfo info = new ProcessStartInfo(sCommand);
                info.CreateNoWindow = true;
                info.WindowStyle = ProcessWindowStyle.Hidden;
                // UseShellExecute must be false for redirection to work. sCommand is started
                // directly as an executable, not through the shell.
                info.UseShellExecute = false;
                info.Arguments = sArguments;
                info.RedirectStandardOutput = true;
                info.RedirectStandardError = true;
                info.WorkingDirectory = sWorkFolder;

                CLog.Log("ExecuteCommand 2");
                #endregion

                #region Start Process and get Output

                // The process output is saved to sOutputFileName in the work folder, and the error
                // output to the same name with ".err" appended.
                process = Process.Start(info);

                // Both streams are drained in the background while waiting, so a full pipe
                // cannot stall the child.
                Func<string> readOutput = process.StandardOutput.ReadToEnd;
                Func<string> readError = process.StandardError.ReadToEnd;
                IAsyncResult outputRead = readOutput.BeginInvoke(null, null);
                IAsyncResult errorRead = readError.BeginInvoke(null, null);

                // Wait for process to end
                CLog.Log("ExecuteCommand 3");

                // iTimeout is in milliseconds. If the process is still running when it expires,
                // reading ExitCode throws InvalidOperationException. The catch then kills the
                // process and the method returns -1.
                process.WaitForExit(iTimeout);

                CLog.Log("ExecuteCommand 4");

                int iResult = process.ExitCode;

                CLog.Log("ExecuteCommand 5");

                // The readers are kept in variables so that the finally block can close them again
                // if an exception leaves them open. Closing a reader twice does no harm.
                sr = process.StandardOutput;

                if (sr != null)
                {
                    // EndInvoke blocks until the background read reaches the end of the stream,
                    // then its text is written to the output file.
                    CfsHelper.SaveFileContent(Path.Combine(sWorkFolder, sOutputFileName), readOutput.EndInvoke(outputRead));
                    sr.Close();
                }
                else
                {
                    CLog.Log("Warning: Cmd reports no output");
                }

                CLog.Log("ExecuteCommand 6");

                sr2 = process.StandardError;

                if (sr2 != null)
                {
                    CfsHelper.SaveFileContent(Path.Combine(sWorkFolder, sOutputFileName + ".err"), readError.EndInvoke(errorRead));
                    sr2.Close();
                }

                #endregion

                // The exit code was read before this point, because it cannot be read once the
                // Process object is closed.
                process.Close();

                return iResult;
            }
            catch (Exception ex)
            {
                CLog.Log(ex);
                if (process != null)
                {
                    try
                    {
                        if (!process.HasExited)
                        {
                            process.Kill();
                        }
                    }
                    catch (Exception exKill)
                    {
                        CLog.Log(exKill);
                    }
                    process.Close();
                }
                // -1 stands for any failure to start, wait or save output. It is indistinguishable
                // from a child that really exits with -1.
                return -1;
            }
            finally
            {
                if (sr != null)
                {
                    sr.Close();
                }

                if (sr2 != null)
                {
                    sr2.Close();
                }
            }
        }

        /// <summary>
        /// Executes an FTP Command
        /// </summary>
        /// <param name="sCmd"></param>
        /// <param name="sOutputFileName"></param>
        /// <returns></returns>
        public static int ExecuteFTP(string sWorkFolder, string sCmd, string sOutputFileName)
        {
            try
            {
                #region Startup Info

                // A cmd.exe shell is started in the work folder, and sCmd is sent to it as one
                // line of standard input, followed by EXIT so the shell ends.
                ProcessStartInfo info = new ProcessStartInfo("cmd.exe");
                info.UseShellExecute = false;
                info.RedirectStandardOutput = true;
                info.RedirectStandardInput = true;
                info.RedirectStandardError = true;
                info.WorkingDirectory = sWorkFolder;

                #endregion

                #region Start Process, Write Commands, Get Output

                Process process = Process.Start(info);
                StreamReader sr = process.StandardOutput;
                StreamWriter sw = process.StandardInput;

                sw.WriteLine(sCmd);
                sw.WriteLine("EXIT");

                sw.Close();
                process.Close();

                // Get the output from the sr (outputstream)
                string sOutput = sr.ReadToEnd();
                sOutput.Trim();
                sr.Close();
                #endregion

                // Returns 0 whenever no exception was thrown, whatever the command itself did; -1
                // comes only from the catch.
                return 0;
            }
            catch (Exception ex)
            {
                CLog.Log(ex);
                return -1;
            }
        }

        /// <summary>
        /// opens the default browser
        /// </summary>
        /// <param name="sUrl"></param>
        public static void OpenDefaultBrowser(string sUrl)
        {
            if (sUrl == null || sUrl.Length == 0) { return; }
            try
            {
                // The ProcessStartInfo holds only the URL, so starting it relies on shell
                // execution to hand the URL to its registered handler. A failure is logged
                // together with the URL and is not rethrown.
                Process.Start(new ProcessStartInfo(sUrl));
            }
            catch (Exception ex)
            {
                CLog.Log(ex, "OpenDefaultBrowser", string.Format("Url: {0}", sUrl));
            }
        }

        /// <summary>
        /// opens a browser
        /// </summary>
        /// <param name="sBrowser"></param>
        /// <param name="sURL"></param>
        /// <remarks> Use BrowserSoftware registry key here </remarks>
        public static void OpenBrowser(string sBrowser, string sURL)
        {
            // Unlike OpenDefaultBrowser, exceptions are not caught here. The URL is passed as the
            // command-line arguments of the given executable.
            if (sURL == null || sURL.Length == 0) { return; }

            Process process = new Process();
            process.StartInfo.FileName = sBrowser;
            process.StartInfo.Arguments = sURL;
            process.Start();
        }

        /// <summary>
        /// gets the name of the default browser.
        /// </summary>
        /// <returns></returns>
        public static string GetDefaultBrowser()
        {
            string sDefaultBrowser = String.Empty;
            Microsoft.Win32.RegistryKey registry = null;
            try
            {
                // Reads the default value of the HTTP open command from HKEY_CLASSES_ROOT in
                // read-only mode.
                registry = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(@"HTTP\shell\open\command", false);
                sDefaultBrowser = registry.GetValue(null).ToString().ToLower().Replace("\"", String.Empty);

                // Quotes were removed and the text lowercased, so the command line is cut just
                // after ".exe" to drop its arguments: "c:\b\b.exe -url %1" becomes "c:\b\b.exe".
                if (!sDefaultBrowser.EndsWith("exe"))
                {
                    sDefaultBrowser = sDefaultBrowser.Substring(0, sDefaultBrowser.LastIndexOf(".exe") + 4);
                }
            }
            finally
            {
                // The key is closed even when reading or trimming the value throws; the exception
                // still reaches the caller.
                if (registry != null)
                {
                    registry.Close();
                }
            }

            return sDefaultBrowser;
        }
        #endregion

        #region EnumTypes

        #region Email2RegType
        /// <summary>
        /// Email2RegType String To Enum
        /// </summary>
        /// <param name="sRegType">Type as String</param>
        /// <returns>Type as Enum</returns>
        public static Email2RegType StringToRegType(string sRegType)
        {
            try
            {
                // Any exception from the lookup is logged and mapped to e2rtNull.
                return CEnumHelper.GetEnumValue<Email2RegType>(sRegType);
            }
            catch (Exception ex)
            {
                CLog.Log(ex);
                return Email2RegType.e2rtNull;
            }
        }

        /// <summary>
        /// Email2RegType Enum To String
        /// </summary>
        /// <param name="eRegType">Type as Enum</param>
        /// <returns>Type as String</returns>
        public static string RegTypeToString(Email2RegType eRegType)
        {
            return CEnumHelper.GetEnumDescription(eRegType);
        }
        #endregion
        #region Email2RegAction
        /// <summary>
        /// Email2RegAction String To Enum
        /// </summary>
        /// <param name="sRegAction">Action as String</param>
        /// <returns>Action as Enum</returns>
        public static EMail2RegActions StringToRegAction(string sRegAction)
        {
            try
            {
                // Parses the member name with case ignored. Enum.Parse also accepts a numeric
                // string, even for a value with no defined member. Null, empty or unknown names
                // throw, and that exception is logged and gives e2aNull.
                return (EMail2RegActions)Enum.Parse(typeof(EMail2RegActions), sRegAction, true);
            }
            catch (Exception ex)
            {
                CLog.Log(ex);
                return EMail2RegActions.e2aNull;
            }
        }

        /// <summary>
        /// Email2RegAction Enum To String
        /// </summary>
        /// <param name="eRegAction">Action as Enum</param>
        /// <returns>Action as String</returns>
        public static string RegActionToString(EMail2RegActions eRegAction)
        {
            // Returns the member name, which StringToRegAction reads back.
            return eRegAction.ToString();
        }
        #endregion
        #region Email2UserState
        /// <summary>
        /// Email2UserState String To Enum
        /// </summary>
        /// <param name="sUserStateType">UserState as String</param>
        /// <returns>UserState as Enum</returns>
        public static EMail2UserState StringToUserState(string sUserStateType)
        {
            // Matching ignores case; any text other than "active" or "inactive" gives e2msNull.
            sUserStateType = sUserStateType.ToLower();

            if (sUserStateType == "active")
            {
                return EMail2UserState.e2msActive;
            }
            else if (sUserStateType == "inactive")
            {
                return EMail2UserState.e2msInactive;
            }

            return EMail2UserState.e2msNull;
        }

        /// <summary>
        /// Email2UserState Enum To String
        /// </summary>
        /// <param name="eUserStateType">UserState as Enum</param>
        /// <returns>UserState as String</returns>
        public static string UserStateToString(EMail2UserState eUserStateType)
        {
            // This is the inverse of StringToUserState. Any other value, e2msNull included, gives
            // an empty string, which parses back to e2msNull.
            if (eUserStateType == EMail2UserState.e2msActive)
            {
                return "active";
            }
            if (eUserStateType == EMail2UserState.e2msInactive)
            {
                return "inactive";
            }

            return "";
        }
        #endregion
        #region Email2MemberMsgState
        /// <summary>
        /// Email2MemberMsgState Enum To String
        /// </summary>
        /// <param name="eMemberMsgState">State as Enum</param>
        /// <returns>State as String</returns>
        public static string MemberMsgStateToString(EMail2MemberMsgState eMemberMsgState)
        {
            // Each state maps to a short code: MMA, MMAR, MMB, MMD or MMP. An unmatched state
            // gives "", which StringToMemberMsgState turns back into e2mmsNull.
            if (eMemberMsgState == EMail2MemberMsgState.e2mmsActive)
            {
                return "MMA";
            }
            if (eMemberMsgState == EMail2MemberMsgState.e2mmsArchived)
            {
                return "MMAR";
            }
            if (eMemberMsgState == EMail2MemberMsgState.e2mmsBlocked)
            {
                return "MMB";
            }
            if (eMemberMsgState == EMail2MemberMsgState.e2mmsDeleted)
            {
                return "MMD";
            }
            if (eMemberMsgState == EMail2MemberMsgState.e2mmsPurged)
            {
                return "MMP";
            }

            return "";
        }

        /// <summary>
        /// Email2MemberMsgState String To Enum
        /// </summary>
        /// <param name="sMemberMsgState">State as String</param>
        /// <returns>State as Enum</returns>
        public static EMail2MemberMsgState StringToMemberMsgState(string sMemberMsgState)
        {
            // Lowercasing lets the codes match in any case, so "MMA" and "mma" both give
            // e2mmsActive.
            sMemberMsgState = sMemberMsgState.ToLower();

            if (sMemberMsgState == "mma")
            {
                return EMail2MemberMsgState.e2mmsActive;
            }
            else if (sMemberMsgState == "mmar")
            {
                return EMail2MemberMsgState.e2mmsArchived;
            }
            else if (sMemberMsgState == "mmb")
            {
                return EMail2MemberMsgState.e2mmsBlocked;
            }
            else if (sMemberMsgState == "mmd")
            {
                return EMail2MemberMsgState.e2mmsDeleted;
            }
            else if (sMemberMsgState == "mmp")
            {
                return EMail2MemberMsgState.e2mmsPurged;
            }

            return EMail2MemberMsgState.e2mmsNull;
        }
        #endregion

        #region Email2DictionaryValues

        public static bool DictContainsKey(Dictionary<string, string> oDict, string sKey)
        {
            // This is a linear scan that compares keys after lowercasing, so it finds a key
            // whatever its stored case, at a cost of O(n) per call.
            foreach (string sCheckKey in oDict.Keys)
            {
                if (sCheckKey.ToLower() == sKey.ToLower())
                {
                    return true;
                }
            }

            return false;
        }

        public static string GetDictValue(Dictionary<string, string> oDict, string sKey)
        {
            // The key is lowercased before the indexer is used, so reads rely on keys having been
            // stored in lowercase, as SetDictValue does. A missing key gives an empty string.
            sKey = sKey.ToLower();
            if (DictContainsKey(oDict, sKey))
            {
                return oDict[sKey];
            }

            return string.Empty;
        }

        public static void SetDictValue(Dictionary<string, string> oDict, string sKey, string sValue)
        {
            // Stores under the lowercased key. A second call with "Key" or "KEY" overwrites the
            // same "key" entry instead of adding a second one.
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

        public static int GetDictValueAsInt(Dictionary<string, string> oDict, string sKey)
        {
            // A missing or empty value gives -1. Text that is not a whole number makes
            // Convert.ToInt32 throw FormatException, which is not caught here.
            string sValue = GetDictValue(oDict, sKey);
            if (string.IsNullOrEmpty(sValue))
            {
                return -1;
            }
            else
            {
                return Convert.ToInt32(sValue);
            }
        }

        public static long GetDictValueAsLong(Dictionary<string, string> oDict, string sKey)
        {
            // Same rules as GetDictValueAsInt, but for Int64.
            string sValue = GetDictValue(oDict, sKey);
            if (string.IsNullOrEmpty(sValue))
            {
                return -1;
            }
            else
            {
                return Convert.ToInt64(sValue);
            }
        }

        public static void SetDictValue(Dictionary<string, string> oDict, string sKey, int iValue)
        {
            // Numbers are stored in their ToString form, which GetDictValueAsInt and
            // GetDictValueAsLong read back.
            SetDictValue(oDict, sKey, iValue.ToString());
        }

        public static void SetDictValue(Dictionary<string, string> oDict, string sKey, long iValue)
        {
            SetDictValue(oDict, sKey, iValue.ToString());
        }

        public static bool GetDictValueAsBool(Dictionary<string, string> oDict, string sKey)
        {
            // Only a stored "Y" reads as true; a missing key reads as false.
            return ConvertToBool(GetDictValue(oDict, sKey));
        }

        public static void SetDictValue(Dictionary<string, string> oDict, string sKey, bool bValue)
        {
            // Stored as "Y" or "N" so that GetDictValueAsBool can read it back.
            SetDictValue(oDict, sKey, ConvertFromBool(bValue));
        }

        public static DateTime GetDictValueAsDate(Dictionary<string, string> oDict, string sKey)
        {
            // Goes through the string parser, so a missing or malformed value gives
            // DateTime.MinValue rather than an exception.
            return ConvertToDate(GetDictValue(oDict, sKey));
        }

        public static void SetDictValue(Dictionary<string, string> oDict, string sKey, DateTime dValue)
        {
            // Stored in the 23-character dotted form that GetDictValueAsDate parses.
            SetDictValue(oDict, sKey, ConvertFromDate(dValue));
        }
        #endregion
        #endregion
    }
}
