using System;
using System.Runtime.Serialization;
using AddinExpress.MSO;
using galvadex.Client.COMAddin.OL;

namespace Tests.ImplementationB
{
    /// <summary>
    /// The add-in module as AddinModule.CurrentInstance, with only its Add-in Express base part run:
    /// its own constructor creates WPF commands, which Mono cannot load. The host application is
    /// set as Add-in Express sets it.
    /// </summary>
    internal static class AddinModuleWithoutWpf
    {
        internal static AddinModule Create(object hostApplication)
        {
            var module = (AddinModule)FormatterServices.GetUninitializedObject(typeof(AddinModule));
            GC.SuppressFinalize(module);
            typeof(ADXAddinModule).GetConstructor(Type.EmptyTypes).Invoke(module, null);
            module.ConnectHost(hostApplication, "");
            return module;
        }

        /// <summary>Makes ADXAddinModule.CurrentInstance a module that is no AddinModule again.</summary>
        internal static void Release() => new ADXAddinModule();
    }
}
