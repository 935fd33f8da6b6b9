/*
 * Contract for a WebSocket frame: Type gives its kind, Get returns its bytes.
 */
using System;

namespace BestHTTP.WebSocket.Frames
{
    public interface IWebSocketFrameWriter
    {
        WebSocketFrameTypes Type { get; }

        byte[] Get();
    }
}
