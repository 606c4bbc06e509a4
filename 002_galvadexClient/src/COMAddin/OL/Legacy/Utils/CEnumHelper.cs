using System;
using System.Globalization;
using System.ComponentModel;

namespace galvadex.Client.COMAddin.OL.Legacy.Utils
{
	/// <summary>
	/// Conversions between enums, their Description attributes and the short text codes used in
	/// messages.
	/// </summary>
	public sealed class CEnumHelper
	{
		public static string RetrievalStatusToString(Ee2mRetrievalStatus eStatus)
		{
			return GetEnumDescription(eStatus);
		}
		public static Ee2mRetrievalStatus StringToRetrievalStatus(string sStatusCode)
		{
			return GetEnumValue<Ee2mRetrievalStatus>(sStatusCode);
		}

        public static string FormatToString(Messaging.EMail2Format eFormat)
		{
			switch (eFormat)
			{
                case Messaging.EMail2Format.mfHtml:
					return "HTML";
                case Messaging.EMail2Format.mfText:
					return "TEXT";
				default:
					return "";
			}
		}
        public static Messaging.EMail2Format StringToFormat(string sFormatCode)
		{
			// Throws on null input. Matching is case-insensitive and accepts both the display
			// names and the enum member names; anything else maps to mfUnespecified.
			sFormatCode = sFormatCode.ToUpper().Trim();
			if (sFormatCode == "HTML" || sFormatCode == "MFHTML")
                return Messaging.EMail2Format.mfHtml;
			if (sFormatCode == "TEXT" || sFormatCode == "MFTEXT")
                return Messaging.EMail2Format.mfText;
			if (sFormatCode == "PLAIN TEXT")
                return Messaging.EMail2Format.mfText;
            return Messaging.EMail2Format.mfUnespecified;
		}

		/// <summary>
		/// Matches exact two-letter uppercase codes only; any other value, including null, gives
		/// "Unknown".
		/// </summary>
		public static string Email2StatusToFriendlyString(string sStatus)
		{
			if (sStatus == "MA") { return "Active"; }
			if (sStatus == "MT") { return "Terminated"; }
			if (sStatus == "UP") { return "Uploading"; }
			if (sStatus == "MR") { return "Recalled"; }
			return "Unknown";
		}

		/// <summary>Retrieves the description for the specified Enum.</summary>
		/// <param name="value">The Enum to get the description for.</param>
		public static string GetEnumDescription(Enum value)
		{
			if (value == null) throw new ArgumentNullException("value");
			// Falls back to the member name when no Description exists; a combined flags value or
			// undefined number has no field, so GetField returns null and this throws.
			DescriptionAttribute[] attributes = (DescriptionAttribute[])(value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false));
			if (attributes.Length == 0) return value.ToString();
            return attributes[0].Description;
		}
		/// <summary>Retrieves the description for the specified Enum member.</summary>
		/// <param name="value">The Enum type.</param>
        /// <param name="name">The Enum member name.</param>
		public static string GetEnumDescription(Type value, string name)
		{
			// check name
			if (name == null) throw new ArgumentNullException("name");
			// check value
			if (value == null) throw new ArgumentNullException("value");
			
			DescriptionAttribute[] attributes = (DescriptionAttribute[])(value.GetField(name).GetCustomAttributes(typeof(DescriptionAttribute), false));
			if (attributes.Length == 0) return name;
			return attributes[0].Description;
		}
		public static E GetEnumValue<E>(string sDescription, E eDefaultValueOnErr)
		{
			E eValue;
			// Empty or null input still throws from TryGetEnumValue rather than returning the
			// default.
			if (!TryGetEnumValue<E>(sDescription, out eValue)) return eDefaultValueOnErr;
			return eValue;
		}	// GetEnumValue
        /// <summary>
        /// Case-insensitive match on Description first, then member name; an unmatched text returns
        /// default(E), usually the zero member, which cannot be told apart from a real match.
        /// </summary>
        public static E GetEnumValue<E>(string sDescription)
        {
            // Enum.Parse works well with elements that are defined by its own unique name, 
            // but Description is not handled by Enum.Parse. Thus the need to iterate through the fields in order to match by a description.
            // E is the Enum type.
            if (string.IsNullOrEmpty(sDescription)) throw new ArgumentNullException("sDescription");
            sDescription = sDescription.ToLower();
            //
            foreach (System.Reflection.FieldInfo field in typeof(E).GetFields())
            {
                DescriptionAttribute[] attributes = (DescriptionAttribute[])(field.GetCustomAttributes(typeof(DescriptionAttribute), false));
                // GetFields also returns value__ on enums; it has no Description, so only its name
                // could match.
                if (attributes.Length != 0) { if (attributes[0].Description.ToLower() == sDescription) return (E)Convert.ChangeType(field.GetValue(field.Name), typeof(E), CultureInfo.InvariantCulture); }
                if (field.Name.ToLower() == sDescription) return (E)Convert.ChangeType(field.GetValue(field.Name), typeof(E), CultureInfo.InvariantCulture);
            }
            return default(E);
        }   // GetEnumValue<E>
        /// <summary>
        /// Unlike GetEnumValue&lt;E&gt;, the comparison here is case-sensitive.
        /// </summary>
        public static bool TryGetEnumValue<E>(string sDescription, out E eValue)
        {
            eValue = default(E);
            if (string.IsNullOrEmpty(sDescription)) throw new ArgumentNullException("sDescription");
            //
            foreach (System.Reflection.FieldInfo field in typeof(E).GetFields())
            {
                DescriptionAttribute[] attributes = (DescriptionAttribute[])(field.GetCustomAttributes(typeof(DescriptionAttribute), false));
                if (attributes.Length != 0) { if (attributes[0].Description == sDescription) { eValue = (E)Convert.ChangeType(field.GetValue(field.Name), typeof(E), CultureInfo.InvariantCulture); return true; } }
                if (field.Name == sDescription) { eValue = (E)Convert.ChangeType(field.GetValue(field.Name), typeof(E), CultureInfo.InvariantCulture); return true; }
            }
            return false;
        }   // TryGetEnumValue

		/// <summary>
		/// Non-generic variant: throws InvalidEnumArgumentException on no match instead of
		/// returning a default.
		/// </summary>
		public static object GetEnumValue(Type value, string description)
		{
			// check values
			if (value == null) throw new ArgumentNullException("value");
			if (description == null) throw new ArgumentNullException("description");
			
			foreach (System.Reflection.FieldInfo field in value.GetFields())
			{
				// Use reflection to search for description attributes
				DescriptionAttribute[] attributes = (DescriptionAttribute[])(field.GetCustomAttributes(typeof(DescriptionAttribute), false));
				// Assume there is only one Description attribute per enum field
				if (attributes.Length != 0) { if (attributes[0].Description == description) return field.GetValue(field.Name); }
				// try object name
				if (field.Name == description) return field.GetValue(field.Name);
			};	// FOREACH (System.Reflection.FieldInfo oField in enumType.GetFields()) ...
			
			// If this point is reached, then the given description didn't match any of the defined enum field descriptions
			throw new InvalidEnumArgumentException(description + " does not have a matching value");
		}
	}
}
