// Stand-in for the product's messaging REST service of one portal: the routes of ZendaVo.Messaging.API
// (016) that the add-in, its client library and the queue monitor call, answered from the Store.
// Error codes are the ones the clients act on: 811 unknown or expired session, 800 failed authentication
// (bad password, auth token or confirmation token), 920 no such user, 804 registration pending, 929 no such
// message, 915 message recalled (the message is the recall reason), 37 the password of an FYEO message is
// missing or wrong, 36 the account password a confidential message needs is missing or wrong (header x-sm-password,
// base64, or the request's Password), 38 an FYEO message is sent without its password, 801 no such chunk; others
// carry the HTTP status.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using ZendaVo.Messaging.API.ServiceModel.Entities;
using ZendaVo.Messaging.API.ServiceModel.Services;

namespace Server
{
    public class MessagingService
    {
        private readonly BackendServer server;
        private readonly RequestContext rc;

        public MessagingService(BackendServer server, RequestContext rc)
        {
            this.server = server;
            this.rc = rc;
        }

        private Store Store => server.Store;

        private Portal Portal => rc.Portal;

        /// <summary>The user of the request's session token; 811 when the token is unknown or expired.</summary>
        private Account User
        {
            get
            {
                rc.Session = rc.Session ?? Store.FindSession(rc.Header("X-sm-session-token"), Portal)
                    ?? throw new ApiException(401, "811", "Session expired or unknown.");
                return rc.Session.User;
            }
        }

        private static ApiException NotFound(string what) => new ApiException(404, "404", what + " not found.");

        private static ApiException Invalid(string why) => new ApiException(400, "400", why);

        private string WebAppLink => server.ServiceUrl(Portal.Guid).Replace("/api", "/webapp");

        #region public and authentication

        public object Any(Ping request) => new PingResponse { Build = BackendServer.MessagingApiVersion, Version = 6, MinSupportedVersion = 1 };

        public object Any(GetServicePublicSettings request) => new GetServicePublicSettingsResponse
        {
            ServiceName = Portal.Settings.ServiceName,
            Branding = Portal.Settings.Branding,
            PasswordManagement = Portal.Settings.PasswordManagement,
            CRA = Portal.Settings.CRA,
        };

        public object Any(Login request)
        {
            var user = Portal.FindUser(request.Username) ?? throw new ApiException(401, "920", $"{request.Username} is not registered.");
            if (user.Password != request.Password)
                throw new ApiException(401, "800", "Invalid user name or password.");
            rc.Session = Store.NewSession(user);
            return new LoginResponse { SessionToken = rc.Session.Token };
        }

        public object Any(Authenticate request)
        {
            AuthTokenInfo auth;
            lock (Store)
                Store.AuthTokens.TryGetValue(request.AuthenticationToken ?? "", out auth);
            if (auth == null || auth.User.Portal != Portal || auth.Expires < DateTime.UtcNow)
                throw new ApiException(401, "800", "Authentication token invalid or expired.");
            rc.Session = Store.NewSession(auth.User);
            return new AuthenticateResponse { SessionToken = rc.Session.Token };
        }

        public object Any(GetNewAuthenticationToken request)
        {
            var auth = new AuthTokenInfo
            {
                Token = Convert.ToBase64String(Guid.NewGuid().ToByteArray().Concat(Guid.NewGuid().ToByteArray()).ToArray()),
                User = User,
                Expires = DateTime.UtcNow.AddDays(request.AuthenticationTokenMaxDays ?? 30),
            };
            lock (Store)
                Store.AuthTokens[auth.Token] = auth;
            return new GetNewAuthenticationTokenResponse { AuthenticationToken = auth.Token };
        }

        public object Any(RegisterUser request)
        {
            if (string.IsNullOrWhiteSpace(request.EmailAddress) || !request.EmailAddress.Contains("@"))
                throw Invalid("A valid email address is required.");
            if (string.IsNullOrEmpty(request.Password))
                throw Invalid("A password is required.");
            var known = Portal.FindUser(request.EmailAddress);
            if (known != null)
                throw known.State == "Unconfirmed"
                    ? new ApiException(409, "804", $"The registration of {request.EmailAddress} waits for its confirmation.")
                    : new ApiException(409, "409", $"{request.EmailAddress} is already registered.");
            var user = Store.AddUser(Portal, request.EmailAddress, request.Password);
            user.FirstName = request.FirstName ?? user.FirstName;
            user.LastName = request.LastName;
            user.CompanyName = request.CompanyName;
            user.Language = request.Language ?? user.Language;
            user.State = "Unconfirmed";
            NewConfirmation(user);
            rc.Session = Store.NewSession(user);
            return new RegisterUserResponse { SessionToken = rc.Session.Token };
        }

