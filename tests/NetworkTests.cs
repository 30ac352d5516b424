using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text;
using BlackSurvival.Model;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Valvador.Http;
using Xunit;

// Server calls as the game makes them: an *Api class builds the request through HttpRequestFactory,
// RequestDelegate (or a coroutine and ApiRequestHandler.Process) sends it and reads the
// {cod, msg, eac, rst} envelope; here the server is a listener on 127.0.0.1.
public class NetworkTests : IDisposable
{
    readonly string folder = Path.Combine(Path.GetTempPath(), "net-tests-" + Guid.NewGuid().ToString("N"));
    LoopbackServer server;

    public NetworkTests()
    {
        EngineHost.Reset();
        EngineHost.DataFolder = folder;
        TitlePopup.Create();
    }

    public void Dispose()
    {
        if (server != null) server.Dispose();
        EngineHost.Reset();
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
    }

    void Serve(Func<LoopbackServer.Request, LoopbackServer.Reply> handler)
    {
        server = new LoopbackServer(handler);
        ApiConstants.SetServerUrl(server.Url);
    }

    // Waits for a RequestDelegate callback; fails the test if none came.
    static void Call<T>(HttpRequest req, out RequestDelegateError error, out T result) where T : class
    {
        bool done = false;
        RequestDelegateError e = null;
        T r = null;
        RequestDelegate.request(req, (RequestDelegateError err, T res) => { e = err; r = res; done = true; });
        Assert.True(LoopbackServer.StepUntil(() => done), "no callback");
        error = e;
        result = r;
    }

    [Fact]
    public void PostReachesTheServerAndTheGzippedResultComesBack()
    {
        Serve(req => LoopbackServer.Reply.Api(JToken.Parse("{'user':{'unm':5,'nnm':'Robin','tpg':3}}")).Gzipped());

        Call(UserApi.modify(5, 12, true, true, false, true, "bye", "hi", "en", 3), out RequestDelegateError err, out UserApi.ModifyResult res);

        Assert.Null(err);
        Assert.Equal(5, res.user.userNum);
        Assert.Equal("Robin", res.user.nickname);
        LoopbackServer.Request sent = server.Requests.Single();
        Assert.Equal("POST", sent.Method);
        Assert.Equal("/users/5", sent.Path);
        Assert.StartsWith("application/json", sent.Headers["Content-Type"]);
        Assert.Equal("*/*", sent.Headers["Accept"]);
        JObject body = JObject.Parse(sent.Body);
        Assert.Equal(12, (int)body["activeCharacterNum"]);
        Assert.True((bool)body["termsAgree"]);
        Assert.Equal("bye", (string)body["lastword"]);
        Assert.Equal(3, (int)body["tutorialProgress"]);
    }

    [Fact]
    public void ServerErrorCodeReachesTheCallbackOrElseThePopup()
    {
        Serve(req => LoopbackServer.Reply.Api(null, 9011, "cannot decrypt"));

        // RequestDelegate: the code goes to the caller, no popup.
        Call(UserApi.login("garbled"), out RequestDelegateError err, out UserApi.LoginResult res);
        Assert.Null(res);
        Assert.Equal(RequestDelegateError.Type.ClientError, err.type);
        Assert.Equal(ErrorType.USER_KEY_DECRYPT_FAILED, err.errorType);
        Assert.Equal("cannot decrypt", err.message);
        Assert.False(TitlePopup.IsOpen);

        // A coroutine and Process without an error callback, as the lobby's requests do: the popup
        // shows the server's message.
        bool done = false;
        object result = "unset";
        IEnumerator Lobby()
        {
            using (HttpRequest req = UserApi.newPostArrived(5))
            {
                yield return ApiRequestHandler.Instance.StartCoroutine(req);
                result = ApiRequestHandler.Process<UserApi.newPostResult>(req);
                done = true;
            }
        }
        ApiRequestHandler.Instance.StartCoroutine(Lobby());
        Assert.True(LoopbackServer.StepUntil(() => done));
        Assert.Null(result);
        Assert.Equal(9011, LobbyResult.resultCode);
        Assert.True(TitlePopup.IsOpen);
        Assert.Contains("cannot decrypt", TitlePopup.Message);
    }

