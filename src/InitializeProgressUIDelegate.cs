/*
 * Holds the two callbacks a startup step uses to report progress, a rate and a subtitle. The
 * parameterless constructor fills both with stubs that only log, so steps can call them without a
 * UI. The other constructor takes the real handlers.
 */
using UnityEngine;
using Valvador.Http;
using BlackSurvival.Model;
using Valvador.Resource;
using Facebook;
using BlackSurvival;
using FMOD.Studio;
using Facebook.Unity;

public class InitializeProgressUIDelegate
{
	public delegate void SetProgressValueDelegate (float rate);
	public SetProgressValueDelegate SetProgressValue;

	public delegate void SetSubTitleDelegate (string subTitle);
	public SetSubTitleDelegate SetSubTitle;

	public InitializeProgressUIDelegate ()
	{
		this.SetProgressValue = delegate(float current) {
			ArchLogger.DebugHighlight ("InitializeProgressUIDelegate Stab: {0}", current);
		};

		this.SetSubTitle = delegate(string subTitle) {
			ArchLogger.DebugHighlight ("InitializeProgressUIDelegate Stab: subTitle{0}", subTitle);
		};
	}

	public InitializeProgressUIDelegate (SetProgressValueDelegate SetProgressValue, SetSubTitleDelegate SetSubTitle)
	{
		this.SetProgressValue = SetProgressValue;
		this.SetSubTitle = SetSubTitle;
	}
}
