/*
 * Mirrors MAPI property-type values and SaveChanges flags as uint enums, so they can be passed
 * straight to MAPI calls.
 */
namespace galvadex.Client
{
    /// <summary>
    /// Extended MAPI constants (mapidefs.h) used with IMAPIProp.
    /// </summary>
    public static class MAPIENUMS
    {
        /// <summary>
        /// A MAPI property tag carries one of these types in its low 16 bits.
        /// </summary>
        public enum MAPIPROPTYPE : uint
        {
            PT_UNSPECIFIED = 0x0000,
            PT_NULL = 0x0001,
            PT_I2 = 0x0002,
            PT_LONG = 0x0003,
            PT_BOOLEAN = 0x000B,
            PT_OBJECT = 0x000D,
            PT_I8 = 0x0014,
            PT_STRING8 = 0x001E,
            PT_UNICODE = 0x001F,
            PT_SYSTIME = 0x0040,
            PT_CLSID = 0x0048,
            PT_BINARY = 0x0102
        }

        /// <summary>
        /// Each value is a single bit.
        /// </summary>
        public enum MAPI_SAVE_CHANGES : uint
        {
            KEEP_OPEN_READONLY = 0x00000001,
            KEEP_OPEN_READWRITE = 0x00000002,
            FORCE_SAVE = 0x00000004
        }
    }
}
