/*
 * SupportedProtocols tells plain HTTP from WebSocket; HTTP is zero, the default.
 */
namespace BestHTTP
{
    internal enum SupportedProtocols
    {
        HTTP,
        WebSocket
    }
}
