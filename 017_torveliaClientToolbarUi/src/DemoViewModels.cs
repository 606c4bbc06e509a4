/*
 * Builds fixed sample view models for the toolbar UI: full secure reading and compose messages, an
 * error message, reading messages that each fill one scanning module, a basic message, an audit
 * document, a new-item menu and an expiry value. Most members are getters or expression-bodied
 * properties that build a new object on every read, so callers may change what they get. The
 * minimized variants read their maximized sibling and change only State. PendingErrorMessage,
 * NewMenu and Expiry are instead static fields, created once when the type is initialized and
 * shared by every caller.
 */
namespace torvelia.Client.ToolbarUi
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    using torvelia.Client.ToolbarUi.Extensions;
    using torvelia.Client.ToolbarUi.Resources;
    using torvelia.Client.ToolbarUi.ViewModels;

    using ZendaVo.Messaging.API.ServiceModel.Enumerations;

    using Brushes = System.Windows.Media.Brushes;
    using Color = System.Windows.Media.Color;
    using ImageSource = System.Windows.Media.ImageSource;
    using SolidColorBrush = System.Windows.Media.SolidColorBrush;
    using Visibility = System.Windows.Visibility;

    /// <summary>
    /// Describes all of the sample view models.
    /// </summary>
    public static class DemoViewModels
    {
        /// <summary>
        /// Gets the reading message. This is the default view.
        /// </summary>
        public static SecureMessageViewModel ReadingMessage
        {
            // Each read runs this whole body and returns a new SecureMessageViewModel, so changes
            // a caller makes to one result never show up in the next read. The cost is that every
            // access repeats the resource loads and allocations below.
            get
            {
                // The collections filled below (UserActivations, Participants,
                // ESignatureDocuments, Attachments, TrackingInfo.Summaries) are used without being
                // created here, so the default constructor has to supply them; a null collection
                // would throw on the first Add.
                var message = new SecureMessageViewModel();

                // Loads the icon by key from the Icons.xaml dictionary. This instance becomes the
                // primary pen info's icon, while each extra activation in the loop below gets its
                // own Clone of it.
                var icon = ResourceHelper.Load<ImageSource>("/Toolbar.Ui;component/Resources/Icons.xaml", "secure-email");
                // The assignment inside Add sets PenInfo and passes the same object on, so the
                // primary pen info is also the first entry of UserActivations. Assigning a new
                // PenInfo later would not replace that entry. Only this entry sets Connection,
                // IsBasic and PoweredByImageUrl.
                message.UserActivations.Add(message.PenInfo = new PenInformation()
                {
                    CertificationLevel = 5,
                    Icon = icon,
                    AccountEmailAddress = "john.sample@mail.example",
                    Name = "Super Secure Email",
                    UserLevel = "Professional User",
                    IsConnected = true,
                    IsBasic = false,
                    Connection = "128 bit SSL Connection",
                    TrustLevel = "Super Secure",
                    TrustLevelColor = Brushes.GreenYellow,
                    AccessControl = "Open Access Network",
                    PoweredByImageUrl = "https://cdn.example/branding/poweredby.gif"
                });

                // Adds three more activations for i = 0, 1 and 2, giving addresses john0 to john2
                // and ActivationGuid values "0", "1" and "2", so four activations are added in
                // all, with the primary one first.
                for (int i = 0; i < 3; i++)
                {
                    // Clone on an ImageSource, which is a WPF Freezable, returns a separate copy,
                    // so none of these activations holds the same icon object as PenInfo.
                    // Connection, PoweredByImageUrl and IsBasic are left at their defaults on
                    // these entries.
                    var pen = new PenInformation
                                  {
                                      AccountEmailAddress = $"john{i}@mail.example",
                                      ActivationGuid = i.ToString(),
                                      Icon = icon.Clone(),
                                      IsConnected = true,
                                      CertificationLevel = 5,
                                      Name = "Super Secure Email",
                                      UserLevel = "Professional User",
                                      TrustLevel = "Super Secure",
                                      TrustLevelColor = Brushes.GreenYellow,
                                      AccessControl = "Open Access Network"
                                  };

                    message.UserActivations.Add(pen);
                }

                // ReadingMaximized is the reading-side state. The compose sample uses
                // EditingMaximized instead, and the minimized variants further down switch to
                // ReadingMinimized.
                message.State = PelleMexState.ReadingMaximized;
                message.Subject = "W6 Demo Message";
                // Every section expander is opened so each part of the view shows at once.
                // IsESOExpanded is set only in this sample; the compose sample leaves it at its
                // default.
                message.IsDetailsExpanded = true;
                message.IsAttachmentsExpanded = true;
                message.IsEsignatureDocsExpanded = true;
                message.IsTrackingExpanded = true;
                message.IsESOExpanded = true;
                // Both module states are set to Active here. The scanning-module samples further
                // down set their own module state instead and leave these two at their defaults.
                message.SecurePoliciesState = SecureMessageModuleState.Active;
                message.SecureFilesState = SecureMessageModuleState.Active;
                // IsSecure with IsInbox true marks this as a received secure message; the compose
                // sample keeps IsSecure but sets IsInbox false.
                message.IsSecure = true;
                message.IsInbox = true;
               
                // Three participants are added in argument order. The first has RecipientType
                // "FR:", no address and IsTracked false. The two "TO:" recipients differ in their
                // flags: the first has forwarded, replied, retrieved and opened, the second only
                // retrieved and opened.
                message.Participants.AddRange(
                    new PelleMexParticipant { Name = "Clark K.", RecipientType = "FR:", IsTracked = false },
                    new PelleMexParticipant {
                                                    EmailAddress = "john.sample@mail.example",
                                                    IsDeleted = false,
                                                    IsForwarded = true,
                                                    IsReplied = true,
                                                    IsRetrieved = true,
                                                    IsOpened = true,
                                                    IsPrinted = false,
                                                    Name = "John S.",
                                                    RecipientType = "TO:"
                                                },
                    new PelleMexParticipant
                                                    {
                                                        EmailAddress = "maria.tester@mail.example",
                                                        IsDeleted = false,
                                                        IsForwarded = false,
                                                        IsReplied = false,
                                                        IsRetrieved = true,
                                                        IsOpened = true,
                                                        IsPrinted = false,
                                                        Name = "Maria T.",
                                                        RecipientType = "TO:"
                                                    });

                // First signature document: active, included, signature required and not yet
                // signed, with Progress at 30. The same two files also appear in Attachments
                // below, where they carry no signature flags.
                message.ESignatureDocuments.Add(new ESignatureAttachmentViewModel("http://google.ca")
                {
                    DisplayName = "Agreement_Revised_v2.0.0.zip",
                    Format = "ZIP",
                    UploadedBy = "Jane W.",
                    UploadedOn = new DateTime(2014, 1, 20, 17, 46, 0),
                    Size = 268435456,
                    IsActive = true,
                    IsIncluded = true,
                    DownloadProgress = new ProgressViewModel() { Progress = 30 },
                    IsSignatureRequired = true,
                    IsSigned = false
                    
                });
                // Second signature document: inactive but linked, signature required and already
                // signed, with a lower Progress of 10.
                message.ESignatureDocuments.Add(new ESignatureAttachmentViewModel("http://google.ca")
                {
                    DisplayName = "contract.docx",
                    Format = "DOCX",
                    UploadedBy = "Chewbacca W.",
                    UploadedOn = new DateTime(2014, 1, 20, 17, 46, 0),
                    Size = 33360,
                    IsActive = false,
                    IsLinked = true,
                    IsIncluded = true,
                    IsSigned = true,
                    IsSignatureRequired = true,
                    DownloadProgress = new ProgressViewModel() { Progress = 10 }
                });

                // Attachments repeat the signature documents as MailAttachment objects without
                // signature flags. This Size of 268435456 is 2^28, far larger than the other two,
                // e.g. 15360 = 15 × 1024.
                message.Attachments.Add(new MailAttachment
                                            {
                                                DisplayName = "Agreement_Revised_v2.0.0.zip",
                                                Format = "ZIP",
                                                UploadedBy = "Jane W.",
                                                UploadedOn = new DateTime(2014, 1, 20, 17, 46, 0),
                                                Size = 268435456,
                                                IsActive = true,
                                                IsIncluded = true,
                                                DownloadProgress = new ProgressViewModel() { Progress = 30 }
                                            });
                // The only attachment that has no counterpart in ESignatureDocuments; it is
                // inactive, included and not linked.
                message.Attachments.Add(new MailAttachment
                                            {
                                                DisplayName = "numbers.xlsx",
                                                Format = "XLSX",
                                                UploadedBy = "Jane W.",
                                                UploadedOn = new DateTime(2014, 1, 20, 17, 46, 0),
                                                Size = 15360,
                                                IsActive = false,
                                                IsIncluded = true,
                                                DownloadProgress = new ProgressViewModel() { Progress = 10 }
                                            });
                // Same values as the second signature document minus its signature flags, so the
                // docx file shows up in both lists.
                message.Attachments.Add(new MailAttachment
                                            {
                                                DisplayName = "contract.docx",
                                                Format = "DOCX",
                                                UploadedBy = "Chewbacca W.",
                                                UploadedOn = new DateTime(2014, 1, 20, 17, 46, 0),
                                                Size = 33360,
                                                IsActive = false,
                                                IsLinked = true,
                                                IsIncluded = true,
                                                DownloadProgress = new ProgressViewModel() { Progress = 10 }
                                            });

                // Tracking details are fixed literals; StatusEnum takes its value from the
                // messaging API enumerations imported above.
                message.TrackingInfo.StatusEnum = MessageStatusEnum.Opened;
                message.TrackingInfo.DateCreated = new DateTime(2014, 7, 30, 14, 41, 01);
                message.TrackingInfo.MessageId = "12563";
                message.TrackingInfo.Method = "Secure Email";
                // Tracking is allowed but not shared. The compose sample uses the same pair of
                // values.
                message.Options.AllowTracking = true;
                message.Options.ShareTracking = false;

                // The fixed seed 12345 makes the NextDouble sequence repeat on every read of this
                // property. The true/false pattern in the summaries is therefore stable as long as
                // items are drawn in the same order, while their timestamps still follow the
                // clock.
                var random = new Random(12345);
                // Each call returns a new deferred LINQ query over Participants. Nothing is drawn
                // until the sequence is enumerated, and every enumeration draws again from the
                // captured random and reads DateTime.Now again. Each item takes the participant's
                // Name, a time ten minutes before that moment, and a flag that is true when
                // NextDouble returns 0.5 or more, about half the time.
                Func<IEnumerable<TrackingActionSummaryItem>> getSummaryItems = () => message.Participants
                    .Select(p => new TrackingActionSummaryItem(p.Name, DateTime.Now.Subtract(TimeSpan.FromMinutes(10)), random.NextDouble() >= 0.5));
                // Three summaries, titled by resource strings for retrieved, replied and
                // forwarded, each get their own query with one item per participant, three here.
                // They share one random, so the order in which they are enumerated decides which
                // draws each one receives.
                message.TrackingInfo.Summaries.Add(new TrackingActionSummary(MelraRiaResources.Instance.GetString("PelleMex.SECURE_MESSAGE_RETRIEVED"), getSummaryItems()));
                message.TrackingInfo.Summaries.Add(new TrackingActionSummary(MelraRiaResources.Instance.GetString("PelleMex.SECURE_MESSAGE_REPLIED"), getSummaryItems()));
                message.TrackingInfo.Summaries.Add(new TrackingActionSummary(MelraRiaResources.Instance.GetString("PelleMex.SECURE_MESSAGE_FORWARDED"), getSummaryItems()));

                return message;
            }
        }

        /// <summary>
        /// Gets the pending error message.
        /// </summary>
        public static SecureMessageViewModel PendingErrorMessage = new SecureMessageViewModel()
                                                                      {
                                                                          Subject = MelraRiaResources.Instance["PelleMex.Errors.RegistrationPendingTitle"],
                                                                          ErrorMessage = MelraRiaResources.Instance["PelleMex.Errors.RegistrationPendingBody"]
                                                                      };

        /// <summary>
        /// Gets the compose new message.
        /// </summary>
        public static SecureMessageViewModel ComposeNewMessage
        {
            // Like ReadingMessage, each read builds a new model. The body repeats the reading
            // sample, with compose-specific differences noted below.
            get
            {
                var message = new SecureMessageViewModel();

                var icon = ResourceHelper.Load<ImageSource>("/Toolbar.Ui;component/Resources/Icons.xaml", "secure-email");
                // This primary pen info also sets IsFyeoEnabled and IsConfidentialEnabled and
                // leaves PoweredByImageUrl unset. As in the reading sample, the assignment inside
                // Add makes it the first activation too.
                message.UserActivations.Add(message.PenInfo = new PenInformation
                {
                    CertificationLevel = 5,
                    Icon = icon,
                    AccountEmailAddress = "john.sample@mail.example",
                    Name = "Super Secure Email",
                    UserLevel = "Professional User",
                    IsConnected = true,
                    IsBasic = false,
                    Connection = "128 bit SSL Connection",
                    TrustLevel = "Super Secure",
                    TrustLevelColor = Brushes.GreenYellow,
                    AccessControl = "Open Access Network",
                    IsFyeoEnabled = true,
                    IsConfidentialEnabled = true
                });

                // The same three extra activations as the reading sample, each with its own cloned
                // icon.
                for (int i = 0; i < 3; i++)
                {
                    var pen = new PenInformation
                    {
                        AccountEmailAddress = $"john{i}@mail.example",
                        ActivationGuid = i.ToString(),
                        Icon = icon.Clone(),
                        IsConnected = true,
                        CertificationLevel = 5,
                        Name = "Super Secure Email",
                        UserLevel = "Professional User",
                        TrustLevel = "Super Secure",
                        TrustLevelColor = Brushes.GreenYellow,
                        AccessControl = "Open Access Network"
                    };

                    message.UserActivations.Add(pen);
                }

                // EditingMaximized replaces ReadingMaximized. Unlike the reading sample,
                // IsESOExpanded is not set among the expanders that follow.
                message.State = PelleMexState.EditingMaximized;
                message.Subject = "W6 Demo Message";
                message.IsDetailsExpanded = true;
                message.IsAttachmentsExpanded = true;
                message.IsEsignatureDocsExpanded = true;
                message.IsTrackingExpanded = true;
                message.SecurePoliciesState = SecureMessageModuleState.Active;
                message.SecureFilesState = SecureMessageModuleState.Active;
                message.IsSecure = true;
                // IsInbox false is the one flag in this group that differs from the reading
                // sample.
                message.IsInbox = false;

                // IsCompose, AllowForward and IsConfidential are set only in this sample;
                // IsConfidential is set alongside IsConfidentialEnabled on the pen info above.
                message.Options.IsCompose = true;

                message.Options.AllowForward = true;
                message.Options.IsConfidential = true;

                // The same three participants as the reading sample, including their forwarded,
                // replied, retrieved and opened flags.
                message.Participants.AddRange(
                    new PelleMexParticipant { Name = "Clark K.", RecipientType = "FR:", IsTracked = false },
                    new PelleMexParticipant
                    {
                        EmailAddress = "john.sample@mail.example",
                        IsDeleted = false,
                        IsForwarded = true,
                        IsReplied = true,
                        IsRetrieved = true,
                        IsOpened = true,
                        IsPrinted = false,
                        Name = "John S.",
                        RecipientType = "TO:"
                    },
                    new PelleMexParticipant
                    {
                        EmailAddress = "maria.tester@mail.example",
                        IsDeleted = false,
                        IsForwarded = false,
                        IsReplied = false,
                        IsRetrieved = true,
                        IsOpened = true,
                        IsPrinted = false,
                        Name = "Maria T.",
                        RecipientType = "TO:"
                    });
                // The signature documents and attachments that follow repeat the reading sample's
                // values exactly.
                message.ESignatureDocuments.Add(new ESignatureAttachmentViewModel("http://google.ca")
                {
                    DisplayName = "Agreement_Revised_v2.0.0.zip",
                    Format = "ZIP",
                    UploadedBy = "Jane W.",
                    UploadedOn = new DateTime(2014, 1, 20, 17, 46, 0),
                    Size = 268435456,
                    IsActive = true,
                    IsIncluded = true,
                    DownloadProgress = new ProgressViewModel() { Progress = 30 },
                    IsSignatureRequired = true,
                    IsSigned = false

                });
                message.ESignatureDocuments.Add(new ESignatureAttachmentViewModel("http://google.ca")
                {
                    DisplayName = "contract.docx",
                    Format = "DOCX",
                    UploadedBy = "Chewbacca W.",
                    UploadedOn = new DateTime(2014, 1, 20, 17, 46, 0),
                    Size = 33360,
                    IsActive = false,
                    IsLinked = true,
                    IsIncluded = true,
                    IsSigned = true,
                    IsSignatureRequired = true,
                    DownloadProgress = new ProgressViewModel() { Progress = 10 }
                });

                message.Attachments.Add(new MailAttachment
                {
                    DisplayName = "Agreement_Revised_v2.0.0.zip",
                    Format = "ZIP",
                    UploadedBy = "Jane W.",
                    UploadedOn = new DateTime(2014, 1, 20, 17, 46, 0),
                    Size = 268435456,
                    IsActive = true,
                    IsIncluded = true,
                    DownloadProgress = new ProgressViewModel() { Progress = 30 }
                });
                message.Attachments.Add(new MailAttachment
                {
                    DisplayName = "numbers.xlsx",
                    Format = "XLSX",
                    UploadedBy = "Jane W.",
                    UploadedOn = new DateTime(2014, 1, 20, 17, 46, 0),
                    Size = 15360,
                    IsActive = false,
                    IsIncluded = true,
                    DownloadProgress = new ProgressViewModel() { Progress = 10 }
                });
                message.Attachments.Add(new MailAttachment
                {
                    DisplayName = "contract.docx",
                    Format = "DOCX",
                    UploadedBy = "Chewbacca W.",
                    UploadedOn = new DateTime(2014, 1, 20, 17, 46, 0),
                    Size = 33360,
                    IsActive = false,
                    IsLinked = true,
                    IsIncluded = true,
                    DownloadProgress = new ProgressViewModel() { Progress = 10 }
                });

                // The tracking values repeat the reading sample.
                message.TrackingInfo.StatusEnum = MessageStatusEnum.Opened;
                message.TrackingInfo.DateCreated = new DateTime(2014, 7, 30, 14, 41, 01);
                message.TrackingInfo.MessageId = "12563";
                message.TrackingInfo.Method = "Secure Email";
                message.Options.AllowTracking = true;
                message.Options.ShareTracking = false;

                // CanUserChangeActivation and CanUserModifyOptions are set only in this sample;
                // every other sample leaves them at their defaults.
                message.CanUserChangeActivation = true;
                message.CanUserModifyOptions = true;

                // Same fixed seed and deferred query as the reading sample, so both produce the
                // same draw sequence when their summaries are enumerated in the same order.
                var random = new Random(12345);
                Func<IEnumerable<TrackingActionSummaryItem>> getSummaryItems = () => message.Participants
                    .Select(p => new TrackingActionSummaryItem(p.Name, DateTime.Now.Subtract(TimeSpan.FromMinutes(10)), random.NextDouble() >= 0.5));
                // Same three summary titles as the reading sample, one item per participant in
                // each.
                message.TrackingInfo.Summaries.Add(new TrackingActionSummary(MelraRiaResources.Instance.GetString("PelleMex.SECURE_MESSAGE_RETRIEVED"), getSummaryItems()));
                message.TrackingInfo.Summaries.Add(new TrackingActionSummary(MelraRiaResources.Instance.GetString("PelleMex.SECURE_MESSAGE_REPLIED"), getSummaryItems()));
                message.TrackingInfo.Summaries.Add(new TrackingActionSummary(MelraRiaResources.Instance.GetString("PelleMex.SECURE_MESSAGE_FORWARDED"), getSummaryItems()));

                return message;
            }
        }

        /// <summary>
        /// Gets the ms forefront message.
        /// </summary>
        public static SecureMessageViewModel MsForefrontMessage => new SecureMessageViewModel()
                                                                       {
                                                                           Subject = "Sample Secure Tide Message",
                                                                           State = PelleMexState.ReadingMaximized,
                                                                           PenInfo = new PenInformation { IsBasic = true, Name = "Contoso Office 365 Message" },
                                                                           MsForefrontState = SecureMessageModuleState.Active,
                                                                           IsMsForefrontExpanded = true,
                                                                           MsForefront =
                                                                               new MsForefrontViewModel()
                                                                                   {
                                                                                       IsSenderCleared = true,
                                                                                       SenderText = "Sender Unknown",
                                                                                       IsSpamFree = true,
                                                                                       SpamText = "Spam Free",
                                                                                       IsMalwareFree = true,
                                                                                       MalwareText = "Malware Free"
                                                                                   },
                                                                           Participants =
                                                                               {
                                                                                   new PelleMexParticipant
                                                                                   {
                                                                                       // Participants = { ... } without new is a nested
                                                                                       // collection initializer, so it calls Add on the
                                                                                       // collection the constructor already made instead of
                                                                                       // replacing it. The sender and recipient share one
                                                                                       // address and differ only in RecipientType. In this
                                                                                       // sample the module's three cleared/free flags are
                                                                                       // all true, and PenInfo is basic with only a Name.
                                                                                       EmailAddress = "john.sample@mail.example",
                                                                                       Name = "John Sample",
                                                                                       RecipientType = "FR:"
                                                                                   },
                                                                                   new PelleMexParticipant
                                                                                   {
                                                                                       EmailAddress = "john.sample@mail.example",
                                                                                       Name = "John Sample",
                                                                                       RecipientType = "TO:"
                                                                                   }
                                                                               },
                                                                           IsInbox = true,
                                                                           IsDetailsExpanded = true
                                                                       };

        /// <summary>
        /// Gets the ms forefront minimized message.
        /// </summary>
        public static SecureMessageViewModel MsForefrontMinimizedMessage
        {
            get
            {
                // The property read returns a new instance, so changing State here leaves the
                // maximized sample untouched; everything else matches it.
                var message = MsForefrontMessage;
                message.State = PelleMexState.ReadingMinimized;
                return message;
            }
        }

        /// <summary>
        /// Gets the secure tide message.
        /// </summary>
        public static SecureMessageViewModel SecureTideMessage => new SecureMessageViewModel()
        {
            Subject = "Sample Secure Tide Message",
            State = PelleMexState.ReadingMaximized,
            PenInfo = new PenInformation { IsBasic = true, Name = "Contoso Office 365 Message" },
            SecureTideState = SecureMessageModuleState.Active,
            IsSecureTideExpanded = true,
            SecureTide =
                   new SecureTideViewModel()
                   {
                       IsSenderCleared = false,
                       SenderText = "Sender Unknown",
                       IsSpamFree = false,
                       SpamText = "Spam Free",
                       IsMalwareFree = false,
                       MalwareText = "Malware Free"
                   },
            Participants =
                {
                    new PelleMexParticipant
                    {
                        // Same layout as the previous module sample, but the sender, spam and
                        // malware flags are all false while the three texts are identical to those
                        // in that sample.
                        EmailAddress = "john.sample@mail.example",
                        Name = "John Sample",
                        RecipientType = "FR:"
                    },
                    new PelleMexParticipant
                    {
                        EmailAddress = "john.sample@mail.example",
                        Name = "John Sample",
                        RecipientType = "TO:"
                    }
                },
            IsInbox = true,
            IsDetailsExpanded = true
        };

        /// <summary>
        /// Gets the secure tide minimized message.
        /// </summary>
        public static SecureMessageViewModel SecureTideMinimizedMessage
        {
            get
            {
                // The expression-bodied property builds a new instance, so only this copy becomes
                // ReadingMinimized.
                var message = SecureTideMessage;
                message.State = PelleMexState.ReadingMinimized;
                return message;
            }
        }

        /// <summary>
        /// Gets the Cisco DLP message.
        /// </summary>
        public static SecureMessageViewModel CiscoDlpMessage => new SecureMessageViewModel()
        {
            Subject = "Sample Cisco DLP Message",
            State = PelleMexState.ReadingMaximized,
            PenInfo = new PenInformation { IsBasic = true, Name = "Contoso Office 365 Message" },
            CiscoDlpState = SecureMessageModuleState.Active,
            IsCiscoDlpExpanded = true,
            CiscoDlp =
                   new CiscoDlpViewModel()
                   {
                       IsSenderCleared = false,
                       SenderText = "Sender Unknown",
                       IsSpamFree = false,
                       SpamText = "Spam Free",
                       IsMalwareFree = false,
                       MalwareText = "Malware Free"
                   },
            Participants =
                {
                    new PelleMexParticipant
                    {
                        // Same values as the previous sample apart from the subject and the module
                        // properties it fills. Its three flags are also false.
                        EmailAddress = "john.sample@mail.example",
                        Name = "John Sample",
                        RecipientType = "FR:"
                    },
                    new PelleMexParticipant
                    {
                        EmailAddress = "john.sample@mail.example",
                        Name = "John Sample",
                        RecipientType = "TO:"
                    }
                },
            IsInbox = true,
            IsDetailsExpanded = true
        };

        /// <summary>
        /// Gets the Cisco DLP minimized message.
        /// </summary>
        public static SecureMessageViewModel CiscoDlpMinimizedMessage
        {
            get
            {
                // A new instance again, so switching to ReadingMinimized does not affect the
                // maximized sample.
                var message = CiscoDlpMessage;
                message.State = PelleMexState.ReadingMinimized;
                return message;
            }
        }

        /// <summary>
        /// Gets the basic reading message.
        /// </summary>
        public static SecureMessageViewModel BasicReadingMessage => new SecureMessageViewModel()
                                                                        {
                                                                            Subject = "Sample basic -unsecure- message",
                                                                            State = PelleMexState.ReadingMaximized,
                                                                            PenInfo = new PenInformation() { IsBasic = true, Name = "Basic Message" },
                                                                            Participants =
                                                                                {
                                                                                    new PelleMexParticipant
                                                                                    {
                                                                                        // The basic sample sets no module state, expander
                                                                                        // flags other than IsDetailsExpanded, attachments or
                                                                                        // tracking. PenInfo is basic with only a Name, and
                                                                                        // the same two participants are used.
                                                                                        EmailAddress = "john.sample@mail.example",
                                                                                        Name = "John Sample",
                                                                                        RecipientType = "FR:"
                                                                                    },
                                                                                    new PelleMexParticipant
                                                                                    {
                                                                                        EmailAddress = "john.sample@mail.example",
                                                                                        Name = "John Sample",
                                                                                        RecipientType = "TO:"
                                                                                    }
                                                                                },
                                                                            IsInbox = true,
                                                                            IsDetailsExpanded = true
                                                                        };

        /// <summary>
        /// Gets the basic minimized reading message.
        /// </summary>
        public static SecureMessageViewModel BasicMinimizedReadingMessage
        {
            get
            {
                // BasicReadingMessage builds a new object on each read, so this State change
                // affects only the returned copy.
                var message = BasicReadingMessage;
                message.State = PelleMexState.ReadingMinimized;
                return message;
            }
        }

        /// <summary>
        /// Gets the default audit viewmodel.
        /// </summary>
        public static AuditDocumentViewModel Audit
        {
            // Each read builds a new audit model in which only the progress area is visible: the
            // advanced form, the form and the report are collapsed.
            get
            {
                var audit = new AuditDocumentViewModel();
                audit.AdvancedFormVisibility = Visibility.Collapsed;
                audit.FormVisibility = Visibility.Collapsed;
                audit.ProgressVisibility = Visibility.Visible;
                audit.ReportVisibility = Visibility.Collapsed;
                audit.UserName = "John";
                // Items is replaced by a new ObservableCollection holding one item, whose only set
                // property is IsValid.
                audit.Items = new ObservableCollection<AuditDocumentItemViewModel>(new[]
                {
                                                                                       new AuditDocumentItemViewModel()
                                                                                       {
                                                                                           IsValid = true
                                                                                       }
                                                                                   });
                return audit;
            }
        }

        /// <summary>
        /// Contains other view models used by user controls.
        /// </summary>
        public static NewMenuViewModel NewMenu;

        /// <summary>
        /// Value displayed by the expiry date hanger.
        /// </summary>
        public static ExpiryDateViewModel Expiry;

        /// <summary>
        /// Initializes the static members of the <see cref="DemoViewModels"/> class.
        /// </summary>
        static DemoViewModels()
        {
            // Static field initializers such as PendingErrorMessage run before this body, and all
            // of it runs once, before the first access to any member of the class. An exception
            // here, including one from a resource load, would be wrapped in a
            // TypeInitializationException and make every later access fail. The expiry is a fixed
            // day plus 14 hours and then 35 minutes, which gives 14:35 on that day, independent of
            // the clock.
            DateTime now = new DateTime(2017, 10, 31);
            now = now.AddHours(14);
            // The expiry time goes through the constructor, and ShowHourPickers is then turned off
            // in the object initializer.
            Expiry = new ExpiryDateViewModel(now.AddMinutes(35)) { ShowHourPickers = false };

            // NewMenu holds eight top-level items in display order. Only the first has SubItems:
            // three account entries with the user icon. Every Icon is a separate
            // ResourceHelper.Load call on the same dictionary, and every Colour is a new opaque
            // brush built with Color.FromRgb.
            NewMenu = new NewMenuViewModel
            {
                Items = new ObservableCollection<NewMenuItemViewModel>(new[]
                {   
                    new NewMenuItemViewModel
                    {
                        // Every top-level item sets ItemVisibility to Visible explicitly. Bulk
                        // Send Campaigns is the only item that sets IsEnabled to false; the rest
                        // leave IsEnabled at its default.
                        Text = "New Secure",
                        ItemVisibility = Visibility.Visible,
                        Colour = new SolidColorBrush(Color.FromRgb(90, 217, 88)),
                        Icon = ResourceHelper.Load<ImageSource>("/Toolbar.Ui;component/Resources/Icons.xaml", "secure-email"),
                        SubItems = new ObservableCollection<NewMenuItemViewModel>(new[]
                        {
                            new NewMenuItemViewModel { Text = "john.sample@mail.example - PelleMex USA", Icon = ResourceHelper.Load<ImageSource>("/Toolbar.Ui;component/Resources/Icons.xaml", "user") },
                            new NewMenuItemViewModel { Text = "john.sample@mail.example - PelleMex AUS", Icon = ResourceHelper.Load<ImageSource>("/Toolbar.Ui;component/Resources/Icons.xaml", "user") },
                            new NewMenuItemViewModel { Text = "john.sample@mail.example - PelleMex UK", Icon = ResourceHelper.Load<ImageSource>("/Toolbar.Ui;component/Resources/Icons.xaml", "user") },
                        }),
                    },
                    
                    new NewMenuItemViewModel { Text = "Invite User", ItemVisibility = Visibility.Visible, Colour = new SolidColorBrush(Color.FromRgb(234, 60, 225)), Icon = ResourceHelper.Load<ImageSource>("/Toolbar.Ui;component/Resources/Icons.xaml", "secure-email") },
                    new NewMenuItemViewModel { Text = "Share Secure File", ItemVisibility = Visibility.Visible, Colour = new SolidColorBrush(Color.FromRgb(38, 169, 224)), Icon = ResourceHelper.Load<ImageSource>("/Toolbar.Ui;component/Resources/Icons.xaml", "lock-note") },
                    new NewMenuItemViewModel { Text = "Document for Approval", ItemVisibility = Visibility.Visible, Colour = new SolidColorBrush(Color.FromRgb(246, 147, 33)), Icon = ResourceHelper.Load<ImageSource>("/Toolbar.Ui;component/Resources/Icons.xaml", "ribbon-b") },
                    new NewMenuItemViewModel { Text = "Scan QR Code", ItemVisibility = Visibility.Visible, Colour = new SolidColorBrush(Color.FromRgb(142, 138, 139)), Icon = ResourceHelper.Load<ImageSource>("/Toolbar.Ui;component/Resources/Icons.xaml", "qr-code") },
                    new NewMenuItemViewModel { Text = "Audit Document", ItemVisibility = Visibility.Visible, Colour = new SolidColorBrush(Color.FromRgb(0, 0, 0)), Icon = ResourceHelper.Load<ImageSource>("/Toolbar.Ui;component/Resources/Icons.xaml", "checkmark-circled") },
                    new NewMenuItemViewModel { Text = "Bulk Send Campaigns", ItemVisibility = Visibility.Visible, Colour = new SolidColorBrush(Color.FromRgb(38, 74, 203)), IsEnabled = false, Icon = ResourceHelper.Load<ImageSource>("/Toolbar.Ui;component/Resources/Icons.xaml", "campaign") },
                    new NewMenuItemViewModel { Text = "Install Apps", ItemVisibility = Visibility.Visible, Colour = new SolidColorBrush(Color.FromRgb(234, 60, 225)), Icon = ResourceHelper.Load<ImageSource>("/Toolbar.Ui;component/Resources/Icons.xaml", "install-apps") }
                })
            };
        }
    }
}
