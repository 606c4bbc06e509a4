namespace torvelia.MessageEnvelope
{
    /// <summary>
    /// Server error codes that reject the retrieval of a secure message (ErrorCode of the response).
    /// </summary>
    public enum EE2mReject
    {
        /// <summary>A confidential message's password is needed or was wrong.</summary>
        rjConfidentialPasswordWrong = 36,
        /// <summary>An FYEO message's password is needed or was wrong.</summary>
        rjFyeoPasswordWrong = 37,
        /// <summary>The sender recalled the message.</summary>
        rjRecalled = 915,
        /// <summary>The user must give the message's own FYEO password, and gave none.</summary>
        rjFyeoPasswordMissing = 924
    }
}
