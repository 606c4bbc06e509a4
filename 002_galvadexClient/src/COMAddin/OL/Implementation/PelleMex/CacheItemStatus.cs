/*
 * Three-state cache lookup result: missing, present but expired, or fresh.
 */
namespace galvadex.Client.COMAddin.OL.Implementation.PelleMex
{
    public enum CacheItemStatus
    {
        NotFound,
        Expired,
        Fresh
    };
}