        public object Any(ConfirmRegistration request)
        {
            var user = Portal.Users.FirstOrDefault(u => u.ConfirmationToken != null && u.ConfirmationToken == request.RegistrationConfirmationToken);
            if (user == null || user.ConfirmationExpires < DateTime.UtcNow)
                throw new ApiException(401, "800", "Registration confirmation token invalid or expired.");
            user.State = "Active";
            user.ConfirmationToken = null;
            user.RegistrationDate = DateTime.UtcNow;
            user.SettingsVersion++;
            rc.Session = Store.NewSession(user);
            return new ConfirmRegistrationResponse { SessionToken = rc.Session.Token };
        }

        public object Any(ResendRegistrationConfirmation request)
        {
            var user = Portal.Users.FirstOrDefault(u => u.ConfirmationToken != null
                && (u.ConfirmationToken == request.RegistrationConfirmationToken || string.Equals(u.Email, request.EmailAddress, StringComparison.OrdinalIgnoreCase)))
                ?? throw NotFound("Pending registration");
            NewConfirmation(user);
            return new ResendRegistrationConfirmationResponse();
        }

        /// <summary>
        /// The confirmation mail a real service would send: its body holds the registration block ("portal guid,token,
        /// user", encrypted by the add-in's own CMail2Item) that the add-in reads from the mail. It goes to the server's
        /// log and, when MailFolder is set, to the file registration-{user}.txt there.
        /// </summary>
        private void NewConfirmation(Account user)
        {
            user.ConfirmationToken = Guid.NewGuid().ToString("N");
            user.ConfirmationExpires = DateTime.UtcNow + Store.ConfirmationLifetime;
            var body = $"Welcome to {Portal.Name}. Open this mail in Outlook to confirm the registration of {user.Email}.\r\n\r\n"
                + galvadex.Client.COMAddin.OL.Legacy.Messaging.CMail2Item.CreateRegKey(Portal.Guid.ToString("D"), user.ConfirmationToken, user.Email) + "\r\n";
            server.Log($"Registration confirmation for {user.Email} on {Portal.Name}:\r\n{body}");
            if (server.MailFolder != null)
                File.WriteAllText(Path.Combine(server.MailFolder, $"registration-{user.Email}.txt"), body);
        }

        #endregion

        #region settings, aliases, contacts

        public object Any(GetServiceSettings request)
        {
            var _ = User;
            return Portal.Settings;
        }

        public object Any(GetUserSettings request) => new GetUserSettingsResponse
        {
            EmailAddress = User.Email,
            State = User.State,
            RegistrationDate = User.RegistrationDate,
            FirstName = User.FirstName,
            LastName = User.LastName,
            CompanyName = User.CompanyName,
            Language = User.Language,
            UserGroup = new UserGroup { Name = User.Group, Type = User.Group },
            EnableWebApp = true,
        };

        public object Any(GetUserAliases request) => new GetUserAliasesResponse
        {
            Results = User.Aliases.Select(a => new EmailAlias { EmailAddress = a, Status = "Confirmed" }).ToList()
        };

        /// <summary>The people the user has written to or heard from, most recent first.</summary>
        public object Any(GetUserContacts request)
        {
            var me = User;
            var contacts = new Dictionary<string, Contact>(StringComparer.OrdinalIgnoreCase);
            Contact Get(string email)
            {
                if (!contacts.TryGetValue(email, out var c))
                {
                    var known = Portal.FindUser(email);
                    contacts[email] = c = new Contact
                    {
                        EmailAddress = email,
                        FirstName = known?.FirstName,
                        LastName = known?.LastName,
                        State = known?.State ?? "Invited",
                        UserServiceGuid = known?.Guid ?? Guid.Empty,
                    };
                }
                return c;
            }
            foreach (var m in SentMessages())
            {
                if (m.Sender == me)
                    foreach (var r in m.Recipients.Distinct(StringComparer.OrdinalIgnoreCase))
                    {
                        var c = Get(r);
                        c.TotalMessagesSentTo++;
                        c.LastCorrespondence = Max(c.LastCorrespondence, m.Date);
                    }
                else if (IsRecipient(m, me))
                {
                    var c = Get(m.Sender.Email);
                    c.TotalMessagesReceivedFrom++;
                    c.LastCorrespondence = Max(c.LastCorrespondence, m.Date);
                }
            }
            return Page(contacts.Values.OrderByDescending(c => c.LastCorrespondence), request.Page, request.PageSize,
                (items, size, pages, total, page) => new GetUserContactsResponse { Results = items, PageSize = size, TotalPages = pages, TotalItems = total, CurrentPage = page });
        }

