/*
 * Ends the match from a script. It sets the game mode to PLAYEND, closes all in-game panels and
 * opens the result panel, then plays the win or lose effect named by the result attribute.
 */
using UnityEngine;

namespace Scenario.ScenarioMethods
{
	class GameResult : ScenarioMethod
	{
		public override string GetID()
		{
			return "gameResult";
		}

		protected override bool IsBlockMethod()
		{
			return true;
		}

		public override void Start(JobContext context)
		{
			GlobalData.ModeStatus = GameMode.PLAYEND;

			Singleton<IngamePanelManager>.inst.closeAll();
			Singleton<IngamePanelManager>.inst.openPanel(Ingame_Panel<Ingame_Result>.inst);
			// The result panel is already open when result is neither "win" nor "lose", and only
			// the error is logged. Update is not overridden, so the step finishes on its first
			// frame.
			switch (context.GetValue("result"))
			{
			case "win":
				Ingame_Panel<GameWinEffect>.inst.GameWin();
				Ingame_Panel<Ingame_Result>.inst.SetResultSenario(true);
				break;
			case "lose":
				Ingame_Panel<GameOverEffect>.inst.GameLose();
				break;
			default:
				ArchLogger.Error("[GameResult] 적합하지 않은 result");
				return;
			}
		}
	}
}
