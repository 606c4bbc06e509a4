/*
 * Defines the application's numeric error codes on top of the inherited CSysMessage codes and
 * turns a code or a field name into readable text. Both lookups reflect over every public static
 * field, including inherited ones, and read each field's Description attribute. A code with no
 * description comes back as its name or number, and an unknown one comes back as null.
 */
using galvadex.Utils;
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Web;

namespace MelraRia.Common.ErrorCodes
{
    public class ErrorCodes : CSysMessage
    {
        /// <summary>
        /// Has no Description, so GetErrorDescription(800) returns "800".
        /// </summary>
        public const int Unspecified = 800;

        public const int dsPackageDoesNotExist = 820;
        /// <summary>
        /// A string constant: the int lookup skips it because its string value never equals a boxed
        /// int, while the name lookup returns "packageNotFound_Msg" itself.
        /// </summary>
        public const string packageNotFound_Msg = "Package not Found";
        [Description("Primary Domain already in use.")]
        public const int PrimaryDomainInUse = 926;
        [Description("Service Code not available.")]
        public const int ServiceCodeNotAvailable = 927;

        /// <summary>
        /// Static rather than const, but BindingFlags.Static still returns it, so both lookups find
        /// it and read its current value.
        /// </summary>
        [Description("User cannot sign the document.")]
        public static int UserCannotESign = 1094;
        

        public const int MismatchedPackageType = 1010;
        [Description("Attachment cannot be retrieved because it is either corrupt or still being uploaded by the sender.")]
        public const int UndefinedDefaultPackage = 1020;
        [Description("Requested language is not supported.")]
        public const int LanguageNotSupported = 1030;
        [Description("Invalid user status.")]
        public const int InvalidUserStatus = 1031;
        [Description("Missing email alias parmeters")]
        public const int EmailAliasHasMissingParams = 1040;
        [Description("Invalid email alias")]
        public const int EmailAliasIsInvalid = 1041;
        [Description("Email Alias matches master email")]
        public const int EmailAliasMatchesMaster = 1042;
        [Description("Email Alias add denied")]
        public const int EmailAliasAddDenied = 1043;
        [Description("Email Alias add failed")]
        public const int EmailAliasAddFailed = 1044;
        [Description("Email Alias remove failed")]
        public const int EmailAliasRemoveFailed = 1048;
        [Description("Email Alias already exists")]
        public const int EmailAliasAlreadyExists = 1045;
        [Description("Email Alias does not exist")]
        public const int EmailAliasDoesNotExists = 1046;
        [Description("Email Alias confirmation token is invalid")]
        public const int EmailAliasInvalidConfirmationToken = 1047;

        [Description("Mismatched Reseller and Collection Guids")]
        public const int MismatchedResellerCollectionGuids = 1050;
        [Description("Failed to create authentication token")]
        public const int FailedToCreateAuthenticationToken = 1060;
        [Description("Signature deadline is missed.")]
        public static int ESignatureDeadlineMissed = 1096;

        [Description("User Group cannot be changed.")]
        public const int UserGroupCannotBeChanged = 1070;
        [Description("Large Files feature is disabled. Files must be 20mb or smaller.")]
        public const int LargeFilesDisabled = 1080;
        [Description("The maximium attachment size has been exceeded.")]
        public const int MaxAttachmentSizeExceeded = 1081;
        [Description("Operation not allowed when SSO authentication is enabled.")]
        public const int NotAllowedWithSSO = 1090;
        
        [Description("ESignature attachment is not active.")]
        public const int ESigAttachmentNotActive = 1091;
        [Description("User has already esigned document.")]
        public const int UserAlreadyESigned = 1092;
        [Description("ESignature answer is incorrect.")]
        public const int ESignatureAnswerIncorrect = 1093;
        
        [Description("Campaign cannot Start / Stop in Manual Mode.")]
        public static int CampaignCannotStartStopInManualMode = 1100;


        /// <summary>
        /// Finds the field whose name matches the parameter and returns its Description attribute, or the name itself if the field has none
        /// </summary>
        public static string GetErrorDescription(string errorCodeFieldName)
        {
            // FlattenHierarchy adds the inherited CSysMessage constants, so
            // GetErrorDescription("notValidRecipient") returns "Recipient does not match the
            // message."
            var fields = typeof(ErrorCodes).GetFields(BindingFlags.FlattenHierarchy | BindingFlags.Static | BindingFlags.Public).ToList();
            if (fields.Count > 0)
            {
                // The match is an ordinal, case-sensitive comparison. A null name matches no
                // field, so the method returns null, and more than one match would make
                // SingleOrDefault throw.
                var field = fields.SingleOrDefault(f => f.Name.Equals(errorCodeFieldName));
                if (null != field)
                {
                    DescriptionAttribute attr = (DescriptionAttribute)field.GetCustomAttributes(typeof(DescriptionAttribute), true).FirstOrDefault();
                    if (attr != null)
                        return attr.Description;
                    else
                        return errorCodeFieldName;
                }
            }
            // Reached when no field has the given name.
            return null;
        }


        /// <summary>
        /// Finds the field whose value matches the parameter and returns its Description attribute, or the code as text if the field has none
        /// </summary>
        public static string GetErrorDescription(int errorCode)
        {
            var fields = typeof(ErrorCodes).GetFields(BindingFlags.FlattenHierarchy | BindingFlags.Static | BindingFlags.Public).ToList();
            if (fields.Count > 0)
            {
                // GetValue ignores its argument for static fields. FirstOrDefault takes the first
                // field holding the value, so shared codes such as noError and dsNoError (both 0)
                // resolve to whichever field reflection lists first; neither has a description, so
                // the result is "0".
                var field = fields.FirstOrDefault(f => f.GetValue(typeof(int)).Equals(errorCode));
                if (null != field)
                {
                    DescriptionAttribute attr = (DescriptionAttribute)field.GetCustomAttributes(typeof(DescriptionAttribute), true).FirstOrDefault();
                    if (attr != null)
                        return attr.Description;
                    else
                        return errorCode.ToString();
                }
            }
            // Reached when no field holds the code, for example 5000.
            return null;
        }

    }
}
