/*
 * Chooses which addresses to resolve: all, sender only, or receiver only.
 */
namespace galvadex.Client.COMAddin.OL.Implementation.AddressResolution
{
    public enum EResolveWhat
    {
        All,
        SenderOnly,
        ReceivedByOnly
    }
}
