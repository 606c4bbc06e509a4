/*
 * Declares page navigation for a content view: push, two forms of pop, clear, the current page and
 * invoking an action.
 */
using System;
using System.Windows;

namespace torvelia.Client.ToolbarUi.Views.ContentViews.Pages
{
    public interface IContentViewPage
    {
        void Push(FrameworkElement page, bool preserve = false);
        void Pop(ref FrameworkElement page);
        void Pop();
        FrameworkElement CurrentPage { get; }
        void Clear();
        void Invoke(Action action);
    }
}
