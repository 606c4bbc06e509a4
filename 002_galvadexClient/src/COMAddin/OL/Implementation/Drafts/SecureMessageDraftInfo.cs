/*
 * Copies a secure draft's state between a SecureMessageViewModel and a plain data object. Extract
 * reads options, pane expansion flags, attachments, e-signature documents and binding identity off
 * the view model, and Insert writes them back onto another one. Insert first resolves a
 * SecureAccountBinding, preferring a match on portal GUID and user and falling back to activation
 * GUID, then picks or builds the pen information from it. Attachments travel through the nested
 * Attachment type, which holds no IsCompose flag or commands. On the way back every item is marked
 * as compose and gets its commands assigned again.
 */
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Extensions;
using torvelia.Client.ToolbarUi.ViewModels;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace galvadex.Client.COMAddin.OL.Implementation.Drafts
{

    /// <summary>
    /// Snapshot of a secure draft's options, pane layout and attachments, saved by Extract and
    /// restored by Insert so the pellemex can be rebuilt for the same draft.
    /// </summary>
    public class SecureMessageDraftInfo
    {
        public Guid ParentMessageGuid { get; set; }

        public Guid MessageGuid { get; set; }

        public bool AllowForward { get; set; }

        public bool AllowReply { get; set; }

        public bool AllowReplyAll { get; set; }

        public bool AllowMessageRecall { get; set; }

        public bool IsFyeo { get; set; }

        public bool IsConfidential { get; set; }

        public bool AllowTracking { get; set; }

        public bool ShareTracking { get; set; }

        public DateTime? Expiry { get; set; }

        public string ActivationGuid { get; set; }

        public string PortalUser { get; set; }

        public Guid PortalGuid { get; set; }

        public List<Attachment> Attachments { get; set; }

        public List<Attachment> ESigDocuments { get; set; }

        public DraftKey Key { get; set; }

        public bool IsDetailsExpanded { get; set; }

        public bool IsTrackingExpanded { get; set; }

        public bool IsAttachmentsExpanded { get; set; }

        public bool IsEsignatureDocsExpanded { get; set; }

        public bool IsESOExpanded { get; set; }

        public SecureMessageModuleState EsigDocumentsState { get; set; }

        public NewMessageDetailsViewModel.MessageAction Action { get; set; }

        public bool CanUserChangeActivation { get; set; }

        public bool CanUserModifyOptions { get; set; }

        /// <summary>
        /// Both lists start empty because Extract appends to them with AddRange and Insert
        /// enumerates them; calling Extract twice on one instance appends the attachments a second
        /// time.
        /// </summary>
        public SecureMessageDraftInfo(Guid parentMessageGuid)
        {
            ParentMessageGuid = parentMessageGuid;
            Attachments = new List<Attachment>();
            ESigDocuments = new List<Attachment>();
        }

        /// <summary>
        /// The binding lookup runs first because both branches below read it. Example: a PortalUser
        /// whose PortalGuid matches no binding in SecureAccountBinding.All gives null, so the
        /// ActivationGuid match is tried, and if that also fails, binding stays null.
        /// </summary>
        public async Task Insert(SecureMessageViewModel m, MelraRia.ClientLib.ZendaVoClient client)
        {
            SecureAccountBinding binding = null;

            // A portal match needs a non-empty PortalUser; drafts extracted without a binding go
            // straight to the activation lookup.
            if (!string.IsNullOrEmpty(PortalUser))
            {      
                binding = SecureAccountBinding.All.FirstOrDefault(b => b.PortalGuid == PortalGuid && b.PortalUser == PortalUser);
            }

            if (binding == null)
            {
                binding = SecureAccountBinding.All.FirstOrDefault(b => b.ActivationGuid == ActivationGuid);
            }
            // With activations present, the pen whose email and "D"-formatted pen GUID match the
            // binding is chosen, else the first one; a null binding makes the predicate false for
            // every pen, so the first is taken.
            if (m.UserActivations != null && m.UserActivations.Any())
            {
                m.PenInfo = m.UserActivations.FirstOrDefault(p => binding != null && p.AccountEmailAddress == binding.PortalUser && p.PenGuid == binding.PortalGuid.ToString("D")) ?? m.UserActivations.First();
                m.CanUserChangeActivation = true;
            }
            else
            {
                // PenInfo is set on the UI thread. RetrievePortalInfo reads m.PenInfo, so the
                // await must finish before that call. Without a binding the pen info stays empty,
                // and RetrievePortalInfo returns at once.
                await AddinModule.CurrentInstance.Runner.RunInUIThreadAsync(() =>
                {

                    m.PenInfo = new PenInformation
                    {
                        AccountEmailAddress = binding?.PortalUser,
                        PenGuid = binding?.PortalGuid.ToString("D"),
                        Binding = binding
                    };
                });
                // Session lookup and portal retrieval both use the binding chosen above, so pen
                // info, session and binding refer to the same account.
                var session = AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(binding);

                // The object LockSend returns is disposed once the retrieval finishes or throws.
                using (m.LockSend())
                {
                    await Bindings.PortalInformationRetriever.RetrievePortalInfo(m.PenInfo, client, binding, session, m.Token);
                }

                m.CanUserChangeActivation = false;
                m.CanUserModifyOptions = CanUserModifyOptions;
            }

            // An empty MessageGuid means none was saved, so the view model keeps its own GUID.
            if (MessageGuid != default(Guid))
            {
                m.NewMessageDetails.MessageGuid = MessageGuid;
            }

            // These saved flags are written after both branches, so they replace whatever either
            // branch set for the same two properties.
            m.CanUserChangeActivation = CanUserChangeActivation;
            m.CanUserModifyOptions = CanUserModifyOptions;

            m.Options.AllowForward = AllowForward;
            m.Options.ExpiryDate = Expiry;
            m.Options.AllowReply = AllowReply;
            m.Options.AllowReplyAll = AllowReplyAll;
            m.Options.AllowMessageRecall = AllowMessageRecall;
            m.Options.IsConfidential = IsConfidential;
            m.Options.IsFYEO = IsFyeo;

            m.Options.AllowTracking = AllowTracking;
            m.Options.ShareTracking = ShareTracking;

            m.IsDetailsExpanded = IsDetailsExpanded;
            m.IsTrackingExpanded = IsTrackingExpanded;
            m.IsAttachmentsExpanded = IsAttachmentsExpanded;
            m.IsEsignatureDocsExpanded = IsEsignatureDocsExpanded;
            m.IsESOExpanded = IsESOExpanded;
            m.EsigDocumentsState = EsigDocumentsState;

            // Each saved Attachment becomes a MailAttachment flagged IsCompose, and the new items
            // are appended to the view model's list rather than replacing it.
            m.Attachments.AddRange(Attachments.Select(att => new MailAttachment
            {
                BindingKey = att.BindingKey,
                AttachmentGuid = att.AttachmentGuid,
                IsLinked = att.IsLinked,
                IsIncluded = att.IsIncluded,
                IsCompose = true,
                OutlookMailItemId = att.OutlookMailItemId,
                MessageGuid = att.MessageGuid,
                FullPath = att.FullPath,
                DisplayName = att.DisplayName,
                Status = att.Status,
                Size = att.Size
            }));

            // Commands are assigned over the whole list after AddRange, so items already in
            // m.Attachments before Insert get them assigned again too.
            foreach(MailAttachment matt in m.Attachments)
            {
                PelleMexVMFactory.AssignAttachmentCommands(m, matt, null);
            }

            // E-signature documents pass their ServiceUrl to the view model constructor, the one
            // field regular attachments do not use.
            m.ESignatureDocuments.AddRange(ESigDocuments.Select(doc => new ESignatureAttachmentViewModel(doc.ServiceUrl)
            {
                BindingKey = doc.BindingKey,
                AttachmentGuid = doc.AttachmentGuid,
                IsLinked = doc.IsLinked,
                IsIncluded = doc.IsIncluded,
                IsCompose = true,
                OutlookMailItemId = doc.OutlookMailItemId,
                MessageGuid = doc.MessageGuid,
                FullPath = doc.FullPath,
                DisplayName = doc.DisplayName,
                Status = doc.Status,
                Size = doc.Size
            }));

            foreach (var d in m.ESignatureDocuments)
            {
                PelleMexVMFactory.AssignAttachmentCommands(m, d, null);
            }

            // ParentMessageGuid here comes from the constructor or, after Extract, from the view
            // model that was extracted.
            m.NewMessageDetails.Action = Action;
            m.NewMessageDetails.ParentMessageGuid = ParentMessageGuid;
        }

        /// <summary>
        /// Copies state in the opposite direction to Insert; Expiry is written by Insert but not
        /// read here, so it keeps whatever value the instance already held.
        /// </summary>
        public void Extract(SecureMessageViewModel m)
        {
            AllowForward = m.Options.AllowForward;
            AllowReply = m.Options.AllowReply;
            AllowReplyAll = m.Options.AllowReplyAll;
            AllowMessageRecall = m.Options.AllowMessageRecall;
            IsConfidential = m.Options.IsConfidential;
            IsFyeo = m.Options.IsFYEO;

            AllowTracking = m.Options.AllowTracking;
            ShareTracking = m.Options.ShareTracking;

            IsDetailsExpanded = m.IsDetailsExpanded;
            IsTrackingExpanded = m.IsTrackingExpanded;
            IsAttachmentsExpanded = m.IsAttachmentsExpanded;
            IsEsignatureDocsExpanded = m.IsEsignatureDocsExpanded;
            IsESOExpanded = m.IsESOExpanded;
            EsigDocumentsState = m.EsigDocumentsState;

            // IsCompose and commands are not stored; Insert sets IsCompose back to true and
            // assigns commands again.
            Attachments.AddRange(m.Attachments.Select(matt => new Attachment
            {
                BindingKey = matt.BindingKey,
                AttachmentGuid = matt.AttachmentGuid,
                IsLinked = matt.IsLinked,
                IsIncluded = matt.IsIncluded,
                OutlookMailItemId = matt.OutlookMailItemId,
                MessageGuid = matt.MessageGuid,
                FullPath = matt.FullPath,
                DisplayName = matt.DisplayName,
                Status = matt.Status,
                Size = matt.Size,
            }));

            // ServiceUrl is copied only for e-signature documents; for regular attachments it
            // stays null.
            ESigDocuments.AddRange(m.ESignatureDocuments.Select(doc => new Attachment
            {
                BindingKey = doc.BindingKey,
                AttachmentGuid = doc.AttachmentGuid,
                IsLinked = doc.IsLinked,
                IsIncluded = doc.IsIncluded,
                OutlookMailItemId = doc.OutlookMailItemId,
                MessageGuid = doc.MessageGuid,
                FullPath = doc.FullPath,
                DisplayName = doc.DisplayName,
                Status = doc.Status,
                Size = doc.Size,
                ServiceUrl = doc.ServiceUrl
            }));

            // Without a binding, PortalGuid becomes an empty GUID and PortalUser becomes null.
            // Insert then looks the binding up by the pen's ActivationGuid instead.
            PortalGuid = m.Binding?.PortalGuid ?? default(Guid);

            PortalUser = m.Binding?.PortalUser;

            // ActivationGuid is null when the view model has no pen info, and Insert's fallback
            // match then compares each binding's ActivationGuid with null.
            ActivationGuid = m.PenInfo?.ActivationGuid;

            // Replaces the parent GUID given to the constructor with the one on the view model.
            ParentMessageGuid = m.NewMessageDetails.ParentMessageGuid;
            MessageGuid = m.NewMessageDetails.MessageGuid;

            Action = m.NewMessageDetails.Action;
            CanUserModifyOptions = m.CanUserModifyOptions;
            CanUserChangeActivation = m.CanUserChangeActivation;
        }

        /// <summary>
        /// Plain data copy shared by regular attachments and e-signature documents, so one list
        /// type holds both.
        /// </summary>
        public class Attachment
        {
            public string BindingKey { get; set; }
            public Guid AttachmentGuid { get; set; }
            public string DisplayName { get; set; }
            public string FullPath { get; set; }
            public long Size { get; set; }
            public bool IsIncluded { get; set; }
            public bool IsLinked { get; set; }
            public Guid MessageGuid { get; set; }
            public string OutlookMailItemId { get; set; }
            public string Status { get; set; }
            public string ServiceUrl { get; set; }
        }
    }
}
