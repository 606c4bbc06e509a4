/*
 * Builds the signature block for a secure message: a retrieval-status string plus an XML record,
 * encrypted and placed between begin and end marker lines. The XML carries the service host,
 * account GUID, message GUID, a newly generated cache file path and the sender. MakeE2k is the
 * entry point and calls CreateE2k, which calls GetPath; all three need PenInfo, and CreateE2k also
 * needs FromParticipant set.
 */
using System;
using System.IO;
using torvelia.Client.ToolbarUi;
using galvadex.Client.COMAddin.OL.Legacy;
using galvadex.Client.COMAddin.OL.Legacy.Security;
using galvadex.Client.COMAddin.OL.Legacy.Utils;

namespace galvadex.Client.COMAddin.OL.Implementation.Extensions
{
    public static class SecureMessageViewModelToSelretec
    {
        /// <summary>
        /// The status string is put in front of the XML before encryption, and the marker lines
        /// match the constants GenerateSignature searches for.
        /// </summary>
        public static String MakeE2k(this SecureMessageViewModel message, Ee2mRetrievalStatus status)
        {
            return string.Format("--------------- BEGIN GALVADEX SIGNATURE ---------------\r\n{0}\r\n--------------- END GALVADEX SIGNATURE ---------------",
                CCryptoEngine.EncryptBase(CEnumHelper.RetrievalStatusToString(status) + message.CreateE2k()));
        }

        private static string CreateE2k(this SecureMessageViewModel message)
        {
            var path = GetPath(message);
            // mailid and parentmailid are always -1 here, and msgrefid is the cache file path from
            // GetPath.
            return String.Format(@"<?xml version=""1.0"" encoding=""UTF-8""?>
<data>
	<host>{0}</host>
	<serviceguid>{1}</serviceguid>
	<mailguid>{2}</mailguid>
	<mailid>-1</mailid>
	<parentmailid>-1</parentmailid>
	<msgrefid>{3}</msgrefid>
	<sender>{4}</sender>
</data>",
message.PenInfo.ServicesUrl,
message.PenInfo.PenGuid,
message.MessageGuid,
path,
message.FromParticipant.EmailAddress);
        }

        private static String GetMessageInfo(SecureMessageViewModel message)
        {
            // Only an explicit false gives "text"; true or null gives "html".
            var scheme = message.IsNotificationHtml == false ? "text" : "html";
            return String.Format(@"<?xml version=""1.0"" encoding=""utf-8""?>
<data>
  <enc-msgdetails>
    <str-from>{0}</str-from>
    <str-format>{1}</str-format>
  </enc-msgdetails>
  <str-retrievalstatus>HD</str-retrievalstatus>
  <str-hiddenretrievalstatus>IM</str-hiddenretrievalstatus>
  <dt-updated>{2:yyyy.MM.dd - HH:mm:ss:fff}</dt-updated>
  <int-errorcode>201</int-errorcode>
  <str-imbody><![CDATA[{3}]]></str-imbody>
  <str-imbodyformat>{4}</str-imbodyformat>
</data>", message.FromParticipant.EmailAddress, message.Details.BodyFormat.ToString().ToLower(), DateTime.Now, message.NotificationBody, scheme);
        }
        
        /// <summary>
        /// Gives a new cache file name of 18 random characters plus .selretec, inside a per-account
        /// storage subfolder.
        /// </summary>
        private static String GetPath(SecureMessageViewModel message)
        {
            return Path.Combine(
                CfsHelper.GetStorageSubFolder(CConfig.messageCacheFolder, message.PenInfo.PenGuid, CConfig.settings.storageFolderMaxFiles),
                string.Format("{0}.selretec", CUtils.GetRandomPassword(18)));
        }
    }
}
