using UnityEngine;

namespace Scenario.ScenarioMethods
{
	// name="skip" kind="block" execute="postTransition" dc="스킵 가능여부에 대한 설정"
	// command attr="type" member="'show' 또는 'hide'"
	// command attr="desc" member="특별한 Tutorial 스킵 버튼 비표시 상황에서는 설명문구 출력"
	internal class Skip : ScenarioMethod
	{
		private string type;

		public Skip() : base()
		{
		}

		public override string GetID()
		{
			return "skip";
		}

		protected override bool IsBlockMethod()
		{
			return true;
		}

		public override void Start(JobContext context)
		{
			type = context.GetValue("type");
			switch (type)
			{
				case "show":
					MonoBehaviourInstance<SkipUI>.inst.desc = context.GetValue("desc");
					MonoBehaviourInstance<SkipUI>.inst.SetAlpha(1.0f);
				break;

				case "hide":
					MonoBehaviourInstance<SkipUI>.inst.SetAlpha(0);
				break;
			}
		}

		public override bool Update(JobContext context)
		{
			if (MonoBehaviourInstance<SkipUI>.inst.GetSkipFlag() == true || type == "hide")
				return true;

			return false;
		}

		public override void Release()
		{
			MonoBehaviourInstance<SkipUI>.inst.Reset();
		}
	}
}
