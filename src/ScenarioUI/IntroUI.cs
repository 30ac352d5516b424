/*
 * Plays a scripted intro. A white line cuts across a paper background, the two paper halves tear
 * apart, the title appears and tints red, blood splashes appear one by one, and the whole intro
 * then scales up and fades out. Awake binds the children by path, loads both paper textures and
 * starts fully transparent. ShowDirecting_Intro resets every transform and alpha to fixed starting
 * values before it starts the coroutine, so the intro can be replayed. isDoingDirection is true
 * from that call until the fade-out begins.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

namespace ScenarioUI
{
	public class IntroUI : MonoBehaviour
	{
		private GameObject				objIntro;
		private GameObject	   			objIntroBg;
        private GameObject              objIntroBg_Top;
        private GameObject              objIntroBg_Bottom;
		private Transform    			trIntro_White_CutLine;
		private GameObject				objIntro_Blood;
		private UISprite  				sprIntro_Blood_1;
		private UISprite   				sprIntro_Blood_2;
		private UISprite   				sprIntro_Blood_3;	
		private UITexture               texIntroPaper1;
        private UITexture               texIntroPaper2;

		private GameObject				objIntroText;
		private UILabel					lbIntro_Title;

        /// <summary>
        /// Public busy flag read from outside; DisappearIntro also clears it, so calling it
        /// directly ends the busy state too.
        /// </summary>
        public bool                     isDoingDirection = false;


        /// <summary>
        /// Tween lengths in seconds for the cut stroke, the tear, the slow drift after the tear,
        /// and the closing fade.
        /// </summary>
        private float cutTime           = 0.1f;
        private float tearTime          = 0.1f;
        private float slowLastMoveTime  = 5f;
        private float disappearTime     = 1.5f;
		
		void Awake()
		{
			objIntro				= gameObject;
            objIntroBg              = transform.FindChild("Obj_Bg_Intro").gameObject;
            objIntroBg_Top          = transform.FindChild("Obj_Bg_Intro/Bg_Intro_Top").gameObject;
            objIntroBg_Bottom       = transform.FindChild("Obj_Bg_Intro/Bg_Intro_Bottom").gameObject;
            trIntro_White_CutLine   = transform.FindChild("Obj_Bg_Intro/Spr_Intro_CutLine");
			objIntro_Blood			= transform.FindChild("Obj_Intro_Blood").gameObject;
			sprIntro_Blood_1		= transform.FindChild("Obj_Intro_Blood/Spr_Intro_Blood_1").GetComponent<UISprite>();
			sprIntro_Blood_2		= transform.FindChild("Obj_Intro_Blood/Spr_Intro_Blood_2").GetComponent<UISprite>();
			sprIntro_Blood_3		= transform.FindChild("Obj_Intro_Blood/Spr_Intro_Blood_3").GetComponent<UISprite>();

			objIntroText			= transform.FindChild("Obj_Intro_Text").gameObject;
			lbIntro_Title			= transform.FindChild("Obj_Intro_Text/Label_Intro_Title").GetComponent<UILabel>();

            texIntroPaper1          = objIntroBg_Bottom.GetComponent<UITexture>();
            texIntroPaper2          = objIntroBg_Top.GetComponent<UITexture>();
            texIntroPaper1.mainTexture = ModelEncoder.GetLobbyTexture("Lobby_Back_Paper_01");
            texIntroPaper2.mainTexture = ModelEncoder.GetLobbyTexture("Lobby_Back_Paper_02");

			// Stays invisible until InitDirecting_Intro raises alpha to 1.
			SetIntroAlpha(0.0f);
		}

		public void SetIntroAlpha(float _alpha)
		{
			objIntro.GetComponent<UIWidget>().alpha = _alpha;
		}

		public void SetIntroTitle(string _title)
		{
			lbIntro_Title.text = _title;
		}

        public void ShowDirecting_Intro()
		{
            isDoingDirection = true;
            InitDirecting_Intro();

			StartCoroutine(Directing_Intro());
		}

		private void InitDirecting_Intro()
		{
			lbIntro_Title.GetComponent<UILabel>().color			= Color.white;

            // Fixed start layout; the tear and drift tweens move the halves outward from these
            // positions and rotations.
            objIntroBg.transform.localPosition                  = new Vector2(-12f, 50f);
            objIntroBg.transform.localScale                     = new Vector2(1.02f, 1.02f);
            objIntroBg_Top.transform.localPosition              = new Vector2(-602f, 292f);
            objIntroBg_Bottom.transform.localPosition           = new Vector2(628f, -349f);
            objIntroBg_Top.transform.localScale                 = Vector3.one;
            objIntroBg_Bottom.transform.localScale              = Vector3.one;
            trIntro_White_CutLine.localPosition                 = new Vector2(621f, 118f);
            // The cut line starts squeezed to 0.03 in x and tilted -75 degrees, then sweeps to
            // (-605, -235) in Directing_Intro.
            trIntro_White_CutLine.localScale                    = new Vector2(0.03f, 1f);

            EffectControl.Init_Obj_Before_Play(sprIntro_Blood_1.gameObject, new Vector2( -164f, 92f),   Vector2.one, 131, 94);
            EffectControl.Init_Obj_Before_Play(sprIntro_Blood_2.gameObject, new Vector2(   34f, 70f),   Vector2.one, 132, 90);
            EffectControl.Init_Obj_Before_Play(sprIntro_Blood_3.gameObject, new Vector2(  -61f, -26f),  Vector2.one, 147, 64);

            objIntroBg_Top.transform.localRotation    = Quaternion.Euler(Vector3.zero);
            objIntroBg_Bottom.transform.localRotation = Quaternion.Euler(Vector3.zero);
            trIntro_White_CutLine.localRotation       = Quaternion.Euler(new Vector3(0, 0, -75f));

			SetIntroAlpha(1.0f);
            sprIntro_Blood_1.alpha = 0.6f;
            sprIntro_Blood_2.alpha = 0.6f;
            sprIntro_Blood_3.alpha = 0.7f;
            // The cut line and the splash group stay inactive until their step in the coroutine
            // switches them on.
            trIntro_White_CutLine.gameObject.SetActive(false);

			objIntro.SetActive(true);
			objIntroText.SetActive(false);
            objIntro_Blood.SetActive(false);
		}

		/// <summary>
		/// Timeline with the default lengths: 0.1 s wait, 0.1 s cut, 0.3 s pause, 0.1 s tear. The
		/// title then appears while the halves drift for 5 s. After 0.5 s the title tints red over
		/// 1 s and splash 2 shows, splash 3 follows 0.4 s later and splash 1 0.2 s after that.
		/// After 2 s more the fade starts, about 3.7 s in.
		/// </summary>
		private IEnumerator Directing_Intro()
		{
			yield return new WaitForSeconds(0.1f);

            trIntro_White_CutLine.gameObject.SetActive(true);
		    trIntro_White_CutLine.DOLocalMove(new Vector2(-605f, -235f), cutTime);
			// Waits exactly as long as the tween, so the line hides just as it arrives.
			yield return new WaitForSeconds(cutTime);
            trIntro_White_CutLine.gameObject.SetActive(false);

			yield return new WaitForSeconds(0.3f);

            objIntroBg_Top.transform.DOScale     (1.2f,                      tearTime);
            objIntroBg_Bottom.transform.DOScale  (1.2f,                      tearTime);
            objIntroBg_Top.transform.DOLocalRotate   (new Vector3(0, 0, 4.17f), tearTime);
            objIntroBg_Bottom.transform.DOLocalRotate(new Vector3(0, 0, -6.32f), tearTime);
            objIntroBg_Top.transform.DOLocalMove     (new Vector2(-671f, 464f), tearTime);
            objIntroBg_Bottom.transform.DOLocalMove  (new Vector2(766f, -630f), tearTime);

            yield return new WaitForSeconds(tearTime);

            objIntroBg_Top.transform.DOLocalRotate(new Vector3(0, 0, 6f), slowLastMoveTime);
            objIntroBg_Bottom.transform.DOLocalRotate(new Vector3(0, 0, -7f), slowLastMoveTime);
            objIntroBg_Top.transform.DOLocalMove(new Vector2(-696f, 469f), slowLastMoveTime);
            objIntroBg_Bottom.transform.DOLocalMove(new Vector2(766f, -650f), slowLastMoveTime);

			objIntroText.SetActive(true);
			yield return new WaitForSeconds(0.5f);

			EffectControl.Play_Color(lbIntro_Title.gameObject, 1.0f, new Color(236/255f, 65/255f, 46/255f));
			objIntro_Blood.SetActive(true);
            // Splashes are switched on one by one in the order 2, 3, 1.
            sprIntro_Blood_2.gameObject.SetActive(true);

			yield return new WaitForSeconds(0.4f);
			sprIntro_Blood_3.gameObject.SetActive(true);

			yield return new WaitForSeconds(0.2f);
			sprIntro_Blood_1.gameObject.SetActive(true);

			yield return new WaitForSeconds(2f);
            isDoingDirection = false;
            
            DisappearIntro();
		}

        public void DisappearIntro()
        {
            // The scale, fade and outward moves all use disappearTime (1.5 s by default), so they
            // end together.
            objIntro.transform.DOScale(1.2f, disappearTime);
            EffectControl.Play_Alpha_From_To(objIntro, disappearTime, 1.0f, 0.0f);
            objIntroBg_Top.transform.DOLocalMove(new Vector2(-871f, 758f), disappearTime);
            objIntroBg_Bottom.transform.DOLocalMove(new Vector2(837f, -774f), disappearTime);
            isDoingDirection = false;
        }
	}
}