        private static DateTime? Max(DateTime? a, DateTime b) => a == null || a < b ? b : a;

        #endregion

        #region messages

        public object Any(PreCreateMessage request)
        {
            var message = new StoredMessage { Sender = User, ParentGuid = request.ParentGuid, Action = request.ActionCode ?? "NEW", Password = request.Password };
            if (message.ParentGuid != null)
                Readable(message.ParentGuid.Value, request.Password);
            lock (Store)
                Store.Messages[message.Guid] = message;
            return new PreCreateMessageResponse { MessageGuid = message.Guid };
        }

        public object Any(SaveMessage request)
        {
            var m = Draft(request.MessageGuid);
            m.To = request.To ?? new List<string>();
            m.Cc = request.Cc ?? new List<string>();
            m.Bcc = request.Bcc ?? new List<string>();
            m.Subject = request.Subject;
            m.Body = request.Body;
            m.BodyFormat = request.BodyFormat;
            m.Options = request.MessageOptions;
            m.ExpiryDate = request.ExpiryDate;
            m.ExpiryGroup = request.ExpiryGroup;
            m.Status = "DRAFT";
            return new SaveMessageResponse();
        }

        public object Any(SetMessageExtensions request)
        {
            var m = Owned(request.MessageGuid);
            foreach (var e in request.Extensions ?? new List<Extension>())
            {
                m.Extensions.RemoveAll(x => x.Name == e.Name);
                m.Extensions.Add(e);
            }
            return new SetMessageExtensionsResponse();
        }

        public object Any(LinkAttachment request)
        {
            var m = Draft(request.MessageGuid);
            var a = ReadableAttachment(request.AttachmentGuid);
            if (!m.Attachments.Contains(a.Guid))
                m.Attachments.Add(a.Guid);
            return new LinkAttachmentResponse();
        }

        public object Any(RemoveAttachment request)
        {
            var m = Draft(request.MessageGuid);
            if (!m.Attachments.Remove(request.AttachmentGuid))
                throw NotFound($"Attachment {request.AttachmentGuid} of message {request.MessageGuid}");
            return new RemoveAttachmentResponse();
        }

        public object Any(SendMessage request)
        {
            var m = Draft(request.MessageGuid);
            if (!m.Recipients.Any())
                throw Invalid("The message has no recipients.");
            m.Password = request.Password ?? m.Password;
            if (m.Options?.FYEOType == "UniquePassword" && string.IsNullOrEmpty(m.Password))
                throw new ApiException(400, "38", "An FYEO message needs its password.");
            m.Status = "MESSAGE_SENT";
            m.Date = DateTime.UtcNow;
            Store.Track(m, m.Sender, "MessageSent", null, rc.Header("x-sm-client-name"), rc.Header("x-sm-client-version"), rc.Http.RemoteEndPoint?.Address.ToString());
            var link = $"{WebAppLink}/messages/{m.Guid:D}";
            var sent = request.SendNotification ?? request.SendEmailNotification ?? true;
            // The signature block by which the add-in knows the mail as this secure message (its access message).
            var key = new galvadex.Client.COMAddin.OL.Legacy.Messaging.CMessageKey(server.ServiceUrl(Portal.Guid), Portal.Guid.ToString("D"), m.Guid.ToString("D"), 0, 0, m.Sender.Email);
            var signature = new galvadex.Client.CE2mItem(key, "", galvadex.Client.COMAddin.OL.Legacy.Ee2mRetrievalStatus.rsPelleMex).GenerateSignature();
            return new SendMessageResponse
            {
                NotificationSent = sent,
                NotificationBodyText = $"{m.Sender.Email} sent you a secure message: {m.Subject}\r\n{link}\r\n\r\n{signature}",
                NotificationBodyHtml = $"<html><body><p>{m.Sender.Email} sent you a secure message: {System.Net.WebUtility.HtmlEncode(m.Subject)}</p><p><a href=\"{link}\">{link}</a></p><!--\r\n{signature}\r\n--></body></html>",
            };
        }

        public object Any(GetMessage request)
        {
            var m = Readable(request.MessageGuid);
            var me = User;
            if (m.Sender != me && m.RetrievedBy.Add(me.Email))
                Store.Track(m, me, "MessageReceived");
            var r = new GetMessageResponse();
            FillSummary(r, m);
            if (request.RetrieveBody != false)
                r.Body = m.Body;
            return r;
        }

