/*
 * Plays the league promotion celebration: a white flash, the new league icon growing between
 * spreading wings, and 15 feathers bursting outward. _Awake caches the feathers and their starting
 * positions. InitBeforeRankUpEffect restores those positions and resets icon, wings and overlays
 * for the user's current league. EffectStep1 and EffectStep2 then run the timeline, showing the
 * confirm button about 3.2 s in. Each feather's coroutine also tries to auto-close after about 6.3
 * s; closing hides everything but the icon, moves it to the corner, returns control to
 * Ingame_Result and sets panel alpha to 0.
 */
using UnityEngine;
using System.Collections;
using BlackSurvival.Model;
using DG.Tweening;

public class RankUpEffect : MonoBehaviourInstance<RankUpEffect>
{
    private GameObject objConfirmBtn;

    private GameObject objBackShade;
    private GameObject objBackLight_1;
    private GameObject objBackLight_2;

    private UILabel lbRankUpDesc;

    private UISprite sprRankIcon;
    private UISprite sprRankLevelIcon;

    private UISprite sprShadeWhite;

    private Transform transWing_Left;
    private Transform transWing_Right;
    private Transform transLeagueIcon;

    private Transform transFeather_01;
    private Transform transFeather_02;
    private Transform transFeather_03;
    private Transform transFeather_04;
    private Transform transFeather_05;
    private GameObject objFeathers;
    private GameObject[] arrFeather;
    private Vector3[] vecOriginFeather;

    private LeagueData leagueData;

    private AnimationCurve Move_Curve;
    private Keyframe[] arrMove_Keyframe = new Keyframe[3];

    protected override void _Awake()
    {
        objFeathers = transform.FindChild("Obj_Feathers").gameObject;

        // Exactly 15 feathers named Spr_Feather_0 to Spr_Feather_14 must exist; each starting
        // position is saved because the burst overwrites it.
        arrFeather = new GameObject[15];
        vecOriginFeather = new Vector3[15];
        for (byte i = 0; i < 15; i++)
        {
            arrFeather[i] = objFeathers.transform.FindChild(string.Format("Spr_Feather_{0}", i)).gameObject;
            vecOriginFeather[i] = arrFeather[i].transform.localPosition;
        }
        sprRankIcon = transform.FindChild("Spr_RankUp_League_Icon").GetComponent<UISprite>();

        objBackShade = transform.FindChild("Spr_Back_Shade").gameObject;
        objBackLight_1 = transform.FindChild("Spr_Back_Light_1").gameObject;
        objBackLight_2 = transform.FindChild("Spr_Back_Light_2").gameObject;
        sprRankLevelIcon = sprRankIcon.transform.FindChild("Spr_RankUp_League_Level_Icon").GetComponent<UISprite>();
        sprShadeWhite = transform.FindChild("Spr_Shade_White").GetComponent<UISprite>();

        objConfirmBtn = transform.FindChild("Btn_RankUp_Confirm").gameObject;
        transWing_Left = transform.FindChild("Spr_Wing_Left");
        transWing_Right = transform.FindChild("Spr_Wing_Right");
        // Same child as sprRankIcon, so tweens on either move the same icon.
        transLeagueIcon = transform.FindChild("Spr_RankUp_League_Icon");
        lbRankUpDesc = transform.FindChild("Label_RankUp_Desc").GetComponent<UILabel>();
    }

