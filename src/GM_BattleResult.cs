/*
 * Shows a battle-result card in the observer view. It has a fighter panel for each side with
 * portrait, name, damage number, hit/miss/critical marker, death mark and skill icon, or a trap
 * variant with the trap item and its victim. Init() binds the child widgets and must run before
 * Init(GMFightResult) or Init_Trap. Each of those fills both panels through the nested fighterItem
 * struct, sets the place label from the field type, and restarts the slide animation: the card
 * snaps to (0, -90) and, after 15 seconds, moves to x = 400 over 0.25 seconds.
 */
using UnityEngine;
using BlackSurvival.Model;
using DG.Tweening;

public class GM_BattleResult : MonoBehaviour
{
    const float READY_POS_Y = -90f;
	fighterItem attacker_item;
	fighterItem defender_item;
	UILabel place;

	public void Init()
	{
		attacker_item = new fighterItem(gameObject.transform, "Attacker");
		defender_item = new fighterItem(gameObject.transform, "Defender");
		place = gameObject.transform.FindChild("Place").GetComponent<UILabel>();
	}

    public void Init(GMFightResult result)
    {
    	// Character codes stay 0 when a side can't be resolved, so GetSprite falls back to that
    	// side's monster class portrait.
    	int attackerCharacterCode = 0;
    	int defenderCharacterCode = 0;

    	if (result.Attacker != null)
			attackerCharacterCode = result.Attacker.activeCharacterSkinType;

		// The attacker panel takes its own result as data and the opponent's as rivalData, so
		// reflection damage from the defender's skills is added to the attacker's number; the
		// defender panel swaps the two.
		attacker_item.SetItem(result.myFightResult, result.enemyFightResult, attackerCharacterCode);

    	if (result.Defender != null)
			defenderCharacterCode = result.Defender.activeCharacterSkinType;

		defender_item.SetItem(result.enemyFightResult, result.myFightResult, defenderCharacterCode);
		place.text = GameDB.fieldType.GetFieldName(result.fieldType);

        // DOKill stops a pending move left from an earlier result, so the 15-second delay restarts
        // for this card.
        this.transform.DOKill();
        this.transform.localPosition = new Vector2(0f, READY_POS_Y);
        this.transform.DOLocalMoveX(400f, 0.25f).SetDelay(15f);
    }

	public void Init_Trap(GMFightResult result)
	{
		int characterCode = 0;

		// The attacker slot shows the trap installer name and trap icon instead of a portrait.
		attacker_item.SetItemTrap(result.trapInstaller, result.trap);

		// The victim skin type stays 0 when no enemy info is found; GetSprite(0, 0) then returns
		// an empty sprite name.
		if(Ingame.inst.game.GetEnemyInfomation(result.enemyNickname) != null)
			characterCode = Ingame.inst.game.GetEnemyInfomation(result.enemyNickname).activeCharacterSkinType;
		
		defender_item.SetItemTrap(result.enemyNickname, characterCode, result.trap, result.isDead, result.damage);
		place.text = GameDB.fieldType.GetFieldName(result.fieldType);

		this.transform.DOKill();
        this.transform.localPosition = new Vector2(0f, READY_POS_Y);
        this.transform.DOLocalMoveX(400f, 0.25f).SetDelay(15f);
	}

	/// <summary>
	/// Holds the widgets of one side's panel, found by path under the child named by fighterType.
	/// </summary>
	struct fighterItem
	{
		UISprite sprite;
		UILabel nameLabel;
		GameObject damage;
		GameObject miss;
		GameObject critical;
		GameObject deathMark;
		UISprite skillIcon;
		UILabel number;

		UITexture trapTex;
		UILabel trapinstaller;
		UILabel trapNameLabel;
		
