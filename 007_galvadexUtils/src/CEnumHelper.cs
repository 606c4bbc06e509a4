/*
 * Converts enum values to and from their string forms. Most conversions use reflection: a member
 * matches a string when its DescriptionAttribute text or its field name equals that string, and a
 * member without a description is written out as its name. The email status enums use hand-written
 * two-letter code tables instead, and these are not inverses in every case. The lookups differ in
 * how they treat case and failure: some ignore case, some return a default, and some throw.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Resources;
using System.Web;
using System.Collections.Generic;
using System.Globalization;

using galvadex.Server.Context;

namespace galvadex.Utils
{
	/// <summary>
	/// CEnumHelper: A set of static helper functions that convert between .NET defined Enums
	/// and their string codes and descriptions.
	/// </summary>
	public sealed class CEnumHelper
	{
		/// <summary>
		/// Null or empty input gives null; anything else must match a description or member name
		/// exactly, including case, or an ArgumentException is thrown.
		/// </summary>
		public static Nullable<EDefaultSecure> GetDefaultSecure(string defaultSecureStr)
		{
			if (string.IsNullOrEmpty(defaultSecureStr))
			{
				return null;
			}

			EDefaultSecure defaultSecure = EDefaultSecure.BasedOnKeywords;

			if (!TryGetEnumValue<EDefaultSecure>(defaultSecureStr, out defaultSecure))
			{
				throw new ArgumentException(string.Format("DefaultSecure mode - {0} - is not supported.", defaultSecureStr));
			}

			return defaultSecure;
		}

		/// <summary>
		/// Null or empty input gives SupportedLanguages.Default; a non-empty name that matches no
		/// member throws with the message "LanguageNotSupported".
		/// </summary>
		public static SupportedLanguages GetSupportedLanguage(string language)
		{
			SupportedLanguages languageEnum = SupportedLanguages.Default;

			if (!string.IsNullOrEmpty(language))
			{
			    if (!TryGetEnumValue<SupportedLanguages>(language, out languageEnum))
			    {
				    throw new ArgumentException("LanguageNotSupported");
				}
			}

			return languageEnum;
		}

		/// <summary>
		/// Lists the description, or the name, of each value except Default, in the order
		/// Enum.GetValues returns them.
		/// </summary>
		public static List<string> GetSupportedLanguages()
		{
			List<string> languages = new List<string>();

			foreach (var language in Enum.GetValues(typeof(SupportedLanguages)))
			{
				if (((SupportedLanguages)language) != SupportedLanguages.Default)
					languages.Add(CEnumHelper.GetEnumDescription((Enum)language));
			}

			return languages;
		}

		public static string RetrievalStatusToString(Ee2mRetrievalStatus eStatus)
		{
			return CEnumHelper.GetEnumDescription(eStatus);
		}

		/// <summary>
		/// Matching ignores case; an unknown code gives default(E), the zero value, while a null or
		/// empty code throws ArgumentNullException.
		/// </summary>
		public static Ee2mRetrievalStatus StringToRetrievalStatus(string sStatusCode)
		{
			return CEnumHelper.GetEnumValue<Ee2mRetrievalStatus>(sStatusCode);
		}

		/// <summary>
		/// Only mfHtml and mfText have codes; every other value gives "".
		/// </summary>
		public static string FormatToString(EMail2Format eFormat)
		{
			switch(eFormat)
			{
				case EMail2Format.mfHtml:
					return "HTML";
				case EMail2Format.mfText:
					return "TEXT";
			}
			return "";
		}

		/// <summary>
		/// Input is trimmed and upper-cased first, so " plain text " becomes "PLAIN TEXT" and maps
		/// to mfText; anything unrecognised gives mfUnespecified.
		/// </summary>
		public static EMail2Format StringToFormat(string sFormatCode)
		{
			sFormatCode = sFormatCode.ToUpper().Trim();
			if (sFormatCode == "HTML" || sFormatCode == "MFHTML")
				return EMail2Format.mfHtml;
			else if (sFormatCode == "TEXT" || sFormatCode == "MFTEXT" || sFormatCode == "PLAIN TEXT")
				return EMail2Format.mfText;
			else
				return EMail2Format.mfUnespecified;
		}

		/// <summary>
		/// The codes are compared exactly and are case-sensitive, so "ma" gives "Unknown".
		/// </summary>
		public static string Email2StatusToFriendlyString(string sStatus)
		{
			if (sStatus == "MA")
				return "Active";
			else if (sStatus == "MT")
				return "Terminated";
            else if (sStatus == "UP")
                return "Uploading";
            else if (sStatus == "MR")
                return "Recalled";
			else
				return "Unknown";
		}

        /// <summary>
        /// The member is found by the name that ToString gives; a value with no named member, such
        /// as an undefined number, finds no field and the chain throws NullReferenceException.
        /// </summary>
        public static string GetEnumDescription(Enum value)
        {
		    if (value == null)
		    {
			    throw new ArgumentNullException("value");
			}

            DescriptionAttribute[] attributes =
                (DescriptionAttribute[])value.GetType().
                GetField(value.ToString()).
                GetCustomAttributes(typeof(DescriptionAttribute), false);

            if (attributes.Length == 0)
                return value.ToString();

            return attributes[0].Description;
        }

        /// <summary>
        /// Same description lookup, with the member given by its type and name.
        /// </summary>
        public static string GetEnumDescription(
                   Type value, string name)
        {
		    if (name == null)
		    {
			    throw new ArgumentNullException("name");
			}

		    if (value == null)
		    {
			    throw new ArgumentNullException("value");
			}
            DescriptionAttribute[] attributes =
                (DescriptionAttribute[])value.
                GetField(name).
                GetCustomAttributes(typeof(DescriptionAttribute), false);

            if (attributes.Length == 0)
                return name;

            return attributes[0].Description;
        }

		/// <summary>
		/// The default covers only a failed match, because TryGetEnumValue still throws for null or
		/// empty input.
		/// </summary>
		public static E GetEnumValue<E>(string sDescription, E eDefaultValueOnErr)
		{
		    E eValue;
		    if (TryGetEnumValue(sDescription, out eValue))
		    {
			    return eValue;
			}

			return eDefaultValueOnErr;
		}

		/// <summary>
		/// Ignores case and checks each member's description and then its name; the first member
		/// that matches wins, and default(E) is returned if none does.
		/// </summary>
		public static E GetEnumValue<E>(string sDescription)
		{
		    if (string.IsNullOrEmpty(sDescription))
		    {
			    throw new ArgumentNullException("sDescription");
			}

			sDescription = sDescription.ToLower();

			foreach (FieldInfo fi in typeof(E).GetFields())
			{
				DescriptionAttribute[] attributes = (DescriptionAttribute[])(fi.GetCustomAttributes(typeof(DescriptionAttribute), false));
				if (attributes.Length > 0 && attributes[0].Description.ToLower() == sDescription)
				{
					// For static enum members GetValue ignores the object passed in, and
					// ChangeType returns the boxed member as E.
					return (E)Convert.ChangeType(fi.GetValue(fi.Name), typeof(E), CultureInfo.InvariantCulture);
				}
				else if (fi.Name.ToLower() == sDescription)
				{
					return (E)Convert.ChangeType(fi.GetValue(fi.Name), typeof(E), CultureInfo.InvariantCulture);
				}
			}

			return default(E);
		}

		/// <summary>
		/// Exact, case-sensitive match on the description or the name; null or empty input throws
		/// instead of returning false.
		/// </summary>
		public static bool TryGetEnumValue<E>(string sDescription, out E eValue)
		{
			eValue = default(E);

		    if (string.IsNullOrEmpty(sDescription))
		    {
			    throw new ArgumentNullException("sDescription");
			}

			foreach (FieldInfo fi in typeof(E).GetFields())
			{
				DescriptionAttribute[] attributes = (DescriptionAttribute[])(fi.GetCustomAttributes(typeof(DescriptionAttribute), false));
				if (attributes.Length > 0 && attributes[0].Description == sDescription)
				{
					eValue = (E)Convert.ChangeType(fi.GetValue(fi.Name), typeof(E), CultureInfo.InvariantCulture);
					return true;
				}
				else if (fi.Name == sDescription)
				{
					eValue = (E)Convert.ChangeType(fi.GetValue(fi.Name), typeof(E), CultureInfo.InvariantCulture);
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Non-generic form that returns the boxed member; it has no empty-string check and throws
		/// InvalidEnumArgumentException when nothing matches.
		/// </summary>
		public static object GetEnumValue(Type value, string description)
        {
		    if (value == null)
		    {
			    throw new ArgumentNullException("value");
			}

		    if (description == null)
		    {
			    throw new ArgumentNullException("description");
			}

			foreach (FieldInfo fi in value.GetFields())
			{
				DescriptionAttribute[] attributes = (DescriptionAttribute[])(fi.GetCustomAttributes(typeof(DescriptionAttribute), false));
				if ((attributes.Length > 0) && (attributes[0].Description == description))
				{
					return fi.GetValue(fi.Name);
				}
				else if (fi.Name == description)
				{
					return fi.GetValue(fi.Name);
				}
			}

			throw new InvalidEnumArgumentException(description + " does not have a matching value");
		}

		public static string AttachTypeToString(EAttachmentType eType)
		{
			return CEnumHelper.GetEnumDescription(eType);
		}

		/// <summary>
		/// Only trims, because GetEnumValue already ignores case; an unknown type gives
		/// default(EAttachmentType).
		/// </summary>
		public static EAttachmentType StringToAttachType(string sType)
		{
			sType = sType.Trim();
			return CEnumHelper.GetEnumValue<EAttachmentType>(sType);
		}

		public static string AttachStatusToString(EAttachmentStatus eStatus)
		{
			// The description, or the member name, is upper-cased.
			return CEnumHelper.GetEnumDescription(eStatus).ToUpper();
		}

		public static EAttachmentStatus StringToAttachStatus(string sStatus)
		{
			sStatus = sStatus.ToLower().Trim();
			return CEnumHelper.GetEnumValue<EAttachmentStatus>(sStatus);
		}

		/// <summary>
		/// Each value gets a two-letter code; e2sMessageFrozen is written as "MT", and any unlisted
		/// value gives "".
		/// </summary>
		public static string StatusToString(EMail2Status eStatus)
		{
			switch(eStatus)
			{
				case EMail2Status.e2sIntroMessage:
					return "IM";
				case EMail2Status.e2sAccessMessage:
					return "AM";
				case EMail2Status.e2sMessageActive:
					return "MA";
				case EMail2Status.e2sMessageBlocked:
					return "MB";
				case EMail2Status.e2sMessageRejected:
					return "MJ";
				case EMail2Status.e2sPreCreate:
					return "PC";
				case EMail2Status.e2sUploadingAttachments:
					return "UP";
				case EMail2Status.e2sMessageFrozen:
					return "MT";
				case EMail2Status.e2sMessageRecalled:
					return "MR";
				case EMail2Status.e2sUnknown:
					return "UK";
			}
			return "";
		}

		/// <summary>
		/// Both "MT" and "MS" read as e2sMessageFrozen, and unrecognised codes fall through to
		/// e2sUnknown, just as "UK" does.
		/// </summary>
		public static EMail2Status StringToStatus(string sStatusCode)
		{
			sStatusCode = sStatusCode.ToUpper().Trim();
			if(sStatusCode == "UP")
				return EMail2Status.e2sUploadingAttachments;
			else if(sStatusCode =="PC")
				return EMail2Status.e2sPreCreate;
			else if(sStatusCode == "IM")
				return EMail2Status.e2sIntroMessage;
			else if(sStatusCode == "AM")
				return EMail2Status.e2sAccessMessage;
			else if(sStatusCode == "MA")
				return EMail2Status.e2sMessageActive;
			else if(sStatusCode == "MJ")
				return EMail2Status.e2sMessageRejected;
			else if(sStatusCode == "MB")
				return EMail2Status.e2sMessageBlocked;
			else if(sStatusCode == "MR")
				return EMail2Status.e2sMessageRecalled;
			else if(sStatusCode == "MT")
				return EMail2Status.e2sMessageFrozen;
			else if(sStatusCode == "MS")
				return EMail2Status.e2sMessageFrozen;
			else if(sStatusCode == "UK")
				return EMail2Status.e2sUnknown;

			return EMail2Status.e2sUnknown;
		}

		/// <summary>
		/// e2sUnknown is written as "", and reading "" back gives e2sUnknown again.
		/// </summary>
		public static string Status2ToString(EMail2Status2 eStatus2)
		{
			switch(eStatus2)
			{
				case EMail2Status2.e2sPreCreate:
					return "PC";
				case EMail2Status2.e2sActive:
					return "MA";
				case EMail2Status2.e2sFrozen:
					return "MT";
				case EMail2Status2.e2sRecalled:
					return "MR";
				case EMail2Status2.e2sUnknown:
					return "";
				case EMail2Status2.e2sUploadingAttachs:
					return "UP";
				case EMail2Status2.e2sDraft:
					return "DR";
				case EMail2Status2.e2sExpired:
					return "ME";
				case EMail2Status2.e2sShredded:
					return "MS";

				default:
					return "";
			}
		}

		/// <summary>
		/// Here "MS" means e2sShredded, whereas StringToStatus reads the same code as
		/// e2sMessageFrozen.
		/// </summary>
		public static EMail2Status2 StringToStatus2(string sStatusCode)
		{
			sStatusCode = sStatusCode.ToUpper().Trim();
			if(sStatusCode == "PC")
				return EMail2Status2.e2sPreCreate;
			else if (sStatusCode == "MA")
				return EMail2Status2.e2sActive;
			else if (sStatusCode == "MT")
				return EMail2Status2.e2sFrozen;
			else if (sStatusCode == "MR")
				return EMail2Status2.e2sRecalled;
			else if (sStatusCode == "UP")
				return EMail2Status2.e2sUploadingAttachs;
			else if (sStatusCode == "DR")
				return EMail2Status2.e2sDraft;
			else if (sStatusCode == "ME")
				return EMail2Status2.e2sExpired;
			else if (sStatusCode == "MS")
				return EMail2Status2.e2sShredded;
			else  
				return EMail2Status2.e2sUnknown;
		}
	}
}
