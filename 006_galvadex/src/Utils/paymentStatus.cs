/*
 * Payment states; the implicit values start at 0 in declaration order, so reordering changes them.
 */
namespace galvadex.Utils {
    public enum paymentStatus {
        canceledreversal,
        completed,
        denied,
        expired,
        failed,
        inprogress,
        pending,
        refunded,
        reversed,
        processed,
        voided,
        unknown
    }
}
