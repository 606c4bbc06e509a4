using System;
using System.Reflection;
using System.Threading;
using System.Runtime.Serialization;
using AddinExpress.MSO;
using galvadex.Client.COMAddin.OL;

namespace Tests.Implementation
{
    /// <summary>
    /// The add-in module as AddinModule.CurrentInstance, with only its Add-in Express base part run:
    /// its own constructor creates WPF commands, which Mono cannot load. The host application is
    /// set as Add-in Express sets it, the shutdown token source as the module's field sets it.
    /// </summary>
    internal static class AddinModuleWithoutWpf
    {
        internal static AddinModule Create(object hostApplication)
        {
            var module = (AddinModule)FormatterServices.GetUninitializedObject(typeof(AddinModule));
            GC.SuppressFinalize(module);
            typeof(ADXAddinModule).GetConstructor(Type.EmptyTypes).Invoke(module, null);
            module.ConnectHost(hostApplication, "");
            // its own field initializer, which its constructor would run
            typeof(AddinModule).GetField("shutdownTokenSource", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(module, new CancellationTokenSource());
            return module;
        }

        /// <summary>Makes ADXAddinModule.CurrentInstance a module that is no AddinModule again.</summary>
        internal static void Release() => new ADXAddinModule();
    }
}
