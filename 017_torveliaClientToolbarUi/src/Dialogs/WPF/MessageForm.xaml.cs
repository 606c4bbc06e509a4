using System;
using System.Windows;

namespace torvelia.Client.ToolbarUi.Dialogs.WPF
{
    /// <summary>
    /// A dialog window showing a Message (its DataContext) through a MessagePage. Any choice closes
    /// it; the Message's flags tell which button was pressed (confirm gives DialogResult true).
    /// </summary>
    public partial class MessageForm : Window
    {
        public MessageForm()
        {
            InitializeComponent();
        }

        /// <summary>True once the alternate button was pressed.</summary>
        public bool AlternatePressed => (DataContext as Message)?.IsAlternate == true;

        private void Page_OnSelectionMade(object sender, EventArgs e)
        {
            var message = DataContext as Message;
            try
            {
                DialogResult = message?.IsConfirmed == true;
            }
            catch (InvalidOperationException)
            {
                // Shown without ShowDialog: just close.
                Close();
            }
        }
    }
}
