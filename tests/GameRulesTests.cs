using System.Collections.Generic;
using UnityEngine;
using Valvador.Http;
using Xunit;

// Rules the game's managers rest on: which play modes are queue matches and which are rooms entered
// by a code (the match-making request carries the code only for those), and how a
// SingletonMonoBehaviour comes to life when it is asked for before the scene holds one.
public class GameRulesTests
{
    [Fact]
    public void OnlyRoomModesSendTheRoomCodeWhenMatchMaking()
    {
        string saved = GlobalData.secretRoomKey;
        try
        {
            GlobalData.secretRoomKey = "4821";
            var expected = new Dictionary<PlayMode, string>
            {
                { PlayMode.NORMAL, "/battle/request/0/0" },
                { PlayMode.RANK, "/battle/request/3/0" },
                { PlayMode.SCENARIO, "/battle/request/1/0" },
                { PlayMode.HIDDEN, "/battle/request/2/4821" },
                { PlayMode.AI, "/battle/request/5/4821" },
            };
            foreach (var pair in expected)
            {
                using (HttpRequest req = MatchMakingApi.matchMaking(new List<string>(), (int)pair.Key))
                    Assert.Equal(ApiConstants.RootHttpsUrl + pair.Value, req.Url);
                // The waiting room shows the queue for queue matches, else the room with its code.
                Assert.Equal(pair.Key == PlayMode.NORMAL || pair.Key == PlayMode.RANK, pair.Key.IsQueueMatch());
            }

            // A room mode with no code yet asks for a new room.
            GlobalData.secretRoomKey = string.Empty;
            using (HttpRequest req = MatchMakingApi.matchMaking(new List<string>(), (int)PlayMode.HIDDEN))
                Assert.Equal(ApiConstants.RootHttpsUrl + "/battle/request/2/0", req.Url);
        }
        finally
        {
            GlobalData.secretRoomKey = saved;
        }
    }

    class Probe : SingletonMonoBehaviour<Probe>
    {
        public static readonly List<string> log = new List<string>();
        static int made;
        public readonly int n = ++made;
        protected override void OnAwakeSingleton() { log.Add("awake " + n); }
        protected override void OnDestroySingleton() { log.Add("destroy " + n); }
    }

    [Fact]
    public void SingletonMakesItsOwnObjectAndKeepsTheFirst()
    {
        EngineHost.Reset();
        Probe.log.Clear();

        Probe first = Probe.Instance;
        Assert.Equal("Probe", first.gameObject.name);
        Assert.Equal(new[] { "awake " + first.n }, Probe.log);
        Assert.Same(first, Probe.Instance);

        // A second one removes itself.
        Probe second = new GameObject("Other").AddComponent<Probe>();
        EngineHost.Step();
        Assert.True(second == null);
        Assert.Same(first, Probe.Instance);

        // Once the first is gone, asking again makes a new one.
        Object.Destroy(first.gameObject);
        EngineHost.Step();
        Probe third = Probe.Instance;
        Assert.NotSame(first, third);
        Assert.Equal(new[] { "awake " + first.n, "destroy " + first.n, "awake " + third.n }, Probe.log);
    }
}