        public object Any(RecallMessage request)
        {
            var m = Owned(request.MessageGuid);
            if (!m.IsSent)
                throw Invalid("Only a sent message can be recalled.");
            if (m.Status == "RECALLED")
                throw new ApiException(409, "409", "The message is already recalled.");
            m.Status = "RECALLED";
            m.RecallDate = DateTime.UtcNow;
            m.RecallReason = request.RecallReason;
            Store.Track(m, User, "Recalled");
            return new RecallMessageResponse();
        }

        /// <summary>A picture of the message's link: its SHA-256 bits in a 16 x 16 grid of black and white cells (a stand-in, not a QR code).</summary>
        public object Any(DownloadMessageQrCode request)
        {
            var m = Readable(request.MessageGuid);
            byte[] hash;
            using (var sha = SHA256.Create())
                hash = sha.ComputeHash(Encoding.UTF8.GetBytes($"{WebAppLink}/messages/{m.Guid:D}"));
            const int cell = 8;
            using (var bmp = new Bitmap(16 * cell, 16 * cell))
            using (var g = Graphics.FromImage(bmp))
            using (var ms = new MemoryStream())
            {
                g.Clear(Color.White);
                for (var i = 0; i < 256; i++)
                    if ((hash[i / 8] & (1 << (i % 8))) != 0)
                        g.FillRectangle(Brushes.Black, (i % 16) * cell, (i / 16) * cell, cell, cell);
                bmp.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }

        public object Any(SearchMessages request)
        {
            var me = User;
            var f = request.Filter ?? new SearchMessagesFilter();
            IEnumerable<StoredMessage> found;
            lock (Store)
                found = Store.Messages.Values.Where(m => m.Sender.Portal == Portal && (m.Sender == me || m.IsSent && IsRecipient(m, me))).ToList();
            if (!string.IsNullOrEmpty(f.SearchCriteria))
                found = found.Where(m => Contains(m.Subject, f.SearchCriteria) || Contains(m.Body, f.SearchCriteria));
            if (!string.IsNullOrEmpty(f.SearchExtensionNameCriteria))
                found = found.Where(m => m.Extensions.Any(e => Contains(e.Name, f.SearchExtensionNameCriteria) && (string.IsNullOrEmpty(f.SearchExtensionValueCriteria) || Contains(e.Value, f.SearchExtensionValueCriteria))));
            if (f.MessageGuids?.Count > 0)
                found = found.Where(m => f.MessageGuids.Contains(m.Guid));
            if (f.Types?.Count > 0)
                found = found.Where(m => f.Types.Any(t => string.Equals(t, m.Sender == me ? "Sent" : "Inbox", StringComparison.OrdinalIgnoreCase) || string.Equals(t, m.Status, StringComparison.OrdinalIgnoreCase)));
            if (f.SenderGuids?.Count > 0)
                found = found.Where(m => f.SenderGuids.Contains(m.Sender.Guid));
            if (f.EarliestDate != null)
                found = found.Where(m => m.Date >= f.EarliestDate);
            if (f.LatestDate != null)
                found = found.Where(m => m.Date <= f.LatestDate);
            return Page(found.OrderByDescending(m => m.Date).Select(m => FillSummary(new MessageSummary(), m)), request.Page, request.PageSize,
                (items, size, pages, total, page) => new SearchMessagesPagedResponse { Results = items, PageSize = size, TotalPages = pages, TotalItems = total, CurrentPage = page });
        }

        public object Any(SearchMessageTracking request)
        {
            var me = User;
            var f = request.Filter ?? new MessageTrackingFilter();
            IEnumerable<TrackingDetail> found;
            lock (Store)
                found = Store.Tracking.Where(t => t.OwnerUserGuid == (f.OwnerUserGuid ?? me.Guid) && (t.OwnerUserGuid == me.Guid || t.ActorUserGuid == me.Guid)).ToList();
            if (f.MessageGuids?.Count > 0)
                found = found.Where(t => t.MessageGuid != null && f.MessageGuids.Contains(t.MessageGuid.Value));
            if (f.Types?.Count > 0)
                found = found.Where(t => f.Types.Contains(t.TrackingType, StringComparer.OrdinalIgnoreCase));
            if (f.StartTime != null)
                found = found.Where(t => t.Date >= f.StartTime);
            if (f.EndTime != null)
                found = found.Where(t => t.Date <= f.EndTime);
            if (f.ActorUserGuid != null)
                found = found.Where(t => t.ActorUserGuid == f.ActorUserGuid);
            if (f.IgnoreSender == true)
                found = found.Where(t => t.ActorUserGuid != t.OwnerUserGuid);
            return Page(found.OrderByDescending(t => t.Date), request.Page, request.PageSize,
                (items, size, pages, total, page) => new SearchTrackingPagedResponse { Results = items, PageSize = size, TotalPages = pages, TotalItems = total, CurrentPage = page });
        }

