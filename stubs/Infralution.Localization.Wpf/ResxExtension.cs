// Stand-in for Infralution.Localization.Wpf (not obtainable): the static hook through which localised
// markup resolves prefixed keys.
namespace Infralution.Localization.Wpf
{
    public class ResxExtension
    {
        /// <summary>The provider used for keys starting with its Prefix; null until an application sets one.</summary>
        public static ICustomResourceProvider CustomProvider { get; set; }
    }
}
