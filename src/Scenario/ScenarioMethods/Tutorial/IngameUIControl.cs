/*
 * Lets a tutorial scenario step switch chosen in-game UI elements on or off, driven mainly by the
 * "target" and "enable" values of its job context. The constructor binds every controlled sprite
 * and widget once, from the in-game panel singletons by hierarchy path, so those panels must
 * already exist when the method is built. Start dispatches on the target name. Single buttons go
 * through ProcessUISprite, which greys the sprite and toggles its collider. Other targets fade
 * whole groups, slide the inventory, raise event effects or close popups. All work happens in
 * Start, and Update reports completion straight away.
 */
using UnityEngine;
using DG.Tweening;
using BlackSurvival.Model;

namespace Scenario.ScenarioMethods.Tutorial
{
	class IngameUIControl : ScenarioMethod
	{
		/// <summary>
		/// Sprites bound once in the constructor; most are switched through ProcessUISprite, while
		/// rememberBtn and makeItemTargetBtn also have their alpha set directly.
		/// </summary>
		private UISprite fieldBtn1;
		private UISprite fieldBtn2;
		private UISprite fieldBtn3;
		private UISprite rememberBtn;
		private UISprite itemInfoBtn1;
		private UISprite itemInfoBtn2;
		private UISprite itemInfoBtn3;
		private UISprite potentialBtn;
		private UISprite giveUpInfo;
		private UISprite chatBtn;
		private UISprite aliveBtn;
		private UISprite emoji;
		private UISprite navigatorOpenBtn;
		private UISprite navigatorOpenBtnBg;
		private UISprite makeItemTargetBtn;

		/// <summary>
		/// Container widgets that the fieldBtnVisible target fades together as one group.
		/// </summary>
		private UIWidget fieldCommand;
		private UIWidget panelStatusIcon;


		/// <summary>
		/// Each Bind call takes a transform and a slash-separated child path, and the paths have to
		/// match the live panel hierarchy. Most lookups go through the Ingame_Basic panel, with
		/// others under the item popup, tree navigator, make-item and character info panels.
		/// </summary>
		public IngameUIControl()
		{
			fieldBtn1 = GameUtil.Bind<UISprite>(Ingame_Panel<Ingame_Basic>.inst.transform, "FieldCommand/Button_01");
			fieldBtn2 = GameUtil.Bind<UISprite>(Ingame_Panel<Ingame_Basic>.inst.transform, "FieldCommand/Button_02");
			fieldBtn3 = GameUtil.Bind<UISprite>(Ingame_Panel<Ingame_Basic>.inst.transform, "FieldCommand/Button_03");
			rememberBtn = GameUtil.Bind<UISprite>(Ingame_Panel<Ingame_Basic>.inst.transform, "FieldCommand/Remember/Btn_Rm");
			potentialBtn = GameUtil.Bind<UISprite>(Ingame_Panel<Ingame_Basic>.inst.transform, "FieldCommand/PotentialBtn");
			fieldCommand = GameUtil.Bind<UIWidget>(Ingame_Panel<Ingame_Basic>.inst.transform, "FieldCommand");
			panelStatusIcon = GameUtil.Bind<UIWidget>(Ingame_Panel<Ingame_Basic>.inst.transform, "PanelStatusIcon");
			itemInfoBtn1 = GameUtil.Bind<UISprite>(Ingame_Panel<Ingame_ItemPopup>.inst.transform, "ItemFrameBasic/Btn_01");
			itemInfoBtn2 = GameUtil.Bind<UISprite>(Ingame_Panel<Ingame_ItemPopup>.inst.transform, "ItemFrameBasic/Btn_02");
			itemInfoBtn3 = GameUtil.Bind<UISprite>(Ingame_Panel<Ingame_ItemPopup>.inst.transform, "ItemFrameBasic/Btn_03");
			navigatorOpenBtn = GameUtil.Bind<UISprite>(MonoBehaviourInstance<Ingame_TreeNavigator>.inst.transform, "target/btn_select");
			// The background is bound relative to navigatorOpenBtn, so it depends on the line
			// above having already resolved that button.
			navigatorOpenBtnBg = GameUtil.Bind<UISprite>(navigatorOpenBtn.transform, "btn_select_bg");
			makeItemTargetBtn = GameUtil.Bind<UISprite>(Ingame_Panel<Ingame_MakeItem>.inst.transform, "MakeParent/CurrentItem/Btn_Target");
			giveUpInfo = GameUtil.Bind<UISprite>(Ingame_Panel<Ingame_CharInfo>.inst.transform, "Btn_GiveUp");
			chatBtn = GameUtil.Bind<UISprite>(Ingame_Panel<Ingame_Basic>.inst.transform, "InfoCommand/Chat/Btn_Chat");
			aliveBtn = GameUtil.Bind<UISprite>(Ingame_Panel<Ingame_Basic>.inst.transform, "InfoCommand/Alive/Btn_Alive");
			emoji = GameUtil.Bind<UISprite>(Ingame_Panel<Ingame_Basic>.inst.transform, "InfoCommand/Emoji/Btn_Chat");
		}

