// The game's own way to a server without the player: the title's sign-in entry, and a lobby request run
// through ApiRequestHandler.Process, stepping frames until each is answered.
using System.Collections;
using Valvador.Http;
using Xunit;

public static class ClientCalls
{
    // A new guest signs in (the Google sign-in fails; the popup's guest button is taken).
    public static void SignInNewGuest()
    {
        GlobalData.RemoveEncryptedUserNum();
        LobbyResult.userLoginInfo = null;
        GameInitializeEntryBase entry = new GameInitializeEntry_Login();
        entry.Init(SingletonMonoBehaviour<GameInitializeHelper_Mono>.Instance, new InitializeProgressUIDelegate());
        entry.Start();
        Assert.True(LoopbackServer.StepUntil(() =>
        {
            if (TitlePopup.IsOpen) TitlePopup.Tap(1);
            return entry.IsDone();
        }), "sign-in did not finish");
    }

    // A lobby request: the result, or null with the server's code in LobbyResult.resultCode.
    public static T Lobby<T>(HttpRequest request) where T : class
    {
        bool done = false;
        T result = null;
        IEnumerator Run()
        {
            using (request)
            {
                yield return ApiRequestHandler.Instance.StartCoroutine(request);
                result = ApiRequestHandler.Process<T>(request);
                done = true;
            }
        }
        ApiRequestHandler.Instance.StartCoroutine(Run());
        Assert.True(LoopbackServer.StepUntil(() => done), "no answer");
        return result;
    }
}
