// Stand-in for Add-in Express (AddinExpress.MSO): ribbon and backstage components. Properties are the ones the
// module's designer sets; the host raises clicks (RaiseClick) and asks properties (e.g. GetVisible), which raise
// OnClick and PropertyChanging as Office's callbacks do through the framework.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Security;
using System.Text;
using System.Windows.Forms;

namespace AddinExpress.MSO
{
    /// <summary>Which Office ribbons a control shows in (flags; the designer stores the numbers).</summary>
    [Flags]
    public enum ADXRibbons : long
    {
        msrNone = 0,
        msrOutlookMailRead = 1,
        msrOutlookMailCompose = 2,
        msrOutlookExplorer = 16777216,
    }

    public static class ADXRibbonsExtensions
    {
        public static ADXRibbons FromRibbonId(string ribbonId)
        {
            switch (ribbonId)
            {
                case "Microsoft.Outlook.Explorer": return ADXRibbons.msrOutlookExplorer;
                case "Microsoft.Outlook.Mail.Compose": return ADXRibbons.msrOutlookMailCompose;
                case "Microsoft.Outlook.Mail.Read": return ADXRibbons.msrOutlookMailRead;
                default: return ADXRibbons.msrNone;
            }
        }
    }

    public enum ADXRibbonXControlSize { RibbonControlSizeRegular = 0, RibbonControlSizeLarge = 1 }

    public enum ADXRibbonControlPropertyType
    {
        rcptVisible, rcptEnabled, rcptCaption, rcptImage, rcptScreenTip, rcptSuperTip, rcptPressed, rcptDescription, rcptSize, rcptKeyTip, rcptShowCaption, rcptShowImage
    }

    public class ADXRibbonPropertyChangingEventArgs : EventArgs
    {
        public ADXRibbonPropertyChangingEventArgs(ADXRibbonControlPropertyType propertyType, object value)
        {
            PropertyType = propertyType;
            Value = value;
        }
        public ADXRibbonControlPropertyType PropertyType { get; }
        public object Value { get; set; }
    }

    public delegate void ADXRibbonOnAction_EventHandler(object sender, IRibbonControl control, bool pressed);
    public delegate void ADXRibbonPropertyChanging_EventHandler(object sender, ADXRibbonPropertyChangingEventArgs e);

    /// <summary>The IRibbonControl a callback gets: the control's id, and the window it was used in.</summary>
    public class ADXRibbonControlContext : IRibbonControl
    {
        public ADXRibbonControlContext(string id, object context) { Id = id; Context = context; }
        public string Id { get; }
        public object Context { get; }
    }

    public class ADXRibbonControlCollection : List<ADXRibbonControl>
    {
        readonly ADXRibbonControl owner;
        public ADXRibbonControlCollection(ADXRibbonControl owner) { this.owner = owner; }
        public new void Add(ADXRibbonControl item)
        {
            item.Parent = owner;
            base.Add(item);
        }
    }

    /// <summary>The base of every ribbon and backstage component.</summary>
    public class ADXRibbonControl : Component
    {
        public ADXRibbonControl() { Controls = new ADXRibbonControlCollection(this); }
        public ADXRibbonControl(IContainer container) : this() { container?.Add(this); }

        public string Id { get; set; }
        public string IdMso { get; set; }
        public string Caption { get; set; }
        public string Description { get; set; }
        public string ScreenTip { get; set; }
        public string SuperTip { get; set; }
        public bool Visible { get; set; } = true;
        public ADXRibbons Ribbons { get; set; }
        public string InsertBeforeIdMso { get; set; }
        public string InsertAfterIdMso { get; set; }
        public int Tag { get; set; }
        public ADXRibbonControl Parent { get; internal set; }
        public ADXRibbonControlCollection Controls { get; }

        public event ADXRibbonPropertyChanging_EventHandler PropertyChanging;

