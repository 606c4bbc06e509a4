/*
 * Holds what is shown for a message being read: the notification text, its format and a
 * participant list that starts empty.
 */
using System.Collections.Generic;
using NLog;

namespace galvadex.Client.COMAddin.OL.Implementation.Reading
{
  public class ReadingMessageInfo
  {
      public const string MESSAGE_KEY_START = "--------------- BEGIN GALVADEX SIGNATURE ---------------";
      public const string MESSAGE_KEY_END = "--------------- END GALVADEX SIGNATURE ---------------";
    private string _notificationText;

        private static NLog.Logger logger = LogManager.GetCurrentClassLogger();

        public string NotificationText
    {
      get
      {
          return _notificationText;
      }
      // A value is stored only while the current text is not a signed block that has both markers,
      // and only if the new value is null or has both markers. For example, from null, setting
      // "abc" is refused and logged. Setting text that has both markers is stored, and after that
      // every set, null included, is refused.
      set
      {
          bool valueSig = value != null && value.Contains( MESSAGE_KEY_END ) && value.Contains( MESSAGE_KEY_START );
          bool thisSig = _notificationText != null && _notificationText.Contains( MESSAGE_KEY_END ) && _notificationText.Contains( MESSAGE_KEY_START );
            if( ( value == null && !thisSig ) 
                || ( valueSig && !thisSig ) )
          {
              _notificationText = value;
          }
          else
          {
              logger.Warn( "Attempt to set NotificationText with something that doesn't contain key start/end." );
          }
      }
    }
    public NotificationFormat NotificationFormat
    {
      get;
      set;
    }
    public List<MessageParticipant> Participants
    {
      get;
      set;
    }
    public ReadingMessageInfo()
    {
      this.Participants = new List<MessageParticipant>();
    }
  }
}
