/*
 * Releases every texture in UITexturePool when it starts. As a block step, it makes later steps in
 * its line wait for the next frame's load.
 */
namespace Scenario.ScenarioMethods
{
	class End : ScenarioMethod
	{
		public override string GetID()
		{
			return "end";
		}

		protected override bool IsBlockMethod()
		{
			return true;
		}

		public override void Start(JobContext context)
		{
			MonoBehaviourInstance<UITexturePool>.Instance.ReleaseAllTexture();
		}

		public override bool Update(JobContext context)
		{

			return true;
		}
	}
}
