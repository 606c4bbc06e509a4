/*
 * A WPF control that presents a SecureMessageViewModel held in its DataContext. AssignDataContext
 * swaps view models. It disposes the previous one, waiting for that model's
 * PendingTaskBeforeDispose first when one is set. It hooks the new model's attachment collections
 * so that additions scroll into view while editing, and it reports every State change through
 * PelleMexStateChanged. Dragging files onto the control adds each existing file as a draft
 * attachment. Button handlers minimize, maximize, unlock with a password or show the model as
 * JSON. Dispose releases the current view model once, deferring in the same way.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using torvelia.Client.ToolbarUi.Resources;
using torvelia.Client.ToolbarUi.Extensions;
using Newtonsoft.Json;
using OutlookToolbar.Ui.Views.ToolbarViews.Attachments;
using Toolbar.Forms.WinForms;
using Formatting = Newtonsoft.Json.Formatting;
using torvelia.Client.ToolbarUi.Dialogs.WPF;
using torvelia.Client.ToolbarUi.Views.PelleMexViews.Modules;
using galvadex.client.OL.OutlookToolbar.Wpf;
using torvelia.Client.ToolbarUi.Views.PelleMexViews.Controls;

namespace torvelia.Client.ToolbarUi.Views.PelleMexViews
{
    /// <summary>
    /// Interaction logic for WpfPelleMex.xaml
    /// </summary>
    public partial class ReadingPelleMex : UserControl, IDisposable
    {
        public ReadingPelleMex()
        {
            // This is set before ResXCustomProvider.Load and InitializeComponent, so the culture
            // is already in place when resources and markup are loaded.
            Infralution.Localization.Wpf.CultureManager.UICulture = System.Threading.Thread.CurrentThread.CurrentCulture;

            ResXCustomProvider.Load();
            InitializeComponent();
        }

        private void PelleMexModule_Loaded(object sender, RoutedEventArgs e)
        {
        }

        public SecureMessageViewModel GetSlip()
        {
            // This is a direct cast. It returns null when DataContext is null and throws
            // InvalidCastException when it holds any other type.
            return (SecureMessageViewModel)DataContext;
        }

        public void AssignDataContext(SecureMessageViewModel slip)
        {
            // This captures the outgoing view model before DataContext is replaced. On the first
            // assignment it is null.
            var vm = this.DataContext as SecureMessageViewModel;

            if (slip == null) {
                if (vm != null && vm != slip) {
                    var pending = vm.PendingTaskBeforeDispose;
                    if (pending != null) {
                        // ContinueWith runs after the pending task ends, whether it completed,
                        // faulted or was cancelled. Dispatcher.Invoke moves the disposal back onto
                        // the control's UI thread.
                        pending.ContinueWith(t => {
                            this.Dispatcher.Invoke(() => {
                                vm.PendingTaskBeforeDispose = null;
                                vm.Dispose();
                            });
                        });
                    } else {
                        vm.Dispose();
                    }
                }
                // Clearing happens at once, so the control is detached even while the old model's
                // disposal is still waiting.
                DataContext = null;
                return;
            }

            // Passing the instance that is already assigned skips disposal and rewiring, so its
            // collection and state handlers are never attached twice. Only the state refresh below
            // runs.
            if (slip != DataContext)
            {
                var task = vm?.PendingTaskBeforeDispose;
                if (task != null) {
                    task.ContinueWith(t => {
                        this.Dispatcher.Invoke(() => {
                            vm.PendingTaskBeforeDispose = null;
                            vm.Dispose();
                        });
                    });
                } else {
                    if (vm != null) vm.Dispose();
                }

                // When disposal is deferred, the new model becomes the DataContext before the old
                // one is disposed.
                DataContext = slip;

                // wire up attachment changes
                if (slip.ESignatureDocuments != null)
                 slip.ESignatureDocuments.CollectionChanged += (sender, args) => {
                    // scroll to added item
                    if (slip.IsEditing) {
                        // bring into view should be within the esig container
                        var esigControl = ComposeEsigs.FindChildren<AttachmentControl>().FirstOrDefault();
                        // This scrolls to the first AttachmentControl inside the e-signature
                        // container. If none has been generated yet, it falls back to the
                        // container itself.
                        if (esigControl != null) {
                            esigControl.BringIntoView();
                        } else {
                            this.ComposeEsigs.BringIntoView();
                        }
                    }
                };

                // wire up non-esig attachment changes
                if (slip.Attachments != null)
                    slip.Attachments.CollectionChanged += (sender, args) => {
                    // scroll to added item
                    if (slip.IsEditing) {
                        this.ComposeAtachments.BringIntoView();
                    }
                };

                // slip.React receives a selector for State and a callback, and the callback
                // republishes the model's current State through UpdateDisplayState.
                slip.React(() => slip.State, () => UpdateDisplayState(slip.State));
            }

            // This runs on every non-null call, including re-assignment of the same model, so
            // listeners always receive the current state right away.
            UpdateDisplayState(slip.State);
        }

        public event EventHandler<PelleMexStateChangedArgs> PelleMexStateChanged;

        private void UpdateDisplayState(PelleMexState state)
        {
            // The event is raised through the RaiseEvent extension, with this control as sender
            // and a new args object carrying the state.
            PelleMexStateChanged.RaiseEvent<PelleMexStateChangedArgs>(this, new PelleMexStateChangedArgs {State = state});
        }

        private void CollapseAll_OnClick(object sender, RoutedEventArgs e)
        {
            GetSlip().Minimize();
        }

        private void PelleMex_OnLoaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// ModuleContent is cast to the concrete module type, so content of any other type throws
        /// InvalidCastException.
        /// </summary>
        public ReadingEnhancedSecurityOptions SecurityPolicies => (ReadingEnhancedSecurityOptions)enhancedSecurityModule.ModuleContent;

        public ReadingMessageDetails Details => (ReadingMessageDetails)messageDetailsModule.ModuleContent;

        private void HyperlinkExpand_OnClick(object sender, RoutedEventArgs e)
        {
            GetSlip().Maximize();
        }

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var newSlip = e.NewValue as SecureMessageViewModel;
            // Null values and values that are not a SecureMessageViewModel are ignored.
            if (newSlip == null) return;
            if (ViewModelBase.IsInDesignModeStatic && newSlip != null) {
                // This branch only runs in design mode. DataContext already equals newSlip there,
                // so AssignDataContext only raises the state event. The following lines push the
                // model into the inner modules explicitly.
                AssignDataContext(newSlip);
                messageDetailsModule.ModuleContent.DataContext = newSlip;
                headerModule.DataContext = newSlip;
                headerModuleEditing.DataContext = newSlip;
            }
        }

        private void ReadingPelleMex_OnDrop(object sender, DragEventArgs e) {
            if (e.Data.GetDataPresent(DataFormats.FileDrop, true)) {
                var model = this.GetSlip();
                // These are the dropped paths. Each one is checked again, because only paths that
                // File.Exists accepts are added.
                var fileNames = (string[])e.Data.GetData(DataFormats.FileDrop, true);

                foreach (string fileName in fileNames) {
                    // Folders fail File.Exists, so they are skipped silently.
                    if (File.Exists(fileName)) {
                        var info = new FileInfo(fileName);
                        // Size is in bytes, and Format is the upper-cased extension with its dot,
                        // so report.pdf gives .PDF. Adding an item raises the CollectionChanged
                        // handler that AssignDataContext attached, which scrolls the attachment
                        // area into view while editing.
                        model.Attachments.Add(new MailAttachment {
                            FullPath = fileName,
                            DisplayName = Path.GetFileName(fileName),
                            Size = info.Length,
                            Format = info.Extension.ToUpper(),
                            Status = "Draft",
                            IsActive = true,
                            IsIncluded = true
                        });
                    }
                }
            }
        }

        private void ReadingPelleMex_OnPreviewDragEnter(object sender, DragEventArgs e)
        {
            // If the data is not a file drop, Effects is left as WPF supplied it.
            if (e.Data.GetDataPresent(DataFormats.FileDrop, true))
            {
                var fileNames = (string[])e.Data.GetData(DataFormats.FileDrop, true);

                foreach (string fileName in fileNames)
                {
                    // A single path that fails File.Exists rejects the whole drag. A folder is one
                    // example, so dropping a file together with a folder shows None.
                    if (!File.Exists(fileName))
                    {
                        e.Effects = DragDropEffects.None;
                        return;
                    }
                }

                // ok - these are all valid so allow the drop
                e.Effects = DragDropEffects.Copy;
            }
        }

        private void FyeoUnlock_OnClick(object sender, RoutedEventArgs e)
        {
            (DataContext as SecureMessageViewModel)?.RetrieveFyeoCommand?.Execute(FyeoPasswordBox.Password);
            // The password box is cleared whether or not a command was found and run.
            FyeoPasswordBox.Clear();
        }

        private void DebugInfoButton_Click(object sender, RoutedEventArgs e)
        {
            // The whole DataContext is serialized as indented JSON. ShowDialog blocks until the
            // window closes.
            Window w = new DebugForm() { JsonText = JsonConvert.SerializeObject(this.DataContext, Formatting.Indented) };
            w.ShowDialog();
        }

        private void BasicCollapsed_OnMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            GetSlip().Maximize();
        }

        #region IDisposable Support
        /// <summary>
        /// This flag limits view-model disposal to the first Dispose call.
        /// </summary>
        private bool disposedValue = false; // To detect redundant calls

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // When disposing is false, nothing is released; only the flag is set.
                if (disposing)
                {
                    var vm = DataContext as SecureMessageViewModel;
                    if (vm != null) {
                        var pending = vm.PendingTaskBeforeDispose;
                        if (pending != null) {
                            // The deferral follows the same pattern as AssignDataContext, except
                            // that any exception thrown by the view model's Dispose is swallowed.
                            pending.ContinueWith(t => {
                                this.Dispatcher.Invoke(() => {
                                    vm.PendingTaskBeforeDispose = null;
                                    try {
                                        vm.Dispose();
                                    } catch { }
                                });
                            });
                        } else {
                            try {
                                vm.Dispose();
                            } catch { }
                        }
                    }
                    
                }

                // The flag is set even when disposal is deferred, so a second call does not
                // schedule another continuation.
                disposedValue = true;
            }
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion

        private void OuterGrid_OnLoaded(object sender, RoutedEventArgs e)
        {
        }

        private void OuterGrid_OnLayoutUpdated(object sender, EventArgs e)
        {
        }

        
    }

    /// <summary>
    /// Event data carrying a single flag, IsFullRefresh.
    /// </summary>
    public class PelleMexRefreshEventArgs : EventArgs {
        public bool IsFullRefresh { get; set; }
    }

    /// <summary>
    /// Carries the view-model state that UpdateDisplayState publishes through PelleMexStateChanged.
    /// </summary>
    public class PelleMexStateChangedArgs : EventArgs
    {
        public PelleMexState State { get; set; }
    }
}
