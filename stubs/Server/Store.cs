// Stand-in for the product's back-end: what the servers know, kept in memory. Portals (services) with their
// settings, their users with passwords, sessions and authentication tokens, messages with recipients,
// attachments in chunks, zip files, download tokens and the tracking of what happened to each message.
using System;
using System.Collections.Generic;
using System.Linq;
using ZendaVo.Messaging.API.ServiceModel.Entities;
using ZendaVo.Messaging.API.ServiceModel.Services;

namespace Server
{
    public class Portal
    {
        public Guid Guid { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        /// <summary>The directory's status of the service: in use, neither trial nor blocked, unless set otherwise.</summary>
        public ZendaVo.API.ServiceModel.Enumerations.ServiceStatus Status { get; set; } = ZendaVo.API.ServiceModel.Enumerations.ServiceStatus.CertifiedSecure;
        public int SettingsVersion { get; private set; } = 1;
        public GetServiceSettingsResponse Settings { get; set; } = new GetServiceSettingsResponse();
        public List<Account> Users { get; } = new List<Account>();
        /// <summary>The portal's icon (PNG), served at the Branding links of its settings.</summary>
        public byte[] Icon { get; set; }

        /// <summary>A change of the portal's settings, as an administrator makes it: clients learn of it from the next version header.</summary>
        public void UpdateSettings(Action<GetServiceSettingsResponse> change)
        {
            lock (this)
            {
                change(Settings);
                SettingsVersion++;
            }
        }

        public Account FindUser(string email) =>
            Users.FirstOrDefault(u => string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase)
                                      || u.Aliases.Any(a => string.Equals(a, email, StringComparison.OrdinalIgnoreCase)));
    }

    public class Account
    {
        public Guid Guid { get; set; } = Guid.NewGuid();
        public Portal Portal { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string CompanyName { get; set; }
        public string Language { get; set; } = "en";
        public string State { get; set; } = "Active";
        /// <summary>The user's group (UserGroupEnum name): what the add-in lets the user do.</summary>
        public string Group { get; set; } = "Professional";
        public DateTime RegistrationDate { get; set; } = DateTime.UtcNow;
        public int SettingsVersion { get; set; } = 1;
        public List<string> Aliases { get; } = new List<string>();
        public string ConfirmationToken { get; set; }
        public DateTime ConfirmationExpires { get; set; }

        public User ToUser() => new User { Guid = Guid, Email = Email, FirstName = FirstName, LastName = LastName };
    }

    public class SessionInfo
    {
        public string Token { get; set; }
        public Account User { get; set; }
        public DateTime LastUse { get; set; }
    }

    public class AuthTokenInfo
    {
        public string Token { get; set; }
        public Account User { get; set; }
        public DateTime Expires { get; set; }
    }

    public class StoredMessage
    {
        public Guid Guid { get; set; } = Guid.NewGuid();
        public Account Sender { get; set; }
        public Guid? ParentGuid { get; set; }
        public string Action { get; set; }
        public string Password { get; set; }
        public string Status { get; set; } = "PRECREATE";
        public DateTime Date { get; set; } = DateTime.UtcNow;
        public List<string> To { get; set; } = new List<string>();
        public List<string> Cc { get; set; } = new List<string>();
        public List<string> Bcc { get; set; } = new List<string>();
        public string Subject { get; set; }
        public string Body { get; set; }
        public string BodyFormat { get; set; }
        public MessageOptions Options { get; set; }
        public DateTime? ExpiryDate { get; set; }
        public string ExpiryGroup { get; set; }
        public List<Guid> Attachments { get; } = new List<Guid>();
        public List<Extension> Extensions { get; } = new List<Extension>();
        public DateTime? RecallDate { get; set; }
        public string RecallReason { get; set; }
        public HashSet<string> RetrievedBy { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public IEnumerable<string> Recipients => To.Concat(Cc).Concat(Bcc);

        public bool IsSent => Status == "MESSAGE_SENT" || Status == "RECALLED";
    }

    public class StoredAttachment
    {
        public Guid Guid { get; set; } = Guid.NewGuid();
        public Guid MessageGuid { get; set; }
        public Account Uploader { get; set; }
        public string FileName { get; set; }
        public long Length { get; set; }
        public DateTime UploadDate { get; set; } = DateTime.UtcNow;
        public DateTime? ESignatureDeadline { get; set; }
        public string Type { get; set; } = "Standard";
        public List<AttachmentPlaceholderChunk> Chunks { get; } = new List<AttachmentPlaceholderChunk>();
        public Dictionary<int, byte[]> Data { get; } = new Dictionary<int, byte[]>();
        public List<Signature> Signatures { get; } = new List<Signature>();
        public List<SignatureDraft> DraftSignatures { get; } = new List<SignatureDraft>();

        public bool IsComplete => Chunks.All(c => Data.ContainsKey(c.ChunkNumber));

