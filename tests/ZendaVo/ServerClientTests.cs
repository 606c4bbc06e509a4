/*
 * Runs ZendaVoClient and helpers built on it against a BackendServer started on a free port for
 * each test, with one portal, two users and a client for the first user. NewClient gives each user
 * a separate cache folder under cacheRoot, and Call returns just the response. Served counts
 * logged requests whose path ends as given. SendWithFile builds a sent message with a 25-byte file
 * registered on it. Tests set up state through server.Store and the portal, drive it through the
 * client, and check both the client's results and what the server recorded. Binding is the minimal
 * IAccountBinding the client needs, and the queue tests reuse it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using MelraRia.ClientLib;
using MelraRia.ClientLib.Attachments;
using MelraRia.ClientLib.Models;
using MelraRia.ClientLib.Utilities;
using RestSharp;
using Server;
using galvadex.Client;
using galvadex.Client.COMAddin.OL.Implementation.Activations;
using galvadex.Client.COMAddin.OL.Legacy;
using galvadex.Client.COMAddin.OL.Legacy.Messaging;
using ServiceStack;
using torvelia.MessageEnvelope;
using Xunit;
using ZendaVo.API.ServiceModel;
using ZendaVo.Messaging.API.ServiceModel.Entities;
using ZendaVo.Messaging.API.ServiceModel.Enumerations;
using ZendaVo.Messaging.API.ServiceModel.Services;
using SearchAttachments = ZendaVo.Messaging.API.ServiceModel.Services.SearchAttachments;
using GetServiceSettings = ZendaVo.Messaging.API.ServiceModel.Services.GetServiceSettings;

namespace Tests.ZendaVo
{
    /// <summary>The client library against the stand-in server, started on a free port for each test.</summary>
    public class ServerClientTests : IDisposable
    {
        /// <summary>
        /// A new server per test instance, so no two tests share a store or a request log.
        /// </summary>
        private readonly BackendServer server = new BackendServer(BackendServer.FreePort());
        private readonly Portal portal;
        private readonly Binding binding;
        /// <summary>
        /// One folder per instance; each user's ClientCache lives in a subfolder named by the
        /// address, and the registration test also writes mail files here.
        /// </summary>
        private readonly string cacheRoot = Path.Combine(Path.GetTempPath(), "zv-cache-" + Guid.NewGuid().ToString("N"));
        private readonly ZendaVoClient client;

        public ServerClientTests()
        {
            portal = server.Store.AddPortal(Guid.NewGuid(), "Test portal", "TEST");
            server.Store.AddUser(portal, "ann@example.test", "secret");
            server.Store.AddUser(portal, "bob@example.test", "secret");
            server.Start();
            // Created after Start; binding holds this client's session and auth tokens, which
            // several tests overwrite.
            client = NewClient("ann@example.test", out binding);
        }

        private ZendaVoClient NewClient(string user, out Binding b)
        {
            b = new Binding { PortalGuid = portal.Guid, PortalUser = user, BaseUrl = server.ServiceUrl(portal.Guid) };
            return new ZendaVoClient(new Uri(b.BaseUrl), b, "Tests", "1.0.0.0", new ClientCache(Path.Combine(cacheRoot, user)));
        }

        /// <summary>
        /// Uses the ExecuteTaskAsync overload that takes no Method and hands back only the
        /// Response.
        /// </summary>
        private static async Task<T> Call<T>(ZendaVoClient c, IReturn<T> request) where T : class, new() =>
            (await c.ExecuteTaskAsync(request, CancellationToken.None)).Response;

        /// <summary>
        /// Ann's message to bob, sent the way the add-in sends it: its file pre-created on it, the bytes left for
        /// QueueMonitor (uploaded by the caller, after the send).
        /// </summary>
        private async Task<(Guid Message, MelraRiaAttachment File, SendMessageResponse Sent)> SendWithFile(MessageOptions options = null, string password = null)
        {
            // Ten-byte chunks split the 25-byte file into 10, 10 and 5.
            server.Store.ChunkSize = 10;
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllBytes(path, Enumerable.Range(0, 25).Select(i => (byte)('a' + i)).ToArray());
            await LogIn();
            var guid = (await Call(client, new PreCreateMessage { ActionCode = "N" })).MessageGuid;
            // The second user is the only recipient, and options, null by default, set the
            // message's options such as FYEO.
            await Call(client, new SaveMessage { MessageGuid = guid, To = new List<string> { "bob@example.test" }, Subject = "Q3", MessageOptions = options });
            var file = new MelraRiaAttachment(path);
            // With true the file is registered on the message but its chunks are not sent; callers
            // send them later with UploadChunks.
            await new ChunkedAttachmentUploader().Upload(client, guid, new List<MelraRiaAttachment> { file }, CancellationToken.None, true);
            // Password stays null unless the caller passes one, as the FYEO test does.
            return (guid, file, await Call(client, new SendMessage { MessageGuid = guid, Password = password }));
        }

        private async Task<ZendaVoClient> Bob()
        {
            var bob = NewClient("bob@example.test", out _);
            Assert.True(await bob.Login("bob@example.test", "secret", CancellationToken.None));
            return bob;
        }

        public void Dispose() => server.Dispose();

        private async Task LogIn()
        {
            Assert.True(await client.Login("ann@example.test", "secret", CancellationToken.None));
        }

        /// <summary>
        /// Counts every logged request whose path ends with pathEnd, retries included.
        /// </summary>
        private int Served(string pathEnd) => server.RequestLog.Count(r => r.EndsWith(pathEnd));

        [Fact]
        public async Task CallSendsSessionAndJsonAndReadsTheAnswer()
        {
            await LogIn();
            var guid = (await client.ExecuteTaskAsync(new PreCreateMessage { ActionCode = "NEW" }, Method.POST, CancellationToken.None)).Response.MessageGuid;
            await client.ExecuteTaskAsync(new SaveMessage { MessageGuid = guid, To = new List<string> { "bob@example.test" }, Subject = "Q3", Body = "figures" }, Method.PUT, CancellationToken.None);

            var message = (await client.ExecuteTaskAsync(new GetMessage { MessageGuid = guid, RetrieveBody = true }, Method.GET, CancellationToken.None)).Response;

            Assert.Equal("Q3", message.Subject);
            Assert.Equal("figures", message.Body);
            Assert.Equal("bob@example.test", message.To.Single().Email);
            // A saved but unsent message reads back as DRAFT.
            Assert.Equal("DRAFT", message.Status);
        }

        [Fact]
        public async Task UnknownSessionIsAnswered811AndClientReauthenticatesThenRetries()
        {
            await LogIn();
            Assert.True(await client.GetAuthToken(CancellationToken.None));
            // Replaces the session token with one the server never issued, while the auth token
            // fetched above stays valid for re-authentication.
            binding.SessionToken = Guid.NewGuid().ToString();

            var settings = (await client.ExecuteTaskAsync(new GetUserSettings(), Method.GET, CancellationToken.None, bypassCache: true)).Response;

            Assert.Equal("ann@example.test", settings.EmailAddress);
            // A single /authenticate shows the client re-authenticated once and then retried.
            Assert.Equal(1, Served("/authenticate"));
            // The binding now holds a session the server knows.
            Assert.Contains(binding.SessionToken, server.Store.Sessions.Keys);
        }

        [Fact]
        public async Task RawRequestRetriesWithTheNewSessionAfterReauthentication()
        {
            server.Store.ChunkSize = 10;
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllBytes(path, Enumerable.Range(0, 25).Select(i => (byte)('a' + i)).ToArray());
            await LogIn();
            var messageGuid = (await Call(client, new PreCreateMessage())).MessageGuid;
            var attachment = new MelraRiaAttachment(path);
            await new ChunkedAttachmentUploader().Upload(client, messageGuid, new List<MelraRiaAttachment> { attachment }, CancellationToken.None);
            Assert.True(await client.GetAuthToken(CancellationToken.None));
            binding.SessionToken = Guid.NewGuid().ToString();

            // The raw path returns bytes, not a typed response, and must also re-authenticate and
            // retry; chunk 1 is the first ten bytes a to j.
            var bytes = await client.ExecuteTaskAsyncRaw(new DownloadAttachmentChunk { AttachmentGuid = attachment.AttachmentGuid, ChunkNumber = 1 });

            Assert.Equal(Enumerable.Range(0, 10).Select(i => (byte)('a' + i)).ToArray(), bytes);
            Assert.Equal(1, Served("/authenticate"));
        }

        [Fact]
        public async Task SynchronousCallThrowsAnApiErrorAndSendsOnce()
        {
            await LogIn();
            var guid = Guid.NewGuid();

            // The guid was never pre-created, so the server answers the save with an API error,
            // code 929.
            var error = Assert.Throws<ZendaVoServicesException>(() => client.ExecuteTask(new SaveMessage { MessageGuid = guid, Subject = "Q3" }, Method.PUT, true));

            Assert.Equal("929", error.Response.ErrorCode);
            // A single request shows the synchronous path sent once and did not retry on this
            // error.
            Assert.Equal(1, Served($"/messages/{guid:D}/save"));
        }

        [Fact]
        public async Task CachedGetIsServedFromTheCache()
        {
            await LogIn();
            var guid = (await client.ExecuteTaskAsync(new PreCreateMessage(), Method.POST, CancellationToken.None)).Response.MessageGuid;

            var first = await client.ExecuteTaskAsync(new GetMessage { MessageGuid = guid }, Method.GET, CancellationToken.None);
            var second = await client.ExecuteTaskAsync(new GetMessage { MessageGuid = guid }, Method.GET, CancellationToken.None);

            // The second identical GET comes from the client cache, so the server logged only one
            // request for the message path.
            Assert.False(first.FromCache);
            Assert.True(second.FromCache);
            Assert.Equal(guid, second.Response.Guid);
            Assert.Equal(1, Served($"/messages/{guid:D}"));
        }

        [Fact]
        public async Task RetrievedMessageCarriesItsBodyAndIsCachedUnderTheKeyTheRecallReads()
        {
            await LogIn();
            var guid = (await Call(client, new PreCreateMessage())).MessageGuid;
            await Call(client, new SaveMessage { MessageGuid = guid, Subject = "Q3", Body = "figures" });

            // as MessageRetriever asks for it; RecallMessageCommand and the recalled-parent check read it back
            await client.ExecuteTaskAsync(new GetMessage { MessageGuid = guid }, Method.GET, CancellationToken.None, bypassCache: true);

            // The fetch bypassed reading the cache but still stored its result under the key a
            // plain GetMessage request builds, body included.
            Assert.Equal("figures", client.LookInCache(new GetMessage { MessageGuid = guid }).Body);
        }

        [Fact]
        public async Task SettingsAreFetchedAgainWhenTheirVersionHeaderChanges()
        {
            await LogIn();
            await client.ExecuteTaskAsync(new GetUserAliases(), Method.GET, CancellationToken.None, bypassCache: true);
            // Counted before the change, so the assertion below checks exactly one more settings
            // fetch.
            var fetched = Served("/service/settings");
            SessionSettingsChangedEventArgs changed = null;
            client.SettingsChanged += (s, e) => changed = e;

            // Changing portal settings changes SettingsVersion, and the next call that sees the
            // new version fetches settings again and raises SettingsChanged.
            portal.UpdateSettings(s => s.AsyncUploadThreshold = 7);
            await client.ExecuteTaskAsync(new GetUserAliases(), Method.GET, CancellationToken.None, bypassCache: true);

            Assert.Equal(fetched + 1, Served("/service/settings"));
            Assert.Equal(7, changed.NewServiceSettings.AsyncUploadThreshold);
            // The client's Status keeps the version it last saw.
            Assert.Equal(portal.SettingsVersion, client.Status.SettingsVersion);
        }

        [Fact]
        public async Task VersionCheckRanksTheServersBuildPartByPart()
        {
            Assert.True(await client.IsVersionSupported(6, 4, 0, 0)); // the server reports 6.5.0.0
            Assert.False(await client.IsVersionSupported(7, 0, 0, 0));
            // a build of two or three parts
            Assert.True(ZendaVoClient.CompareVersion("6.5", new Version(6, 4, 0, 0)) > 0);
            Assert.True(ZendaVoClient.CompareVersion("7.1.2", new Version(7, 0, 0, 0)) > 0);
        }

        [Fact]
        public async Task AttachmentPlaceholderSwitchReachesTheClient()
        {
            await LogIn();
            portal.UpdateSettings(s => s.EnableAttachmentPlaceholders = new BoolFeature { Enabled = false });
            var settings = (await client.ExecuteTaskAsync(new GetServiceSettings(), Method.GET, CancellationToken.None, bypassCache: true)).Response;
            // A null feature would read as enabled here, so only an explicit false passes.
            Assert.False(settings.EnableAttachmentPlaceholders?.Enabled ?? true);
        }

        [Fact]
        public async Task ChunkedUploadStoresTheFileOnTheServer()
        {
            server.Store.ChunkSize = 10;
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txt");
            var content = Enumerable.Range(0, 25).Select(i => (byte)('a' + i)).ToArray();
            File.WriteAllBytes(path, content);
            await LogIn();
            var messageGuid = (await client.ExecuteTaskAsync(new PreCreateMessage(), Method.POST, CancellationToken.None)).Response.MessageGuid;
            var uploader = new ChunkedAttachmentUploader();
            var progress = new List<long>();
            // Position is the running byte total after each chunk.
            uploader.UploadProgress += (s, p) => progress.Add(p.Position);
            var attachment = new MelraRiaAttachment(path);

            await uploader.Upload(client, messageGuid, new List<MelraRiaAttachment> { attachment }, CancellationToken.None);

            var details = (await client.ExecuteTaskAsync(new GetAttachment { AttachmentGuid = attachment.AttachmentGuid }, Method.GET, CancellationToken.None)).Response;
            Assert.Equal(new long[] { 10, 20, 25 }, progress);
            Assert.Equal("Uploaded", details.Status);
            // 25 bytes in chunks of 10 make three chunks, the last one 5 bytes.
            Assert.Equal(3, details.ChunkCount);
            Assert.Equal(content, server.Store.Attachments[attachment.AttachmentGuid].Content());
        }

        [Fact]
        public async Task ESignatureDocumentIsPreCreatedWithItsTypeAndDeadline()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pdf");
            File.WriteAllText(path, "contract");
            await LogIn();
            var messageGuid = (await client.ExecuteTaskAsync(new PreCreateMessage(), Method.POST, CancellationToken.None)).Response.MessageGuid;
            // as AttachmentHandler hands an e-signature document to the queue
            var document = new MelraRiaAttachment(path) { AttachmentType = AttachmentTypeEnum.ESign, Deadline = DateTime.Now.AddDays(7) };

            // Registers the document on the message without sending its bytes, which is enough for
            // its type and deadline to reach the server.
            await new ChunkedAttachmentUploader().Upload(client, messageGuid, new List<MelraRiaAttachment> { document }, CancellationToken.None, true);

            var details = (await client.ExecuteTaskAsync(new GetAttachment { AttachmentGuid = document.AttachmentGuid }, Method.GET, CancellationToken.None, bypassCache: true)).Response;
            Assert.Equal("ESign", details.Type);
            // Both sides are compared in UTC and allowed up to a second apart, so offset or
            // sub-second differences from the round trip don't fail the check.
            Assert.True((details.ESignatureDeadline.Value.ToUniversalTime() - document.Deadline.Value.ToUniversalTime()).Duration() < TimeSpan.FromSeconds(1));
        }

        [Fact]
        public async Task DirectoryPointsTheBindingAtThePortalsServiceAndKnowsNoOtherPortal()
        {
            // DirectoryUrl is static and is pointed at this server before the instance is created.
            DirectoryClient.DirectoryUrl = server.DirectoryUrl;
            DirectoryClient.CreateInstance("Tests", "1.0.0.0");
            // Holds only the portal guid, and UpdateBinding fills in BaseUrl from the directory.
            var fresh = new Binding { PortalGuid = portal.Guid };

            Assert.True(await DirectoryClient.Instance.UpdateBinding(fresh));
            Assert.Equal(server.ServiceUrl(portal.Guid), fresh.BaseUrl);
            // An unknown portal guid gives a null second item rather than an exception.
            Assert.Null((await DirectoryClient.Instance.GetPortalInformation(Guid.NewGuid(), CancellationToken.None)).Item2);
        }

        [Fact]
        public async Task SentMessageCarriesItsFileAndASignatureTheAddinReadsAndItsRecipientForwardsTheFile()
        {
            var (guid, file, sent) = await SendWithFile();

            // Both the text and the HTML notification bodies must carry the key block that FindE2K
            // reads.
            foreach (var body in new[] { sent.NotificationBodyText, sent.NotificationBodyHtml })
            {
                Assert.True(CE2mItem.FindE2K(body, out CMessageKey key, out int _, out int _, out Ee2mRetrievalStatus status));
                Assert.Equal(guid.ToString("D"), key.mailGUID);
                Assert.Equal(portal.Guid.ToString("D"), key.penGuid);
                Assert.Equal(Ee2mRetrievalStatus.rsPelleMex, status);
            }
            // The message was sent with its file registered but empty, and only after these chunks
            // does it list the file as Uploaded.
            await new ChunkedAttachmentUploader().UploadChunks(client, file, CancellationToken.None);
            Assert.Equal("Uploaded", (await Call(client, new GetMessage { MessageGuid = guid })).Attachments.Single().Status);

            var bob = await Bob();
            // The recipient forwards with action F and the sent message as parent, then links the
            // existing attachment instead of uploading it again.
            var forward = (await Call(bob, new PreCreateMessage { ActionCode = "F", ParentGuid = guid })).MessageGuid;
            await Call(bob, new LinkAttachment { MessageGuid = forward, AttachmentGuid = file.AttachmentGuid });
            Assert.Contains(file.AttachmentGuid, server.Store.Messages[forward].Attachments);
        }

        [Fact]
        public async Task ReplyToAnFyeoMessageGivesItsPasswordInPreCreateMessageAndAMissingOrWrongOneGetsTheAddinsCodes()
        {
            // The message requires the unique password pw, which a reply's PreCreateMessage must
            // give.
            var (guid, _, _) = await SendWithFile(new MessageOptions { FYEOType = "UniquePassword" }, "pw");
            var bob = await Bob();
            // Returns null when the pre-create succeeds, or else the server's error code as text.
            async Task<string> Reply(string password)
            {
                try
                {
                    await Call(bob, new PreCreateMessage { ActionCode = "R", ParentGuid = guid, Password = password });
                    return null;
                }
                catch (ZendaVoServicesException e)
                {
                    return e.Response.ErrorCode;
                }
            }

            // A missing password and a wrong one both get the integer text of rjFyeoPasswordWrong,
            // the code the add-in handles.
            Assert.Equal(((int)EE2mReject.rjFyeoPasswordWrong).ToString(), await Reply(null));
            Assert.Equal(((int)EE2mReject.rjFyeoPasswordWrong).ToString(), await Reply("wrong"));
            Assert.Null(await Reply("pw"));
        }

        [Fact]
        public async Task AuditFindsAFileByItsOwnHashOnly()
        {
            var (_, file, _) = await SendWithFile();
            await new ChunkedAttachmentUploader().UploadChunks(client, file, CancellationToken.None);
            // Lower-case hex of the file's SHA-256, with the dashes BitConverter inserts removed.
            var hash = BitConverter.ToString(SHA256.Create().ComputeHash(File.ReadAllBytes(file.SourceFileFullPath))).Replace("-", "").ToLowerInvariant();
            async Task<int> Audit(string algorithm, string value) =>
                (await Call(client, new SearchAttachments { Page = 1, PageSize = 25, Filter = new SearchAttachmentFilter { HashAlgorithm = algorithm, HashValue = value } })).Results.Count;

            Assert.Equal(1, await Audit("SHA2_256", hash));
            Assert.Equal(0, await Audit("SHA2_256", new string('0', 64)));
            // The right hash under SHA3_256 finds nothing, so the algorithm name is part of the
            // match.
            Assert.Equal(0, await Audit("SHA3_256", hash));
        }

        [Fact]
        public async Task RegistrationMailCarriesTheBlockTheAddinReadsAndItsTokenConfirms()
        {
            // The server writes outgoing mail as text files into this folder, and the file read
            // below is named after the new address.
            server.MailFolder = Directory.CreateDirectory(cacheRoot).FullName;
            var newcomer = NewClient("new@example.test", out _);
            await Call(newcomer, new RegisterUser { EmailAddress = "new@example.test", Password = "pw", FirstName = "New", LastName = "Comer" });

            // Parses the registration block out of the mail text into the portal, the user and the
            // confirmation key.
            var info = RegistrationNotifications.FindRegistrationConfirmationKey(File.ReadAllText(Path.Combine(cacheRoot, "registration-new@example.test.txt")));

            Assert.Equal(portal.Guid, info.PortalGuid);
            Assert.Equal("new@example.test", info.PortalUser);
            // Confirming with the key returns a session and moves the user to Active.
            Assert.NotNull((await Call(newcomer, new ConfirmRegistration { RegistrationConfirmationToken = info.ConfirmationKey })).SessionToken);
            Assert.Equal("Active", portal.FindUser("new@example.test").State);
        }

        /// <summary>
        /// Only holds values: CommitChanges does nothing, so no change is persisted, and
        /// IsUserDrivenSso is always false.
        /// </summary>
        internal class Binding : IAccountBinding
        {
            public Guid PortalGuid { get; set; }
            public string PortalUser { get; set; }
            public string BaseUrl { get; set; }
            public string SessionToken { get; set; }
            public string AuthToken { get; set; }
            public bool IsBlocked { get; set; }
            public bool IsDefault { get; set; }
            public bool IsActivated { get; set; }
            public bool IsRegistered { get; set; }
            public bool? IsSso { get; set; }
            public bool IsUserDrivenSso => false;
            public string SsoIdProxyUrl { get; set; }
            public PublicGetServiceResponse PublicServiceInfo { get; set; }
            public GetServiceSettingsResponse ServiceSettings { get; set; }
            public GetUserSettingsResponse UserSettings { get; set; }
            public List<string> Aliases { get; set; }
            /// <summary>
            /// Joins user and portal guid with |; the queue tests compare this key against the
            /// BindingKey of a ResetSession request.
            /// </summary>
            public string GetKey() => $"{PortalUser}|{PortalGuid:D}";
            public void CommitChanges() { }
        }
    }
}
