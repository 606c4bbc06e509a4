/*
 * Member status codes, with explicit values 0 to 3.
 */
namespace galvadex.Utils {
    public enum EMail2MemberStatus :int {
        e2msActive=0,
        e2msIndirect=1,
        e2msBlocked=2,
        e2msUnknown=3,
    }
}
