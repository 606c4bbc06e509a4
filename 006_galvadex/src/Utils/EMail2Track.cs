/*
 * Tracking kinds with explicit integer values. Each carries a short Description code, and
 * e2tNull's code is empty. CTracking stores these codes as text.
 */
using System.ComponentModel;

namespace galvadex.Utils {
    public enum EMail2Track : int {
        [Description("")]
        e2tNull = 0,
        [Description("ALL")]
        e2tAllTracking = 1,
        [Description("AM")]
        e2tRecievedAM = 2,
        [Description("MSG")]
        e2tRecievedMSG = 3,
        [Description("MB")]
        e2tBlocked = 4,
        [Description("MR")]
        e2tReplied = 5,
        [Description("MF")]
        e2tForwarded = 6,
        [Description("PR")]
        e2tPrinted = 7,
        [Description("DE")]
        e2tDeleted = 8,
        [Description("NA")]
        e2tNoAction = 9,
    }
}
