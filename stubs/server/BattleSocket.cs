// Part of the stand-in for the game's servers: the battle WebSocket at /battle, which IngameClient
// joins with the token that matchmaking or a scenario start handed out (Store.Tickets). The match
// itself is not played yet: the socket is accepted and closed.
using System.Net;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;

public static class BattleSocket
{
    public static async Task Accept(GameServer server, HttpListenerContext context)
    {
        HttpListenerWebSocketContext ws = await context.AcceptWebSocketAsync(null);
        await ws.WebSocket.CloseAsync(WebSocketCloseStatus.EndpointUnavailable, "no match is played yet", CancellationToken.None);
    }
}