        /// <summary>Asks the control for a property as Office's get* callback does: PropertyChanging may change it.</summary>
        public object GetProperty(ADXRibbonControlPropertyType type, object context = null)
        {
            object value;
            switch (type)
            {
                case ADXRibbonControlPropertyType.rcptVisible: value = Visible; break;
                case ADXRibbonControlPropertyType.rcptCaption: value = Caption; break;
                case ADXRibbonControlPropertyType.rcptScreenTip: value = ScreenTip; break;
                case ADXRibbonControlPropertyType.rcptSuperTip: value = SuperTip; break;
                case ADXRibbonControlPropertyType.rcptDescription: value = Description; break;
                // Enabled, Pressed, Size, KeyTip, Image and the Show flags reach PropertyChanging
                // as null in this stub, not as the control's current setting as Add-in Express
                // passes it, so here only a handler can give these a value.
                default: value = null; break;
            }
            var args = new ADXRibbonPropertyChangingEventArgs(type, value);
            var module = ADXAddinModule.CurrentInstance;
            if (PropertyChanging != null)
            {
                if (module != null)
                    module.Guard(() => PropertyChanging(this, args));
                else
                    PropertyChanging(this, args);
            }
            return args.Value;
        }

        /// <summary>Visibility as Office shows it: the control's own (through PropertyChanging) and its parents'.</summary>
        public bool IsShown(object context = null)
        {
            for (var c = this; c != null; c = c.Parent)
                if (!(c.GetProperty(ADXRibbonControlPropertyType.rcptVisible, context) is bool b && b))
                    return false;
            return true;
        }

        /// <summary>Asks Office to call the control's callbacks again: here they are asked whenever the host lists the controls.</summary>
        public void Invalidate() { }

        internal virtual string XmlTag => "control";
        internal virtual void WriteAttributes(StringBuilder sb) { }
    }

    public class ADXRibbonTab : ADXRibbonControl
    {
        public ADXRibbonTab() { }
        public ADXRibbonTab(IContainer container) : base(container) { }
        public string Context { get; set; }
        internal override string XmlTag => "tab";
    }

    public class ADXRibbonGroup : ADXRibbonControl
    {
        public ADXRibbonGroup() { }
        public ADXRibbonGroup(IContainer container) : base(container) { }
        public bool AutoScale { get; set; }
        public bool CenterVertically { get; set; }
        public Color ImageTransparentColor { get; set; }
        internal override string XmlTag => "group";
    }

    /// <summary>A control that can be clicked, with an image and a size.</summary>
    public class ADXRibbonClickable : ADXRibbonControl
    {
        public ADXRibbonClickable() { }
        public ADXRibbonClickable(IContainer container) : base(container) { }
        public int Image { get; set; } = -1;
        public ImageList ImageList { get; set; }
        public Color ImageTransparentColor { get; set; }
        public ADXRibbonXControlSize Size { get; set; }
        public bool ShowCaption { get; set; } = true;

        public event ADXRibbonOnAction_EventHandler OnClick;

        /// <summary>Clicks the control in a window (explorer or inspector), as Office's onAction callback does.</summary>
        public bool RaiseClick(object context = null)
        {
            var control = new ADXRibbonControlContext(Id, context);
            var handlers = OnClick;
            if (handlers == null)
                return true;
            var module = ADXAddinModule.CurrentInstance;
            if (module == null)
            {
                handlers(this, control, false);
                return true;
            }
            return module.Guard(() => handlers(this, control, false));
        }

        public bool HasClickHandler => OnClick != null;
    }

    public class ADXRibbonButton : ADXRibbonClickable
    {
        public ADXRibbonButton() { }
        public ADXRibbonButton(IContainer container) : base(container) { }
        internal override string XmlTag => "button";
    }

    public class ADXRibbonSplitButton : ADXRibbonClickable
    {
        internal override string XmlTag => "splitButton";
    }

    public class ADXRibbonMenu : ADXRibbonClickable
    {
        public ADXRibbonMenu() { }
        public ADXRibbonMenu(IContainer container) : base(container) { }
        internal override string XmlTag => "menu";
    }

    public class ADXRibbonSeparator : ADXRibbonControl
    {
        public ADXRibbonSeparator() { }
        public ADXRibbonSeparator(IContainer container) : base(container) { }
        internal override string XmlTag => "separator";
    }

    public class ADXRibbonMenuSeparator : ADXRibbonControl
    {
        public ADXRibbonMenuSeparator() { }
        public ADXRibbonMenuSeparator(IContainer container) : base(container) { }
        internal override string XmlTag => "menuSeparator";
    }

    public class ADXBackstageView : ADXRibbonControl
    {
        public ADXBackstageView() { }
        public ADXBackstageView(IContainer container) : base(container) { }
        internal override string XmlTag => "backstage";
    }

    public class ADXBackstageTab : ADXRibbonControl
    {
        public ADXBackstageTab() { FirstColumn = new ADXRibbonControlCollection(this); }
        public ADXBackstageTab(IContainer container) : base(container) { FirstColumn = new ADXRibbonControlCollection(this); }
        public int ColumnWidthPercent { get; set; }
        public ADXRibbonControlCollection FirstColumn { get; }
        internal override string XmlTag => "tab";
    }

