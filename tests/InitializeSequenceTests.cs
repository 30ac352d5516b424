using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The title runs its start-up as a chain of GameInitializeEntryBase entries, one after another on the
// frame loop (SceneTitle.Intialize); these entries finish through DelayCall, one second of game time.
public class InitializeSequenceTests
{
	class Entry : GameInitializeEntryBase
	{
		readonly List<string> log;
		public Entry(string title, List<string> log) { this.title = title; this.log = log; }
		public override void Start()
		{
			log.Add("start " + title);
			DelayCall(() => { log.Add("done " + title); Done(); });
		}
	}

	static IEnumerator Run(GameInitializeSequence sequence, GameInitializeHelper helper, List<string> log)
	{
		foreach (GameInitializeEntryBase entry in sequence)
		{
			entry.Init(helper, new InitializeProgressUIDelegate());
			entry.Start();
			while (!entry.IsDone())
				yield return null;
		}
		log.Add("finished");
	}

	[Fact]
	public void EntriesRunInOrderOnTheFrameLoop()
	{
		EngineHost.Reset();
		var log = new List<string>();
		var first = new Entry("plugin", log);
		var second = new Entry("app", log);
		var third = new Entry("login", log);
		first.SetNext(second);
		second.SetNext(third);

		var helper = SingletonMonoBehaviour<GameInitializeHelper_Mono>.Instance;
		helper._Coroutine(Run(new GameInitializeSequence(first), helper, log));

		EngineHost.Run(1.5f);
		Assert.Equal(new[] { "start plugin", "done plugin", "start app" }, log);
		Assert.True(EngineHost.RunUntil(() => log.Contains("finished"), 5f));
		Assert.Equal(new[] { "start plugin", "done plugin", "start app", "done app", "start login", "done login", "finished" }, log);
	}
}
