/*
 * Package states with implicit values 0 to 5, in declaration order.
 */
namespace galvadex.Utils {
    public enum ptStatus {
        init,
        paid,
        subscribed,
        active,
        cancelled,
        unknown
    }
}