    private void InitBeforeRankUpEffect()
    {
        lbRankUpDesc.text = string.Empty;

        objConfirmBtn.SetActive(false);
        objBackShade.SetActive(true);
        objFeathers.SetActive(false);
        objBackLight_1.SetActive(true);
        objBackLight_2.SetActive(true);

        lbRankUpDesc.gameObject.SetActive(true);

        leagueData = GameDB.league.Find(LobbyResult.user.league);

        sprRankIcon.spriteName = LeagueExtension.GetIconName(LobbyResult.user.league);
        sprRankLevelIcon.spriteName = leagueData.LevelMarkSprite;

        // Start position and scale for icon and wings; the wings begin narrow at 0.2 by 0.8 and
        // are scaled to 1 in EffectStep1.
        EffectControl.Init_Obj_Before_Play(sprRankIcon.gameObject, new Vector2(0, 18f), new Vector2(1.4f, 1.4f));
        EffectControl.Init_Obj_Before_Play(transWing_Right.gameObject, new Vector2(76f, -57f), new Vector2(0.2f, 0.8f));
        EffectControl.Init_Obj_Before_Play(transWing_Left.gameObject, new Vector2(-76f, -57f), new Vector2(0.2f, 0.8f));
        EffectControl.Init_Obj_Before_Play(transLeagueIcon.gameObject, new Vector2(0, 0), new Vector2(1.4f, 1.4f));

        transLeagueIcon.gameObject.SetActive(true);
        transWing_Right.gameObject.SetActive(true);
        transWing_Left.gameObject.SetActive(true);
        sprShadeWhite.gameObject.SetActive(true);

        // Restores the saved positions so the next burst computes its directions from the
        // originals rather than from where the last burst ended.
        for (byte i = 0; i < vecOriginFeather.Length; i++)
        {
            arrFeather[i].transform.localPosition = vecOriginFeather[i];
        }
    }

    public void ShowRankUpEffect()
    {
        InitBeforeRankUpEffect();
        StartRankUpEffectStep();
    }

    private void StartRankUpEffectStep()
    {
        StartCoroutine(EffectStep1());
    }

    private IEnumerator EffectStep1()
    {
        SetFeatherRandomOption_Step1();
        yield return new WaitForSeconds(0.1f);
        // The panel becomes visible 0.1 s in, after the feathers have been launched.
        this.gameObject.GetComponent<UIPanel>().alpha = 1;
        EffectControl.Play_Alpha_From_To(sprShadeWhite.gameObject, 0.4f, 0.65f, 0f, UITweener.Style.Once);
        transLeagueIcon.DOScale(1.6f, 0.3f);

        transWing_Right.DOScale(1f, 0.2f);
        transWing_Left.DOScale(1f, 0.2f);
        transWing_Right.DOLocalRotate(new Vector3(0, 0, 34f), 0.2f);
        transWing_Left.DOLocalRotate(new Vector3(0, -180f, 34f), 0.2f);

        lbRankUpDesc.text = LocalizationDB.StringFormat("{0}리그로 승급하셨습니다!", leagueData.name);

        transWing_Right.DOLocalRotate(new Vector3(0, 0, 0), 0.2f);
        transWing_Left.DOLocalRotate(new Vector3(0, -180f, 0), 0.2f);
        yield return new WaitForSeconds(0.1f);
        StartCoroutine(EffectStep2());
    }

    private IEnumerator EffectStep2()
    {
        transWing_Right.DOLocalRotate(new Vector3(0, 0, -3f), 3f);
        transWing_Left.DOLocalRotate(new Vector3(0, -180f, -3f), 3f);
        // Wings drift to -3 degrees over 3 s; the league sound plays at 1 s and the confirm button
        // appears at 3 s.
        yield return new WaitForSeconds(1f);
        PlayRankUpSoundByLeagueAnimal();
        yield return new WaitForSeconds(2f);

        objConfirmBtn.SetActive(true);
    }

