/*
 * Declares the handler signature for events that carry a TabPageChangeEventArgs payload.
 */
namespace galvadex.Client.COMAddin.OL.Dialogs
{
    public delegate void SelectedTabPageChangeEventHandler(object sender, TabPageChangeEventArgs e);
}
