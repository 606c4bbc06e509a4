/*
 * Builds an HTML body that wraps the given content and the original message in a localised
 * template showing an icon on a coloured background. The icon comes from a XAML resource and is
 * rendered to a PNG. That PNG is attached to the mail item as a hidden inline image with content
 * id embd_<icon>.png, unless the item already has that attachment or its template header names the
 * icon. The headers for the template and for content saving are set on the runner, and finally the
 * template is filled in.
 */
using System.Globalization;
using System.IO;
using System.Windows.Media;
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Extensions;
using torvelia.Client.ToolbarUi.Resources;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.client.OL.OutlookToolbar.Wpf;
using Microsoft.Office.Interop.Outlook;
using Redemption;
using static galvadex.Client.COMAddin.OL.Implementation.Extensions.SecureMessageViewModelExtensions;

namespace galvadex.Client.COMAddin.OL.Implementation.Messages
{
    public static class StandardInfoTemplate
    {
        public static bool HasIcon(_MailItem mailItem, string iconName)
        {
            // Exact comparison; a missing header never equals a non-null iconName.
            return mailItem.GetXHeader("X-Secure-Message-Standard-Template") == iconName;
        }

        /// <summary>
        /// Stores the icon as a PNG attachment and returns a message body that uses this image
        /// </summary>
        /// <param name="mailItem"></param>
        /// <param name="iconName">Name of the icon.</param>
        /// <param name="colour">The background colour</param>
        /// <param name="content">Html inserted just before the original message content</param>
        /// <returns></returns>
        public static string Apply(_MailItem mailItem, SecureMessageViewModel message, string iconName, SolidColorBrush colour, string content)
        {
            var tmpPath = "";
            var contentId = $"embd_{iconName}.png";
            // The image work is skipped when an attachment with that file name exists or the
            // header shows the icon was already applied.
            var outlookHasImage = mailItem.ContainsAttachment(fn => (fn == contentId)) || HasIcon(mailItem, iconName);
            var secureIconBackgroundFormat = MelraRiaResources.Instance.GetString("*Message.StandardInfoTemplate");
            // CSS colour text; white gives "rgb(255,255,255)".
            var colourString = $"rgb({colour.Color.R},{colour.Color.G},{colour.Color.B})";

            if (!outlookHasImage)
            {
                // Prepare image
                var secureIconDrawingImage = (DrawingImage)ResourceHelper.Load<ImageSource>("/Toolbar.Ui;component/Resources/Icons.xaml", iconName);

                var converter = new DrawingImageBrushConverter
                {
                    Foreground = new SolidColorBrush(Colors.White),
                    Matching = new SolidColorBrush(Colors.Black)
                };

                var secureIconDrawing = ((DrawingImage)converter.Convert(secureIconDrawingImage,
                        typeof(Drawing), null,
                        CultureInfo.CurrentUICulture)).Drawing;
                // The temp path depends only on the icon name, so calls for the same icon share
                // one file, which FileMode.Create overwrites.
                tmpPath = Path.Combine(Path.GetTempPath(), contentId);
                using (var fs = new FileStream(tmpPath, FileMode.Create, FileAccess.ReadWrite))
                {
                    secureIconDrawing.ExportToPng(45, fs);
                }
                // RunAndWait blocks until the attachment is added, so the temp file can be deleted
                // right after.
                AddinModule.CurrentInstance.Runner.RunAndWait(mi =>
                {
                    using (var cc = new CComContainer())
                    {
                        // The file is attached through Outlook, then reopened through an RDO
                        // session sharing the same MAPI object to set the content id, the hidden
                        // flag and the MIME type.
                        var att = cc.Add(cc.Add(mi.Attachments).Add(tmpPath, OlAttachmentType.olByValue, null, "image1"));

                        var session = RedemptionLoader.NewRdoSession();
                        session.MAPIOBJECT = cc.Add(mi.Session).MAPIOBJECT;

                        RDOAttachment attRdo = session.GetRDOObjectFromOutlookObject(att);

                        if (attRdo.ContentID == contentId)
                        {
                            // This early return also skips the two header writes below for this
                            // call.
                            return;
                        }

                        attRdo.ContentID = contentId;
                        attRdo.Hidden = true;
                        attRdo.MimeTag = "image/png";
                        attRdo.Save();
                    }
                    message.SetXHeader(mi, "X-Secure-Message-Standard-Template", iconName);
                    message.SetXHeader(mi, "X-Secure-Message-Allow-Content-Save", "False");
                }, mailItem);
                File.Delete(tmpPath);
            }
            else
            {
                AddinModule.CurrentInstance.Runner.RunAndWait(mi =>
                {
                    message.SetXHeader(mi, "X-Secure-Message-Standard-Template", iconName);
                    message.SetXHeader(mi, "X-Secure-Message-Allow-Content-Save", "False");
                }, mailItem);
            }

            var originalE2k = message.GetOriginalE2k();
            // Template placeholders by position: {0} colour, {1} content id, {2} content, {3}
            // original message text.
            secureIconBackgroundFormat = string.Format(secureIconBackgroundFormat
                , colourString, contentId, content, originalE2k
                );
            return secureIconBackgroundFormat;
        }
    }}