        private T FillSummary<T>(T s, StoredMessage m) where T : MessageSummary
        {
            s.Guid = m.Guid;
            s.ParentGuid = m.ParentGuid;
            s.ConversationGuid = m.ParentGuid ?? m.Guid;
            s.Date = m.Date;
            s.Subject = m.Subject;
            s.Status = m.Status;
            s.Action = m.Action;
            s.Sender = m.Sender.ToUser();
            s.To = Users(m.To);
            s.Cc = Users(m.Cc);
            s.Bcc = m.Sender == User ? Users(m.Bcc) : new List<User>();
            s.BodyFormat = m.BodyFormat;
            s.MessageOptions = new MessageOptionsResponse
            {
                AllowForward = m.Options?.AllowForward ?? true,
                AllowReply = m.Options?.AllowReply ?? true,
                AllowReplyAll = m.Options?.AllowReplyAll ?? true,
                AllowTracking = m.Options?.AllowTracking ?? true,
                FYEOType = m.Options?.FYEOType,
                ShareTracking = m.Options?.ShareTracking ?? false,
            };
            s.Attachments = m.Attachments.Select(g => FillAttachment(new AttachmentSummary(), Store.Attachments[g])).ToList();
            s.Extensions = m.Sender == User ? m.Extensions.ToList() : m.Extensions.Where(e => e.IsPublic).ToList();
            s.ExpiryDate = m.ExpiryDate;
            s.ExpiryGroup = m.ExpiryGroup;
            s.RecallDate = m.RecallDate;
            s.RecallReason = m.RecallReason;
            s.Retrieved = m.RetrievedBy.Count > 0;
            s.HasAccess = true;
            s.TrackingSummary = new MessageTrackingSummary
            {
                TotalRecipients = m.Recipients.Distinct(StringComparer.OrdinalIgnoreCase).Count(),
                TotalRetrieved = m.RetrievedBy.Count,
            };
            return s;
        }

        private List<User> Users(IEnumerable<string> emails) =>
            emails.Select(e => Portal.FindUser(e)?.ToUser() ?? new User { Email = e }).ToList();

        private List<StoredMessage> SentMessages()
        {
            lock (Store)
                return Store.Messages.Values.Where(m => m.Sender.Portal == Portal && m.IsSent).ToList();
        }

        private static bool IsRecipient(StoredMessage m, Account user) =>
            m.Recipients.Any(r => string.Equals(r, user.Email, StringComparison.OrdinalIgnoreCase) || user.Aliases.Contains(r, StringComparer.OrdinalIgnoreCase));

        private static bool Contains(string text, string part) => text != null && text.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0;

        private StoredMessage Find(Guid guid)
        {
            lock (Store)
                return Store.Messages.TryGetValue(guid, out var m) && m.Sender.Portal == Portal ? m : throw new ApiException(404, "929", $"Message {guid} not found.");
        }

        /// <summary>A message of the user: 403 for anyone else's.</summary>
        private StoredMessage Owned(Guid guid)
        {
            var m = Find(guid);
            return m.Sender == User ? m : throw new ApiException(403, "403", "Only the sender may change the message.");
        }

        private StoredMessage Draft(Guid guid)
        {
            var m = Owned(guid);
            return m.IsSent ? throw new ApiException(409, "409", "The message is already sent.") : m;
        }

        /// <summary>A message the user sent, or one sent to them that is not recalled (password from the header, else the one given).</summary>
        private StoredMessage Readable(Guid guid, string password = null)
        {
            var m = Find(guid);
            var me = User;
            if (m.Sender == me)
                return m;
            if (!m.IsSent || !IsRecipient(m, me))
                throw new ApiException(403, "403", "No access to the message.");
            if (m.Status == "RECALLED")
                throw new ApiException(410, "915", m.RecallReason ?? "The message was recalled.");
            CheckPassword(m, me, PasswordHeader() ?? password);
            return m;
        }

        private string PasswordHeader()
        {
            var header = rc.Header("x-sm-password");
            return string.IsNullOrEmpty(header) ? null : Encoding.UTF8.GetString(Convert.FromBase64String(header));
        }

