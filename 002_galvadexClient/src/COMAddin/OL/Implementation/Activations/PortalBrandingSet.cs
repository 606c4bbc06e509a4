/*
 * Keeps a portal's branding images by size, each taken from a disk cache, from the Branding links,
 * or from a rescaled copy of another loaded size. Items live in one dictionary keyed by
 * PortalBrandingSize, which both the indexer and RetrieveAllImageAsync fill. A missing entry is
 * built from the cached PNG under CConfig.penIconCacheFolder when that file exists, then
 * downloaded when Branding gives it a link. Downloads write the bytes back to that folder, and an
 * existing entry is rechecked once more than five minutes have passed since LastChecked. Branding
 * should be set before the first lookup: links are copied from it when an entry is created, and a
 * null Branding gives no links.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using NLog;
using RestSharp;
using MelraRia.ClientLib.Extensions;
using ZendaVo.Messaging.API.ServiceModel.Entities;
using galvadex.Client.COMAddin.OL;
using Infralution.Localization.Wpf;
using System.Diagnostics;
using galvadex.Client.COMAddin.OL.Properties;
using System.IO;
using System.Drawing;
using System.Net;

namespace galvadex.Client.COMAddin.OL.Implementation.Activations
{
    public class PortalBrandingSet
    {
        /// <summary>
        /// Built-in fallback icons, converted to bytes once on first use and shared by every
        /// instance.
        /// </summary>
        private static Lazy<byte[]> default16 = new Lazy<byte[]>(() => Properties.Toolbar.penIcon16x.ToBytes());
        private static Lazy<byte[]> default24 = new Lazy<byte[]>(() => Properties.Toolbar.penIcon24x.ToBytes());
        private static Lazy<byte[]> default32 = new Lazy<byte[]>(() => Properties.Toolbar.defaultPenIcon32x.ToBytes());
        private static Logger logger = LogManager.GetCurrentClassLogger();
        public Guid PortalGuid { get; set; }
        public Branding Branding { get; set; }

        /// <summary>
        /// Per-size cache. An entry is created once and then updated in place by downloads or
        /// rescaling.
        /// </summary>
        private Dictionary<PortalBrandingSize, PortalBrandingItem> items = new Dictionary<PortalBrandingSize, PortalBrandingItem>();

        public PortalBrandingSet(Guid portalGuid)
        {
            PortalGuid = portalGuid;
        }

        /// <summary>
        /// Only the 16, 24 and 32 pixel sizes have a built-in image; every other size gives null.
        /// </summary>
        public static byte[] GetDefault(PortalBrandingSize size)
        {
            switch (size)
            {
                case PortalBrandingSize.Icon16: return default16.Value;
                case PortalBrandingSize.Icon24: return default24.Value;
                case PortalBrandingSize.Icon32: return default32.Value;
                default: return null;
            }
        }

        /// <summary>
        /// Walks the enum values in order and awaits each download before moving to the next size.
        /// An entry flagged IsDefault is rebuilt as if it were missing. A non-default entry is
        /// rechecked only when it has a link and its LastChecked is over five minutes old.
        /// </summary>
        public async Task RetrieveAllImageAsync()
        {
            PortalBrandingItem item;
            foreach (PortalBrandingSize bType in Enum.GetValues(typeof(PortalBrandingSize)).Cast<PortalBrandingSize>())
            {
                if (items.TryGetValue(bType, out item) == true && item.IsDefault == false)
                {
                    logger.Info("Portal graphic already loaded.");
                    // For example, an entry checked six minutes ago is rechecked, while one
                    // checked four minutes ago is not.
                    if (item?.Link != null && item?.LastChecked < DateTime.Now.Subtract(TimeSpan.FromMinutes(5)))
                    {
                        await RetrieveImage(item, true);
                    }
                }
                else
                {
                    byte[] image = AttemptLoad(GetFilePath(PortalGuid, bType.ToString()));

                    if (image != null)
                    {
                        item = new PortalBrandingItem
                        {
                            Link = GetLink(bType, Branding),
                            BrandingType = bType,
                            LocalPath = GetFilePath(PortalGuid, bType.ToString())
                        };
                        item.SetImage(image, image.ToImage());
                    }
                    else
                    {
                        item = new PortalBrandingItem
                        {
                            Link = GetLink(bType, Branding),
                            BrandingType = bType,
                            ImageBytes = null,
                            Image = null,
                            LocalPath = GetFilePath(PortalGuid, bType.ToString())
                        };
                    }
                    items[bType] = item;
                    if (item?.Link != null)
                    {
                        await RetrieveImage(item, true);
                    }
                }
                // A size still without bytes, such as Icon48 with no cache file and no link, is
                // rescaled from the source GetClosestMatch picks. Banner and FavIcon get no match,
                // so they stay empty.
                if (item?.ImageBytes == null)
                {
                    PortalBrandingItem closestMatch = GetClosestMatch(bType);
                    if (closestMatch != null)
                    {
                        var size = GetSize(bType).Value;
                        item.ImageBytes = ResizeImage(closestMatch.ImageBytes, size, size);
                        item.Image = item.ImageBytes.ToImage();
                    }
                }
            }
        }

        /// <summary>
        /// Single-size counterpart of RetrieveAllImageAsync that builds a missing entry the same
        /// way. RetrieveImage is started without being awaited, but its code up to the first
        /// pending await runs before the indexer continues. That includes the blocking GET when no
        /// HEAD is sent, while a HEAD-based recheck completes later. An existing entry is used even
        /// when it is flagged IsDefault.
        /// </summary>
        public PortalBrandingItem this[PortalBrandingSize index]
        {
            get
            {
                PortalBrandingItem item;
                if (items.TryGetValue(index, out item) == false)
                {
                    byte[] image = AttemptLoad(GetFilePath(PortalGuid, index.ToString()));

                    if (image != null)
                    {
                        item = new PortalBrandingItem
                        {
                            Link = GetLink(index, Branding),
                            BrandingType = index,
                            LocalPath = GetFilePath(PortalGuid, index.ToString())
                        };
                        item.SetImage(image, image.ToImage());
                    }
                    else
                    {
                        item = new PortalBrandingItem
                        {
                            Link = GetLink(index, Branding),
                            BrandingType = index,
                            ImageBytes = null,
                            Image = null,
                            LocalPath = GetFilePath(PortalGuid, index.ToString())
                        };
                    }
                    // This branch runs only when TryGetValue found no key, so Add meets no
                    // existing entry.
                    items.Add(index, item);
                    if (item?.Link != null)
                        RetrieveImage(item);
                }
                else
                {
                    logger.Info("Portal graphic already loaded.");
                    if (item?.Link != null && item?.LastChecked < DateTime.Now.Subtract(TimeSpan.FromMinutes(5)))
                    {
                        RetrieveImage(item);
                    }
                }
                if (item?.ImageBytes == null)
                {
                    PortalBrandingItem closestMatch;
                    if ((closestMatch = GetClosestMatch(index)) != null)
                    {
                        var size = GetSize(index).Value;
                        item.ImageBytes = ResizeImage(closestMatch.ImageBytes, size, size);
                        item.Image = item.ImageBytes.ToImage();
                    }
                }
                return item;
            }
        }

        /// <summary>
        /// Picks the loaded icon with the highest enum value that has bytes, skipping Banner and
        /// FavIcon. The enum order stands in for pixel size, so the largest available source is
        /// scaled down; with none loaded, the built-in 32px icon.
        /// </summary>
        private PortalBrandingItem GetClosestMatch(PortalBrandingSize size)
        {
            if (size == PortalBrandingSize.Banner || size == PortalBrandingSize.FavIcon) return null;
            foreach (PortalBrandingItem item in items.Values.OrderByDescending(v => v.BrandingType))
            {
                if (item.BrandingType != PortalBrandingSize.FavIcon && item.BrandingType != PortalBrandingSize.Banner && item.ImageBytes != null)
                {
                    return item;
                }
            }
            // Nothing loaded yet: the largest built-in default.
            return new PortalBrandingItem { BrandingType = PortalBrandingSize.Icon32 };
        }

        /// <summary>
        /// Edge length of the square icon sizes; Banner, FavIcon and any other value give null.
        /// Callers use .Value only after GetClosestMatch has ruled out Banner and FavIcon.
        /// </summary>
        private int? GetSize(PortalBrandingSize bType)
        {
            switch (bType)
            {
                case PortalBrandingSize.Icon16: return 16;
                case PortalBrandingSize.Icon24: return 24;
                case PortalBrandingSize.Icon32: return 32;
                case PortalBrandingSize.Icon48: return 48;
                case PortalBrandingSize.Icon64: return 64;
                default: return null;
            }
        }

        /// <summary>
        /// Icon24 uses the 24px resource and scales the 32px one only when the 24px one is null.
        /// Icon48 and Icon64 are scaled up from the 32px resource, or from the 24px one when the
        /// 32px one is null. Unlike the lazy defaults, both resources are converted again on every
        /// call.
        /// </summary>
        private byte[] PrepareDefaultImage(PortalBrandingSize bType)
        {
            byte[] i24 = Properties.Toolbar.penIcon24x.ToBytes();
            byte[] i32 = Properties.Toolbar.defaultPenIcon32x.ToBytes();
            switch (bType)
            {
                case PortalBrandingSize.Icon24: return i24 ?? ResizeImage(i32, 24, 24);
                case PortalBrandingSize.Icon48: return ResizeImage(i32 ?? i24, 48, 48);
                case PortalBrandingSize.Icon64: return ResizeImage(i32 ?? i24, 64, 64);
                default: return null;
            }
        }

        /// <summary>
        /// With a previous check time and a cached file, it first sends a conditional HEAD request. Not Modified
        /// keeps the current bytes. Any other answer means something changed, and with
        /// checkThenRetrieveAll every linked item is refetched with the flag off, which stops
        /// recursion.
        /// </summary>
        private async Task RetrieveImage(PortalBrandingItem item, bool checkThenRetrieveAll = true)
        {
            Uri uri = new Uri(item.Link);
            // The client is rooted at scheme, host and port, and the request carries only the path
            // and query, so a link with a port and a query string splits cleanly between the two.
            RestClient client = new RestClient(uri.GetLeftPart(UriPartial.Authority));
            var request = new RestRequest(new Uri(uri.PathAndQuery, UriKind.Relative));
            IRestResponse response;
            if (item.LastChecked != default(DateTime) && File.Exists(item.LocalPath))
            {
                // The header holds the cache file's last write time in RFC 1123 form ("R"), so the
                // server can answer Not Modified when its copy is not newer.
                request.AddHeader("If-Modified-Since", String.Format("{0:R}", File.GetLastWriteTime(item.LocalPath)));
                var headRet = await client.ExecuteAsync(request, Method.HEAD);
                if (headRet == null)
                {
                    logger.Info(String.Format("Requested {0}, response was nothing..", item.Link));
                    return;
                }
                if (headRet.StatusCode == HttpStatusCode.NotModified)
                {
                    logger.Info(String.Format("Server reports that {0} has not been modified. Use existing.", item.Link));
                    return;
                }
                else if (checkThenRetrieveAll == true)
                {
                    logger.Info("One of the icons has changed so try retrieving all again.");
                    // Every linked entry, this one included, is refetched in parallel with the
                    // flag off. Those calls still send a HEAD first and stop on Not Modified, but
                    // they do not fan out again.
                    await Task.WhenAll(items.Where(i => i.Value.Link != null).Select(i => RetrieveImage(i.Value, false)));
                    return;
                }
            }
            // The new request has no If-Modified-Since header, so this is a plain GET. Execute is
            // synchronous, so the calling thread waits for the response.
            request = new RestRequest(uri.PathAndQuery, Method.GET);
            response = client.Execute(request);
            // Only a completed transfer with 200 OK is used. Any other status still stamps
            // LastChecked, so a failing link is tried again only after five minutes.
            if (response.ResponseStatus == ResponseStatus.Completed && response.StatusCode == HttpStatusCode.OK)
            {
                var raw = response.RawBytes;
                try
                {
                    // ToImage runs before SetImage. If either throws, the catch leaves LastChecked
                    // and the cache file unchanged, so the next access tries again.
                    item.SetImage(raw, raw.ToImage());
                    item.LastChecked = DateTime.Now;
                    Save(PortalGuid, raw, item.BrandingType.ToString());
                }
                catch (Exception ex)
                {
                    logger.Error(ex, String.Format("Could not load resource: {0}. Bad image or not found 404 error.", item.Link));
                }
            }
            else
            {
                item.LastChecked = DateTime.Now;
                logger.Info(String.Format("Request for {0} returned {1}.", item.Link, response.StatusCode));
            }
        }

        /// <summary>
        /// Each icon size prefers the link of its own size where one exists, then falls back in a
        /// fixed order. For example, Icon16 and Icon32 take the 64x link first, then 48x, then 24x.
        /// A null Branding gives null, so no download happens.
        /// </summary>
        private string GetLink(PortalBrandingSize t, Branding b)
        {
            if (b == null) return null;
            switch (t)
            {
                case PortalBrandingSize.Banner: return b.ImageLinkBanner;
                case PortalBrandingSize.FavIcon: return b.ImageLinkFavIcon;
                case PortalBrandingSize.Icon16: return b.ImageLink64x ?? b.ImageLink48x ?? b.ImageLink24x;
                case PortalBrandingSize.Icon24: return b.ImageLink24x ?? b.ImageLink64x ?? b.ImageLink48x;
                case PortalBrandingSize.Icon32: return b.ImageLink64x ?? b.ImageLink48x ?? b.ImageLink24x;
                case PortalBrandingSize.Icon48: return b.ImageLink48x ?? b.ImageLink64x ?? b.ImageLink24x;
                case PortalBrandingSize.Icon64: return b.ImageLink64x ?? b.ImageLink48x ?? b.ImageLink24x;
                default: return null;
            }
        }

        /// <summary>
        /// A null image is skipped. CreateDirectory does nothing when the folder already exists,
        /// and FileMode.Create overwrites an older cache file.
        /// </summary>
        private void Save(Guid penGuid, byte[] image, string size)
        {
            if (image == null)
                return;
            string path = GetFilePath(penGuid, size);
            logger.Debug("Saving pen icon to {0}", path);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (FileStream fs = new FileStream(path, FileMode.Create, System.IO.FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                fs.Write(image, 0, image.Length);
                fs.Close();
            }
        }

        /// <summary>
        /// One PNG path per portal and size: the GUID written as 32 hex digits without hyphens,
        /// then an underscore and the enum name, for example &lt;32 hex digits&gt;_Icon24.png.
        /// </summary>
        private string GetFilePath(Guid penGuid, string size)
        {
            return Path.Combine(CConfig.penIconCacheFolder, string.Format("{0:N}_{1}.png", penGuid, size));
        }

        /// <summary>
        /// Returns the whole file, or null when it does not exist. FileShare.ReadWrite lets the
        /// read proceed while Save has the same file open.
        /// </summary>
        private byte[] AttemptLoad(string path)
        {
            if (File.Exists(path))
            {
                logger.Debug("Loading pen icon from {0}.", path);
                using (FileStream fs = new FileStream(path, FileMode.Open, System.IO.FileAccess.Read, FileShare.ReadWrite))
                {
                    byte[] buffer = new byte[fs.Length];
                    fs.Read(buffer, 0, Convert.ToInt32(fs.Length));
                    fs.Close();
                    return buffer;
                }
            }
            return null;
        }

        /// <summary>
        /// Decodes the bytes, scales them and re-encodes them with ToBytes. A null or undecodable
        /// source is logged and gives null instead of throwing.
        /// </summary>
        private byte[] ResizeImage(byte[] source, int width, int height)
        {
            try
            {
                Image sourceImage;
                using (System.IO.MemoryStream src = new MemoryStream(source))
                {
                    sourceImage = Image.FromStream(src);

                    return ResizeImage(sourceImage, width, height).ToBytes();
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Error loading image.");
                return null;
            }
        }
        /// <summary>
        /// Draws the whole source into a width×height bitmap without keeping its aspect ratio, so a
        /// 64×48 source becomes a stretched 32×32. SourceCopy writes source pixels over the
        /// destination, alpha included. The TileFlipXY wrap mode stops bicubic sampling from
        /// pulling background into the edges.
        /// </summary>
        private System.Drawing.Bitmap ResizeImage(Image image, int width, int height)
        {
            var destRect = new System.Drawing.Rectangle(0, 0, width, height);
            var destImage = new System.Drawing.Bitmap(width, height);

            // Copies the source DPI so the scaled bitmap carries the same resolution metadata.
            destImage.SetResolution(image.HorizontalResolution, image.VerticalResolution);

            using (var graphics = System.Drawing.Graphics.FromImage(destImage))
            {
                graphics.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
                graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;

                using (var wrapMode = new System.Drawing.Imaging.ImageAttributes())
                {
                    wrapMode.SetWrapMode(System.Drawing.Drawing2D.WrapMode.TileFlipXY);
                    graphics.DrawImage(image, destRect, 0, 0, image.Width, image.Height, System.Drawing.GraphicsUnit.Pixel, wrapMode);
                }
            }

            return destImage;
        }
    }
}
