using System.Windows;

namespace torvelia.Client.ToolbarUi.Dialogs.WPF
{
    /// <summary>
    /// Lists the activated accounts (an AccountsList as DataContext); the buttons run the list's
    /// account commands on the selected account.
    /// </summary>
    public partial class AccountsListForm : Window
    {
        public AccountsListForm()
        {
            InitializeComponent();
        }
    }
}