        /// <summary>An FYEO message opens with its own password, a confidential one with the recipient's account password.</summary>
        private static void CheckPassword(StoredMessage m, Account reader, string given)
        {
            var type = m.Options?.FYEOType;
            if (type == "UniquePassword" && given != m.Password)
                throw new ApiException(403, "37", "The password of the message is not right.");
            if (type == "AccountPassword" && given != reader.Password)
                throw new ApiException(403, "36", "The message needs your account password.");
        }

        private static object Page<T, TResponse>(IEnumerable<T> all, int? page, int? pageSize, Func<List<T>, int, int, int, int, TResponse> make)
        {
            var list = all.ToList();
            var size = pageSize > 0 ? pageSize.Value : 50;
            var current = page > 0 ? page.Value : 1;
            var pages = (list.Count + size - 1) / size;
            return make(list.Skip((current - 1) * size).Take(size).ToList(), size, pages, list.Count, current);
        }

        #endregion

        #region attachments

        /// <summary>Each placeholder gets its attachment and its chunks (numbered from 1, ChunkSize bytes each), in the order asked.</summary>
        public object Any(PreCreateAttachments request)
        {
            var m = Draft(request.MessageGuid);
            var placeholders = new List<AttachmentPlaceholder>();
            foreach (var p in request.AttachmentPlaceholders ?? new List<PreCreateAttachmentPlaceholder>())
            {
                if (p.TotalBytesLength < 0)
                    throw Invalid($"{p.FileName}: negative length.");
                var a = new StoredAttachment { MessageGuid = m.Guid, Uploader = User, FileName = p.FileName, Length = p.TotalBytesLength };
                var number = 1;
                for (long start = 0; start < p.TotalBytesLength || number == 1; start += Store.ChunkSize, number++)
                {
                    var size = Math.Min(Store.ChunkSize, p.TotalBytesLength - start);
                    a.Chunks.Add(new AttachmentPlaceholderChunk
                    {
                        ChunkNumber = number,
                        ByteStartIndex = start,
                        BytesSize = size,
                        ByteEndIndex = start + size - 1,
                        UploadUri = $"/attachments/{a.Guid:D}/chunk/{number}",
                    });
                }
                lock (Store)
                    Store.Attachments[a.Guid] = a;
                m.Attachments.Add(a.Guid);
                placeholders.Add(new AttachmentPlaceholder { AttachmentGuid = a.Guid, FileName = a.FileName, Chunks = a.Chunks.ToList() });
            }
            return new PreCreateAttachmentsResponse { AttachmentPlaceholders = placeholders };
        }

        public object Any(UploadAttachmentChunk request)
        {
            var a = OwnAttachment(request.AttachmentGuid);
            var chunk = a.Chunks.FirstOrDefault(c => c.ChunkNumber == request.ChunkNumber)
                ?? throw new ApiException(404, "801", $"Attachment {a.FileName} has no chunk {request.ChunkNumber}.");
            var bytes = rc.Files.Values.FirstOrDefault() ?? throw Invalid("No file in the request.");
            if (bytes.Length != chunk.BytesSize)
                throw Invalid($"Chunk {chunk.ChunkNumber} must be {chunk.BytesSize} bytes, got {bytes.Length}.");
            lock (a)
                a.Data[chunk.ChunkNumber] = bytes;
            return new UploadAttachmentChunkResponse();
        }

        public object Any(GetAttachment request) => FillAttachment(new GetAttachmentResponse(), ReadableAttachment(request.AttachmentGuid, true));

        public object Any(DownloadAttachmentChunk request)
        {
            var a = ReadableAttachment(request.AttachmentGuid);
            if (request.ChunkNumber < 1 || request.ChunkNumber > a.Chunks.Count)
                throw new ApiException(404, "801", $"Attachment {a.FileName} has no chunk {request.ChunkNumber}.");
            lock (a)
                if (!a.Data.TryGetValue(request.ChunkNumber, out var bytes))
                    throw new ApiException(409, "409", $"Chunk {request.ChunkNumber} of {a.FileName} is not uploaded yet.");
                else
                {
                    if (request.ChunkNumber == 1 && a.Uploader != User)
                        Store.Track(Find(a.MessageGuid), User, "AttachmentDownloaded", a);
                    return bytes;
                }
        }

        public object Any(CreateAttachmentDownloadToken request)
        {
            var a = ReadableAttachment(request.AttachmentGuid, true, request.Password);
            var token = new DownloadTokenInfo { AttachmentGuid = a.Guid, Expires = DateTime.UtcNow.AddMinutes(10) };
            lock (Store)
                Store.DownloadTokens[token.Token] = token;
            return new CreateAttachmentDownloadTokenResponse { DownloadToken = token.Token };
        }

