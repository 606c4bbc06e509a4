/*
 * Transaction kinds with implicit values 0 to 6, in declaration order.
 */
namespace galvadex.Utils {
    public enum txnType {
        subscr_signup,
        subscr_cancel,
        subscr_failed,
        subscr_payment,
        subscr_eot,
        subscr_modify,
        unknown
    }
}
