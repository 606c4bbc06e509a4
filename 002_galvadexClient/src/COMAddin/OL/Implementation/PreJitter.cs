using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using NLog;

namespace galvadex.Client.COMAddin.OL.Implementation {
    public static class PreJitter {

        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        public static void PreJitAll() {
            // Compiles methods ahead of first use on a low-priority background thread, so that
            // startup is not blocked.
            new Thread(() => {
                var assembly = Assembly.GetExecutingAssembly();
                foreach (var assemblyName in assembly.GetReferencedAssemblies().Concat(new[] { assembly.GetName() })) {
                    // Assemblies from the global assembly cache are skipped; only this assembly
                    // and its non-GAC references are prepared.
                    try {
                    var refAssembly = Assembly.Load(assemblyName);
                    // We could pre-jit these assemblies but that would mean copying all dependent assemblies from the package anywyay
                    if (refAssembly.GlobalAssemblyCache)
                        continue;
                    // Simple iteration over all assemblies, types and methods.
                    foreach (var type in refAssembly.GetTypes()) {
                        // Interfaces, generic type definitions and types with a static constructor are skipped.
                        if (type.IsInterface || type.IsGenericTypeDefinition || type.GetConstructor(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public, null, new Type[] { }, null) != null)
                            continue;
                        // DeclaredOnly keeps inherited methods from being prepared again for each
                        // derived type.
                        foreach (var methodInfo in type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly)) {
                            // Methods with generic parameters are not jitted as well as abstract methods
                            if (methodInfo.IsAbstract || methodInfo.ContainsGenericParameters || methodInfo.IsGenericMethodDefinition)
                                continue;
                            try {
                                // A method that cannot be prepared is skipped, so one failure does
                                // not stop the loop.
                                RuntimeHelpers.PrepareMethod(methodInfo.MethodHandle);
                            }
                            catch
                            {
                            }
                        }
                    }
                    }
                    catch (Exception ex) {
                        logger.Warn("Pre-jit skipped assembly " + assemblyName + ": " + ex);
                    }
                }
            }) {Priority = ThreadPriority.Lowest}.Start();
        }
    }
}