        /// <summary>The whole file for the holder of a download token (a browser: no session).</summary>
        public object Any(DownloadAttachmentWithToken request)
        {
            DownloadTokenInfo token;
            lock (Store)
                Store.DownloadTokens.TryGetValue(request.DownloadToken, out token);
            if (token == null || token.Expires < DateTime.UtcNow)
                throw new ApiException(401, "800", "Download token invalid or expired.");
            var a = Store.Attachments[token.AttachmentGuid];
            return a.IsComplete ? a.Content() : throw new ApiException(409, "409", $"{a.FileName} is not uploaded yet.");
        }

        /// <summary>The zip is built in the background; its status says how far it got.</summary>
        public object Any(CreateAttachmentZip request)
        {
            var attachments = (request.AttachmentGuids ?? new List<Guid>()).Select(g => ReadableAttachment(g)).ToList();
            if (attachments.Count == 0)
                throw Invalid("No attachments to zip.");
            if (attachments.Any(a => !a.IsComplete))
                throw new ApiException(409, "409", "An attachment is not uploaded yet.");
            var job = new ZipJob { Owner = User };
            lock (Store)
                Store.Zips[job.Guid] = job;
            Task.Run(() =>
            {
                using (var ms = new MemoryStream())
                {
                    using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
                    {
                        var names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                        for (var i = 0; i < attachments.Count; i++)
                        {
                            var name = attachments[i].FileName;
                            for (var n = 2; !names.Add(name); n++)
                                name = $"{Path.GetFileNameWithoutExtension(attachments[i].FileName)} ({n}){Path.GetExtension(attachments[i].FileName)}";
                            using (var entry = zip.CreateEntry(name).Open())
                            {
                                var content = attachments[i].Content();
                                entry.Write(content, 0, content.Length);
                            }
                            job.PercentComplete = (i + 1) * 100 / attachments.Count;
                        }
                    }
                    job.Data = ms.ToArray();
                    job.Status = "Completed";
                }
            });
            return new CreateAttachmentZipResponse { ZipFileGuid = job.Guid };
        }

        public object Any(CheckAttachmentZipStatus request)
        {
            var job = Zip(request.ZipFileGuid);
            return new CheckAttachmentZipStatusResponse { Status = job.Status, PercentComplete = job.PercentComplete };
        }

        public object Any(DownloadAttachmentZip request)
        {
            var job = Zip(request.ZipFileGuid);
            return job.Data ?? throw new ApiException(409, "409", "The zip file is not ready yet.");
        }

        public object Any(SearchAttachments request)
        {
            var me = User;
            var f = request.Filter ?? new SearchAttachmentFilter();
            List<StoredAttachment> all;
            lock (Store)
                all = Store.Attachments.Values.Where(a => a.Uploader.Portal == Portal).ToList();
            var found = all.Where(a => CanRead(a, me));
            if (f.AttachmentGuids?.Count > 0)
                found = found.Where(a => f.AttachmentGuids.Contains(a.Guid));
            if (!string.IsNullOrEmpty(f.SearchCriteria))
                found = found.Where(a => Contains(a.FileName, f.SearchCriteria));
            if (f.UploaderGuids?.Count > 0)
                found = found.Where(a => f.UploaderGuids.Contains(a.Uploader.Guid));
            if (f.EarliestDate != null)
                found = found.Where(a => a.UploadDate >= f.EarliestDate);
            if (f.LatestDate != null)
                found = found.Where(a => a.UploadDate <= f.LatestDate);
            if (f.EsigsWithDeadlineOnly == true)
                found = found.Where(a => a.ESignatureDeadline != null);
            if (f.EsigsWithoutDeadlineOnly == true)
                found = found.Where(a => a.ESignatureDeadline == null);
            if (!string.IsNullOrEmpty(f.HashValue))
                found = found.Where(a => a.IsComplete && string.Equals(Hash(f.HashAlgorithm, a.Content()), f.HashValue, StringComparison.OrdinalIgnoreCase));
            return Page(found.OrderByDescending(a => a.UploadDate).Select(a => FillAttachment(new Attachment(), a)), request.Page, request.PageSize,
                (items, size, pages, total, page) => new SearchAttachmentsPagedResponse { Results = items, PageSize = size, TotalPages = pages, TotalItems = total, CurrentPage = page });
        }

        public object Any(GetSignatures request) => new GetSignaturesResponse { Signatures = ReadableAttachment(request.AttachmentGuid).Signatures.ToList() };