    // Each HTTP failure gets ApiRequestHandler's popup for its kind, then the callback's HttpError.
    [Theory]
    [InlineData("500", "서버 에러")]
    [InlineData("refused", "네트워크 오류")]
    [InlineData("timeout", "요청 시간 초과")]
    public void HttpFailureShowsThePopupThenReachesTheCallbackAsHttpError(string failure, string popupTitle)
    {
        Serve(req =>
        {
            if (failure == "timeout") System.Threading.Thread.Sleep(3000);
            return LoopbackServer.Reply.Text("broken", 500);
        });
        if (failure == "refused") ApiConstants.SetServerUrl("http://127.0.0.1:" + LoopbackServer.FreePort());
        HttpRequest request = UserApi.checkUserNum(7);
        if (failure == "timeout") request.Timeout = 100;

        Call(request, out RequestDelegateError err, out UserApi.LoginResult res);

        Assert.Null(res);
        Assert.Equal(RequestDelegateError.Type.HttpError, err.type);
        Assert.Equal((ErrorType)0, err.errorType);
        Assert.True(TitlePopup.IsOpen);
        Assert.Equal(LocalizationDB.Dynamic(popupTitle), TitlePopup.Title);
    }

    // The login entry's run, from a saved guest number 77 to its end.
    void LogInAsSavedGuest()
    {
        PlayerPrefs.SetInt("UserNum", 77);
        LobbyResult.userLoginInfo = null;

        var entry = new GameInitializeEntry_Login();
        entry.Init(SingletonMonoBehaviour<GameInitializeHelper_Mono>.Instance, new InitializeProgressUIDelegate());
        entry.Start();
        Assert.True(LoopbackServer.StepUntil(entry.IsDone), string.Join(", ", server.Requests.Select(x => x.Path)));
    }

    // A new install of an old guest account: the login entry checks the saved guest number, takes a
    // guest token made from the device id, signs in with it, and from then on every request to the
    // server carries the session that the sign-in answered with.
    [Fact]
    public void GuestSignInSendsTheDeviceTokenAndTheSessionHeaderFollows()
    {
        string key = Guid.NewGuid().ToString("N");
        Serve(req =>
        {
            if (req.Path == "/users/77/check")
                return LoopbackServer.Reply.Api(JToken.Parse("{'session':{'shardNum':1,'sessionKey':'old'},'userIdentity':{'unm':77,'apd':0}}"));
            if (req.Path == "/users/authenticate")
                return LoopbackServer.Reply.Api(JToken.Parse("{'session':{'shardNum':2,'sessionKey':'" + key + "'},'userIdentity':{'unm':77,'apd':0},"
                    + "'user':{'unm':77,'sdn':2,'nnm':'guest'},'encryptedUserNum':'enc-77'}"));
            return LoopbackServer.Reply.Api(JToken.Parse("{'user':{'unm':77}}"));
        });
        LogInAsSavedGuest();

        Assert.Equal(new[] { "/users/77/check", "/users/authenticate" }, server.Requests.Select(x => x.Path));
        JObject body = JObject.Parse(server.Requests[1].Body);
        Assert.Equal((int)AuthProvider.NONE, (int)body["authProvider"]);
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, (string)body["playerId"]);
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, (string)body["attributes"]["authorizationCode"]);
        Assert.Equal(0, GlobalData.GetUserNum());
        Assert.Equal("enc-77", GlobalData.GetEncryptedUserNum());
        Assert.Equal(77, LobbyResult.user.userNum);

        Call(UserApi.newPostArrived(77), out RequestDelegateError err, out UserApi.newPostResult res);
        Assert.Null(err);
        JObject session = JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(server.Requests.Last().Headers["X-Bs-Session"])));
        Assert.Equal(2, (int)session["shardNum"]);
        Assert.Equal(key, (string)session["sessionKey"]);
        Assert.Equal(ApiConstants.AppClientVersion, (string)session["appVersion"]);
    }

    // A guest's check that meets a server failure is asked again, and the guest still signs in as the guest.
    [Fact]
    public void AFailedGuestCheckIsAskedAgainForTheSameGuest()
    {
        int checks = 0;
        Serve(req =>
        {
            if (req.Path == "/users/77/check")
                return checks++ == 0 ? LoopbackServer.Reply.Text("down", 500)
                    : LoopbackServer.Reply.Api(JToken.Parse("{'session':{'shardNum':1,'sessionKey':'old'},'userIdentity':{'unm':77,'apd':0}}"));
            return LoopbackServer.Reply.Api(JToken.Parse("{'session':{'shardNum':2,'sessionKey':'new'},'userIdentity':{'unm':77,'apd':0},"
                + "'user':{'unm':77,'sdn':2,'nnm':'guest'},'encryptedUserNum':'enc-77'}"));
        });
        LogInAsSavedGuest();

        Assert.Equal(new[] { "/users/77/check", "/users/77/check", "/users/authenticate" }, server.Requests.Select(x => x.Path));
        Assert.Equal((int)AuthProvider.NONE, (int)JObject.Parse(server.Requests[2].Body)["authProvider"]);
    }
}
