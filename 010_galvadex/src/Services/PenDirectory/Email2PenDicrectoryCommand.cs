/*
 * Lists the PEN directory commands, each with a Description attribute giving its wire name.
 * Missing comes first, so it has value 0 and is the type's default.
 */
using System.ComponentModel;
using galvadex.Security;

namespace galvadex.Services.PenDirectory
{
    public enum Email2PenDicrectoryCommand
    {
        [Description("missing")]
        Missing,
        [Description("singleSignOn")]
        SingleSignOn,
        [Description("getPenInfo")]
        GetPenInfo,
        [Description("getPingInfo")]
        GetPingInfo,
        [Description("getMessageInfo")]
        GetMessageInfo
    }
}
