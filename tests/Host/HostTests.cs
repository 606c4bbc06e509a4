using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using AddinExpress.MSO;
using Microsoft.Office.Interop.Outlook;
using Xunit;

namespace Tests.Host
{
    /// <summary>A module as the add-in's designer writes one: components in fields, handlers wired in the constructor.</summary>
    [ProgId("OutlookToolbar.AddinModule")]
    public class HostTestModule : ADXAddinModule
    {
        readonly System.ComponentModel.IContainer components = new System.ComponentModel.Container();
        ADXRibbonTab rtabMain;
        ADXRibbonButton adxrbSecure;
        ADXRibbonButton adxrbBroken;
        ADXOutlookAppEvents adxolEvents;

        public readonly List<string> Log = new List<string>();

        public HostTestModule()
        {
            rtabMain = new ADXRibbonTab(components) { Id = "tab", Caption = "Secure", Ribbons = ADXRibbons.msrOutlookExplorer };
            adxrbSecure = new ADXRibbonButton(components) { Id = "secure", Caption = "New secure" };
            adxrbBroken = new ADXRibbonButton(components) { Id = "broken", Caption = "Broken" };
            rtabMain.Controls.Add(adxrbSecure);
            rtabMain.Controls.Add(adxrbBroken);
            adxrbSecure.OnClick += (s, control, pressed) => Log.Add("click " + control.Id + " in " + (control.Context is Explorer ? "explorer" : "?"));
            adxrbBroken.OnClick += (s, control, pressed) => throw new InvalidOperationException("handler failed");
            adxolEvents = new ADXOutlookAppEvents(components);
            adxolEvents.ItemSend += (s, e) =>
            {
                Log.Add("ItemSend " + ((_MailItem)e.Item).Subject);
                e.Cancel = ((_MailItem)e.Item).Subject.StartsWith("hold");
            };
            AddinInitialize += (s, e) => Log.Add("AddinInitialize");
            OnRibbonBeforeLoad += (s, e) => Log.Add("OnRibbonBeforeLoad " + e.RibbonId);
            OnRibbonLoaded += (s, ribbon) => Log.Add("OnRibbonLoaded");
            AddinStartupComplete += (s, e) => Log.Add("AddinStartupComplete " + HostMajorVersion);
            AddinBeginShutdown += (s, e) => Log.Add("AddinBeginShutdown");
            OnError += e => { Log.Add("OnError " + e.ADXError.Message); e.Handled = true; };
        }
    }

    public class HostTests
    {
        static (OutlookHost.Host host, HostTestModule module, StringWriter output) Start()
        {
            var output = new StringWriter();
            var host = new OutlookHost.Host(output);
            var type = OutlookHost.Host.FindModuleType(typeof(HostTestModule).Assembly);
            Assert.True(host.Start(type, "Tester", "tester@localhost"));
            return (host, (HostTestModule)host.Module, output);
        }

        [Fact]
        public void Host_starts_the_module_in_the_framework_order_and_a_click_reaches_its_handler()
        {
            var (host, module, output) = Start();
            Assert.Equal(new[] { "AddinInitialize", "OnRibbonBeforeLoad Microsoft.Outlook.Explorer", "OnRibbonLoaded", "AddinStartupComplete 16" }, module.Log);

            Assert.True(host.Execute("click adxrbBroken"));
            Assert.True(host.Execute("click adxrbSecure"));
            Assert.False(host.Execute("quit"));

            Assert.Equal(new[] { "OnError handler failed", "click secure in explorer", "AddinBeginShutdown" }, module.Log.Skip(4));
            Assert.Contains("error (OnError): InvalidOperationException: handler failed", output.ToString());
        }

        [Fact]
        public void Send_raises_ItemSend_first_and_a_cancelled_send_files_nothing_in_Sent_Items()
        {
            var (host, module, _) = Start();
            var sent = host.Outlook.Session.GetDefaultFolder(OlDefaultFolders.olFolderSentMail);

            host.Execute("new to=someone@example.test subject=\"hold this\" body=text");
            host.Execute("send");
            Assert.Equal(0, sent.Items.Count);
            Assert.NotNull(host.Outlook.ActiveInspector());

            host.Execute("new to=someone@example.test subject=\"go\" body=text");
            host.Execute("send");
            Assert.Equal(new[] { "ItemSend hold this", "ItemSend go" }, module.Log.Where(l => l.StartsWith("ItemSend")));
            Assert.Equal("go", ((_MailItem)sent.Items[1]).Subject);
        }
    }
}
