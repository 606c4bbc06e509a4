// Stand-in for DevComponents DotNetBar: SuperTooltip and SuperTooltipInfo, shown through a WinForms ToolTip.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class SuperTooltipInfo
    {
        public SuperTooltipInfo() { }

        /// <summary>
        /// The body image, footer image and colour are taken but dropped, since this stub has no
        /// properties for them; DotNetBar's SuperTooltipInfo keeps them.
        /// </summary>
        public SuperTooltipInfo(string headerText, string footerText, string bodyText, Image bodyImage, Image footerImage, eTooltipColor color)
        {
            HeaderText = headerText;
            FooterText = footerText;
            BodyText = bodyText;
        }

        public string HeaderText { get; set; }
        public string FooterText { get; set; }
        public string BodyText { get; set; }
    }

    public class SuperTooltip : Component
    {
        private readonly Dictionary<Control, SuperTooltipInfo> infos = new Dictionary<Control, SuperTooltipInfo>();
        private readonly ToolTip toolTip = new ToolTip();
        private Control shownOn;

        public SuperTooltip() { }

        public SuperTooltip(IContainer container) : this()
        {
            container?.Add(this);
        }

        /// <summary>Kept as given; the stand-in checks no key.</summary>
        public string LicenseKey { get; set; }

        /// <summary>Milliseconds a tooltip shown by ShowTooltip stays up.</summary>
        public int DelayTooltipHideDuration { get; set; } = 5000;

        public void SetSuperTooltip(Control control, SuperTooltipInfo info)
        {
            if (info == null)
            {
                infos.Remove(control);
                toolTip.SetToolTip(control, null);
                return;
            }
            infos[control] = info;
            toolTip.SetToolTip(control, Describe(info));
        }

        public SuperTooltipInfo GetSuperTooltip(Control control) =>
            infos.TryGetValue(control, out var info) ? info : null;

        public void ShowTooltip(Control control)
        {
            var info = GetSuperTooltip(control);
            if (info == null) return;
            shownOn = control;
            toolTip.SetToolTip(control, Describe(info));
            toolTip.Show(Describe(info), control, 0, control.Height, DelayTooltipHideDuration);
        }

        public void HideTooltip()
        {
            if (shownOn != null) toolTip.Hide(shownOn);
            shownOn = null;
        }

        /// <summary>
        /// The header, the body with its markup stripped and the footer become plain lines of one
        /// ToolTip text, with empty parts left out; DotNetBar draws them as separate styled
        /// sections and renders the body markup.
        /// </summary>
        private static string Describe(SuperTooltipInfo info) =>
            string.Join(Environment.NewLine, new[] { info.HeaderText, Markup.PlainText(info.BodyText), info.FooterText }
                .Where(s => !string.IsNullOrEmpty(s)));

        protected override void Dispose(bool disposing)
        {
            if (disposing) toolTip.Dispose();
            base.Dispose(disposing);
        }
    }
}
