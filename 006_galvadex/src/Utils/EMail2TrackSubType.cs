/*
 * Tracking subtypes with explicit values; e2stNull has an empty Description.
 */
using System.ComponentModel;

namespace galvadex.Utils {
    public enum EMail2TrackSubType :int {
        [Description("")]
        e2stNull=0,
        [Description("WEB")]
        e2stWeb=1,
        [Description("OL")]
        e2stOutlook=2,
        [Description("BB")]
        e2stBlackberry = 3,
    }
}
