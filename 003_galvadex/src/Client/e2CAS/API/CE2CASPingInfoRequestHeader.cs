/*
 * Request header subtype that changes only the command; client name and version go unchanged to
 * the base constructor.
 */
namespace galvadex.Client.e2CAS.API
{
  internal class CE2CASPingInfoRequestHeader : CE2CASRequestHeader
  {
    /// <summary>
    /// The getter returns this literal each time, so the command cannot be set.
    /// </summary>
    override public string command { get { return "getPingInfo"; } }
    public CE2CASPingInfoRequestHeader(string clientName, string clientVersion) : base(clientName, clientVersion)
    {
    }
  }
}
