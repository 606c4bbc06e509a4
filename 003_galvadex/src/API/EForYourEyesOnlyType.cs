/*
 * Defines the for-your-eyes-only modes, each tagged with a Description string that repeats its
 * member name.
 */
using System.ComponentModel;
using Newtonsoft.Json;
using galvadex.Utils;

namespace galvadex.API
{
    public enum EForYourEyesOnlyType
    {
        [Description("disabled")]
        disabled = 0,
        [Description("penPass")]
        penPass = 1,
        [Description("uniquePass")]
        uniquePass = 2
    }
}
