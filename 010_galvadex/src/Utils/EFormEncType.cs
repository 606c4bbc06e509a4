namespace galvadex.Utils
{
    /// <summary>
    /// How CHttpPostRequest writes the body. The later names the top-level client uses are the
    /// same encodings.
    /// </summary>
    public enum EFormEncType
    {
        etUrlEncoded = 0,
        etMultiPart = 1,
        etSingle = 2,

        UrlEncoded = etUrlEncoded,
        URLEncodedFormat = etUrlEncoded,
        eECmultipartFormdata = etMultiPart
    }
}
