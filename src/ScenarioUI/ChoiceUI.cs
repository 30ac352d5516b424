/*
 * Shows up to three scenario choices and records the picked one in result. Show enables and places
 * the requested number of options and fades the panel in. Each Select method stores a value from 1
 * to 3 and fades the panel out, so result stays 0 until a choice is made.
 */
using UnityEngine;

namespace ScenarioUI
{
	public class ChoiceUI : MonoBehaviour
	{
		private UIWidget select1;
		private UIWidget select2;
		private UIWidget select3;
		private UILabel selectLabel1;
		private UILabel selectLabel2;
		private UILabel selectLabel3;

		[HideInInspector]
		public int result;

		public ChoiceUI()
		{
		}

		void Awake()
		{
			select1 = GameUtil.Bind<UIWidget>(transform, "Select_01");
			select2 = GameUtil.Bind<UIWidget>(transform, "Select_02");
			select3 = GameUtil.Bind<UIWidget>(transform, "Select_03");
			selectLabel1 = GameUtil.Bind<UILabel>(transform, "Select_01/Label_Name");
			selectLabel2 = GameUtil.Bind<UILabel>(transform, "Select_02/Label_Name");
			selectLabel3 = GameUtil.Bind<UILabel>(transform, "Select_03/Label_Name");
		}

		/// <summary>
		/// The index is zero-based, from 0 to 2, and any other index is ignored.
		/// </summary>
		public void SetText(string text, int index)
		{
			switch (index)
			{
				case 0:
					selectLabel1.text = text;
					break;
				case 1:
					selectLabel2.text = text;
					break;
				case 2:
					selectLabel3.text = text;
					break;
			}
		}

		/// <summary>
		/// A count other than 1 to 3 returns before the fade, leaving the panel as it was, although
		/// result has already been reset to 0.
		/// </summary>
		public void Show(int count)
		{
			result = 0;
			switch(count)
			{
				case 1:
					select1.enabled = true;
                    // Options are spaced 120 units apart and centred on y = -140; for example, two
                    // options sit at -80 and -200.
                    select1.transform.localPosition = new Vector3(0, -140, 0);
					select2.enabled = false;
					select3.enabled = false;
					break;
				case 2:
					select1.enabled = true;
                    select1.transform.localPosition = new Vector3(0, -80, 0);
					select2.enabled = true;
                    select2.transform.localPosition = new Vector3(0, -200, 0);
					select3.enabled = false;
					break;
				case 3:
					select1.enabled = true;
                    select1.transform.localPosition = new Vector3(0, -20, 0);
					select2.enabled = true;
                    select2.transform.localPosition = new Vector3(0, -140, 0);
					select3.enabled = true;
                    select3.transform.localPosition = new Vector3(0, -260, 0);
					break;
				default:
					return;
			}
			EffectControl.Play_Alpha(gameObject, 0.5f, 1.0f, UITweener.Style.Once);
		}

		public void Close()
		{
			EffectControl.Play_Alpha(gameObject, 0.5f, 0.0f, UITweener.Style.Once);
		}

		public void Select1()
		{
			result = 1;
			Close();
		}

		public void Select2()
		{
			result = 2;
			Close();
		}

		public void Select3()
		{
			result = 3;
			Close();
		}
	}
}
