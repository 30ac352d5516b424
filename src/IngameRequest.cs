/*
 * One request on the match socket: what was sent, its state, and the answer once one came (null
 * after a timeout or a closed socket).
 */
using System;

public class IngameRequest
{
    public readonly WebSocketRequest Request;
    public IngameRequestStates State = IngameRequestStates.Sent;
    public WebSocketMessage Response;

    internal readonly long sentAt = Environment.TickCount64;
    internal readonly Action<IngameRequest> onDone;

    public IngameRequest( WebSocketRequest request, Action<IngameRequest> onDone ) {
        Request = request;
        this.onDone = onDone;
    }
}
