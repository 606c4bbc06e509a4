/*
 * Selects a large or small icon, with large as zero.
 */
namespace IconHandler
{
    public enum IconSize : uint
    {
        Large = 0x0,
        Small = 0x1,
    }
}
