/*
 * Manages a message's attachments while it is being edited, reading and changing them through the
 * SecureMessageViewModel held in DataContext. Dragged files are checked first, and the copy cursor
 * is offered only when every path exists. On drop, the paths are filtered again and the existing
 * ones go to AddSecureFileCommand. The older file-dialog handler inserts attachments directly.
 * Delete links carry their MailAttachment in Tag, so the handler knows which entry to remove.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Microsoft.Win32;
using DataFormats = System.Windows.DataFormats;
using Hyperlink = System.Windows.Documents.Hyperlink;

namespace torvelia.Client.ToolbarUi.Views.PelleMexViews.Modules
{
    /// <summary>
    /// Represents the way attachments on the mail are displayed when mail is in edit mode.
    /// </summary>
    public partial class EditingMessageAttachments : UserControl, IComponentConnector
    {
        // ReSharper disable once InconsistentNaming
        private void ಠ_ಠ()
        {
        }

        /// <summary>
        /// This is a hard cast, so a DataContext of another type throws here. A null DataContext
        /// yields null, and callers then fail on member access.
        /// </summary>
        private SecureMessageViewModel ViewModel
        {
            get { return (SecureMessageViewModel)DataContext; }
        }
        
        #region Constructors
        public EditingMessageAttachments()
        {
            InitializeComponent();
        }

        #endregion

        #region event handlers

        /// <summary>
        /// Each selected file that still exists becomes a draft attachment inserted at index 0, so
        /// picking A then B lists B before A. Format keeps the dot, so ".pdf" becomes ".PDF".
        /// </summary>
        [Obsolete("See AddSecureFileCommand instead.")]
        private void ChooseFiles_OnClick(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Multiselect = true;
            openFileDialog.CheckFileExists = true;
            openFileDialog.CheckPathExists = true;
            if (openFileDialog.ShowDialog() == true)
            {
                foreach (string fileName in openFileDialog.FileNames)
                {
                    var info = new FileInfo(fileName);
                    if (File.Exists(fileName))
                    {
                        ViewModel.Attachments.Insert(0, new MailAttachment() {
                            FullPath = info.FullName,
                            DisplayName = info.Name,
                            Size = info.Length,
                            Format = info.Extension.ToUpper(),
                            Status = "Draft",
                            IsActive = true,
                            IsIncluded = true,
                            IsLinked = false,
                            IsCompose = true
                        });
                    }
                }
            }
        }

        /// <summary>
        /// The attachment to remove comes from the hyperlink's Tag; a sender that is not a
        /// Hyperlink is ignored.
        /// </summary>
        private void DeleteAttachment_OnClick(object sender, RoutedEventArgs e)
        {
            var h = sender as Hyperlink;

            if (h == null) return;
            var attachment = h.Tag as MailAttachment;

            ViewModel.Attachments.Remove(attachment);
        }

        #endregion


        /// <summary>
        /// The check is all-or-nothing: one missing path among the dragged files sets the effect to
        /// None, and Copy is shown only when every path exists. An empty list also ends as Copy.
        /// </summary>
        private void UserControl_PreviewDragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop, true))
            {

                var filesToAttach = (string[])e.Data.GetData(DataFormats.FileDrop, true);
                //check if the files can be actually found before allowing the copy effect
                foreach (var file in filesToAttach)
                {
                    if (!File.Exists(file))
                    {
                        e.Effects = DragDropEffects.None;
                        return;
                    }
                }
                e.Effects = DragDropEffects.Copy;
            }
        }

        /// <summary>
        /// Unlike the drag-enter check, missing paths are skipped and the remaining files are still
        /// attached. The command runs only when at least one dropped file exists.
        /// </summary>
        private void UserControl_Drop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop, true))
            {
                var vm = (SecureMessageViewModel)DataContext;

                var filesToAttach = ((string[])e.Data.GetData(DataFormats.FileDrop, true))
                                        .Where(File.Exists);

                if (filesToAttach.Any())
                {
                    vm.AddSecureFileCommand.Execute(filesToAttach);
                }
            }
        }
    }
}
