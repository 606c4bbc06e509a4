using System;

namespace galvadex.Utils.Helpers
{
    /// <summary>
    /// The extension form of galvadex.Utils.CEnumHelper that the API classes call: an enum value
    /// to the text of its [Description] and that text back to the value.
    /// </summary>
    public static class CEnumHelper
    {
        public static string GetEnumDescription(this Enum value)
        {
            return galvadex.Utils.CEnumHelper.GetEnumDescription(value);
        }

        public static E GetEnumValue<E>(this string sDescription)
        {
            return galvadex.Utils.CEnumHelper.GetEnumValue<E>(sDescription);
        }
    }
}
