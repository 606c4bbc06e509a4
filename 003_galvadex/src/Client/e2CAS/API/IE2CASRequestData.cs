namespace galvadex.Client.e2CAS.API
{
    /// <summary>
    /// The data part of an e2CAS request (CE2CAS{command}RequestData); it only marks the type, the
    /// serializer writes the members of the class that implements it.
    /// </summary>
    interface IE2CASRequestData
    {
    }
}
