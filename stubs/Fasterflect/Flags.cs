// Stand-in for Fasterflect: Flags, the binding flags the extension methods take.
using System.Reflection;

namespace Fasterflect
{
    [System.Flags]
    public enum Flags
    {
        Instance = BindingFlags.Instance,
        Public = BindingFlags.Public,
        NonPublic = BindingFlags.NonPublic,
        InstancePublic = Instance | Public,
        InstanceAnyVisibility = Instance | Public | NonPublic,
    }
}
