using System;
using System.Drawing;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;

namespace galvadex.Client.COMAddin.OL.Implementation.Activations
{
    /// <summary>
    /// Event data of <see cref="PortalBrandingItem.Changed"/>: the new image.
    /// </summary>
    public class PortalBrandingChangedEventArgs : EventArgs
    {
        public PortalBrandingChangedEventArgs(Image image)
        {
            Image = image;
        }

        public Image Image { get; private set; }
    }

    /// <summary>
    /// One branding image of a portal (an icon size, the banner or the favicon): where it comes
    /// from, where it is cached on disk and the loaded image. Listeners of <see cref="Changed"/>
    /// get the new image each time it is replaced through <see cref="SetImage"/>.
    /// </summary>
    public class PortalBrandingItem
    {
        /// <summary>Address of the image on the portal; null when the portal has none.</summary>
        public string Link { get; set; }

        public PortalBrandingSize BrandingType { get; set; }

        /// <summary>Path of the cached copy on disk.</summary>
        public string LocalPath { get; set; }

        private byte[] imageBytes;
        private Image image;

        /// <summary>The image's bytes; until one is set, the built-in default of the size (none for a size without one).</summary>
        public byte[] ImageBytes
        {
            get { return imageBytes ?? PortalBrandingSet.GetDefault(BrandingType); }
            set { imageBytes = value; }
        }

        public Image Image
        {
            get { return image ?? (image = ImageBytes.ToImage()); }
            set { image = value; }
        }

        /// <summary>True while the item holds a built-in default instead of the portal's image.</summary>
        public bool IsDefault { get; set; } = true;

        /// <summary>When the portal was last asked for this image; default when never.</summary>
        public DateTime LastChecked { get; set; }

        public event EventHandler<PortalBrandingChangedEventArgs> Changed;

        /// <summary>
        /// Replaces the image and tells the listeners.
        /// </summary>
        public void SetImage(byte[] bytes, Image image)
        {
            ImageBytes = bytes;
            Image = image;
            IsDefault = false;
            Changed?.Invoke(this, new PortalBrandingChangedEventArgs(image));
        }
    }
}