        public string Status => IsComplete ? "Uploaded" : Data.Count > 0 ? "Uploading" : "Created";

        public byte[] Content() => Chunks.OrderBy(c => c.ChunkNumber).SelectMany(c => Data[c.ChunkNumber]).ToArray();
    }

    public class ZipJob
    {
        public Guid Guid { get; set; } = Guid.NewGuid();
        public Account Owner { get; set; }
        public int PercentComplete { get; set; }
        public string Status { get; set; } = "Processing";
        public byte[] Data { get; set; }
    }

    public class DownloadTokenInfo
    {
        public Guid Token { get; set; } = Guid.NewGuid();
        public Guid AttachmentGuid { get; set; }
        public DateTime Expires { get; set; }
    }

    public class SupportReport
    {
        public DateTime Received { get; set; } = DateTime.UtcNow;
        public string Command { get; set; }
        public string EmailAddress { get; set; }
        public Dictionary<string, string> Fields { get; } = new Dictionary<string, string>();
        public string FileName { get; set; }
        public byte[] File { get; set; }
    }

    public class Store
    {
        public TimeSpan SessionLifetime { get; set; } = TimeSpan.FromMinutes(30);
        public TimeSpan ConfirmationLifetime { get; set; } = TimeSpan.FromDays(1);
        public int ChunkSize { get; set; } = 1024 * 1024;

        public List<Portal> Portals { get; } = new List<Portal>();
        public Dictionary<string, SessionInfo> Sessions { get; } = new Dictionary<string, SessionInfo>();
        public Dictionary<string, AuthTokenInfo> AuthTokens { get; } = new Dictionary<string, AuthTokenInfo>();
        public Dictionary<Guid, StoredMessage> Messages { get; } = new Dictionary<Guid, StoredMessage>();
        public Dictionary<Guid, StoredAttachment> Attachments { get; } = new Dictionary<Guid, StoredAttachment>();
        public Dictionary<Guid, ZipJob> Zips { get; } = new Dictionary<Guid, ZipJob>();
        public Dictionary<Guid, DownloadTokenInfo> DownloadTokens { get; } = new Dictionary<Guid, DownloadTokenInfo>();
        public List<TrackingDetail> Tracking { get; } = new List<TrackingDetail>();
        public List<SupportReport> SupportReports { get; } = new List<SupportReport>();

        public Portal AddPortal(Guid guid, string name, string code)
        {
            var portal = new Portal { Guid = guid, Name = name, Code = code };
            portal.Settings.ServiceName = name;
            portal.Settings.ServiceCode = code;
            // Every feature switched on; DisableOLStore switches a feature (storing in Outlook) off, so it stays off.
            foreach (var p in typeof(GetServiceSettingsResponse).GetProperties().Where(p => p.PropertyType == typeof(BoolFeature)))
                p.SetValue(portal.Settings, new BoolFeature { Enabled = p.Name != nameof(GetServiceSettingsResponse.DisableOLStore) });
            lock (this)
                Portals.Add(portal);
            return portal;
        }

        public Account AddUser(Portal portal, string email, string password)
        {
            var user = new Account { Portal = portal, Email = email, Password = password, FirstName = email.Split('@')[0] };
            lock (this)
                portal.Users.Add(user);
            return user;
        }

        public Portal FindPortal(Guid guid) => Portals.FirstOrDefault(p => p.Guid == guid);

        public SessionInfo NewSession(Account user)
        {
            var session = new SessionInfo { Token = Guid.NewGuid().ToString("D"), User = user, LastUse = DateTime.UtcNow };
            lock (this)
                Sessions[session.Token] = session;
            return session;
        }

        /// <summary>The live session of that token on the portal, renewed by its use; null when unknown or idle too long.</summary>
        public SessionInfo FindSession(string token, Portal portal)
        {
            lock (this)
            {
                if (string.IsNullOrEmpty(token) || !Sessions.TryGetValue(token, out var session) || session.User.Portal != portal)
                    return null;
                if (DateTime.UtcNow - session.LastUse > SessionLifetime)
                {
                    Sessions.Remove(token);
                    return null;
                }
                session.LastUse = DateTime.UtcNow;
                return session;
            }
        }

        public void Track(StoredMessage message, Account actor, string type, StoredAttachment attachment = null, string clientName = null, string clientVersion = null, string ip = null)
        {
            lock (this)
                Tracking.Add(new TrackingDetail
                {
                    OwnerUserGuid = message.Sender.Guid,
                    OwnerUserEmail = message.Sender.Email,
                    ActorUserGuid = actor.Guid,
                    ActorUserEmail = actor.Email,
                    MessageGuid = message.Guid,
                    AttachmentGuid = attachment?.Guid,
                    AttachmentName = attachment?.FileName,
                    TrackingType = type,
                    Date = DateTime.UtcNow,
                    ClientName = clientName,
                    ClientVersion = clientVersion,
                    IpAddress = ip,
                    MessageSubject = message.Subject,
                });
        }
    }
}
