/*
 * Account status codes, with explicit values 0 to 4.
 */
namespace galvadex.Utils {
    public enum EOlAccountStatus : int {
        Pending = 0,
        AutoConfirmed = 1,
        Authorized = 2,
        Unknown = 3,
        PendingExchange = 4,
    }
}
