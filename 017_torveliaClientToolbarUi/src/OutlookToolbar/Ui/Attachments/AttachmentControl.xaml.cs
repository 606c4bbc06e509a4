using System.Windows.Controls;

namespace OutlookToolbar.Ui.Views.ToolbarViews.Attachments
{
    /// <summary>
    /// One attachment or e-signature document of a secure message, with its download and
    /// details commands.
    /// </summary>
    public partial class AttachmentControl : UserControl
    {
        public AttachmentControl()
        {
            InitializeComponent();
        }
    }
}
