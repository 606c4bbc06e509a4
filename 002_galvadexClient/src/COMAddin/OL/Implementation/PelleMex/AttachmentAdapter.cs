/*
 * Builds the attachment rows for a secure message and adds them to its view model.
 * AddAttachmentsToMessage calls Transform, which is a lazy iterator, so each row is really built
 * while the UI-thread callback enumerates it. Transform first walks the server attachment entries
 * of the message. For each entry it reuses an object from the active-download registry when one
 * exists, or else creates an e-signature or plain attachment with its commands. It then appends
 * rows for local files that have not been uploaded, and TranslateStatus turns each server status
 * string into a display label and an active flag.
 */
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.ViewModels;
using galvadex.Utils;
using NLog;
using ZendaVo.API.ServiceModel;
using ZendaVo.Messaging.API.ServiceModel;
using ZendaVo.Messaging.API.ServiceModel.Enumerations;
using ZendaVo.Messaging.API.ServiceModel.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace galvadex.Client.COMAddin.OL.Implementation.PelleMex
{
    public class AttachmentAdapter
    {
        /// <summary>
        /// Routes each row to one of two collections: e-signature rows go to ESignatureDocuments
        /// and all others to Attachments, in the order Transform yields them, so server entries
        /// come before local files.
        /// </summary>
        public async Task AddAttachmentsToMessage(SecureMessageViewModel viewModel, CInspectorInfo info, Models.PelleMexInformation savedInfo, GetServiceSettingsResponse webAppSettings)
        {
            // No work happens here yet: Transform uses yield return, so encodings are read, GUIDs
            // parsed and commands created only when the foreach below runs, which is inside the
            // UI-thread callback.
            var attachments = this.Transform(info, viewModel, savedInfo, webAppSettings);

            await AddinModule.CurrentInstance.Runner.RunInUIThreadAsync(() =>
            {
                foreach (var item in attachments)
                {
                    if (item is ESignatureAttachmentViewModel esigDocVm)
                    {
                        viewModel.ESignatureDocuments.Add(esigDocVm);
                    }
                    else
                    {
                        viewModel.Attachments.Add(item);
                    }
                }
            });
        }

        /// <summary>
        /// Yields server entries in the order of the encoding children, then one row per local
        /// file. A null settings object only turns off e-signature rows; dsInfo is read only when
        /// there is at least one server entry.
        /// </summary>
        private IEnumerable<MailAttachment> Transform(CInspectorInfo info, SecureMessageViewModel msgVm, Models.PelleMexInformation dsInfo, GetServiceSettingsResponse webAppSettings)
        {
            CE2mItem selretecItem = info.selretecItem;
            Legacy.CEncoding attachments = selretecItem.attachments;
            List<CLocalAttach> localAttachs = null;
            // When there is no new-item info, or it carries no list, an empty list is used, so the
            // local-file loop at the end yields nothing.
            if (info.currentNewSELRETECInfo != null)
                localAttachs = info.currentNewSELRETECInfo.localAttachs;
            if (localAttachs == null)
                localAttachs = new List<CLocalAttach>();
            if (attachments != null && attachments.length > 0)
            {
                // An e-signature row needs both the settings and the feature flag; without them an
                // entry typed esignature falls through to a plain MailAttachment.
                var esigEnabled = webAppSettings != null && webAppSettings.ESignatures.Enabled;
                for (int i = 0; i < attachments.length; ++i)
                {
                    Legacy.CEncoding encoding = attachments.GetChild(i);
                    Tuple<string, bool> t = TranslateStatus(encoding.GetValue("str-status"));
                    var attId = encoding.GetValueAsInt("int-attachId");
                    // attInfo stays null when the pellemex information has no entry with this
                    // id.
                    var attInfo = dsInfo.Attachments.FirstOrDefault(att => att.Id == attId);
                    // The type is lower-cased and trimmed before comparing, so " ESignature "
                    // takes the e-signature branch.
                    string type = encoding.GetValue("str-type").ToLower().Trim();
                    // An attachment already registered as downloading for this message GUID and id
                    // is yielded as that existing object, rather than being rebuilt from the
                    // encoding.
                    if (Workflow.ActiveAttachmentDownloads.TryGet(selretecItem.msgGUID, attId, out var dlAtt))
                    {
                        yield return dlAtt;
                    }
                    else if (type == "esignature" && esigEnabled)
                    {
                        // Guid.Parse throws FormatException when the message GUID or str-basename
                        // is not a GUID, and since this runs during enumeration it surfaces in the
                        // UI-thread callback. IsIncluded is true only for an upload inspector.
                        var vm = new ESignatureAttachmentViewModel(webAppSettings.WebAppLink)
                        {
                            DisplayName = encoding.GetValue("str-fileName"),
                            Size = encoding.GetValueAsLong("int-size"),
                            Status = t.Item1,
                            IsActive = t.Item2,
                            Id = encoding.GetValueAsInt("int-attachId"),
                            MessageGuid = Guid.Parse(selretecItem.msgGUID),
                            AttachmentGuid = Guid.Parse(encoding.GetValue("str-basename")),
                            Encoding = encoding,
                            OutlookMailItemId = info.olEntryID,
                            IsLinked = true,
                            IsIncluded = info.action == EInspectorAction.inspactionUpload,
                            UploadedBy = encoding.GetValue("str-uploadedby"),
                            UploadedOn = encoding.GetValueAsDate("str-uploaddate").ToLocalTime(),
                            AttachmentInfo = attInfo,
                        };
                        vm.IsStoreInOlAllowed = msgVm.IsStoreInOlAllowed;
                        // The two download commands differ only in download type: DownloadCommand
                        // fetches for preview, DownloadOriginalCommand for saving.
                        vm.DownloadCommand = new galvadex.Client.COMAddin.OL.Implementation.SecureAttachments.SaveAsCommand(msgVm, vm, ZendaVo.Messaging.API.ServiceModel.Enumerations.AttachmentDownloadType.ForPreview);
                        vm.DownloadOriginalCommand = new galvadex.Client.COMAddin.OL.Implementation.SecureAttachments.SaveAsCommand(msgVm, vm, ZendaVo.Messaging.API.ServiceModel.Enumerations.AttachmentDownloadType.ForSave);
                        vm.OpenAttachmentCommand = new galvadex.Client.COMAddin.OL.Implementation.SecureAttachments.OpenAttachmentCommand(msgVm, vm);
                        // The folder command gets a lambda, so it reads FullPath when it runs
                        // rather than the value at construction.
                        vm.OpenLocationCommand = new galvadex.Client.COMAddin.OL.Implementation.SecureAttachments.ShowInFolderCommand(() => vm.FullPath);
                        vm.SaveInOutlookCommand = new galvadex.Client.COMAddin.OL.Implementation.SecureAttachments.SaveInOutlookCommand(msgVm, vm);
                        vm.RemoveCommand = new galvadex.Client.COMAddin.OL.Implementation.SecureAttachments.RemoveAttachmentCommand(msgVm, vm);
                        yield return vm;
                    }
                    else
                    {
                        // Same field mapping and commands as the e-signature row, without the web
                        // app link.
                        var ma = new MailAttachment
                        {
                            DisplayName = encoding.GetValue("str-fileName"),
                            Size = encoding.GetValueAsLong("int-size"),
                            Status = t.Item1,
                            IsActive = t.Item2,
                            Id = encoding.GetValueAsInt("int-attachId"),
                            MessageGuid = Guid.Parse(selretecItem.msgGUID),
                            AttachmentGuid = Guid.Parse(encoding.GetValue("str-basename")),
                            Encoding = encoding,
                            OutlookMailItemId = info.olEntryID,
                            IsLinked = true,
                            IsIncluded = info.action == EInspectorAction.inspactionUpload,
                            UploadedBy = encoding.GetValue("str-uploadedby"),
                            UploadedOn = encoding.GetValueAsDate("str-uploaddate").ToLocalTime(),
                            AttachmentInfo = attInfo,
                        };
                        ma.IsStoreInOlAllowed = msgVm.IsStoreInOlAllowed;
                        ma.DownloadOriginalCommand = new galvadex.Client.COMAddin.OL.Implementation.SecureAttachments.SaveAsCommand(msgVm, ma, ZendaVo.Messaging.API.ServiceModel.Enumerations.AttachmentDownloadType.ForSave);
                        ma.DownloadCommand = new galvadex.Client.COMAddin.OL.Implementation.SecureAttachments.SaveAsCommand(msgVm, ma, ZendaVo.Messaging.API.ServiceModel.Enumerations.AttachmentDownloadType.ForPreview);
                        ma.OpenLocationCommand = new galvadex.Client.COMAddin.OL.Implementation.SecureAttachments.ShowInFolderCommand(() => ma.FullPath);
                        ma.OpenAttachmentCommand = new galvadex.Client.COMAddin.OL.Implementation.SecureAttachments.OpenAttachmentCommand(msgVm, ma);
                        ma.SaveInOutlookCommand = new galvadex.Client.COMAddin.OL.Implementation.SecureAttachments.SaveInOutlookCommand(msgVm, ma);
                        ma.RemoveCommand = new galvadex.Client.COMAddin.OL.Implementation.SecureAttachments.RemoveAttachmentCommand(msgVm, ma);
                        yield return ma;
                    }
                }
            }
            // Local files get no server id, attachment GUID, encoding or commands; they are marked
            // unlinked, always included, with status Not Uploaded.
            using (IEnumerator<CLocalAttach> enumerator = localAttachs.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    CLocalAttach a = enumerator.Current;
                    yield return new MailAttachment
                    {
                        DisplayName = a.FileName,
                        Size = a.Size,
                        Status = "Not Uploaded",
                        MessageGuid = Guid.Parse(selretecItem.msgGUID),
                        OutlookMailItemId = info.olEntryID,
                        IsLinked = false,
                        IsIncluded = true
                    };
                }
            }
        }

        /// <summary>
        /// Matching ignores case and surrounding whitespace. Only "active" gives a true flag;
        /// "deleted" and "recalled" both show as Deleted, and any other value, including an empty
        /// string, becomes Disabled. For example " WAIT " gives ("Uploading", false).
        /// </summary>
        private Tuple<string, bool> TranslateStatus(string status)
        {
            switch (status.ToLower().Trim())
            {
                case "active":
                    return Tuple.Create<string, bool>("Available", true);
                case "wait":
                    return Tuple.Create<string, bool>("Uploading", false);
                case "deleted":
                    return Tuple.Create<string, bool>("Deleted", false);
                case "recalled":
                    return Tuple.Create<string, bool>("Deleted", false);
            }
            return Tuple.Create<string, bool>("Disabled", false);
        }
    }
}