        public object Any(GetDraftESignatures request) => new GetDraftESignaturesResponse { Signatures = OwnAttachment(request.AttachmentGuid).DraftSignatures.ToList() };

        public object Any(SetESignatureDeadline request)
        {
            var a = OwnAttachment(request.AttachmentGuid);
            if (request.ESignatureDeadline != null && request.ESignatureDeadline < DateTime.UtcNow)
                throw Invalid("The deadline is in the past.");
            a.ESignatureDeadline = request.ESignatureDeadline;
            return new SetESignatureDeadlineResponse();
        }

        /// <summary>The file's hash in hex by the filter's algorithm (SHA2_256 when none is named); null for one this server lacks (SHA-3).</summary>
        private static string Hash(string algorithm, byte[] content)
        {
            using (var h = algorithm == "SHA2_512" ? SHA512.Create() : string.IsNullOrEmpty(algorithm) || algorithm == "SHA2_256" ? (HashAlgorithm)SHA256.Create() : null)
                return h == null ? null : BitConverter.ToString(h.ComputeHash(content)).Replace("-", "");
        }

        /// <summary>The type as the client names it (AttachmentTypeEnum); the other fields have no caller.</summary>
        public object Any(UpdateAttachment request)
        {
            OwnAttachment(request.AttachmentGuid).Type = request.Type ?? "Standard";
            return new UpdateAttachmentResponse();
        }

        private T FillAttachment<T>(T s, StoredAttachment a) where T : AttachmentSummary
        {
            s.Guid = a.Guid;
            s.FileName = a.FileName;
            s.OriginalFileExtension = Path.GetExtension(a.FileName)?.TrimStart('.');
            s.Type = a.Type;
            s.FileSize = a.Length;
            s.Status = a.Status;
            s.UploadDate = a.UploadDate;
            s.UploadedBy = a.Uploader.Email;
            s.ChunkCount = a.Chunks.Count;
            s.ESignatureDeadline = a.ESignatureDeadline;
            s.ESignatureRequired = a.Signatures.Count > 0;
            s.HasAccess = true;
            if (s is Attachment full && Store.Messages.TryGetValue(a.MessageGuid, out var m))
                full.Recipients = Users(m.Recipients);
            return s;
        }

        private StoredAttachment FindAttachment(Guid guid)
        {
            lock (Store)
                return Store.Attachments.TryGetValue(guid, out var a) && a.Uploader.Portal == Portal ? a : throw NotFound($"Attachment {guid}");
        }

        private StoredAttachment OwnAttachment(Guid guid)
        {
            var a = FindAttachment(guid);
            return a.Uploader == User ? a : throw new ApiException(403, "403", "Only the uploader may change the attachment.");
        }

        /// <summary>The uploader's attachment, or one of a sent, not recalled message to the user.</summary>
        private bool CanRead(StoredAttachment a, Account me) => a.Uploader == me || SentTo(a, me) != null;

        /// <summary>A sent, not recalled message to the user that holds the attachment.</summary>
        private StoredMessage SentTo(StoredAttachment a, Account me)
        {
            lock (Store)
                return Store.Messages.Values.FirstOrDefault(m => m.Attachments.Contains(a.Guid) && m.Status == "MESSAGE_SENT" && IsRecipient(m, me));
        }

        /// <summary>
        /// The message's password is checked where the request carries one (header x-sm-password, or the request's
        /// own), and demanded where the client always sends what it has (GetAttachment, download token).
        /// </summary>
        private StoredAttachment ReadableAttachment(Guid guid, bool demandPassword = false, string password = null)
        {
            var a = FindAttachment(guid);
            if (a.Uploader == User)
                return a;
            var message = SentTo(a, User);
            if (message != null)
            {
                password = password ?? PasswordHeader();
                if (demandPassword || password != null)
                    CheckPassword(message, User, password);
                return a;
            }
            StoredMessage recalled;
            lock (Store)
                recalled = Store.Messages.Values.FirstOrDefault(m => m.Attachments.Contains(a.Guid) && m.Status == "RECALLED" && IsRecipient(m, User));
            throw recalled != null ? new ApiException(410, "915", recalled.RecallReason ?? "The message was recalled.") : new ApiException(403, "403", "No access to the attachment.");
        }

        private ZipJob Zip(Guid guid)
        {
            lock (Store)
                return Store.Zips.TryGetValue(guid, out var job) && job.Owner == User ? job : throw NotFound($"Zip file {guid}");
        }

        #endregion
    }
}