		public fighterItem(Transform target, string fighterType)
		{
			sprite = target.FindChild(fighterType).GetComponent<UISprite>();
			nameLabel = sprite.transform.FindChild("Label").GetComponent<UILabel>();
			damage = sprite.transform.FindChild("DamagedResult").gameObject;
			miss = sprite.transform.FindChild("MissedResult").gameObject;
			critical = sprite.transform.FindChild("CriticalResult").gameObject;
			number = sprite.transform.FindChild("Numbers").GetComponent<UILabel>();
			deathMark = sprite.transform.FindChild("DeathMark").gameObject;


			// The trap texture is looked up on the card root, not under the fighter sprite, so
			// both panels refer to the same Trap widget.
			trapTex = target.FindChild("Trap").GetComponent<UITexture>();
			trapinstaller = trapTex.transform.FindChild("Label").GetComponent<UILabel>();
			trapNameLabel = trapTex.transform.FindChild("trapName").GetComponent<UILabel>();
			skillIcon = sprite.transform.FindChild("SkillIcon").GetComponent<UISprite>();
		}

		/// <summary>
		/// Item specialties take precedence: a non-zero itemSpecialty uses the item-skill table,
		/// otherwise the specialty table is used.
		/// </summary>
		SkillDataBase GetSkillData(SkillEffectResult skillEffectResult)
		{
			if (skillEffectResult.itemSpecialty != 0)
			{
				return GameDB.itemSkill.Find((ItemSpecialty)skillEffectResult.itemSpecialty);
			}
			
			return GameDB.specialty.Find((Specialty)skillEffectResult.specialty);
		}

	    public void SetItem(FightResult data, FightResult rivalData, int characterCode)
	    {
			int rivalReflectionDamage = 0;
            int damageDisplay = 0;
			SkillDataBase pickSkillData = null;
            
            // Drops any texture left from a trap display before the trap widget is hidden and the
            // portrait is shown.
            if (trapTex.gameObject.activeSelf)
			{
				 if (trapTex.mainTexture != null)
					trapTex.mainTexture = null;
			}

			trapTex.gameObject.SetActive(false);
			sprite.gameObject.SetActive(true);

            if (skillIcon.gameObject.activeSelf)
                skillIcon.gameObject.SetActive(false);

            // Sums the plus damage of the rival's non-item defence skills whose special trigger is
            // reflection, and adds it to this side's displayed number. For example, damagedAmount
            // 30 with one reflection effect of 12.7 shows 42, because the effect is truncated to
            // 12.
            for (int i = 0; i < rivalData.effectedSpecialties.Count; ++i)
			{
				 pickSkillData = GetSkillData(rivalData.effectedSpecialties[i]);
				 
				 if (pickSkillData == null)
					continue;
					
				 if (pickSkillData.type == SkillDataBase.Type.Item)
					continue;

				 if ((pickSkillData.logTrigger == BattleActionLogSequence.Defence)
					&& (pickSkillData.logTriggerSpecial == BattleActionLogSequence.reflection))
				 {
					rivalReflectionDamage += (int)rivalData.effectedSpecialties[i].plusDamageValue;
                 }
            }

            // Shows the icon of the first non-item skill of this side that has an attack or
            // defence log trigger, then stops. Attack-triggered Curse effects with positive plus
            // damage are skipped, so the search goes on past them.
            for (int i = 0; i < data.effectedSpecialties.Count; ++i)
            {
                pickSkillData = GetSkillData(data.effectedSpecialties[i]);
                
                if (pickSkillData == null)
					continue;

                if (pickSkillData.type == SkillDataBase.Type.Item)
					continue;

			    if (pickSkillData.logTrigger == BattleActionLogSequence.Attack)
                {
                    if (pickSkillData.logTriggerSpecial == BattleActionLogSequence.NormalAttack)
                    {
                        if (!skillIcon.gameObject.activeSelf)
                            skillIcon.gameObject.SetActive(true);

                        skillIcon.spriteName = pickSkillData.GetIconSprite();
                        break;
                    }
                    else
                    {
                        if ((pickSkillData.logTriggerSpecial == BattleActionLogSequence.Curse) && (data.effectedSpecialties[i].plusDamageValue > 0f))
                            continue;

                        if (!skillIcon.gameObject.activeSelf)
                            skillIcon.gameObject.SetActive(true);

                        skillIcon.spriteName = pickSkillData.GetIconSprite();
                        break;
                    }
                }
                else if (pickSkillData.logTrigger == BattleActionLogSequence.Defence)
                {
                    if (!skillIcon.gameObject.activeSelf)
                        skillIcon.gameObject.SetActive(true);

                    skillIcon.spriteName = pickSkillData.GetIconSprite();
                    break;
                }
            }

		    damageDisplay = data.damagedAmount + rivalReflectionDamage;
		    number.text = string.Format("{0}", damageDisplay);
		    nameLabel.text = data.GetName();
		    sprite.spriteName = GetSprite(characterCode, data.monsterClass);
		    deathMark.SetActive(data.IsDead());

            // A total of zero or less hides the number label.
            if (damageDisplay <= 0)
                number.gameObject.SetActive(false);
            else
                number.gameObject.SetActive(true);
            
            // DEAD and DAMAGED show the damage marker, or the critical marker when
            // criticalAttacked is set. NOT_DAMAGED shows the miss marker, and any other result
            // hides all three.
            switch (data.fightResultType) 
		    {
			    case FightResultType.DEAD:
			    case FightResultType.DAMAGED:
                    if (data.criticalAttacked == false)
                    {
                        damage.SetActive(true);
                        miss.SetActive(false);
                        critical.SetActive(false);
                    }
                    else
                    {
                        damage.SetActive(false);
                        miss.SetActive(false);
                        critical.SetActive(true);
                    }

                    break;

			    case FightResultType.NOT_DAMAGED:
                    damage.SetActive(false);
                    miss.SetActive(true);
                    critical.SetActive(false);
                    
                    break;

			    default:
                    damage.SetActive(false);
                    miss.SetActive(false);
                    critical.SetActive(false);
                    
                    break;
		    }
	    }

