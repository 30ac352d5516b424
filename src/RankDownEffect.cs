/*
 * Animates a league demotion on the result screen. ShowRankDownEffect resets the panel, treats the
 * league above the user's current one as the league lost, and after 1.5 s drops the old icon out
 * while the new one falls into place. When it lands, a sound plays, the confirm button appears and
 * the new icon shakes for 3 s before closing on its own. Closing shrinks the view to the new icon,
 * moves it to the corner and hands control back to Ingame_Result. Panel alpha acts as the shown
 * flag: 1 while showing, 0 once closed.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using BlackSurvival.Model;

public class RankDownEffect : MonoBehaviourInstance<RankDownEffect>
{
    private GameObject objConfirmBtn;
    private GameObject objBackShade;
    private UISprite sprRankIcon_Before;
    private UISprite sprRankLevelIcon_Before;
    private UISprite sprRankIcon_After;
    private UISprite sprRankLevelIcon_After;
    private UILabel lbRankDownDesc;
    private League leagueDown_Before;
    private League leagueDown_After;

    protected override void _Awake()
    {
        objConfirmBtn = transform.FindChild("Btn_RankDown_Confirm").gameObject;
        objBackShade = transform.FindChild("Spr_Back_Shade").gameObject;
        sprRankIcon_Before = transform.FindChild("Spr_RankDown_League_Icon_Before").GetComponent<UISprite>();
        sprRankLevelIcon_Before = transform.FindChild("Spr_RankDown_League_Icon_Before/Spr_RankDown_League_Level_Icon").GetComponent<UISprite>();
        sprRankIcon_After = transform.FindChild("Spr_RankDown_League_Icon_After").GetComponent<UISprite>();
        sprRankLevelIcon_After = transform.FindChild("Spr_RankDown_League_Icon_After/Spr_RankDown_League_Level_Icon").GetComponent<UISprite>();
        lbRankDownDesc = transform.FindChild("Label_RankDown_Desc").GetComponent<UILabel>();
    }

    private void InitBeforeRankDownEffect()
    {
        this.gameObject.GetComponent<UIPanel>().alpha = 1;
        // Kills tweens left on the new icon from an earlier run so they cannot move it after it is
        // repositioned.
        sprRankIcon_After.transform.DOKill();
    
        sprRankIcon_Before.gameObject.SetActive(true);
        sprRankIcon_After.gameObject.SetActive(true);

        lbRankDownDesc.gameObject.SetActive(true);
        objBackShade.SetActive(true);

        sprRankIcon_Before.transform.localPosition = new Vector2(0, 18f);
        // The new icon starts at y 600; the old one sits at y 18, the resting height the new one
        // later moves to.
        sprRankIcon_After.transform.localPosition = new Vector2(0, 600f);
    }

    public void ShowRankDownEffect()
    {
        InitBeforeRankDownEffect();

        leagueDown_Before = LobbyResult.user.league.NextLeague();
        leagueDown_After = LobbyResult.user.league;

        LeagueData leagueBefore = GameDB.league.Find(leagueDown_Before);
        LeagueData leagueAfter = GameDB.league.Find(leagueDown_After);

        sprRankIcon_Before.spriteName = LeagueExtension.GetIconName(leagueDown_Before);
        sprRankLevelIcon_Before.spriteName = leagueBefore.LevelMarkSprite;
        sprRankIcon_After.spriteName = LeagueExtension.GetIconName(leagueDown_After);
        sprRankLevelIcon_After.spriteName = leagueAfter.LevelMarkSprite;

        lbRankDownDesc.text = LocalizationDB.StringFormat("{0}리그로 강등되었습니다!", leagueAfter.name);

        StartCoroutine(StarDownLeagueEffect());
    }

    private IEnumerator StarDownLeagueEffect()
    {
        yield return new WaitForSeconds(1.5f);
        ShowDownLeague();
    }

    private void ShowDownLeague()
    {
        // Old icon leaves downwards after a 0.2 s delay while the new one falls to y 18 over 0.3
        // s.
        sprRankIcon_Before.transform.DOLocalMoveY(-620f, 0.3f).SetDelay(0.2f);
        sprRankIcon_After.transform.DOLocalMoveY(18f, 0.3f).OnComplete(() => SlowMovementChangeLeague());
    }

    private void SlowMovementChangeLeague()
    {
        SoundManager.Instance.PlaySoundFX(SoundFXType.UPGRADE_FAIL);
        objConfirmBtn.gameObject.SetActive(true);
        // Started by name so the string StopCoroutine in OnClickCloseRankDownEffect can stop it.
        StartCoroutine("LastMovementChangedLeague");
    }

    /// <summary>
    /// 엔딩 연출
    /// </summary>
    /// <returns></returns>
    private IEnumerator LastMovementChangedLeague()
    {
        sprRankIcon_After.transform.DOPunchPosition(new Vector3(-10f, 10f), 3f, 4, 1f);

        yield return new WaitForSeconds(3f);
        // Auto-closes only if the panel is still shown at alpha 1.
        if (this.gameObject.GetComponent<UIPanel>().alpha == 1)
        {
            OnClickCloseRankDownEffect();
        }
    }


    private void SetActiveFalseObjExceptLeagueMark()
    {
        sprRankIcon_Before.gameObject.SetActive(false);
        lbRankDownDesc.gameObject.SetActive(false);
        objConfirmBtn.gameObject.SetActive(false);
        objBackShade.SetActive(false);
    }

    private void SetBatnStatusAndClosePanel()
    {
        this.gameObject.GetComponent<UIPanel>().alpha = 0;
        Ingame_Panel<Ingame_Result>.inst.SetLeagueImg(LobbyResult.user.league);
        Ingame_Panel<Ingame_Result>.inst.SetBtnActve();
    }

    private void OnClickCloseRankDownEffect()
    {
        // Stops the pending auto-close and the punch tween before the closing tweens start.
        StopCoroutine("LastMovementChangedLeague");
        sprRankIcon_After.transform.DOKill();

        SetActiveFalseObjExceptLeagueMark();

        // Scales to 1.4 over 1.4 s while moving to (340, 250) over 1 s; completing the move hides
        // the panel and updates the result screen's league image and buttons.
        sprRankIcon_After.transform.DOScale(1.4f, 1.4f);
        sprRankIcon_After.transform.DOLocalMove(new Vector2(340, 250f), 1f).OnComplete(() => SetBatnStatusAndClosePanel());
    }
}
