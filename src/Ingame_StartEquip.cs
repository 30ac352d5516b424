/*
 * Offers the player a starting weapon. On open, it ranks weapon types by the player's familiarity,
 * fills a first card and an optional second card with a fixed suggested item, and waits for one
 * choice. isOpen is set by OnOpen and cleared by the first Select, so only one TakeStartEquip call
 * is sent per opening. Closing the panel by any other route goes through OnClosed and chooses no
 * weapon.
 */
using BlackSurvival.Model;
using UnityEngine;

public class Ingame_StartEquip : Ingame_Panel<Ingame_StartEquip>
{
    private WeaponType firstWeapon;
    private WeaponType secondWeapon;

    private bool isSelected;
    private bool isOpen;

    public void OnClickFirst(GameObject obj)
    {
        Select(firstWeapon);
    }

    public void OnClickSecond()
    {
        Select(secondWeapon);
    }

    public void OnClickNon()
    {
        Select(WeaponType.NONE);
    }

    private void Select(WeaponType weaponType)
    {
        // Only the first selection after an opening is sent; later calls, including the one from
        // OnClosed, do nothing.
        if (isOpen)
        {
            isOpen = false;
            Ingame_Socket.Instance.TakeStartEquip(weaponType);
            // close() leads to OnClosed, which calls Select again, but isOpen is already false, so
            // no second request is sent.
            close();
        }
    }
    protected override void _Awake()
    {
        SetOption(Options.Closable);
    }

    private void SetRecommendUI(GameObject selecter, WeaponType weaponType, float familiarity, string textFormet)
    {
        string Info;
        string ItemName;
        ItemData recomendData;

        // Each listed weapon type maps to one fixed item id; any other type logs an error and
        // leaves the card as it was.
        switch (weaponType)
        {
            case WeaponType.BLADE:
                recomendData = GameDB.item.Find(8326);
                break;
            case WeaponType.BOW:
                recomendData = GameDB.item.Find(8323);
                break;
            case WeaponType.BLUNT:
                recomendData = GameDB.item.Find(8325);
                break;
            case WeaponType.GUN:
                recomendData = GameDB.item.Find(8324);
                break;
            case WeaponType.STAB:
                recomendData = GameDB.item.Find(8327);
                break;
            case WeaponType.PUNCH:
                recomendData = GameDB.item.Find(8321);
                break;
            case WeaponType.THROW:
                recomendData = GameDB.item.Find(8322);
                break;
            default:
                ArchLogger.Error("[Ingame_StartEquip] WeaponType Error ");
                return;
        }

        // The caller's format gets the weapon type name as {0} and the familiarity as {1}.
        Info = string.Format(textFormet, weaponType.GetName(), familiarity);
        ItemName = string.Format("{0}\n{1} {2}", recomendData.GetItemName(), weaponType.GetName(), recomendData.baseOffence);

        GameUtil.Bind<UILabel>(selecter.transform, "Spr_Recommend/Label_Recommend").text = Info;
        GameUtil.Bind<UILabel>(selecter.transform, "Label_ItemText").text = ItemName;

        selecter.GetComponentInChildren<UITexture>().mainTexture = recomendData.GetIconTexture();
    }

    protected override void OnOpen()
    {
        isOpen = true;

        GameObject first = GameUtil.Bind<Transform>(this.transform, "SelectUI/Select_1").gameObject;
        GameObject second = GameUtil.Bind<Transform>(this.transform, "SelectUI/Select_2").gameObject;
        GameObject non = GameUtil.Bind<Transform>(this.transform, "SelectUI/Select_Non").gameObject;

        var firstFamiliarity = 0f;
        var secondFamiliarity = 0f;

        // Casts each integer from 1 to 7 to a WeaponType and skips BLADE_STAB.
        for (int i = 1; i < 8; ++i)
        {
            WeaponType weapon = (WeaponType)i;

            if (weapon == WeaponType.BLADE_STAB)
                continue;

            float familiarity = Ingame.inst.player.GetFamiliarity(weapon);
            // Keeps the two highest values seen so far. For example, with BLADE 50, BOW 90, GUN
            // 70, BLADE becomes first; BOW then pushes BLADE to second; GUN beats 50 but not 90,
            // so it replaces BLADE as second. On a tie, the earlier type keeps its place.
            if (familiarity > firstFamiliarity)
            {
                secondFamiliarity = firstFamiliarity;
                secondWeapon = firstWeapon;
                firstFamiliarity = familiarity;
                firstWeapon = weapon;
            }
            else if (familiarity > secondFamiliarity)
            {
                secondFamiliarity = familiarity;
                secondWeapon = weapon;
            }
        }

        // The second suggestion is dropped unless its familiarity is at least 81, so in the
        // example above GUN at 70 would be hidden.
        if (secondFamiliarity < 81)
        {
            secondWeapon = WeaponType.NONE;
        }

        SetRecommendUI(first, firstWeapon, firstFamiliarity, LocalizationDB.Dynamic("{0} 숙련도 [dd5817]{1} 최선의 선택![-]"));
        if (secondWeapon != WeaponType.NONE)
        {
            SetRecommendUI(second, secondWeapon, secondFamiliarity, LocalizationDB.Dynamic("{0} 숙련도 [cc9e00]{1} 나쁘지 않아요.[-]"));
        }
        else
        {
            // With the second card hidden, the first card moves right by 105 and the no-weapon
            // card is placed 210 to the right of the first card's new position.
            float diffWidth = 40f + 65;
            second.SetActive(false);
            first.transform.localPosition = new Vector3(first.transform.localPosition.x + diffWidth, first.transform.localPosition.y, first.transform.localPosition.z);
            non.transform.localPosition = new Vector3(first.transform.localPosition.x + 170f + 40, first.transform.localPosition.y, first.transform.localPosition.z);
        }
    }

    /// <summary>
    /// Closing without a choice counts as choosing no weapon.
    /// </summary>
    protected override void OnClosed()
    {
        OnClickNon();
    }
}
