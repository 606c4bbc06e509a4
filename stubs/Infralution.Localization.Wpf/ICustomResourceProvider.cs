// Stand-in for Infralution.Localization.Wpf (not obtainable): the provider interface that ResxExtension asks for
// keys carrying the provider's prefix.
namespace Infralution.Localization.Wpf
{
    public interface ICustomResourceProvider
    {
        /// <summary>Keys starting with this prefix go to the provider.</summary>
        string Prefix { get; }

        /// <summary>Returns the text for a key (the prefix already removed).</summary>
        string Get(string key);
    }
}
