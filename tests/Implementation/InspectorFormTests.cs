using System;
using System.Reflection;
using galvadex.Client.COMAddin.OL;
using Microsoft.Office.Interop.Outlook;
using Tests.Libs;
using Xunit;

namespace Tests.Implementation
{
    /// <summary>
    /// "Send secure" in a compose window acts on the window's inspector form, which the module finds
    /// among the forms of its designer's inspector-pane items (GetActiveInspectorForm).
    /// </summary>
    [Collection("CConfig")]
    public class InspectorFormTests : IDisposable
    {
        private readonly ApplicationClass outlook = new ApplicationClass("Tests", "Ann", "ann@example.test");

        public InspectorFormTests() => LibsLog.UseTempFolder();

        public void Dispose() => AddinModuleWithoutWpf.Release();

        [Fact]
        public void ComposeWindowsInspectorFormIsFound()
        {
            var module = AddinModuleWithoutWpf.Create(outlook);
            typeof(AddinModule).GetMethod("InitializeComponent", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(module, null);
            module.ConnectHost(outlook, "");
            var mail = (MailItemClass)outlook.CreateItem(OlItemType.olMailItem);
            mail.To = "bob@example.test";
            mail.Subject = "Quarterly figures";

            mail.Display();

            Assert.NotNull(module.GetActiveInspectorForm(mail));
        }
    }
}
