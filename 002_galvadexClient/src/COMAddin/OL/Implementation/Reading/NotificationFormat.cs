/*
 * Chooses HTML or plain text for a notification's format.
 */
namespace galvadex.Client.COMAddin.OL.Implementation.Reading
{
    public enum NotificationFormat
    {
        Html,
        Text
    }
}