		public override string GetID()
		{
			return "ingameUIControl";
		}

		protected override bool IsBlockMethod()
		{
			return true;
		}

		public override void Start(JobContext context)
		{
			// A missing target skips the switch and falls through to the error log in the else
			// branch.
			string target = context.GetValue("target");
			if (target != null)
			{
				switch(target)
				{
					case "fieldBtn1":
						ProcessUISprite(context, fieldBtn1);
						break;
					case "fieldBtn2":
						ProcessUISprite(context, fieldBtn2);
						break;
					case "fieldBtn3":
						ProcessUISprite(context, fieldBtn3);
						break;
					case "rememberBtn":
						// Unlike ProcessUISprite, any enable value other than "true", including a
						// missing one, hides this button by setting its alpha to 0 instead of
						// greying it out.
						if(context.GetValue("enable") == "true")
						{
							rememberBtn.alpha = 1f;
						}
						else
						{
							rememberBtn.alpha = 0f;
						}
						break;
					case "emoji":
						ProcessUISprite(context, emoji);
						break;
					case "itemInfoBtn1":
						ProcessUISprite(context, itemInfoBtn1);
						break;
					case "itemInfoBtn2":
						ProcessUISprite(context, itemInfoBtn2);
						break;
					case "itemInfoBtn3":
						ProcessUISprite(context, itemInfoBtn3);
						break;
					case "giveUpInfo":
						ProcessUISprite(context, giveUpInfo);
						break;
					case "chatBtn":
						ProcessUISprite(context, chatBtn);
						break;
					case "aliveBtn":
						ProcessUISprite(context, aliveBtn);
						break;
					case "navigatorOpenBtn":
						// The button and its background receive the same enable value, so they
						// grey out and recover together.
						ProcessUISprite(context, navigatorOpenBtn);
						ProcessUISprite(context, navigatorOpenBtnBg);
						break;
					case "makeItemTargetBtn":
						ProcessUISprite(context, makeItemTargetBtn);
						// ProcessUISprite has already greyed the button and toggled its collider;
						// this switch also shows or hides it through alpha, and leaves alpha
						// untouched for any value other than "true" or "false".
						if (context.GetValue("enable") != null)
						{
							switch (context.GetValue("enable"))
							{
								case "true":
									makeItemTargetBtn.alpha = 1f;
									break;
								case "false":
									makeItemTargetBtn.alpha = 0f;
									break;
							}
						}
						break;
					case "invenRotate":
						// Only the exact strings "true" and "false" change the rotate status;
						// anything else, including a missing value, is only logged.
						if (context.GetValue("enable") == "true")
						{
							MonoBehaviourInstance<InventoryRotate>.inst.SetRotateStatus(true);
						}
						else if (context.GetValue("enable") == "false")
						{
							MonoBehaviourInstance<InventoryRotate>.inst.SetRotateStatus(false);
						}
						else
						{
							ArchLogger.Error("[IngameUIContext] 적합하지 않은 enable {0}", context.GetValue("enable"));
						}
						break;
					case "invenSlot":
						MonoBehaviourInstance<InventoryRotate>.inst.SetInventoryPosition(context.GetValue<int>("slot"));
						break;
					case "closePopup":
						// Closes the main collider popup first, then the navigator target list,
						// which is looked up by path on each call rather than cached in the
						// constructor.
						MonoBehaviourInstance<Ingame_MainCollider>.Instance.Close();
						NavigatorTargetList targetList = GameUtil.Bind<NavigatorTargetList>(Ingame_Panel<Ingame_Basic>.inst.transform, "TargetNavigator/select");
						targetList.OnClckClose();
						break;
					case "fakeDeadNoti":
						// Queues an ANYONE_DIE event effect that carries the context's integer
						// value and the literal name "???".
						Ingame_Panel<EventEffect>.inst.AddNewEventEffect(EventEffectType.ANYONE_DIE, context.GetValue<int>("value"), "???", 0, 0);
						break;
					case "noiseSound":
						Ingame_Panel<EventEffect>.inst.AddNewEventEffect(EventEffectType.SCREAM);
						break;
					case "invenVisible":
						if (context.GetValue("enable") == "true")
						{
							// DOTween moves the inventory's local X over 0.3 seconds: to 0 for
							// "true", and to 250, 250 units to the right, for "false".
							MonoBehaviourInstance<InventoryRotate>.inst.transform.DOLocalMoveX(0, 0.3f);
						}
						else if (context.GetValue("enable") == "false")
						{
							MonoBehaviourInstance<InventoryRotate>.inst.transform.DOLocalMoveX(250, 0.3f);
						}
						else
						{
							ArchLogger.Error("[IngameUIContext] 적합하지 않은 enable {0}", context.GetValue("enable"));
						}
						break;
					case "naviVisible":
						if (context.GetValue("enable") == "true")
						{
							// Passes the whole tree navigator to Play_Alpha, with 1.0 for "true"
							// and 0.0 for "false".
							EffectControl.Play_Alpha(MonoBehaviourInstance<Ingame_TreeNavigator>.inst.gameObject, 0.3f, 1.0f, UITweener.Style.Once);
						}
						else if (context.GetValue("enable") == "false")
						{
							EffectControl.Play_Alpha(MonoBehaviourInstance<Ingame_TreeNavigator>.inst.gameObject, 0.3f, 0.0f, UITweener.Style.Once);
						}
						else
						{
							ArchLogger.Error("[IngameUIContext] 적합하지 않은 enable {0}", context.GetValue("enable"));
						}
						break;
					case "fieldBtnVisible":
						if (context.GetValue("enable") == "true")
						{
							// The field command buttons and the status icon panel are faded with
							// identical arguments so they appear and disappear as one.
							EffectControl.Play_Alpha(fieldCommand.gameObject, 0.3f, 1.0f, UITweener.Style.Once);
							EffectControl.Play_Alpha(panelStatusIcon.gameObject, 0.3f, 1.0f, UITweener.Style.Once);
						}
						else if (context.GetValue("enable") == "false")
						{
							EffectControl.Play_Alpha(fieldCommand.gameObject, 0.3f, 0.0f, UITweener.Style.Once);
							EffectControl.Play_Alpha(panelStatusIcon.gameObject, 0.3f, 0.0f, UITweener.Style.Once);
						}
						else
						{
							ArchLogger.Error("[IngameUIContext] 적합하지 않은 enable {0}", context.GetValue("enable"));
						}
						break;
					case "bloodEffect":
						// The health value is upper-cased before parsing, so "serious" maps to
						// HealthStatus.SERIOUS; a missing value, or a name that is not a
						// HealthStatus member, throws instead.
						Ingame_Panel<BloodEffect>.inst.SetStatus((HealthStatus) System.Enum.Parse(typeof(HealthStatus), context.GetValue("health").ToUpper()));
						break;
					case "potentialBtnVisible":
						if (context.GetValue("enable") == "true")
						{
							EffectControl.Play_Alpha(potentialBtn.gameObject, 0.3f, 1.0f, UITweener.Style.Once);
						}
						else if (context.GetValue("enable") == "false")
						{
							EffectControl.Play_Alpha(potentialBtn.gameObject, 0.3f, 0.0f, UITweener.Style.Once);
						}
						else
						{
							ArchLogger.Error("[IngameUIContext] 적합하지 않은 enable {0}", context.GetValue("enable"));
						}
						break;
					default:
						// Reached for any target name not listed above, which is only logged.
						ArchLogger.Error("[IngameUIContext] 적합하지 않은 target {0}", context.GetValue("target"));
						break;
				} 
			}
			else
			{
				ArchLogger.Error("[IngameUIContext] 적합하지 않은 target {0}", context.GetValue("target"));
			}
		}

