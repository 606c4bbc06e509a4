/*
 * Internal read-only request shape: a header naming command, string timestamp and client, plus a
 * data part.
 */
namespace galvadex.Client.e2CAS.API
{
    interface IE2CASRequest
    {
        IE2CASRequestHeader header { get; }

        IE2CASRequestData data { get; }
    }

    interface IE2CASRequestHeader
    {
        string command { get; }

        string timestamp { get; }

        string clientName { get; }

        string clientVersion { get; }
    }
}
