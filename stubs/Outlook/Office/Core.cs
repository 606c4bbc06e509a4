// Stand-in for Office's shared interop assembly ("office", namespace Microsoft.Office.Core): the members the
// add-in uses: ribbon callbacks (IRibbonControl, IRibbonUI), command bars, COM add-ins.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
    public interface IRibbonControl
    {
        string Id { get; }
        object Context { get; }
        string Tag { get; }
    }

    public interface IRibbonUI
    {
        void Invalidate();
    }

    public enum MsoControlType { msoControlButton = 1, msoControlPopup = 10 }
    public enum MsoButtonState { msoButtonUp = 0, msoButtonDown = -1 }
    public enum MsoBarPosition { msoBarLeft = 0, msoBarTop = 1, msoBarRight = 2, msoBarBottom = 3, msoBarFloating = 4, msoBarPopup = 5 }

    public interface CommandBarControl
    {
        int Id { get; }
        string Caption { get; set; }
        string Tag { get; set; }
        string Parameter { get; set; }
        string OnAction { get; set; }
        bool Visible { get; set; }
        bool Enabled { get; set; }
        CommandBar Parent { get; }
        void Execute();
    }
    public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);
    public interface CommandBarButton : CommandBarControl
    {
        MsoButtonState State { get; set; }
        event _CommandBarButtonEvents_ClickEventHandler Click;
    }
    public interface CommandBar
    {
        string Name { get; }
        bool Visible { get; set; }
        int Index { get; }
        object Parent { get; }
        CommandBarControls Controls { get; }
    }
    public interface CommandBarControls : IEnumerable
    {
        int Count { get; }
        CommandBarControl this[object Index] { get; }
    }
    public interface CommandBars : IEnumerable
    {
        int Count { get; }
        CommandBar this[object Index] { get; }
        void ExecuteMso(string idMso);
    }

    public interface COMAddIn
    {
        string Description { get; set; }
        string ProgId { get; }
        string Guid { get; }
        bool Connect { get; set; }
        object Object { get; set; }
    }
    public interface COMAddIns : IEnumerable
    {
        int Count { get; }
        COMAddIn Item(ref object Index);
        void Update();
    }
    public interface Assistant { }

    /// <summary>An in-memory command-bar set: it runs the built-in commands it is asked to (by name) through a callback.</summary>
    public class CommandBarsClass : CommandBars
    {
        readonly List<CommandBar> bars = new List<CommandBar>();
        public Action<string> ExecuteMsoHandler { get; set; }
        public List<string> ExecutedMso { get; } = new List<string>();
        public int Count => bars.Count;
        [System.Runtime.CompilerServices.IndexerName("_Default")] public CommandBar this[object Index] => Index is int i ? bars[i - 1] : bars.Find(b => b.Name == (string)Index);
        public void ExecuteMso(string idMso)
        {
            ExecutedMso.Add(idMso);
            ExecuteMsoHandler?.Invoke(idMso);
        }
        public IEnumerator GetEnumerator() => bars.GetEnumerator();
    }

    /// <summary>An in-memory command bar of a window (explorer or inspector).</summary>
    public class CommandBarClass : CommandBar
    {
        public CommandBarClass(string name, object parent) { Name = name; Parent = parent; }
        public string Name { get; }
        public bool Visible { get; set; } = true;
        public int Index { get; set; }
        public object Parent { get; }
        public CommandBarControls Controls { get; } = new CommandBarControlsClass();
    }
    public class CommandBarControlsClass : List<CommandBarControl>, CommandBarControls
    {
        [System.Runtime.CompilerServices.IndexerName("_Default")] public CommandBarControl this[object Index] => Index is int i ? base[i - 1] : Find(c => c.Caption == (string)Index);
    }
    /// <summary>An in-memory command-bar button; Execute raises Click (the built-in action runs unless cancelled).</summary>
    public class CommandBarButtonClass : CommandBarButton
    {
        public CommandBarButtonClass(int id, string caption, CommandBar parent) { Id = id; Caption = caption; Parent = parent; }
        public int Id { get; }
        public string Caption { get; set; }
        public string Tag { get; set; }
        public string Parameter { get; set; }
        public string OnAction { get; set; }
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public CommandBar Parent { get; }
        public MsoButtonState State { get; set; }
        public event _CommandBarButtonEvents_ClickEventHandler Click;
        public void Execute()
        {
            var cancel = false;
            Click?.Invoke(this, ref cancel);
        }
    }

    /// <summary>The list of COM add-ins Outlook knows (the host registers the loaded one).</summary>
    public class COMAddInsClass : COMAddIns
    {
        public List<COMAddIn> List { get; } = new List<COMAddIn>();
        public int Count => List.Count;
        public COMAddIn Item(ref object Index)
        {
            var key = Index;
            return key is int i ? List[i - 1] : List.Find(a => a.ProgId == (string)key || a.Description == (string)key);
        }
        public void Update() { }
        public IEnumerator GetEnumerator() => List.GetEnumerator();
    }
    public class COMAddInClass : COMAddIn
    {
        public string Description { get; set; }
        public string ProgId { get; set; }
        public string Guid { get; set; }
        public bool Connect { get; set; }
        public object Object { get; set; }
    }
}
