/*
 * Request header subtype that changes only the command; client name and version go unchanged to
 * the base constructor.
 */
namespace galvadex.Client.e2CAS.API
{
  internal class CE2CASPenInfoRequestHeader : CE2CASRequestHeader
  {
    override public string command { get { return "getPenInfo"; } }
    public CE2CASPenInfoRequestHeader(string clientName, string clientVersion) : base(clientName, clientVersion)
    { 
    }
  }
}