		/// <summary>
		/// Applies the enable value to one sprite. "true" clears the grey-scale and enables the
		/// sprite's BoxCollider2D, and "false" greys it and disables that collider. A missing or
		/// any other value only logs an error and leaves the sprite unchanged.
		/// </summary>
		private void ProcessUISprite(JobContext context, UISprite sprite)
		{
			if (context.GetValue("enable") != null)
			{
				switch (context.GetValue("enable"))
				{
					case "true":
						sprite.GrayScale(false);
						BoxCollider2D currCollider2D = sprite.GetComponent<BoxCollider2D>();
						// A sprite without a BoxCollider2D still gets its grey-scale change;
						// Unity's bool conversion of the missing component skips the collider
						// step.
						if (currCollider2D)
						{
							currCollider2D.enabled = true;
						}
						break;
					case "false":
						sprite.GrayScale(true);
						BoxCollider2D currCollider2DFalse = sprite.GetComponent<BoxCollider2D>();

						if (currCollider2DFalse)
						{
							currCollider2DFalse.enabled = false;
						}
						break;
					default:
						ArchLogger.Error("[IngameUIContext] 적합하지 않은 enable {0}", context.GetValue("enable"));
						break;
				}
			}
			else
			{
				ArchLogger.Error("[IngameUIContext] 적합하지 않은 enable {0}", context.GetValue("enable"));
			}
		}

		/// <summary>
		/// Every change was already applied in Start, so the step ends on its first update even
		/// while started tweens are still playing.
		/// </summary>
		public override bool Update(JobContext context)
		{
			return true;
		}
	}
}
