// Stand-in for Redemption (Interop.Redemption): RDO objects over the Outlook stand-in's objects.
namespace Redemption
{ internal class ZzPlaceholder { }
}
