/*
 * Request payload for the PenInfo command; the constructor casts its first argument to the PEN
 * guid.
 */
namespace galvadex.Client.e2CAS.API
{
    class CE2CASPenInfoRequestData : IE2CASRequestData
    {
        public string guid { get; set; }

        public CE2CASPenInfoRequestData(params object[] args)
        {
            guid = (string)args[0];
        }
    }
}
