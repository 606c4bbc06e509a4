// Stand-in for Office's shared interop assembly ("office", namespace Microsoft.Office.Core): the members the
// add-in uses: command bars, COM add-ins.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
    public interface CommandBarControl
    {
        string OnAction { get; set; }
        CommandBar Parent { get; }
    }
    public interface CommandBarButton : CommandBarControl { }
    public interface CommandBar
    {
        string Name { get; }
        object Parent { get; }
    }
    public interface CommandBars : IEnumerable
    {
        void ExecuteMso(string idMso);
    }

    public interface COMAddIn
    {
        string Description { get; set; }
        string ProgId { get; }
        string Guid { get; }
        bool Connect { get; set; }
    }
    public interface COMAddIns : IEnumerable
    {
        int Count { get; }
        COMAddIn Item(ref object Index);
    }

    /// <summary>An in-memory command-bar set: it runs the built-in commands it is asked to (by name) through a callback.</summary>
    public class CommandBarsClass : CommandBars
    {
        readonly List<CommandBar> bars = new List<CommandBar>();
        public Action<string> ExecuteMsoHandler { get; set; }
        public void ExecuteMso(string idMso) => ExecuteMsoHandler?.Invoke(idMso);
        public IEnumerator GetEnumerator() => bars.GetEnumerator();
    }

    /// <summary>An in-memory command bar of a window (explorer or inspector).</summary>
    public class CommandBarClass : CommandBar
    {
        public CommandBarClass(string name, object parent) { Name = name; Parent = parent; }
        public string Name { get; }
        public object Parent { get; }
    }
    /// <summary>An in-memory command-bar button of a bar (the built-in control a click goes to).</summary>
    public class CommandBarButtonClass : CommandBarButton
    {
        public CommandBarButtonClass(CommandBar parent) { Parent = parent; }
        public string OnAction { get; set; }
        public CommandBar Parent { get; }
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
        public IEnumerator GetEnumerator() => List.GetEnumerator();
    }
    public class COMAddInClass : COMAddIn
    {
        public string Description { get; set; }
        public string ProgId { get; set; }
        public string Guid { get; set; }
        public bool Connect { get; set; }
    }
}
