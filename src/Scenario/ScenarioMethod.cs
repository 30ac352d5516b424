/*
 * Base for every scenario step type. ScenarioManager finds subclasses by namespace and maps them
 * by GetID, which is matched against the XML element name. For each step, JobContext calls Parse,
 * then Start once, then Update every frame until it returns true. Release is reached through
 * JobContext.Release when ScenarioManager tears down running contexts, not when Update finishes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Scenario
{
	public abstract class ScenarioMethod
	{
		/// <summary>
		/// Returns identifier.
		/// </summary>
		public abstract string GetID();

		/// <summary>
		/// Returns whether this scenario method controls other job contexts.
		/// </summary>
		protected abstract bool IsBlockMethod();

		protected ScenarioMethod()
		{
		}

		/// <summary>
		/// Called when a job context been acquired.
		/// </summary>
		public virtual void Start(JobContext context)
		{
		}

		/// <summary>
		/// Called by frame update managed by ScenarioManager.
		/// </summary>
		/// <returns><c>true</c> if all behavior done, <c>false</c> otherwise.</returns>
		public virtual bool Update(JobContext context)
		{
			return true;
		}

		/// <summary>
		/// Called by before Start.
		/// </summary>
		/// <param name="dic"> Converted Parameters before Job. </param>
		public void Parse(Dictionary<string, string>dic, string job)
		{
			// Block methods default to block="true". This stops ScenarioManager from starting
			// later steps of the same line until this step reports. An explicit block attribute in
			// the XML is kept.
			if (IsBlockMethod() && !dic.Keys.Contains("block"))
				dic.Add("block", "true");
		}

		/// <summary>
		/// Called when the end of the line or this controller line destroyed for some reason.
		/// </summary>
		public virtual void Release()
		{
		}
		
		protected class Util
		{
			private static Util instance;
			
			private Util()
			{
			}
			
			/// <summary>
			/// Creates the single shared instance on first access.
			/// </summary>
			public static Util Instance
			{
				get
				{
					if (instance == null)
					{
						instance = new Util();
					}
					return instance;
				}
			}
		}
	}
}
