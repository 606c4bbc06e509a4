// Stand-in for DevComponents DotNetBar: BaseItem, ButtonItem, LabelItem and SubItemsCollection.
// The items are menu items of WinForms (ToolStripMenuItem), so the drop-downs of the toolbar buttons show under Mono.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public delegate void MarkupLinkClickEventHandler(object sender, MarkupLinkClickEventArgs e);

    public class MarkupLinkClickEventArgs : EventArgs
    {
        public MarkupLinkClickEventArgs(string name, string href)
        {
            Name = name;
            HRef = href;
        }
        public string Name { get; }
        public string HRef { get; }
    }

    /// <summary>Reads the &lt;a href&gt; links and plain text out of the DotNetBar text markup.</summary>
    internal static class Markup
    {
        private static readonly Regex Link = new Regex("<a\\s+href\\s*=\\s*[\"']?([^\"' >]*)[\"']?[^>]*>(.*?)</a>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex Tag = new Regex("<[^>]+>");

        public static string PlainText(string markup)
        {
            if (string.IsNullOrEmpty(markup)) return markup;
            return System.Net.WebUtility.HtmlDecode(Tag.Replace(markup.Replace("<br/>", "\n").Replace("<br>", "\n"), ""));
        }

        public static MarkupLinkClickEventArgs FirstLink(string markup)
        {
            if (string.IsNullOrEmpty(markup)) return null;
            var m = Link.Match(markup);
            return m.Success ? new MarkupLinkClickEventArgs(PlainText(m.Groups[2].Value), m.Groups[1].Value) : null;
        }
    }

    public class BaseItem : ToolStripMenuItem
    {
        private SubItemsCollection subItems;
        private string text;

        public SubItemsCollection SubItems => subItems ?? (subItems = new SubItemsCollection(DropDownItems));

        public bool BeginGroup { get; set; }

        public string Description { get; set; }

        public object CommandParameter { get; set; }

        /// <summary>The item's markup; the menu shows it as plain text.</summary>
        public override string Text
        {
            get => text;
            set
            {
                text = value;
                base.Text = Markup.PlainText(value);
            }
        }

        /// <summary>The item's own visibility setting (a ToolStripItem reports false while its menu is closed).</summary>
        public new bool Visible
        {
            get => Available;
            set => Available = value;
        }
    }

    public class ButtonItem : BaseItem
    {
        public eButtonStyle ButtonStyle { get; set; }
    }

    public class LabelItem : BaseItem
    {
        public event MarkupLinkClickEventHandler MarkupLinkClick;

        /// <summary>A click on the label follows its first markup link.</summary>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            var link = Markup.FirstLink(Text);
            if (link != null) MarkupLinkClick?.Invoke(this, link);
        }
    }

    /// <summary>The sub items of a button or item, kept in a WinForms item list (a drop-down menu).</summary>
    public class SubItemsCollection : IEnumerable<BaseItem>
    {
        private readonly ToolStripItemCollection items;

        internal SubItemsCollection(ToolStripItemCollection items)
        {
            this.items = items;
        }

        public int Count => items.Count;

        public void Add(BaseItem item)
        {
            items.Add(item);
        }

        public void AddRange(BaseItem[] newItems)
        {
            foreach (var item in newItems) Add(item);
        }

        public void Clear() => items.Clear();

        public IEnumerator<BaseItem> GetEnumerator()
        {
            foreach (var item in items)
                if (item is BaseItem b) yield return b;
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
