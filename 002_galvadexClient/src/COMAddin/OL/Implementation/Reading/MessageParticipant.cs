/*
 * Plain data holder for one message participant: its type, name, display name and email address,
 * all as strings.
 */
namespace galvadex.Client.COMAddin.OL.Implementation.Reading
{
  public class MessageParticipant
  {
    public string ParticipantType
    {
      get;
      set;
    }
    public string Name
    {
      get;
      set;
    }
    public string DisplayName
    {
      get;
      set;
    }
    public string EmailAddress
    {
      get;
      set;
    }
  }
}
