// Stand-in for DevComponents DotNetBar: the controls ButtonX, LabelX, PanelEx and CheckBoxX, each built on the
// matching WinForms control; ColorScheme and the panel style.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class ColorScheme
    {
        public Color BarBackground { get; set; } = SystemColors.Control;
        public Color BarBackground2 { get; set; } = SystemColors.Control;
    }

    /// <summary>A button with an optional drop-down of sub items (a context menu shown under the button).</summary>
    public class ButtonX : Button
    {
        private readonly ContextMenuStrip popup = new ContextMenuStrip();
        private SubItemsCollection subItems;
        private readonly ToolTip toolTip = new ToolTip();
        private string tooltip;

        public ButtonX()
        {
            popup.Opened += (s, e) => PopupOpen?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler PopupOpen;

        public SubItemsCollection SubItems => subItems ?? (subItems = new SubItemsCollection(popup.Items));

        /// <summary>A click opens the drop-down instead of raising Click.</summary>
        public bool AutoExpandOnClick { get; set; }

        public bool ShowSubItems { get; set; } = true;

        public bool SplitButton { get; set; }

        public bool FocusCuesEnabled { get; set; } = true;

        public eButtonColor ColorTable { get; set; }

        public eDotNetBarStyle Style { get; set; }

        public ColorScheme ColorScheme { get; } = new ColorScheme();

        public string Tooltip
        {
            get => tooltip;
            set
            {
                tooltip = value;
                toolTip.SetToolTip(this, value);
            }
        }

        public bool Expanded
        {
            get => popup.Visible;
            set
            {
                if (value == popup.Visible) return;
                if (value && SubItems.Count > 0) popup.Show(this, new Point(0, Height));
                else if (!value) popup.Close();
            }
        }

        protected override void OnClick(EventArgs e)
        {
            if (AutoExpandOnClick && SubItems.Count > 0)
            {
                Expanded = !Expanded;
                return;
            }
            base.OnClick(e);
        }

        /// <summary>A right click, or a click on the arrow part, opens the drop-down of a button that has sub items.</summary>
        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            base.OnMouseUp(mevent);
            if (SubItems.Count > 0 && (mevent.Button == MouseButtons.Right || mevent.X > Width - 12))
                Expanded = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                popup.Dispose();
                toolTip.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>A label that takes DotNetBar text markup: it shows the plain text and follows the first link on click.</summary>
    public class LabelX : Label
    {
        private string markup;

        public StringAlignment TextLineAlignment { get; set; } = StringAlignment.Center;

        public override string Text
        {
            get => markup;
            set
            {
                markup = value;
                base.Text = Markup.PlainText(value);
            }
        }
    }

    public class ColorEx
    {
        public Color Color { get; set; } = Color.Empty;
        public byte Alpha { get; set; } = 255;
        public eColorSchemePart ColorSchemePart { get; set; }

        /// <summary>
        /// This stub ignores ColorSchemePart: an empty Color falls back to the color passed in (the
        /// panel's BackColor for the gradient), while DotNetBar takes such a color from the named
        /// part of the color scheme.
        /// </summary>
        internal Color Resolve(Color fallback)
        {
            var c = Color.IsEmpty ? fallback : Color;
            return Color.FromArgb(Alpha, c);
        }
    }

    public class ItemStyle
    {
        public StringAlignment Alignment { get; set; }
        public ColorEx BackColor1 { get; } = new ColorEx();
        public ColorEx BackColor2 { get; } = new ColorEx();
        public ColorEx BorderColor { get; } = new ColorEx();
        public ColorEx ForeColor { get; } = new ColorEx();
        public eBorderType Border { get; set; }
        public eCornerType CornerType { get; set; }
        public int GradientAngle { get; set; }
    }

    /// <summary>A panel painted with the gradient and border of its Style.</summary>
    public class PanelEx : Panel
    {
        public PanelEx()
        {
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        public Color CanvasColor { get; set; } = SystemColors.Control;

        public eDotNetBarStyle ColorSchemeStyle { get; set; }

        public ItemStyle Style { get; } = new ItemStyle();

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            var rect = ClientRectangle;
            if (rect.Width <= 0 || rect.Height <= 0)
            {
                base.OnPaintBackground(e);
                return;
            }
            using (var back = new SolidBrush(CanvasColor))
                e.Graphics.FillRectangle(back, rect);
            using (var brush = new LinearGradientBrush(rect, Style.BackColor1.Resolve(BackColor), Style.BackColor2.Resolve(BackColor), Style.GradientAngle))
                e.Graphics.FillRectangle(brush, rect);
            // Every border type other than None is drawn here as the same one-pixel rectangle, and
            // CornerType is ignored, while DotNetBar draws each border type as its name says and
            // rounds corners as set.
            if (Style.Border != eBorderType.None)
                using (var pen = new Pen(Style.BorderColor.Resolve(SystemColors.ControlDark)))
                    e.Graphics.DrawRectangle(pen, 0, 0, rect.Width - 1, rect.Height - 1);
        }
    }
}

namespace DevComponents.DotNetBar.Controls
{
    public class CheckBoxXChangeEventArgs : EventArgs
    {
        public CheckBoxXChangeEventArgs(CheckBoxX newChecked, eEventSource eventSource)
        {
            NewChecked = newChecked;
            EventSource = eventSource;
        }
        public CheckBoxX NewChecked { get; }
        public eEventSource EventSource { get; }
        public bool Cancel { get; set; }
    }

    public delegate void CheckBoxXChangeEventHandler(object sender, CheckBoxXChangeEventArgs e);

    /// <summary>A check box that asks CheckedChangingEx/CheckedChangedEx handlers, which may cancel the change.</summary>
    public class CheckBoxX : CheckBox
    {
        private bool userAction;

        public event CheckBoxXChangeEventHandler CheckedChangedEx;

        protected override void OnClick(EventArgs e)
        {
            userAction = true;
            try { base.OnClick(e); }
            finally { userAction = false; }
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            var args = new CheckBoxXChangeEventArgs(this, userAction ? eEventSource.Mouse : eEventSource.Code);
            CheckedChangedEx?.Invoke(this, args);
            base.OnCheckedChanged(e);
        }
    }
}
