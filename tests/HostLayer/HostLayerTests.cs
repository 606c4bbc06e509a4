/*
 * Exercises the add-in's Outlook send and display handlers without an AddinModule. Each test
 * starts an ApplicationClass with an activated inbox explorer, creates a mail item and calls the
 * add-in's static handlers directly, then checks the item or the handler state. Shared static
 * state is reset in finally blocks so one test cannot leave it set for the next:
 * COlState.email2Loaded for the send tests, and the CMailItemEventHandlerCollection instance for
 * the collection test.
 */
using System.IO;
using System.Linq;
using AddinExpress.MSO;
using Microsoft.Office.Interop.Outlook;
using galvadex.Client;
using galvadex.Client.COMAddin;
using galvadex.Client.COMAddin.OL;
using galvadex.Client.COMAddin.OL.Implementation;
using galvadex.Client.COMAddin.OL.Implementation.Sending;
using galvadex.Client.COMAddin.OL.Legacy;
using galvadex.Client.COMAddin.OL.Legacy.Messaging;
using Xunit;

namespace Tests.HostLayer
{
    // Mono has no WPF: no AddinModule can be created (its instance fields reach SecureMessageViewModel, which has
    // WPF-typed fields), so COlState.adxModule stays null. These tests reach the add-in's own code that runs without it.
    public class HostLayerTests
    {
        /// <summary>
        /// Activating an explorer on the inbox before returning makes an explorer the active
        /// window, which the collection test relies on when it expects ActiveType to be Explorer.
        /// </summary>
        static ApplicationClass StartOutlook()
        {
            var app = new ApplicationClass("Outlook", "Tester", "tester@localhost");
            app.Explorers.Add(app.Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox)).Activate();
            return app;
        }

        static MailItemClass NewMail(ApplicationClass app)
        {
            var mail = (MailItemClass)app.CreateItem(OlItemType.olMailItem);
            mail.To = "someone@example.test";
            mail.Subject = "hello";
            return mail;
        }

        // As adxolEvents.ItemSend (wired by AddinModule.HookupEvents) hands Outlook's send to the add-in.
        static bool ItemSendCancels(object item)
        {
            // Cancel starts false, so a true result can only come from the handler setting it; the
            // sender is passed as null.
            var e = new ADXOlItemSendEventArgs(item, false);
            COlUIHandler.ItemSend(null, e);
            return e.Cancel;
        }

        [Fact]
        public void ItemSend_leaves_an_item_marked_by_SendStopper_alone()
        {
            var mail = NewMail(StartOutlook());
            SendStopper.Stop(mail);
            // The flag is static and shared by every test in the process, so it is set only around
            // the call and cleared in finally.
            COlState.email2Loaded = true;
            try
            {
                // The item was marked by SendStopper.Stop above, so the handler must return
                // without cancelling.
                Assert.False(ItemSendCancels(mail));
            }
            finally
            {
                COlState.email2Loaded = false;
            }
        }

        [Fact]
        public void ItemSend_cancels_the_send_when_the_view_model_lookup_fails_under_Mono()
        {
            // The lookup of the item's SecureMessageViewModel throws TypeLoadException here (no PresentationCore);
            // the handler's catch cancels, so a failure never lets a message go out unprotected.
            var mail = NewMail(StartOutlook());
            COlState.email2Loaded = true;
            try
            {
                Assert.True(ItemSendCancels(mail));
            }
            finally
            {
                COlState.email2Loaded = false;
            }
        }

        [Fact]
        public void UpdateMailItemContent_writes_the_IM_body_of_a_message_that_cannot_be_embedded()
        {
            var mail = NewMail(StartOutlook());
            var key = new CMessageKey("https://pen.mail.example", System.Guid.NewGuid().ToString(), System.Guid.NewGuid().ToString(), 7, 0, "sender@mail.example");
            var selretecItem = new CE2mItem(key, "", Ee2mRetrievalStatus.rsHidden) { imBody = "<html><body>notice</body></html>", imBodyFormat = EMail2Format.mfHtml };

            COlUIHandler.UpdateMailItemContent(mail, selretecItem, COlUIHandler.EContentType.RetrievalStatus);

            // The imBody text is followed by a line break and an HTML comment that opens with the
            // message-key marker, so the key travels inside the body.
            Assert.StartsWith("<html><body>notice\r\n<!--\r\n" + CE2mItem.MESSAGE_KEY_START, mail.HTMLBody);
        }

        [Fact]
        public void UpdateMailItemContent_writes_retrieved_HTML_content_as_HTML()
        {
            var mail = NewMail(StartOutlook());
            var key = new CMessageKey("https://pen.mail.example", System.Guid.NewGuid().ToString(), System.Guid.NewGuid().ToString(), 7, 0, "sender@mail.example");
            var selretecItem = new CE2mItem(key, "", Ee2mRetrievalStatus.rsRetrieved) { msgBody = "<html><body>secret</body></html>" };

            COlUIHandler.UpdateMailItemContent(mail, selretecItem, COlUIHandler.EContentType.ForceSecureContent);

            // ForceSecureContent with an HTML msgBody must switch the item's format to HTML, not
            // only fill in the body.
            Assert.Equal(OlBodyFormat.olFormatHTML, mail.BodyFormat);
            Assert.StartsWith("<html><body>secret\r\n<!--\r\n", mail.HTMLBody);
        }

        [Fact]
        public void Collection_creates_and_activates_a_handler_for_a_newly_opened_inspector()
        {
            var app = StartOutlook();
            var collection = CMailItemEventHandlerCollection.Instance;
            // Attaching while the inbox explorer is active gives the collection an explorer
            // handler before any inspector opens.
            CMailItemEventHandlerCollection.Attach(app);
            try
            {
                Assert.Equal(CMailItemEvents.EAttachedTo.Explorer, collection.ActiveType);
                var mail = NewMail(app);
                // OnActivate hands the activation on, then calls AddinModule.CurrentInstance, which is null under Mono.
                Assert.Throws<System.NullReferenceException>(() => mail.Display());

                // The exception is thrown after the activation was handed on, so the inspector
                // handler is already created and active.
                var handler = Assert.IsType<CInspectorMailItemEventHandler>(collection.ActiveItem);
                Assert.Same(app.ActiveInspector(), handler.Inspector);
                // The collection now holds two handlers, one for the explorer and one for the new
                // inspector.
                Assert.Equal(2, collection.Count());
            }
            finally
            {
                // Instance is shared, so it is disposed even when an assertion fails, so later
                // tests do not see handlers left attached to this application.
                collection.Dispose();
            }
        }
    }
}
