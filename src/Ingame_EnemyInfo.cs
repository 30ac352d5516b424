/*
 * Fills and animates the info panel for a targeted monster or player, showing name, health status,
 * weapon, armor and, for players, wounds. SetupMonster and SetupEnemy pick the layout through
 * SetupEnemyWoundSetting, then pass every value through the string setters. A localized
 * placeholder is used when an item or wound is absent. AppearUI slides the panel in and fades the
 * labels in, and isAppearedUI_EnemyInfo blocks repeated entrances until DisappearUI slides it out.
 */
using System.Collections.Generic;
using System.Text;
using BlackSurvival;
using BlackSurvival.Model;
using DG.Tweening;
using UnityEngine;

public class Ingame_EnemyInfo : Ingame_Panel<Ingame_EnemyInfo>
{
	Transform InfoUI;

	Transform transEnemyInfoBG;

	UIWidget widgetEnemyInfoLabels;

	UILabel lbEnemyName;
	UILabel lbEnemyStatus;
	UILabel lbEnemyWeapon;
	UILabel lbEnemyArmor;
	UILabel lbEnemyWound;
	UILabel lbEnemyWound_Title;
	UISprite sprEnemyInfoBG;

	MonsterClassData mobData;

	StringBuilder strBuilder;

	bool isAppearedUI_EnemyInfo;

	protected override void _Awake()
	{
		InfoUI = this.transform;

		transEnemyInfoBG = InfoUI.FindChild("Spr_MainBG");
		sprEnemyInfoBG = InfoUI.FindChild("Spr_MainBG").GetComponent<UISprite>();

		widgetEnemyInfoLabels = transEnemyInfoBG.FindChild("Obj_EnemyInfo_Label").GetComponent<UIWidget>();

		lbEnemyName = transEnemyInfoBG.FindChild("Obj_EnemyInfo_Label/Label_Name").GetComponent<UILabel>();
		lbEnemyStatus = transEnemyInfoBG.FindChild("Obj_EnemyInfo_Label/Label_StatusName").GetComponent<UILabel>();
		lbEnemyWeapon = transEnemyInfoBG.FindChild("Obj_EnemyInfo_Label/Label_WeaponName").GetComponent<UILabel>();
		lbEnemyArmor = transEnemyInfoBG.FindChild("Obj_EnemyInfo_Label/Label_ArmorName").GetComponent<UILabel>();

		lbEnemyWound_Title = transEnemyInfoBG.FindChild("Obj_EnemyInfo_Label/Label_Wound").GetComponent<UILabel>();
		lbEnemyWound = transEnemyInfoBG.FindChild("Obj_EnemyInfo_Label/Label_WoundName").GetComponent<UILabel>();
	}

	public void SetupMonster(int monsterClass)
	{
		MonsterClassData _Mob = GameDB.monster.FindClass(monsterClass);
		// An unknown class leaves the labels as they were. Monsters show an empty armor label.
		if (_Mob != null)
		{
			SetupEnemyWoundSetting(true);
			SetupEnemyNickName(_Mob.GetName());
			SetupEnemyWeapon(_Mob.GetWeaponName());
			SetupEnemyArmor(string.Empty);
		}
	}

	public void SetupEnemy(EnemyInfomation _Enemy)
	{
		SetupEnemyWoundSetting(false);
		SetupEnemyNickName(_Enemy.userNickname);
		SetupEnemyWound(_Enemy.woundedTypes);

        // Null equipment, or an empty weapon or chest slot, shows the placeholder instead of an
        // item name.
        if (_Enemy.equipments !=null)
        { 
            FieldItem _Wp = _Enemy.equipments.GetEquipItem(ItemType.WEAPON);
            if (_Wp != null)
            {
                SetupEnemyWeapon(_Wp.item);
            }
            else
            {
                SetupEnemyWeapon(LocalizationDB.Dynamic("없음"));
            }

            FieldItem _CP = _Enemy.equipments.GetEquipItem(ItemType.CHEST_PROTECTOR);
            if (_CP != null)
            {
                SetupEnemyArmor(_CP.item);
            }
            else
            {
                SetupEnemyArmor(LocalizationDB.Dynamic("없음"));
            }
        }
        else
        {
            SetupEnemyWeapon(LocalizationDB.Dynamic("없음"));
            SetupEnemyArmor(LocalizationDB.Dynamic("없음"));
        }
    }

