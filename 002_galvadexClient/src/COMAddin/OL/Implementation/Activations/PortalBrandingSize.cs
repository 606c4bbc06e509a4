/*
 * Lists image choices: five icon sizes, a banner and a favicon.
 */
namespace galvadex.Client.COMAddin.OL.Implementation.Activations
{
    public enum PortalBrandingSize
    {
        Icon16,
        Icon24,
        Icon32,
        Icon48,
        Icon64,
        Banner,
        FavIcon,
    };
}
