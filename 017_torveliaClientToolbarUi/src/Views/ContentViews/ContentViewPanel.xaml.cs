/*
 * Keeps a stack of WPF pages inside the ViewFrame panel and shows only the top one; pages pushed
 * with preserve set to true stay above ordinary pages and are removed only by passing their
 * reference. Push inserts a new ordinary page beneath any preserved pages. Pop without a reference
 * removes the topmost ordinary page. Each removal takes the page out of ViewFrame, disposes it if
 * it is IDisposable, and makes the new top visible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torvelia.Client.ToolbarUi.Views.ContentViews.Pages;

using UserControl = System.Windows.Controls.UserControl;
using Visibility = System.Windows.Visibility;

namespace torvelia.Client.ToolbarUi.Views.ContentViews
{
    /// <summary>
    ///     Interaction logic for ContentViewPanel.xaml
    /// </summary>
    public partial class ContentViewPanel : UserControl, IContentViewPage
    {
        /// <summary>
        /// Stack entry pairing a page with its preserve flag; PopWithRefOnly entries are skipped by
        /// the parameterless Pop.
        /// </summary>
        private class ContentViewPanelItem
        {
            public System.Windows.FrameworkElement Page { get; set; }
            public bool PopWithRefOnly { get; set; }
        }

        private Stack<ContentViewPanelItem> childPages = new Stack<ContentViewPanelItem>();

        public ContentViewPanel()
        {
            InitializeComponent();
        }

        public System.Windows.FrameworkElement CurrentPage
        {
            get
            {
                if (childPages.Any())
                {
                    return childPages.Peek().Page;
                }
                return null;
            }
        }

        public bool Empty
        {
            get
            {
                return !childPages.Any();
            }
        }

        public void Clear()
        {
            bool stop = !childPages.Any();
            // The loop stops once a Pop leaves the count unchanged, meaning only reference-only
            // pages remain or the stack is empty.
            while (!stop)
            {
                var before = childPages.Count;
                // this pops only pages that don't require a reference
                Pop();
                stop = before == childPages.Count;
            }
        }

        public void ClearAll()
        {
            while (childPages.Any())
            {
                // Popping by reference here also removes preserved pages, so the stack always ends
                // empty.
                System.Windows.FrameworkElement p = childPages.Peek().Page;
                Pop(ref p);
            }
        }

        public void Invoke(Action action)
        {
            // Runs the action synchronously on the dispatcher that owns ViewFrame.
            ViewFrame.Dispatcher.Invoke(action);
        }

        public void Push(System.Windows.FrameworkElement page, bool preserve = false)
        {
            var tempStack = new Stack<ContentViewPanelItem>();
            // Preserved entries are lifted off so the new page lands beneath them; e.g. with stack
            // A then P (preserved, on top), pushing B gives A, B, P, with A hidden, B collapsed
            // and P still shown.
            if (!preserve && childPages.Any())
            {
                while (childPages.Any() && childPages.Peek().PopWithRefOnly)
                {
                    tempStack.Push(childPages.Pop());
                }
            }
            if (childPages.Any())
            {
                childPages.Peek().Page.Visibility = Visibility.Hidden;
            }
            // The new page is visible only when it ends up on top of the stack.
            if (preserve || !tempStack.Any())
            {
                page.Visibility = Visibility.Visible;
            }
            else
            {
                page.Visibility = Visibility.Collapsed;
            }
            childPages.Push(new ContentViewPanelItem() { Page = page, PopWithRefOnly = preserve });
            while (tempStack.Count > 0)
            {
                childPages.Push(tempStack.Pop());
            }

            ViewFrame.Children.Add(page);
        }

        public void Pop(ref System.Windows.FrameworkElement page)
        {
            // A null reference does nothing; otherwise the caller's variable is cleared after the
            // pop.
            if (page != null)
            {
                PopInternal(page);
                page = null;
            }
        }

        public void Pop()
        {
            PopInternal();
        }

        private void PopInternal(System.Windows.FrameworkElement page = null)
        {
            var tempStack = new Stack<ContentViewPanelItem>();
            ContentViewPanelItem item = null;
            if (!childPages.Any())
            {
                return;
            }
            if (page != null)
            {
                // Removes every entry holding this page and restores the rest in their original
                // order.
                while (childPages.Count > 0)
                {
                    item = childPages.Pop();
                    if (item.Page != page)
                    {
                        tempStack.Push(item);
                    }
                }
            }
            else
            {
                // Finds the topmost ordinary entry; preserved entries above it are set aside and
                // pushed back afterwards.
                while (page == null && childPages.Any())
                {
                    item = childPages.Pop();
                    if (item.PopWithRefOnly)
                    {
                        tempStack.Push(item);
                        continue;
                    }
                    page = item.Page;
                }
            }
            while (tempStack.Count > 0)
            {
                childPages.Push(tempStack.Pop());
            }

            ViewFrame.Children.Remove(page);
            // The page is disposed only after it has been taken out of ViewFrame.
            if (page is IDisposable)
            {
                ((IDisposable)page).Dispose();
            }
            if (childPages.Any())
            {
                // The new top may be a preserved page rather than the previous ordinary one.
                childPages.Peek().Page.Visibility = Visibility.Visible;
            }
        }
    }
}
