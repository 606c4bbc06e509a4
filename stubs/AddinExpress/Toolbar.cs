// Stand-in for Add-in Express: the toolbar-controls adapter (AddinExpress.ToolbarControls), the ClickOnce module,
// and the MAPI property tags enumeration (ADXMapiTags).
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace AddinExpress.ToolbarControls
{
    public delegate void ADXEvents_ControlNeeded(object sender, ref Control control);

    /// <summary>Builds the WinForms controls that command-bar advanced controls host (ControlNeeded).</summary>
    public class ADXOutlookControlAdapter : Component
    {
        public ADXOutlookControlAdapter() { }
        public ADXOutlookControlAdapter(IContainer container) { container?.Add(this); }

        public event ADXEvents_ControlNeeded ControlNeeded;

    }
}

namespace AddinExpress.MSO
{
    public enum ADXClickOnceAction { adxClickOnceInstall = 0, adxClickOnceUninstall = 1, adxClickOnceUpdate = 2 }
    public delegate void ADXClickOnceAction_EventHandler(object sender, ADXClickOnceAction action);

    /// <summary>Runs the add-in's own step when ClickOnce installs, updates or removes it.</summary>
    public class ADXClickOnceModule : Component
    {
        public string ModuleName { get; set; }
        public event ADXClickOnceAction_EventHandler OnClickOnceAction;
    }

    /// <summary>MAPI property tags (type in the low word, id in the high word), as MAPI defines them.</summary>
    public enum ADXMapiTags : uint
    {
        PR_DISPLAY_NAME = 0x3001001E,
        PR_DISPLAY_NAME_W = 0x3001001F,
        PR_EMAIL_ADDRESS = 0x3003001E,
        PR_EMAIL_ADDRESS_W = 0x3003001F,
        PR_ADDRTYPE = 0x3002001E,
        PR_ENTRYID = 0x0FFF0102,
        PR_OBJECT_TYPE = 0x0FFE0003,
        PR_DISPLAY_TYPE = 0x39000003,
        PR_RESOURCE_TYPE = 0x3E030003,
        PR_SMTP_ADDRESS = 0x39FE001E,
        PR_SMTP_ADDRESS_W = 0x39FE001F,
        PR_TRANSPORT_MESSAGE_HEADERS = 0x007D001E,
    }
}
