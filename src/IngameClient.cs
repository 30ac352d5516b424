/*
 * The match socket client over .NET's ClientWebSocket. Each request goes out as a WebSocketRequest
 * (mtd, rid, tme, prm) and its answer comes back with the same rid, a cod (200 when it went well)
 * and the result under rst; a message with an mtd is a notification pushed by the server. Socket
 * I/O runs on worker tasks; answers, the connect callback, notifications and log lines reach the game
 * in Update.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using Task = System.Threading.Tasks.Task;
using BlackSurvival.Model;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Worker tasks only write state and the two concurrent queues, while pending, notifications and
/// lastId are touched only from Update and the public request methods, which the frame loop calls.
/// </summary>
public class IngameClient : MonoBehaviour
{
    /// <summary>
    /// A reply whose cod is anything else finishes its request as Error, so Result hands the
    /// callback null even if the reply carries a rst.
    /// </summary>
    const int OK = 200;
    /// <summary>
    /// Compared in Update with Environment.TickCount64 minus each request's sentAt; a request still
    /// unanswered after 15000 ms on an open connection finishes as TimedOut.
    /// </summary>
    const long TIMEOUT_MS = 15000;

    // Notifications that wait in NotificationsQueueMananger while a search or a fight is on screen.
    static readonly HashSet<string> queued = new HashSet<string> { "Fight", "Dead" };

    /// <summary>
    /// Replaced by every Connect; the worker tasks capture their own copy (ws), so a later Connect
    /// does not redirect an earlier receive loop or send.
    /// </summary>
    ClientWebSocket socket;
    /// <summary>
    /// Tail of the send chain: each Post waits for it before sending. It starts completed, so the
    /// first send runs at once.
    /// </summary>
    Task sending = Task.CompletedTask;
    /// <summary>
    /// Volatile because the worker tasks write it and the frame loop reads it in Update and Send.
    /// </summary>
    volatile IngameClientStates state;
    /// <summary>
    /// Filled by Receive on a worker task and drained by Update, which is why it is a concurrent
    /// queue.
    /// </summary>
    readonly ConcurrentQueue<WebSocketMessage> incoming = new ConcurrentQueue<WebSocketMessage>();
    /// <summary>
    /// Work that must happen on the frame loop (log lines, the connect callback) is queued here by
    /// the worker tasks and run by Update.
    /// </summary>
    readonly ConcurrentQueue<Action> mainThread = new ConcurrentQueue<Action>();
    /// <summary>
    /// Only touched on the frame loop, so a plain queue is enough.
    /// </summary>
    readonly Queue<WebSocketMessage> notifications = new Queue<WebSocketMessage>();
    /// <summary>
    /// Requests waiting for an answer, keyed by rid; an entry leaves when its answer arrives, when
    /// it times out or when the connection is no longer open.
    /// </summary>
    readonly Dictionary<long, IngameRequest> pending = new Dictionary<long, IngameRequest>();
    /// <summary>
    /// Incremented before use, so the first request of a client gets rid 1.
    /// </summary>
    long lastId;
    float latency;

    public IngameClientStates State { get { return state; } }
    public bool IsReconnecting { get; set; }

    // The callback runs on the frame loop once the connection is open or has failed (then State is
    // Closed and requests answer null).
    public void Connect( string uri, Action callback ) {
        var ws = socket = new ClientWebSocket();
        // Set before the task starts so that requests made meanwhile see Connecting and are not
        // sent.
        state = IngameClientStates.Connecting;
        Task.Run( async () => {
            try {
                await ws.ConnectAsync( new Uri( uri ), CancellationToken.None );
                state = IngameClientStates.Connected;
            } catch( Exception e ) {
                mainThread.Enqueue( () => ArchLogger.Warning( "[IngameClient] connect to {0} failed: {1}", uri, e.Message ) );
                state = IngameClientStates.Closed;
            }
            // Queued after state is set in both outcomes, so the callback can tell success from
            // failure by State.
            mainThread.Enqueue( callback );
            // The receive loop runs on this same task and only after a successful connect.
            if( state == IngameClientStates.Connected ) await Receive( ws );
        } );
    }

    async Task Receive( ClientWebSocket ws ) {
        // A message longer than 8192 bytes arrives over several reads; the pieces collect in text
        // until EndOfMessage.
        var buffer = new byte[ 8192 ];
        var text = new System.IO.MemoryStream();
        try {
            while( true ) {
                var r = await ws.ReceiveAsync( new ArraySegment<byte>( buffer ), CancellationToken.None );
                if( r.MessageType == WebSocketMessageType.Close ) {
                    // When the server closed first (CloseReceived), the client answers with its
                    // own close frame; it goes through Post so it does not overlap a send in
                    // progress.
                    if( ws.State == WebSocketState.CloseReceived ) Post( ws, () => ws.CloseOutputAsync( WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None ) );
                    break;
                }
                text.Write( buffer, 0, r.Count );
                if( !r.EndOfMessage ) continue;
                var json = Encoding.UTF8.GetString( text.ToArray() );
                // Cleared so the next message starts from an empty stream.
                text.SetLength( 0 );
                var msg = JsonConvert.DeserializeObject<WebSocketMessage>( json );
                // The raw JSON is kept because the result's type is only known later, when Result
                // deserializes it for the caller's T.
                msg.json = json;
                incoming.Enqueue( msg );
            }
        } catch( Exception e ) {
            // Reached on a socket error or on a message that cannot be parsed; either one ends the
            // loop.
            mainThread.Enqueue( () => ArchLogger.Warning( "[IngameClient] connection lost: {0}", e.Message ) );
        }
        // Reached after a close frame or a failure alike; Update then fails every pending request
        // as Error.
        state = IngameClientStates.Closed;
    }

    // Sends go one after another; a failed send drops the connection.
    void Post( ClientWebSocket ws, Func<Task> send ) {
        // Captured before sending is replaced, so the new task waits for the send that was last
        // until now.
        var previous = sending;
        sending = Task.Run( async () => {
            await previous;
            // A failed send aborts the socket and marks the client Closed, which fails every
            // pending request on the next Update.
            try { await send(); } catch( Exception ) { ws.Abort(); state = IngameClientStates.Closed; }
        } );
    }

    // Closed once the close frame is out, without waiting for the server's.
    public void Close() {
        var ws = socket;
        // From here Update sees a state other than Connected and finishes the pending requests as
        // Error.
        state = IngameClientStates.Closing;
        Post( ws, async () => {
            await ws.CloseOutputAsync( WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None );
            // Reached only if the close frame went out; otherwise the catch in Post sets Closed.
            state = IngameClientStates.Closed;
        } );
    }

    void OnDestroy() {
        // Abort rather than Close, since no task may wait for a close handshake once the object is
        // gone.
        if( socket != null ) socket.Abort();
    }

    void Update() {
        WebSocketMessage msg;
        IngameRequest req;
        // An answer whose rid is no longer pending (already timed out or failed) is dropped
        // without a callback.
        while( incoming.TryDequeue( out msg ) ) {
            if( msg.IsNotification ) notifications.Enqueue( msg );
            else if( pending.Remove( msg.id, out req ) ) {
                // For example, an answer 250 ms after sending gives a latency of 0.25.
                latency = ( Environment.TickCount64 - req.sentAt ) / 1000f;
                Finish( req, msg.code == OK ? IngameRequestStates.Done : IngameRequestStates.Error, msg );
            }
        }
        Action action;
        while( mainThread.TryDequeue( out action ) ) action();
        // Iterates over a copy because the loop removes entries from pending.
        foreach( var r in new List<IngameRequest>( pending.Values ) ) {
            // A request stays only while the client is Connected and it is younger than
            // TIMEOUT_MS.
            if( state == IngameClientStates.Connected && Environment.TickCount64 - r.sentAt < TIMEOUT_MS ) continue;
            pending.Remove( r.Request.id );
            // Requests made while Connecting or after a close were never sent; they fail here as
            // Error on the next frame, with a null response.
            Finish( r, state == IngameClientStates.Connected ? IngameRequestStates.TimedOut : IngameRequestStates.Error, null );
        }
    }

    static void Finish( IngameRequest req, IngameRequestStates result, WebSocketMessage response ) {
        // State and Response are set before onDone so the callback and Result read the final
        // values.
        req.State = result;
        req.Response = response;
        req.onDone( req );
    }

    static T Result<T>( IngameRequest req ) where T : class {
        // Error, TimedOut and failed-parse cases all reach the caller as a null result.
        if( req.State != IngameRequestStates.Done ) return null;
        try {
            // Reads the stored reply as WebSocketResult<T> and keeps only its result; with T =
            // object, Json.NET gives back an untyped JSON token.
            return JsonConvert.DeserializeObject<WebSocketResult<T>>( req.Response.json ).result;
        } catch( Exception e ) {
            ArchLogger.Exception( e );
            return null;
        }
    }

    void Send<T>( string method, Action<IngameRequest, T> callback, params object[] param ) where T : class {
        // tme is the send time as Unix milliseconds in UTC; the callback is wrapped so it receives
        // the typed result that Result derives.
        var req = new IngameRequest( new WebSocketRequest( method, ++lastId, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), param ), r => callback( r, Result<T>( r ) ) );
        // Registered before the state check, so a request that cannot be sent still finishes
        // through Update.
        pending[ req.Request.id ] = req;
        if( state != IngameClientStates.Connected ) return;
        var ws = socket;
        // Serialized here on the frame loop, so the bytes are fixed before the send is queued.
        var bytes = Encoding.UTF8.GetBytes( JsonConvert.SerializeObject( req.Request ) );
        Post( ws, () => ws.SendAsync( new ArraySegment<byte>( bytes ), WebSocketMessageType.Text, true, CancellationToken.None ) );
    }

    /// <summary>
    /// The answer is still matched by rid and consumed, but the callback ignores it.
    /// </summary>
    public void Send( string method ) { Send<object>( method, delegate { } ); }

    /// <summary>
    /// Called from the frame loop, which also fills this queue in Update.
    /// </summary>
    public bool TryGetNextNotification( out WebSocketMessage message ) { return notifications.TryDequeue( out message ); }

    /// <summary>
    /// "Que" for Fight and Dead, "Now" for every other method.
    /// </summary>
    public string GetExecuteType( string method ) { return queued.Contains( method ) ? "Que" : "Now"; }

    // Seconds between the last request and its answer.
    public float getLatency() { return latency; }

    /// <summary>
    /// prm alternates a name and its value: JoinRoom sends userNum, then its value, then token and
    /// its value, and so on through isObserver.
    /// </summary>
    public void JoinRoom( long userNum, string token, int dbShardNum, int mode, List<string> productIds, int difficulty, bool isObserver, Action<IngameRequest, JoinRoomResult> callback ) { Send( "joinRoom", callback, "userNum", userNum, "token", token, "dbShardNum", dbShardNum, "mode", mode, "productIds", productIds, "difficulty", difficulty, "isObserver", isObserver ); }
    public void ReJoinRoom( long userNum, string token, int dbShardNum, bool reloading, Action<IngameRequest, MyInfoData> callback ) { Send( "reJoinRoom", callback, "userNum", userNum, "token", token, "dbShardNum", dbShardNum, "reloading", reloading ); }
    public void StartHiddenRoom( string roomKey, Action<IngameRequest, object> callback ) { Send( "startHiddenRoom", callback, "roomKey", roomKey ); }
    public void Ready( Action<IngameRequest, ReadyResult> callback ) { Send( "ready", callback ); }
    public void JoinAI( Action<IngameRequest, object> callback ) { Send( "joinAI", callback ); }
    public void UserBan( Action<IngameRequest, object> callback, string nick ) { Send( "userBan", callback, "nick", nick ); }
    public void LeftRoom( Action<IngameRequest, object> callback, bool isWaitRoom ) { Send( "leftRoom", callback, "isWaitRoom", isWaitRoom ); }
    public void GameExit( Action<IngameRequest, object> callback ) { Send( "gameExit", callback ); }
    public void SendChatMessage( string msg, ChatType chatType, int chatSubType, Action<IngameRequest, object> callback ) { Send( "sendChatMessage", callback, "msg", msg, "chatType", chatType, "chatSubType", chatSubType ); }
    public void MuteChat( string name, int type, Action<IngameRequest, ActionResult> callback ) { Send( "muteChat", callback, "name", name, "type", type ); }
    public void MoveMap( int fieldType, Action<IngameRequest, ActionResult> callback ) { Send( "moveMap", callback, "fieldType", fieldType ); }
    public void StartSearch( Action<IngameRequest, SearchResult> callback ) { Send( "startSearch", callback ); }
    public void StartItemSearch( FieldItem fieldItem, Action<IngameRequest, SearchResult> callback ) { Send( "startItemSearch", callback, "fieldItem", fieldItem ); }
    public void TakeFindItem( string fieldItemCode, Action<IngameRequest, ActionResult> callback ) { Send( "takeFindItem", callback, "fieldItemCode", fieldItemCode ); }
    public void DumpFindItem( string fieldItemCode, Action<IngameRequest, ActionResult> callback ) { Send( "dumpFindItem", callback, "fieldItemCode", fieldItemCode ); }
    public void TakeSupplyItem( string fieldItemCode, Action<IngameRequest, ActionResult> callback ) { Send( "takeSupplyItem", callback, "fieldItemCode", fieldItemCode ); }
    public void TakeEnemyItem( string fieldItemCode, Action<IngameRequest, ActionResult> callback ) { Send( "takeEnemyItem", callback, "fieldItemCode", fieldItemCode ); }
    public void TakeMonsterItem( string fieldItemCode, Action<IngameRequest, ActionResult> callback ) { Send( "takeMonsterItem", callback, "fieldItemCode", fieldItemCode ); }
    public void DropMyItem( string fieldItemCode, Action<IngameRequest, ActionResult> callback ) { Send( "dropMyItem", callback, "fieldItemCode", fieldItemCode ); }
    public void UnEquip( string fieldItemCode, Action<IngameRequest, ActionResult> callback ) { Send( "unEquip", callback, "fieldItemCode", fieldItemCode ); }
    /// <summary>
    /// familiarity is passed as a plain number here, while Attack and AdminFamiliarity pass a
    /// WeaponType value.
    /// </summary>
    public void TakeStartEquip( int familiarity, Action<IngameRequest, ActionResult> callback ) { Send( "takeStartEquip", callback, "familiarity", familiarity ); }
    public void AbandonDeadEnemy( Action<IngameRequest, ActionResult> callback ) { Send( "abandonDeadEnemy", callback ); }
    public void AbandonDeadMonster( Action<IngameRequest, ActionResult> callback ) { Send( "abandonDeadMonster", callback ); }
    public void UseMyItem( int itemCode, Action<IngameRequest, UseInventoryItemResult> callback ) { Send( "useMyItem", callback, "itemCode", itemCode ); }
    public void MakeNewItem( int materialCode1, int materialCode2, int targetItemCode, Action<IngameRequest, ActionResult> callback ) { Send( "makeNewItem", callback, "materialCode1", materialCode1, "materialCode2", materialCode2, "targetItemCode", targetItemCode ); }
    public void FreeFieldItem( int itemCode, Action<IngameRequest, ActionResult> callback ) { Send( "freeFieldItem", callback, "itemCode", itemCode ); }
    public void CheckHackStatus( Action<IngameRequest, ActionResult> callback ) { Send( "checkHackStatus", callback ); }
    public void CancelHackingProgress( Action<IngameRequest, object> callback ) { Send( "cancelHackingProgress", callback ); }
    public void UnlockMap( Action<IngameRequest, ActionResult> callback ) { Send( "unlockMap", callback ); }
    public void EnterPassCode( Action<IngameRequest, ActionResult> callback ) { Send( "enterPassCode", callback ); }
    public void ChangeStance( CharacterStance stance, Action<IngameRequest, ActionResult> callback ) { Send( "changeStance", callback, "stance", stance ); }
    public void GetRestInfomation( Action<IngameRequest, RestResult> callback ) { Send( "getRestInfomation", callback ); }
    public void StartRest( CastingType castingType, Action<IngameRequest, RestResult> callback ) { Send( "startRest", callback, "castingType", castingType ); }
    public void EndRest( Action<IngameRequest, ActionResult> callback ) { Send( "endRest", callback ); }
    /// <summary>
    /// The target is named by nickname, while AttackMonster names its target by monsterClass.
    /// </summary>
    public void Attack( string enemyUserNick, WeaponType weaponType, Specialty specialty, Action<IngameRequest, ActionResult> callback ) { Send( "attack", callback, "enemyUserNick", enemyUserNick, "weaponType", weaponType, "specialty", specialty ); }
    public void AttackMonster( WeaponType weaponType, Specialty specialty, int monsterClass, Action<IngameRequest, ActionResult> callback ) { Send( "attackMonster", callback, "weaponType", weaponType, "specialty", specialty, "monsterClass", monsterClass ); }
    public void TargetingEnemy( string nickname, Action<IngameRequest, ActionResult> callback ) { Send( "targetingEnemy", callback, "nickname", nickname ); }
    public void UseFieldSkill( int specialty, Action<IngameRequest, UseFieldSkillResult> callback ) { Send( "useFieldSkill", callback, "specialty", specialty ); }
    public void PotentialDeactivate( Action<IngameRequest, ActionResult> callback ) { Send( "potentialDeactivate", callback ); }
    public void FinishSkillDuration( int specialty, Action<IngameRequest, FinishSkillDuration> callback ) { Send( "finishSkillDuration", callback, "specialty", specialty ); }
    public void MakeWound( Action<IngameRequest, ActionResult> callback ) { Send( "makeWound", callback ); }
    public void ReviveForPractice( Action<IngameRequest, ReviveForPracticeResult> callback ) { Send( "reviveForPractice", callback ); }
    public void EverythingLocation( int varietyLocation, Action<IngameRequest, EverythingLocation> callback ) { Send( "everythingLocation", callback, "varietyLocation", varietyLocation ); }
    public void ObserverDetection( Action<IngameRequest, EnemyInfoAdnmin> callback ) { Send( "observerDetection", callback ); }
    public void ShowBattleStatus( Action<IngameRequest, BattleStatusResult> callback ) { Send( "showBattleStatus", callback ); }
    /// <summary>
    /// The admin requests go through the same Send as the rest; those that take no arguments send
    /// an empty prm.
    /// </summary>
    public void AdminFamiliarity( WeaponType weaponType, int point, Action<IngameRequest, ActionResult> callback ) { Send( "adminFamiliarity", callback, "weaponType", weaponType, "point", point ); }
    public void AdminLevel( int point, Action<IngameRequest, ActionResult> callback ) { Send( "adminLevel", callback, "point", point ); }
    public void AdminHp( int point, Action<IngameRequest, ActionResult> callback ) { Send( "adminHp", callback, "point", point ); }
    public void AdminExp( int point, Action<IngameRequest, ActionResult> callback ) { Send( "adminExp", callback, "point", point ); }
    public void AdminStamina( int point, Action<IngameRequest, ActionResult> callback ) { Send( "adminStamina", callback, "point", point ); }
    public void AdminHalfBrokenWeapon( Action<IngameRequest, ActionResult> callback ) { Send( "adminHalfBrokenWeapon", callback ); }
    public void AdminRemoveHalfBrokenWeapon( Action<IngameRequest, ActionResult> callback ) { Send( "adminRemoveHalfBrokenWeapon", callback ); }
    public void AdminBrokenWeapon( Action<IngameRequest, ActionResult> callback ) { Send( "adminBrokenWeapon", callback ); }
    public void AdminWeakenWeapon( Action<IngameRequest, ActionResult> callback ) { Send( "adminWeakenWeapon", callback ); }
    /// <summary>
    /// Like the other weapon admin calls, it sends no parameters and reports back through an
    /// ActionResult.
    /// </summary>
    public void AdminEnchantWeapon( Action<IngameRequest, ActionResult> callback ) { Send( "adminEnchantWeapon", callback ); }
}