		/// <summary>
		/// Turns the shared trap widget on in place of the portrait and fills it with the installer
		/// name, the grade-coloured item name and the item icon.
		/// </summary>
		public void SetItemTrap(string trapinstallerText, int trapCode)
		{
			trapTex.gameObject.SetActive(true);
			sprite.gameObject.SetActive(false);

			trapTex.mainTexture = null;
			trapinstaller.text = trapinstallerText;
			// The square-bracket tags are NGUI label colour markup, so the trap name is drawn in
			// its item grade colour.
			trapNameLabel.text = string.Format("[{0}]{1}[-]", GameDB.item.Find(trapCode).GetGradeColor(false), GameDB.item.GetItemName(trapCode));
			trapTex.mainTexture = GameDB.item.GetIconTexture(trapCode);
		}

		/// <summary>
		/// Fills the victim panel for a trap hit: the damage marker is on, miss and critical are
		/// off, and the skill icon is hidden. The float damage is truncated, so 17.9 shows 17, and
		/// unlike SetItem the number stays visible even at 0.
		/// </summary>
		public void SetItemTrap(string damagedEnemy, int skinType, int trapCode, bool isTrapDead, float damage)
		{
			this.damage.SetActive(true);
			miss.SetActive(false);
			critical.SetActive(false);

            skillIcon.gameObject.SetActive(false);
			nameLabel.text = damagedEnemy;
			sprite.spriteName = GetSprite(skinType, 0);
			trapNameLabel.text = string.Format("[{0}]{1}[-]", GameDB.item.Find(trapCode).GetGradeColor(false), GameDB.item.GetItemName(trapCode));
			deathMark.SetActive(isTrapDead);
			number.text = string.Format("{0}", (int)damage);
			number.gameObject.SetActive(true);
		}

	    /// <summary>
	    /// Sets the sprite atlas as a side effect. A character skin code wins over a monster code
	    /// and is padded to five digits (7 gives Fx_Event_Attack_Char_00007); a monster code is
	    /// padded to three (12 gives Ingame_Mob_Abil_Icon_012). With both codes 0 the atlas is left
	    /// unchanged and an empty name is returned.
	    /// </summary>
	    public string GetSprite(int characterCode, int monsterCode)
	    {
		    if (characterCode != 0)
		    {
			    sprite.atlas = Resources.Load("Atlas/Character_Profile_Atlas", typeof(UIAtlas)) as UIAtlas;
			    return string.Format("Fx_Event_Attack_Char_{0:00000}", characterCode);
		    }
		    else if(monsterCode != 0)
            {
                sprite.atlas = Resources.Load("Atlas/IngameUI_1st", typeof(UIAtlas)) as UIAtlas;
                return string.Format("Ingame_Mob_Abil_Icon_{0:000}", monsterCode);
		    }

		    return string.Empty;
	    }
	}
}
