/*
 * Defines the scopes a context can be stored in and the HTML parsing method options.
 */
namespace galvadex.Server.Context
{
    public enum ContextType
    {
        Application = 0,
        Http = 1,
        Thread = 2,
    }

    public enum HTMLParseMethod
    {
        Legacy = 0,
        Safe = 1,
        Strict = 2,
    }
}
