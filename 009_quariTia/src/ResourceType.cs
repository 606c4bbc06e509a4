/*
 * Lists three resource groups; ErrorCommon shares its name with the generated error-text class.
 */
namespace quariTia
{
    public enum ResourceType
    {
        Common, Mobile, ErrorCommon
    }
}
