using System;
using System.Reflection;
using System.Runtime.Serialization;
using AddinExpress.MSO;
using galvadex.Client.COMAddin.OL;

namespace Tests.ImplementationB
{
    /// <summary>
    /// The add-in module as AddinModule.CurrentInstance, with only its Add-in Express base part run:
    /// its own constructor creates WPF commands, which Mono cannot load. The tests set the few
    /// members the code under test reads, as the constructor and start-up would.
    /// </summary>
    internal static class AddinModuleWithoutWpf
    {
        internal static AddinModule Create(object hostApplication)
        {
            var module = (AddinModule)FormatterServices.GetUninitializedObject(typeof(AddinModule));
            GC.SuppressFinalize(module);
            typeof(ADXAddinModule).GetConstructor(Type.EmptyTypes).Invoke(module, null);
            typeof(ADXAddinModule).GetProperty("HostApplication").SetValue(module, hostApplication);
            return module;
        }

        internal static void Set(AddinModule module, string member, object value)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            var property = typeof(AddinModule).GetProperty(member, flags);
            if (property != null)
                property.SetValue(module, value);
            else
                typeof(AddinModule).GetField(member, flags).SetValue(module, value);
        }

        /// <summary>Makes ADXAddinModule.CurrentInstance a module that is no AddinModule again.</summary>
        internal static void Release() => new ADXAddinModule();
    }
}
