// Stand-in for Add-in Express (AddinExpress.MSO): command bars (Outlook 2003/2007), their controls and the
// built-in control connector. The host raises Click / ActionEx (RaiseClick / RaiseAction) as Office would.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Office.Core;

namespace AddinExpress.MSO
{
    public enum ADXMsoButtonState { adxMsoButtonUp = 0, adxMsoButtonDown = -1, adxMsoButtonMixed = 2 }
    public enum ADXMsoBarPosition { adxMsoBarLeft = 0, adxMsoBarTop = 1, adxMsoBarRight = 2, adxMsoBarBottom = 3, adxMsoBarFloating = 4, adxMsoBarPopup = 5, adxMsoBarMenuBar = 6 }

    public delegate void ADXClick_EventHandler(object sender);
    public delegate void ADXActionEx_EventHandler(object sender, ADXCancelEventArgs e);

    public class ADXCancelEventArgs : CancelEventArgs
    {
        public ADXCancelEventArgs(object control, bool cancel) : base(cancel) { Control = control; }
        public object Control { get; }
    }

    public class ADXCommandBarControlCollection : List<ADXCommandBarControl> { }

    /// <summary>A command bar of the module (toolbar or menu), shown in every explorer.</summary>
    public class ADXCommandBar : Component
    {
        /// <summary>
        /// In this stub a bar is only stored values: its name, position, visibility and controls
        /// reach no Office command bar, whereas Add-in Express builds and updates the bar in the
        /// host from them.
        /// </summary>
        public ADXCommandBar() { Controls = new ADXCommandBarControlCollection(); }
        public ADXCommandBar(IContainer container) : this() { container?.Add(this); }
        public string CommandBarName { get; set; }
        public string CommandBarTag { get; set; }
        public bool Temporary { get; set; }
        public int UpdateCounter { get; set; }
        public bool Visible { get; set; } = true;
        public bool UseForRibbon { get; set; }
        public ADXMsoBarPosition Position { get; set; } = ADXMsoBarPosition.adxMsoBarTop;
        public ADXCommandBarControlCollection Controls { get; }
    }

    public class ADXOlExplorerCommandBar : ADXCommandBar
    {
        public ADXOlExplorerCommandBar() { }
        public ADXOlExplorerCommandBar(IContainer container) : base(container) { }
    }

    public class ADXOlExplorerMainMenu : ADXOlExplorerCommandBar
    {
        public ADXOlExplorerMainMenu() { }
        public ADXOlExplorerMainMenu(IContainer container) : base(container) { }
    }

    public class ADXCommandBarControl : Component
    {
        public ADXCommandBarControl() { }
        public ADXCommandBarControl(IContainer container) { container?.Add(this); }
        public string Caption { get; set; }
        public string ControlTag { get; set; }
        public string Tag { get; set; }
        public string Parameter { get; set; }
        public string DescriptionText { get; set; }
        public bool Temporary { get; set; }
        public int UpdateCounter { get; set; }
        public bool Visible { get; set; } = true;
        public bool BeginGroup { get; set; }
        public int BeforeID { get; set; } = 1;
    }

    public class ADXCommandBarButton : ADXCommandBarControl
    {
        public ADXCommandBarButton() { }
        public ADXCommandBarButton(IContainer container) : base(container) { }
        public Color ImageTransparentColor { get; set; }
        public string ShortcutText { get; set; }
        public ADXMsoButtonState State { get; set; }

        /// <summary>
        /// Here Click fires only when RaiseClick is called; in Add-in Express it fires when the
        /// user clicks the Office button.
        /// </summary>
        public event ADXClick_EventHandler Click;

        /// <summary>Clicks the button, as Office's Click through the framework.</summary>
        public bool RaiseClick()
        {
            var handlers = Click;
            if (handlers == null)
                return true;
            var module = ADXAddinModule.CurrentInstance;
            if (module == null)
            {
                handlers(this);
                return true;
            }
            return module.Guard(() => handlers(this));
        }

        public bool HasClickHandler => Click != null;
    }

    public class ADXCommandBarPopup : ADXCommandBarControl
    {
        public ADXCommandBarPopup() { Controls = new ADXCommandBarControlCollection(); }
        public ADXCommandBarPopup(IContainer container) : base(container) { Controls = new ADXCommandBarControlCollection(); }
        public ADXCommandBarControlCollection Controls { get; }
    }

    /// <summary>A command-bar control that hosts a WinForms control (built by ADXOutlookControlAdapter.ControlNeeded).</summary>
    public class ADXCommandBarAdvancedControl : ADXCommandBarControl
    {
        public ADXCommandBarAdvancedControl() { }
        public ADXCommandBarAdvancedControl(IContainer container) : base(container) { }
        public Control Control { get; set; }
    }

    /// <summary>Connects to an Office built-in control by id; ActionEx is raised before Office runs the command.</summary>
    public class ADXBuiltInControl : Component
    {
        public ADXBuiltInControl() { }
        public ADXBuiltInControl(IContainer container) { container?.Add(this); }
        public int Id { get; set; }
        public string ControlTag { get; set; }
        public ADXCommandBar CommandBar { get; set; }
        public object ControlObj { get; set; }

        /// <summary>
        /// Here ActionEx fires only through RaiseAction; in Add-in Express it fires when the user
        /// invokes the Office built-in control.
        /// </summary>
        public event ADXActionEx_EventHandler ActionEx;

        /// <summary>
        /// Runs the built-in command on <paramref name="control"/> (an Office command-bar control): ActionEx first;
        /// false if a handler cancelled it (Office then skips its own action).
        /// </summary>
        public bool RaiseAction(object control)
        {
            ControlObj = control;
            var args = new ADXCancelEventArgs(control, false);
            var module = ADXAddinModule.CurrentInstance;
            void run() => ActionEx?.Invoke(this, args);
            if (module == null) run(); else module.Guard(run);
            return !args.Cancel;
        }

        public bool HasActionHandler => ActionEx != null;
    }
}
