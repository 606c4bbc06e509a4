/*
 * Rewrites cid: image sources in an HTML body to the plain display name of the matching attachment
 * and flags those attachments as embedded, returning null when nothing matched.
 */
using torvelia.Client.ToolbarUi;
using System;
using System.Text.RegularExpressions;

namespace galvadex.Client.COMAddin.OL.Implementation.Messages
{
    public static class CidRefs
    {
        public static string FindAndReplaceCIDRefs(string sBody, SecureMessageViewModel message)
        {
            if (message == null) { return null; }
            // No attachments returns the body unchanged, whereas finding no match below returns
            // null.
            if (message.Attachments.Count == 0) { return sBody; }

            var foundOne = false;
            // Group 2 captures the src value between the quotes; the backreference \1 requires the
            // closing quote to equal the opening one.
            var imgSrcRegex = new Regex(@"<\s*img [^\>]*src\s*=\s*([""\'])(.*?)\1");
            foreach (Match m in imgSrcRegex.Matches(sBody))
            {
                var src = m.Groups[2].Value;
                if (src.StartsWith("cid:"))
                {
                    foreach(MailAttachment att in message.Attachments)
                    {
                        var displayName = att.DisplayName;
                        if (src.StartsWith($"cid:{displayName}"))
                        {
                            foundOne = true;
                            // Where the sent HTML is like "...<img src="cid:foo.bar">more text...", the DisplayName would be "foo.bar".
                            sBody = sBody.Replace(src, displayName);
                            att.IsEmbedded = true;
                        }
                    }
                }
            }

            if (!foundOne) { return null; }
            return sBody;
        }
    }
}
