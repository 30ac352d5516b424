/*
 * Block step that builds the tutorial's in-game state locally. It adds field 23 to the warning
 * list and creates a level-1 character from class 4's data, with a six-slot empty inventory, no
 * equipment and base weapon familiarities. It passes that character into Ingame, then opens and
 * resets the in-game panels. All of this runs in Start, and Update returns true immediately.
 */
using UnityEngine;
using BlackSurvival.Model;

namespace Scenario.ScenarioMethods.Tutorial
{
	// name="ingameLoad" kind="block" execute="preCanvasTransition" dc="Ingame Load"
	internal class IngameLoad : ScenarioMethod
	{
		public IngameLoad() : base()
		{
		}

		public override string GetID()
		{
			return "ingameLoad";
		}

		protected override bool IsBlockMethod()
		{
			return true;
		}

		public override void Start(JobContext context)
		{
            // Field 23 is added to the warning list here, and the same number is used further down
            // as the background and the current map place.
            System.Collections.Generic.List<int> willFields = Ingame.inst.game.GetWarningFieldTypes();
            willFields.Add(23);
            Ingame.inst.game.SetFieldInfo(null, willFields);
			MyInfoData data = new MyInfoData();

			Ingame.inst.game.gameStatus = GameContext.IngameStatus.Idle;

			data.allInformations = new System.Collections.Generic.List<EnemyInfomation>();
			FieldCharacter character = new FieldCharacter();
			// This empty ability is replaced a few lines later by the one created from the class
			// stats.
			character.characterAbility = new CharacterAbility();

			CharacterClassData characterClassData = GameDB.character.Find(4);
			CharacterStat characterStat = characterClassData.ability[0];
			character.characterAbility = characterStat.CreateCharacterAbility();
			// maxHealth is copied from inherentMaxHealth right after CreateCharacterAbility, so
			// the character's cap starts at its inherent value.
			character.characterAbility.maxHealth = character.characterAbility.inherentMaxHealth;

			character.potentialSkillId = 0;
			character.characterAbility.level = 1;
			character.CharacterOffence = 4.0f;
			character.CharacterDefence = 12.0f;
			character.activeCharacterSkinType = characterClassData.defaultSkinCode;
			character.userNickname = LobbyResult.user.nickname;
			character.characterClass = 4;
			character.userNickname = LobbyResult.user.nickname;
			character.characterGrade = CharacterGrade.ONE_STAR;
			character.characterStance = CharacterStance.NORMAL;
			character.characterHealthStatus = HealthStatus.NORMAL;
			character.inventory = new Inventory();
			character.inventory.capacity = 6;
			character.inventory.FieldItems = new System.Collections.Generic.List<FieldItem>();
			character.woundTypes = new System.Collections.Generic.List<WoundType>();
			// Offence and defence on the ability are reset to the class stat values; this is
			// separate from the CharacterOffence and CharacterDefence values of 4 and 12 set
			// above.
			character.characterAbility.offence = characterStat.offence;
			character.characterAbility.defence = characterStat.defence;
			character.equipments = new Equipments();
			character.equipments.equips = new System.Collections.Generic.Dictionary<int, FieldItem>();
			character.weaponVeteranGrades = new System.Collections.Generic.List<FamiliarityStatus>();
			// One familiarity entry per weapon type, seven in all, each taking its base from the
			// class stat with zero added.
			character.weaponVeteranGrades.Add(new FamiliarityStatus() { weaponType = WeaponType.GUN, baseFamiliarity = characterStat.gunFamiliarity, addFamiliarity = 0 });
			character.weaponVeteranGrades.Add(new FamiliarityStatus() { weaponType = WeaponType.BLADE, baseFamiliarity = characterStat.bladeFamiliarity, addFamiliarity = 0 });
			character.weaponVeteranGrades.Add(new FamiliarityStatus() { weaponType = WeaponType.THROW, baseFamiliarity = characterStat.throwFamiliarity, addFamiliarity = 0 });
			character.weaponVeteranGrades.Add(new FamiliarityStatus() { weaponType = WeaponType.PUNCH, baseFamiliarity = characterStat.punchFamiliarity, addFamiliarity = 0 });
			character.weaponVeteranGrades.Add(new FamiliarityStatus() { weaponType = WeaponType.BOW, baseFamiliarity = characterStat.bowFamiliarity, addFamiliarity = 0 });
			character.weaponVeteranGrades.Add(new FamiliarityStatus() { weaponType = WeaponType.BLUNT, baseFamiliarity = characterStat.bluntFamiliarity, addFamiliarity = 0 });
			character.weaponVeteranGrades.Add(new FamiliarityStatus() { weaponType = WeaponType.STAB, baseFamiliarity = characterStat.stabFamiliarity, addFamiliarity = 0 });

			data.fieldCharacter = character;
			// Punch familiarity on the basic panel is set to 70 directly, independent of the
			// entries just built.
			Ingame_Panel<Ingame_Basic>.inst.SetFamiliarity(WeaponType.PUNCH, 70);

			Ingame.inst.player.fieldCharacter = data.fieldCharacter;
			MonoBehaviourInstance<BackGroundMapEffect>.Instance.ChangeBackGround(23);
			Ingame_Panel<Ingame_Basic>.inst.SetCurMapPlace(23);
			// The panel's inventory slots are sized from the capacity of 6 before Ingame.Update
			// receives the data.
			Ingame_Panel<Ingame_Basic>.inst.initInventoryItems(data.fieldCharacter.inventory.capacity);

			Ingame.inst.Update(data);
			Ingame.inst.Init();
			Ingame_Panel<Ingame_Basic>.inst.InitFieldCharacter(data.fieldCharacter);
			SetQuestUI();
			Ingame_Panel<Ingame_Basic>.inst.StartGame(false);
			Singleton<IngamePanelManager>.inst.openAllStaticPanel();
			MonoBehaviourInstance<PanelStatusIcon>.inst.InitSkillContext();
			Ingame_Panel<Ingame_Basic>.inst.SetExpPercent(0);
			MonoBehaviourInstance<SearchManager>.inst.Ready();
		}

		public override bool Update(JobContext context)
		{
			return true;
		}

		/// <summary>
		/// Activates the basic panel if needed and closes popups. Opens the blood, effect and enemy
		/// info panels, turns on scrolling in the item-making panel, and sets the navigator and
		/// info command panel alpha to 1. Stops any fake timer and turns on grayscale for the chat
		/// and alive buttons.
		/// </summary>
		private void SetQuestUI()
		{
			if (Ingame_Panel<Ingame_Basic>.inst.gameObject.activeSelf == false)
				Ingame_Panel<Ingame_Basic>.inst.gameObject.SetActive(true);
			Singleton<IngamePanelManager>.inst.closeAllPopupPanel();
			Ingame_Panel<BloodEffect>.inst.open();
			Ingame_Panel<EffectManager>.inst.open();
			Ingame_Panel<Ingame_EnemyInfo>.inst.open();
			Ingame_Panel<Ingame_MakeItem>.inst.ScrollActive(true);
			Ingame_Panel<Ingame_Basic>.inst.SetAlphaNavigator(1);
			Ingame_Panel<Ingame_Basic>.inst.SetAlphaInfoCommandPanel(1);
			Ingame_Panel<Ingame_Basic>.inst.StopFakeTimer();
			Ingame_Panel<Ingame_Basic>.inst.SetGrayScaleChatBtn(true);
			Ingame_Panel<Ingame_Basic>.inst.SetGrayScaleAliveBtn(true);
		}
	}
}
