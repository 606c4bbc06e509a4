/*
 * Code-behind for a message page that turns its three choices into flags on the bound Message and
 * raises SelectionMade after each one. When the DataContext becomes a Message, any command the
 * Message lacks is filled with one that calls the matching handler. Commands the Message already
 * has are kept.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using torvelia.Client.ToolbarUi.Extensions;
using torvelia.Client.ToolbarUi.Utilities;
using galvadex.client.OL.OutlookToolbar.Wpf;
using Action = System.Action;

namespace torvelia.Client.ToolbarUi.Dialogs.Pages
{
    /// <summary>
    /// Interaction logic for MessagePage.xaml
    /// </summary>
    public partial class MessagePage : UserControl
    {
        public MessagePage()
        {
            InitializeComponent();
            DataContextChanged += (s, e) =>
            {
                if (e.NewValue is Message message)
                {
                    // These handlers are called with this page as sender and null event arguments.
                    message.ConfirmCommand = message.ConfirmCommand ?? new ActionCommand(() => ConfirmButton_OnClick(this, null));
                    message.AlternateCommand = message.AlternateCommand ?? new ActionCommand(() => Button_Click_1(this, null));
                    message.CancelCommand = message.CancelCommand ?? new ActionCommand(() => Button_Click(this, null));
                }
            };
        }

        private void ConfirmButton_OnClick(object sender, RoutedEventArgs e)
        {
            (DataContext as Message).IsConfirmed = true;
            SelectionMade.RaiseEvent(this, EventArgs.Empty);
        }

        /// <summary>
        /// Button_Click marks cancel and Button_Click_1 marks the alternate choice. SelectionMade
        /// carries no data, so a listener learns the choice only from the flag set on the Message.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as Message).IsCancelled = true;
            SelectionMade.RaiseEvent(this, EventArgs.Empty);

        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            (DataContext as Message).IsAlternate = true;
            SelectionMade.RaiseEvent(this,EventArgs.Empty);
        }

        public event EventHandler<EventArgs> SelectionMade;
    }
}