    public void SetupStatus(HealthStatus _Status = HealthStatus.NORMAL)
    {
        // Values outside the five listed leave the label unchanged. CRITICAL is drawn red through
        // the color prefix.
        switch (_Status)
        {
            case HealthStatus.NORMAL: lbEnemyStatus.text = LocalizationDB.Dynamic("양호"); break;
            case HealthStatus.SCRATCHED: lbEnemyStatus.text = LocalizationDB.Dynamic("찰과상"); break;
            case HealthStatus.SLIGHT: lbEnemyStatus.text = LocalizationDB.Dynamic("경상"); break;
            case HealthStatus.SERIOUS: lbEnemyStatus.text = LocalizationDB.Dynamic("중상"); break;
            case HealthStatus.CRITICAL: lbEnemyStatus.text = LocalizationDB.Dynamic("[FF0000]빈사"); break;
        }
    }

    public void SetupEnemyNickName(string _Nick)
    {
        lbEnemyName.text = _Nick;
    }

    /// <summary>
    /// Looks up the item by id and shows its name.
    /// </summary>
    public void SetupEnemyWeapon(int _Item)
    {
        SetupEnemyWeapon(GameDB.item.Find(_Item).GetItemName());
    }

    public void SetupEnemyWeapon(string _Wp)
    {
        lbEnemyWeapon.text = _Wp;
    }

    public void SetupEnemyArmor(int _Item)
    {
        SetupEnemyArmor(GameDB.item.Find(_Item).GetItemName());
    }

    public void SetupEnemyArmor(string _Armor)
    {
        lbEnemyArmor.text = _Armor;
    }

	/// <summary>
	/// Monsters hide both wound labels and use a background 200 high. Players get the wound title
	/// and a height of 240, which makes room for the wound row.
	/// </summary>
	void SetupEnemyWoundSetting(bool isMonster)
	{
		if (isMonster == true)
		{
			lbEnemyWound_Title.text = string.Empty;
			lbEnemyWound.text = string.Empty;
			sprEnemyInfoBG.height = 200;
		}
		else
		{
			lbEnemyWound_Title.text = LocalizationDB.Dynamic("부상");
			sprEnemyInfoBG.height = 240;
		}
	}

	void SetupEnemyWound(List<WoundType> _Wounds)
	{
		// Names are joined by single spaces, so two wounds give the first name, a space, then the
		// second. A null or empty list shows the placeholder.
		if (_Wounds != null && _Wounds.Count > 0)
		{
			strBuilder = new StringBuilder();

			if (strBuilder.Length > 0)
				strBuilder.Remove(0, strBuilder.Length);
			for (int loop = 0; loop < _Wounds.Count; ++loop)
			{
				if (strBuilder.Length != 0)
					strBuilder.Append(" ");

				strBuilder.Append(_Wounds[loop].GetName());
			}
			SetupEnemyWound(strBuilder.ToString());
		}
		else
		{
			SetupEnemyWound(LocalizationDB.Dynamic("없음"));
		}
	}

	public void SetupEnemyWound(string _wound)
	{
		lbEnemyWound.text = _wound;
	}

	public void AppearUI()
	{
		if(isAppearedUI_EnemyInfo == true)
			return;

		// Brings a fully hidden panel back to full alpha before animating.
		if(uiPanel.alpha == 0)
			SetUIAlpha(1);

		isAppearedUI_EnemyInfo = true;

		// Positions are reset each time so the slide starts from the same place, even after
		// DisappearUI moved the whole panel to x 540.
		transEnemyInfoBG.localPosition = GlobalConfig.posV2_EnemyInfo_BG;
		InfoUI.transform.localPosition = GlobalConfig.posV2_Init;

		widgetEnemyInfoLabels.alpha = 0.0f;

		AppearInfoBG();
	}

	void SetUIAlpha(int alpha)
	{
		this.uiPanel.alpha = alpha;
	}

	public void AppearInfoBG()
	{
		// Slides the background to x 230 in 0.1 seconds. Only after that do the labels fade from 0
		// to 1 over 0.5 seconds.
		transEnemyInfoBG.DOLocalMoveX(230f, 0.1f).OnComplete(AppearInfoLabelFadeOn);
	}

	public void AppearInfoLabelFadeOn()
	{
		EffectControl.Play_Alpha_From_To(widgetEnemyInfoLabels.gameObject, 0.5f, 0.0f, 1.0f);
	}

	public void DisappearUI()
	{
		// Clearing the flag lets the next AppearUI run its full entrance.
		isAppearedUI_EnemyInfo = false;
		InfoUI.DOLocalMoveX(540f, 0.3f);
	}
}
