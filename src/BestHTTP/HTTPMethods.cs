/*
 * HTTPMethods enumerates six request verbs; Get is zero and thus the default.
 */
namespace BestHTTP
{
    public enum HTTPMethods
    {
        Get,
        Head,
        Post,
        Put,
        Delete,
        Patch
    }
}
