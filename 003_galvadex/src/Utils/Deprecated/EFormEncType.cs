/*
 * Three form encoding choices with no labels; etUrlEncoded is 0 and so the default.
 */
namespace galvadex.Utils.Deprecated
{
    public enum EFormEncType
    {
        etUrlEncoded = 0,
        etMultiPart = 1,
        etSingle = 2
    }
}
