using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ZendaVo.Messaging.API.ServiceModel.Entities
{
    /// <summary>
    /// Service branding: image links in several sizes, a banner and the powered-by mark.
    /// </summary>
    [ComVisible(false)]
    public class Branding
    {
        public virtual string ImageLink { get; set; }

        public virtual string ImageLink24x { get; set; }

        public virtual string ImageLink48x { get; set; }

        public virtual string ImageLink64x { get; set; }

        public virtual string ImageLinkBanner { get; set; }

        public virtual string ImageLinkFavIcon { get; set; }

        public virtual PoweredBy PoweredBy { get; set; }
    }

    [ComVisible(false)]
    public class PoweredBy : BoolFeature
    {
        public virtual string ImageLink { get; set; }
    }

    /// <summary>
    /// Certified-receipt settings; CRACaption is the caption of the receipt window.
    /// </summary>
    [ComVisible(false)]
    public class CRA : BoolFeature
    {
        public virtual string CRACaption { get; set; }
    }

    [ComVisible(false)]
    public class PasswordManagement : BoolFeature
    {
    }

    [ComVisible(false)]
    public class Compose : BoolFeature
    {
    }

    [ComVisible(false)]
    public class Menu : BoolFeature
    {
    }

    /// <summary>
    /// DefaultSecure is "Mandatory", "Enabled" or "Disabled".
    /// </summary>
    [ComVisible(false)]
    public class DefaultSecureSettings
    {
        public virtual string DefaultSecure { get; set; }

        public virtual List<string> DefaultSecureDomainList { get; set; }

        public virtual BoolFeature DefaultSecureListAttach { get; set; }

        public virtual BoolFeature DefaultSecureAttachExcludeEmbedImg { get; set; }

        public virtual string DefaultSecureListRegex { get; set; }
    }
}