    private void SetFeatherRandomOption_Step1()
    {
        float option = 0;
        float rnd = 0;
        Vector3 positionMove;

        positionMove = new Vector3();

        // The curve reaches 0.85 at time 0.4 and then slowly approaches 1, giving a fast burst
        // that settles.
        arrMove_Keyframe[0] = new Keyframe(0, 0);
        arrMove_Keyframe[1] = new Keyframe(0.4f, 0.85f);
        arrMove_Keyframe[2] = new Keyframe(2.5f, 1);
        
        Move_Curve = new AnimationCurve(arrMove_Keyframe);

        int rnd2 = 0;
        for (byte i = 0; i < arrFeather.Length; i++)
        {
            // rnd uses the int overload, so it is 1 to 4 even though stored as a float; option is
            // a scale between 1.25 and 1.5.
            option = Random.Range(1.25f, 1.5f);
            rnd = Random.Range(1, 5);

            arrFeather[i].transform.localScale = new Vector3(option, option);
            // Example: option 1.3 and rnd 2 add 2.6 to each coordinate; only the direction of the
            // result is kept below.
            arrFeather[i].transform.localPosition = new Vector3(option * rnd + arrFeather[i].transform.localPosition.x, option * rnd + arrFeather[i].transform.localPosition.y, option * rnd + arrFeather[i].transform.localPosition.z);

            rnd2 = Random.Range(0, 2);
            // Random Y flip of 0 or 180 degrees and a Z tilt of -60, -120, -180 or -240 degrees.
            arrFeather[i].transform.localRotation = Quaternion.Euler(0, 180 * rnd2, -60f * rnd);

            positionMove = (arrFeather[i].transform.localPosition - Vector3.zero).normalized;
            arrFeather[i].transform.localPosition = new Vector2(0, 0);
            // The feather restarts at the centre and flies 300 to 499 units along that direction
            // over 3 s, snapped to whole units.
            arrFeather[i].transform.DOLocalMove(positionMove * Random.Range(300, 500), 3f, true).SetEase(Move_Curve);

            StartCoroutine(SetFeatherEffect_Step2(i, option));
        }
        SoundManager.Instance.PlaySoundFX(SoundFXType.RESULT_LEAGUE_UP);
        objFeathers.SetActive(true);
    }

    private IEnumerator SetFeatherEffect_Step2(byte featherIndex, float option)
    {
        // Made opaque again because a previous run's fade left it at alpha 0.
        arrFeather[featherIndex].GetComponent<UISprite>().alpha = 1f;

        yield return new WaitForSeconds(0.3f);

        arrFeather[featherIndex].transform.DOLocalRotate(new Vector3(0f , 0f, 100f), 4f, RotateMode.WorldAxisAdd);
        arrFeather[featherIndex].transform.DOScale(option * 0.35f, 2f);
        EffectControl.Play_Alpha_From_To(arrFeather[featherIndex], 3f, 1f, 0f, UITweener.Style.Once);

        // While the 3 s fade runs, each of the 15 coroutines waits 6 s; the first to close hides
        // objBackShade, so the rest skip closing.
        yield return new WaitForSeconds(6f);
        if (this.gameObject.GetComponent<UIPanel>().alpha == 1 && objBackShade.activeSelf)
        {
            OnClickCloseRankUpEffect();
        }
    }

    private void PlayRankUpSoundByLeagueAnimal()
    {
        SoundFXType soundType = SoundFXType.COMMAND_MOVE;
        // Drops the last character of the league's enum name and asks ModelEncoder for the
        // SoundFXType named WAITROOM_READY_ plus that text, passing COMMAND_MOVE as the initial
        // value.
        string leagueAnimalAtString = LobbyResult.user.league.ToString().Remove(LobbyResult.user.league.ToString().Length - 1);

        soundType = ModelEncoder.ConvertToModel<SoundFXType>(soundType, string.Format("WAITROOM_READY_{0}", leagueAnimalAtString));

        SoundManager.Instance.PlaySoundFX(soundType);
    }

    private void SetActiveFalseObjExceptLeagueMark()
    {
        objConfirmBtn.SetActive(false);
        objBackShade.SetActive(false);
        objFeathers.SetActive(false);
        objBackLight_1.SetActive(false);
        objBackLight_2.SetActive(false);
        sprShadeWhite.gameObject.SetActive(false);
        transWing_Right.gameObject.SetActive(false);
        transWing_Left.gameObject.SetActive(false);
        lbRankUpDesc.gameObject.SetActive(false);
    }

    private void SetBatnStatusAndClosePanel()
    {
        this.gameObject.GetComponent<UIPanel>().alpha = 0;
        Ingame_Panel<Ingame_Result>.inst.SetLeagueImg(LobbyResult.user.league);
        Ingame_Panel<Ingame_Result>.inst.SetBtnActve();
    }

    private void OnClickCloseRankUpEffect()
    {
        SetActiveFalseObjExceptLeagueMark();

        sprRankIcon.transform.DOScale(1.4f, 1.4f);
        // The icon settles at scale 1.4 and position (340, 250), as in the rank-down close, before
        // the panel is hidden.
        sprRankIcon.transform.DOLocalMove(new Vector2(340, 250f), 1f).OnComplete(() => SetBatnStatusAndClosePanel());
    }
}
