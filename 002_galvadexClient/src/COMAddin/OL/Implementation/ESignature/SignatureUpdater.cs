/*
 * Fetches an attachment's signatures from the server and merges them into an e-signature
 * attachment view model. UpdateSignatures issues the GET request. Its response is then passed to
 * PopulateDocumentSignatures, which copies each signature, matches entries to the current
 * account's email without regard to case, and sets the document's signed, declined and
 * signature-required values.
 */
using ZendaVo.Messaging.API.ServiceModel.Services;
using System.Threading.Tasks;
using torvelia.Client.ToolbarUi;
using System.Linq;
using ZendaVo.Messaging.API.ServiceModel.Entities;
using MelraRia.ClientLib;
using System.Threading;
using torvelia.Client.ToolbarUi.ViewModels;
using torvelia.Client.ToolbarUi.Resources;
using NLog;

namespace galvadex.Client.COMAddin.OL.Implementation.ESignature
{
    public class SignatureUpdater
    {

        public async Task<ZendaVoClientResult<GetSignaturesResponse>> UpdateSignatures(ZendaVoClient client, System.Guid attachmentGuid, CancellationToken token)
        {
            // Callers treat a null Response on the returned result as a failed fetch.
            return await client.ExecuteTaskAsync(new GetSignatures { AttachmentGuid = attachmentGuid }, RestSharp.Method.GET, token, true, null, true, false, true, false, false);
        }

        public ESignatureAttachmentViewModel PopulateDocumentSignatures(SecureMessageViewModel message, ESignatureAttachmentViewModel doc, GetSignaturesResponse response)
        {
            // The email is lower-cased once here and each entry's email is lower-cased below, so
            // matching ignores case.
            var userEmail = message.PenInfo.AccountEmailAddress.ToLower();

            // Each server signature is copied into a new Signature and added after any entries
            // already in the list.
            doc.Signatures.AddRange(response.Signatures.Select(sg =>
                {
                    return new Signature
                    {
                        User = sg.User,
                        Answer = sg.Answer,
                        Guid = sg.Guid,
                        DeclinedDate = sg.DeclinedDate,
                        IpAddress = sg.IpAddress,
                        SignedDate = sg.SignedDate
                    };
                }));

            // A signature is required when any entry belongs to the current user, and sig is that
            // user's entry only if it has a SignedDate.
            doc.IsSignatureRequired = doc.Signatures.Any(s => s.User.Email.ToLower() == userEmail);
            var sig = doc.Signatures.FirstOrDefault(s => s.User.Email.ToLower() == userEmail && s.SignedDate.HasValue);


            var everyonesigned = doc.Signatures.All(s => s.SignedDate.HasValue);
            // The earliest decline is picked: of declines at 10:00 and 09:00, the 09:00 entry is
            // chosen.
            Signature declined = doc.Signatures.Where(s => s.DeclinedDate.HasValue).OrderBy(s => s.DeclinedDate).FirstOrDefault();


            doc.UserSignature = sig;
            // A decline takes precedence over the user's own signature, which in turn takes
            // precedence over a required but unsigned state; when none apply, the signed values
            // stay as they were.
            if (declined != null)
            {
                doc.DeclinedDate = declined.DeclinedDate;
            }
            else if (sig != null)
            {
                doc.IsSigned = true;

                // The signed date is converted to local time before it is stored on the document.
                System.DateTime localDateTime = sig.SignedDate.Value.ToLocalTime();
                doc.SignedDate = localDateTime;
            }
            else if (doc.IsSignatureRequired)
            {
                if (message.IsEditing)
                {
                    var reviewString = MelraRiaResources.Instance[MelraRiaResourceKey.ESIGNATURE.DEADLINE.DEADLINE_SET].ToUpper();
                }
                else
                {
                    var reviewString = MelraRiaResources.Instance[MelraRiaResourceKey.ESIGNATURE.ESIGN_TILE.PLEASE_SIGN_BY].ToUpper();
                }
                doc.IsSigned = false;
            }

            return doc;
        }
    }
}
