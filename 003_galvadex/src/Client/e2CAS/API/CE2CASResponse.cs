/*
 * Generic reply envelope: a header with command name, error code and description, plus a typed
 * data payload.
 */
namespace galvadex.Client.e2CAS.API
{
    class CE2CASResponse<T>
    {
        public CE2CASResponseHeader header { get; set; }
        public T data { get; set; }
    }

    class CE2CASResponseHeader
    {
        public string command { get; set; }
        public int errCode { get; set; }
        public string errDesc { get; set; }
    }
}
