/*
 * Shows a tutorial introduction screen as a blocking scenario step. Start asks the shared
 * IntroduceUI to show the type named in the context, and Update returns that UI's Finished flag
 * until it reports completion.
 */
using UnityEngine;
using ScenarioUI;

namespace Scenario.ScenarioMethods.Tutorial
{
    class Introduce : ScenarioMethod
    {
        static GameObject prefab;
        static IntroduceUI introduceUI;

        /// <summary>
        /// Both the prefab and introduceUI are static, so only the first instance constructed
        /// loads, parents and registers the object with the ScenarioManager; later instances reuse
        /// it.
        /// </summary>
        public Introduce()
        {
            if (prefab == null)
            {
                prefab = Object.Instantiate(Resources.Load("PoolPrefab/Scenario/Tutorial/Introduce")) as GameObject;
                prefab.transform.parent = MonoBehaviourInstance<ScenarioManager>.Instance.transform;
                prefab.transform.localScale = Vector3.one;
                prefab.transform.localPosition = new Vector3(0, 0, 0);
                prefab.name = "Introduce";
                introduceUI = prefab.GetComponent<IntroduceUI>();
				ArchLogger.Debug("{0}", introduceUI);
                MonoBehaviourInstance<ScenarioManager>.inst.managed.Add(prefab);
            }
        }

        public override string GetID()
        {
            return "introduce";
        }

        protected override bool IsBlockMethod()
        {
            return true;
        }

        public override void Start(JobContext context)
        {
            introduceUI.ShowType(context.GetValue("type"));
        }

        public override bool Update(JobContext context)
        {
            return introduceUI.Finished;
        }

        public override void Release()
        {
            if (prefab != null)
            {
                Object.Destroy(prefab);
            }
        }
    }
}