    public class ADXBackstageGroup : ADXRibbonControl
    {
        public ADXBackstageGroup() { TopItems = new ADXRibbonControlCollection(this); }
        public ADXBackstageGroup(IContainer container) : base(container) { TopItems = new ADXRibbonControlCollection(this); }
        public ADXRibbonControlCollection TopItems { get; }
        internal override string XmlTag => "group";
    }

    public class ADXBackstageLabelControl : ADXRibbonControl
    {
        public ADXBackstageLabelControl() { }
        public ADXBackstageLabelControl(IContainer container) : base(container) { }
        internal override string XmlTag => "labelControl";
    }

    /// <summary>Writes the ribbon XML of a module for one ribbon (customUI 2009 schema), as the framework generates it.</summary>
    public static class ADXRibbonXml
    {
        public const string Namespace = "http://schemas.microsoft.com/office/2009/07/customui";

        public static string Build(ADXAddinModule module, ADXRibbons ribbon)
        {
            var all = module.ModuleComponents().OfType<ADXRibbonControl>().ToList();
            var tabs = all.OfType<ADXRibbonTab>().Where(t => (t.Ribbons & ribbon) != 0).ToList();
            var sb = new StringBuilder();
            sb.Append("<customUI xmlns=\"").Append(Namespace).Append("\" onLoad=\"ribbonLoaded_Callback\">");
            sb.Append("<ribbon><tabs>");
            foreach (var t in tabs.Where(t => string.IsNullOrEmpty(t.Context)))
                Write(sb, t);
            sb.Append("</tabs>");
            var contextual = tabs.Where(t => !string.IsNullOrEmpty(t.Context)).ToList();
            if (contextual.Count > 0)
            {
                sb.Append("<contextualTabs>");
                foreach (var set in contextual.GroupBy(t => t.Context))
                {
                    sb.Append("<tabSet idMso=\"").Append(Esc(set.Key.Split('.').Last())).Append("\">");
                    foreach (var t in set)
                        Write(sb, t);
                    sb.Append("</tabSet>");
                }
                sb.Append("</contextualTabs>");
            }
            sb.Append("</ribbon>");
            var backstage = all.OfType<ADXBackstageView>().Where(b => (b.Ribbons & ribbon) != 0).ToList();
            if (backstage.Count > 0)
            {
                sb.Append("<backstage>");
                foreach (var b in backstage)
                    foreach (var c in b.Controls)
                        Write(sb, c);
                sb.Append("</backstage>");
            }
            sb.Append("</customUI>");
            return sb.ToString();
        }

        static void Write(StringBuilder sb, ADXRibbonControl c)
        {
            sb.Append('<').Append(c.XmlTag);
            if (!(c is ADXRibbonSeparator) && !(c is ADXRibbonMenuSeparator)) sb.Append(" getVisible=\"getVisible_Callback\"");
            if (!string.IsNullOrEmpty(c.IdMso)) sb.Append(" idMso=\"").Append(Esc(c.IdMso)).Append('"');
            else if (!string.IsNullOrEmpty(c.Id)) sb.Append(" id=\"").Append(Esc(c.Id)).Append('"');
            if (!string.IsNullOrEmpty(c.Caption)) sb.Append(" label=\"").Append(Esc(c.Caption)).Append('"');
            if (!string.IsNullOrEmpty(c.InsertBeforeIdMso)) sb.Append(" insertBeforeMso=\"").Append(Esc(c.InsertBeforeIdMso)).Append('"');
            if (!string.IsNullOrEmpty(c.InsertAfterIdMso)) sb.Append(" insertAfterMso=\"").Append(Esc(c.InsertAfterIdMso)).Append('"');
            if (c is ADXRibbonClickable && !(c is ADXRibbonMenu)) sb.Append(" onAction=\"onAction_Callback\"");
            sb.Append('>');
            var children = c is ADXBackstageTab bt ? bt.FirstColumn.Concat(c.Controls)
                : c is ADXBackstageGroup bg ? bg.TopItems.Concat(c.Controls)
                : c.Controls;
            foreach (var child in children)
                Write(sb, child);
            sb.Append("</").Append(c.XmlTag).Append('>');
        }

        static string Esc(string s) => SecurityElement.Escape(s);
    }
}
