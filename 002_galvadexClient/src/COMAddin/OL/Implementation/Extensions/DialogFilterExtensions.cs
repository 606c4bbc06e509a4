using System.Linq;

namespace galvadex.Client.COMAddin.OL.Implementation.Extensions
{
    public static class DialogFilterExtensions
    {
        /// <summary>
        /// File-dialog filter from groups of { label, extension, extension, ... }, e.g.
        /// { "Images", "jpg", "png" } gives "Images (*.jpg;*.png)|*.jpg;*.png"; groups are joined with '|'.
        /// </summary>
        public static string AsDialogFilter(this string[][] groups)
        {
            return string.Join("|", groups.Select(g =>
            {
                var patterns = string.Join(";", g.Skip(1).Select(ext => "*." + ext));
                return $"{g[0]} ({patterns})|{patterns}";
            }));
        }
    }
}
