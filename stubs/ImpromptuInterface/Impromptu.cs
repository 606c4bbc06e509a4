// Stand-in for ImpromptuInterface: ActLike<T>() makes an object act as an interface it does not implement.
// A proxy type implementing T is emitted once per interface; each of its members calls the
// target's member of the same name (property, method or event) by reflection.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

namespace ImpromptuInterface
{
    public static class Impromptu
    {
        static readonly ModuleBuilder module =
            AssemblyBuilder.DefineDynamicAssembly(new AssemblyName("ImpromptuInterfaceProxies"), AssemblyBuilderAccess.Run)
                .DefineDynamicModule("ImpromptuInterfaceProxies");
        static readonly ConcurrentDictionary<Type, Type> proxies = new ConcurrentDictionary<Type, Type>();
        static int counter;

        /// <summary>Returns <paramref name="originalDynamic"/> as <typeparamref name="TInterface"/> (itself when it already is one).</summary>
        public static TInterface ActLike<TInterface>(this object originalDynamic, params Type[] otherInterfaces) where TInterface : class
        {
            if (originalDynamic == null)
                return null;
            if (originalDynamic is TInterface already && otherInterfaces.Length == 0)
                return already;
            // otherInterfaces is ignored here, and the proxy implements only TInterface and the
            // interfaces it inherits; ImpromptuInterface makes the proxy implement the extra
            // interfaces as well.
            var type = proxies.GetOrAdd(typeof(TInterface), Build);
            return (TInterface)Activator.CreateInstance(type, originalDynamic);
        }

        /// <summary>The object a proxy stands for.</summary>
        public static object UndoActLike(this object proxy) => proxy is ActLikeProxy p ? p.Original : proxy;

        static IEnumerable<Type> AllInterfaces(Type t) => new[] { t }.Concat(t.GetInterfaces());

        static Type Build(Type iface)
        {
            if (!iface.IsInterface)
                throw new ArgumentException(iface + " is not an interface.");
            var tb = module.DefineType("ActLike_" + iface.Name + "_" + System.Threading.Interlocked.Increment(ref counter),
                TypeAttributes.Public | TypeAttributes.Class | TypeAttributes.Sealed, typeof(ActLikeProxy));
            tb.AddInterfaceImplementation(iface);
            foreach (var i in iface.GetInterfaces())
                tb.AddInterfaceImplementation(i);

            var ctor = tb.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard, new[] { typeof(object) });
            var il = ctor.GetILGenerator();
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldarg_1);
            il.Emit(OpCodes.Call, typeof(ActLikeProxy).GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new[] { typeof(object) }, null));
            il.Emit(OpCodes.Ret);

            var invoke = typeof(ActLikeProxy).GetMethod(nameof(ActLikeProxy.Invoke), BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (var m in AllInterfaces(iface).SelectMany(i => i.GetMethods()))
            {
                var ps = m.GetParameters();
                var mb = tb.DefineMethod(m.DeclaringType.FullName + "." + m.Name,
                    MethodAttributes.Private | MethodAttributes.Virtual | MethodAttributes.Final | MethodAttributes.HideBySig | MethodAttributes.NewSlot,
                    m.ReturnType, ps.Select(p => p.ParameterType).ToArray());
                var g = mb.GetILGenerator();
                var args = g.DeclareLocal(typeof(object[]));
                g.Emit(OpCodes.Ldc_I4, ps.Length);
                g.Emit(OpCodes.Newarr, typeof(object));
                g.Emit(OpCodes.Stloc, args);
                for (var i = 0; i < ps.Length; i++)
                {
                    var pt = ps[i].ParameterType;
                    g.Emit(OpCodes.Ldloc, args);
                    g.Emit(OpCodes.Ldc_I4, i);
                    g.Emit(OpCodes.Ldarg, i + 1);
                    if (pt.IsByRef)
                    {
                        pt = pt.GetElementType();
                        g.Emit(OpCodes.Ldobj, pt);
                    }
                    if (pt.IsValueType || pt.IsGenericParameter)
                        g.Emit(OpCodes.Box, pt);
                    g.Emit(OpCodes.Stelem_Ref);
                }
                g.Emit(OpCodes.Ldarg_0);
                g.Emit(OpCodes.Ldstr, m.Name);
                g.Emit(OpCodes.Ldloc, args);
                g.Emit(OpCodes.Ldtoken, m.ReturnType == typeof(void) ? typeof(object) : m.ReturnType);
                g.Emit(OpCodes.Call, typeof(Type).GetMethod(nameof(Type.GetTypeFromHandle)));
                g.Emit(OpCodes.Call, invoke);
                if (m.ReturnType == typeof(void))
                    g.Emit(OpCodes.Pop);
                else if (m.ReturnType.IsValueType)
                    g.Emit(OpCodes.Unbox_Any, m.ReturnType);
                else
                    g.Emit(OpCodes.Castclass, m.ReturnType);
                g.Emit(OpCodes.Ret);
                tb.DefineMethodOverride(mb, m);
            }
            return tb.CreateType();
        }
    }

    /// <summary>The base of the emitted proxies: it forwards a call by name to the original object.</summary>
    public abstract class ActLikeProxy
    {
        protected ActLikeProxy(object original) { Original = original; }

        public object Original { get; }

        /// <summary>
        /// Members are looked up by plain reflection on the original's type, so members that an
        /// ExpandoObject or DynamicObject supplies only at run time are not found;
        /// ImpromptuInterface binds calls through the DLR, where they are.
        /// </summary>
        protected internal object Invoke(string name, object[] args, Type returnType)
        {
            var t = Original.GetType();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.FlattenHierarchy;
            object result;
            if (name.StartsWith("get_") && args.Length == 0 && t.GetProperty(name.Substring(4), flags) is PropertyInfo getter)
                result = getter.GetValue(Original);
            else if (name.StartsWith("set_") && args.Length == 1 && t.GetProperty(name.Substring(4), flags) is PropertyInfo setter)
            {
                setter.SetValue(Original, args[0]);
                result = null;
            }
            else if ((name.StartsWith("add_") || name.StartsWith("remove_")) && t.GetEvent(name.Substring(name.IndexOf('_') + 1), flags) is EventInfo ev)
            {
                if (name.StartsWith("add_")) ev.AddEventHandler(Original, (Delegate)args[0]);
                else ev.RemoveEventHandler(Original, (Delegate)args[0]);
                result = null;
            }
            else
            {
                // The first method with the right name and parameter count is called, whatever its
                // parameter types, so overloads of equal length are not told apart as they are by
                // ImpromptuInterface's binder.
                var method = t.GetMethods(flags).FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length == args.Length)
                    ?? throw new MissingMemberException(t.FullName, name);
                result = method.Invoke(Original, args);
            }
            if (result == null || returnType.IsInstanceOfType(result))
                return result;
            if (returnType.IsInterface)
                return typeof(Impromptu).GetMethod(nameof(Impromptu.ActLike)).MakeGenericMethod(returnType).Invoke(null, new[] { result, Type.EmptyTypes });
            if (returnType.IsEnum)
                return Enum.ToObject(returnType, result);
            return Convert.ChangeType(result, returnType);
        }

        public override string ToString() => Original.ToString();
    }
}
