/*
 * Block step with no action of its own: Start does nothing and Update returns true, so it
 * completes on its first update.
 */
namespace Scenario.ScenarioMethods
{
	// name="sync" kind="block"
	internal class Sync : ScenarioMethod
	{
		public Sync() : base()
		{
		}

		public override string GetID()
		{
			return "sync";
		}

		protected override bool IsBlockMethod()
		{
			return true;
		}

		public override void Start(JobContext context)
		{
		}

		public override bool Update(JobContext context)
		{
			return true;
		}
	}
}
