using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using Task = System.Threading.Tasks.Task;
using BlackSurvival.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The match socket client as Ingame_Socket drives it: Connect, then requests whose answers (matched by
// rid) and pushed notifications reach the game on the frame loop; a null result stands for any failure.
public class IngameClientTests
{
	// A one-connection WebSocket server on 127.0.0.1. answer gets each request and returns the frames to
	// send back, or null to close the socket without answering.
	sealed class Loopback : IDisposable
	{
		readonly HttpListener http = new HttpListener();
		public readonly string Uri;
		public readonly ConcurrentQueue<JObject> Received = new ConcurrentQueue<JObject>();

		public Loopback(Func<JObject, string[]> answer)
		{
			int port = FreePort();
			http.Prefixes.Add("http://127.0.0.1:" + port + "/");
			http.Start();
			Uri = "ws://127.0.0.1:" + port + "/";
			Task.Run(() => Serve(answer));
		}

		async Task Serve(Func<JObject, string[]> answer)
		{
			HttpListenerContext context = await http.GetContextAsync();
			using WebSocket ws = (await context.AcceptWebSocketAsync(null)).WebSocket;
			var buffer = new byte[65536];
			while (ws.State == WebSocketState.Open)
			{
				WebSocketReceiveResult r = await ws.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
				if (r.MessageType == WebSocketMessageType.Close) break;
				var request = JObject.Parse(Encoding.UTF8.GetString(buffer, 0, r.Count));
				Received.Enqueue(request);
				string[] frames = answer(request);
				if (frames == null)
				{
					await ws.CloseAsync(WebSocketCloseStatus.NormalClosure, "bye", CancellationToken.None);
					break;
				}
				foreach (string frame in frames)
					await ws.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(frame)), WebSocketMessageType.Text, true, CancellationToken.None);
			}
		}

		public void Dispose() { http.Close(); }
	}

	static int FreePort()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	static string Reply(JObject request, string body) { return "{\"rid\":" + request["rid"] + "," + body + "}"; }

	// Socket I/O is real and takes wall time, so each frame naps a little; bounded to a few seconds.
	static bool Until(Func<bool> cond)
	{
		return EngineHost.RunUntil(() => { if (cond()) return true; Thread.Sleep(2); return false; }, 150f);
	}

	static IngameClient NewClient()
	{
		EngineHost.Reset();
		return new GameObject("Ingame_Socket").AddComponent<IngameClient>();
	}

	[Fact]
	public void RequestsGetTypedResultsNotificationsAndErrorCodes()
	{
		IngameClient client = NewClient();
		using var server = new Loopback(request =>
		{
			switch ((string)request["mtd"])
			{
				case "joinRoom": return new[] {
					Reply(request, "\"cod\":200,\"rst\":{\"roomKey\":\"r1\",\"characters\":[{\"unm\":7}]}"),
					"{\"mtd\":\"userJoin\",\"prm\":{\"character\":{\"unm\":8}}}" };
				case "moveMap": return new[] { Reply(request, "\"cod\":500,\"msg\":\"no way\"") };
				default: return new[] { Reply(request, "\"cod\":200,\"rst\":{}") };
			}
		});

		IngameRequest joinReq = null, moveReq = null;
		JoinRoomResult joined = null;
		ActionResult moved = new ActionResult();
		client.Connect(server.Uri, () => client.JoinRoom(5, "tok", 2, 1, new List<string> { "p1" }, 3, false,
			(req, result) => { joinReq = req; joined = result; }));
		Assert.True(Until(() => joinReq != null));

		// The typed result read from rst, and the request as the server stand-in must read it.
		Assert.Equal(IngameClientStates.Connected, client.State);
		Assert.Equal(IngameRequestStates.Done, joinReq.State);
		Assert.Equal("r1", joined.roomKey);
		Assert.Equal(7, joined.characters[0].userNum);
		Assert.True(server.Received.TryPeek(out JObject sent));
		Assert.Equal("joinRoom", (string)sent["mtd"]);
		Assert.Equal(1, (long)sent["rid"]);
		Assert.True((long)sent["tme"] > 0);
		Assert.Equal(5, (long)sent["prm"]["userNum"]);
		Assert.Equal("tok", (string)sent["prm"]["token"]);
		Assert.Equal(2, (int)sent["prm"]["dbShardNum"]);
		Assert.Equal(1, (int)sent["prm"]["mode"]);
		Assert.Equal("p1", (string)sent["prm"]["productIds"][0]);
		Assert.Equal(3, (int)sent["prm"]["difficulty"]);
		Assert.False((bool)sent["prm"]["isObserver"]);

		// The pushed notification waits for Ingame_Socket's pump, which reads its prm by method name;
		// fight and dead go through the notification queue, the rest at once.
		WebSocketMessage note = null;
		Assert.True(Until(() => client.TryGetNextNotification(out note)));
		Assert.Equal("userJoin", note.method);
		Assert.Equal(8, JsonConvert.DeserializeObject<WebSocketParam<ChangeCharacter>>(note.json).param.character.userNum);
		Assert.False(client.TryGetNextNotification(out note));
		Assert.Equal("Now", client.GetExecuteType("UserJoin"));
		Assert.Equal("Que", client.GetExecuteType("Fight"));

		// An error code: null result, the server's text kept for the game's error message.
		client.MoveMap(4, (req, result) => { moveReq = req; moved = result; });
		Assert.True(Until(() => moveReq != null));
		Assert.Null(moved);
		Assert.Equal(IngameRequestStates.Error, moveReq.State);
		Assert.Equal("no way", moveReq.Response.msg);
		Assert.Equal(2, moveReq.Request.id);

		// The connection survives the error; object results need only a non-null rst.
		object exited = null;
		bool answered = false;
		client.GameExit((req, result) => { answered = true; exited = result; });
		Assert.True(Until(() => answered));
		Assert.NotNull(exited);

		client.Close();
		Assert.True(Until(() => client.State == IngameClientStates.Closed));
	}

	[Fact]
	public void ClosedOrRefusedSocketAnswersNull()
	{
		IngameClient client = NewClient();
		using var server = new Loopback(request => (string)request["mtd"] == "leftRoom" ? null : new[] { Reply(request, "\"cod\":200,\"rst\":{\"wasStarted\":true}") });

		ReadyResult ready = null;
		client.Connect(server.Uri, () => client.Ready((req, result) => ready = result));
		Assert.True(Until(() => ready != null));
		Assert.True(ready.wasStarted);

		// The server closes instead of answering: the request in flight ends with null, not a timeout.
		IngameRequest leftReq = null;
		object left = new object();
		client.LeftRoom((req, result) => { leftReq = req; left = result; }, true);
		Assert.True(Until(() => leftReq != null));
		Assert.Null(left);
		Assert.Equal(IngameRequestStates.Error, leftReq.State);
		Assert.True(Until(() => client.State.IsClosed()));

		// A request on the closed socket answers null on the next frames.
		IngameRequest lateReq = null;
		ReadyResult late = new ReadyResult();
		client.Ready((req, result) => { lateReq = req; late = result; });
		Assert.True(Until(() => lateReq != null));
		Assert.Null(late);
		Assert.Single(server.Received, r => (string)r["mtd"] == "ready");

		// Nothing listening: the connect callback still runs, on a closed client whose join answers null.
		IngameClient refused = new GameObject("Ingame_Socket").AddComponent<IngameClient>();
		IngameRequest joinReq = null;
		JoinRoomResult joined = new JoinRoomResult();
		refused.Connect("ws://127.0.0.1:" + FreePort() + "/", () => refused.JoinRoom(5, "tok", 2, 1, new List<string>(), 0, false,
			(req, result) => { joinReq = req; joined = result; }));
		Assert.True(Until(() => joinReq != null));
		Assert.Equal(IngameClientStates.Closed, refused.State);
		Assert.Null(joined);
		Assert.Equal(IngameRequestStates.Error, joinReq.State);
	}
}
