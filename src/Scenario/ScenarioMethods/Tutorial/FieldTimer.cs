namespace Scenario.ScenarioMethods.Tutorial
{
	// name="fieldTimer" kind="block" dc="조우 조사 중 가짜 시간 초 데모"
	// command attr="timer" type="int" member="몇 초부터 시작할지"
	internal class FieldTimer : ScenarioMethod
	{
		public FieldTimer() : base()
		{
		}

		public override string GetID()
		{
			return "fieldTimer";
		}

		protected override bool IsBlockMethod()
		{
			return true;
		}

		public override void Start(JobContext context)
		{
			Ingame_Panel<Ingame_Basic>.inst.ShowFakeTime(context.GetValue<int>("timer"));
			if (context.GetValue("type") ==  "stop")
			{
				Ingame_Panel<Ingame_Basic>.inst.StopFakeTimer();
			}
		}

		public override bool Update(JobContext context)
		{
			return true;
		}
	}
}
