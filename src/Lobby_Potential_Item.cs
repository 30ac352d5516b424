/*
 * Drives one potential-skill entry in the lobby shop list. Awake binds the child widgets. Init
 * fills them from a server Product and the static SpecialtyData table, and marks the entry locked
 * or purchasable by league. Set switches the entry to owned and writes a remaining-time label.
 * OnClick opens a popup chosen by the current ItemType. Buying runs a purchase coroutine that, on
 * success, asks the server to make the bought skill the active one. Both that change and choosing
 * an owned entry end by refreshing user data and reloading the potential list.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using BlackSurvival.Model;

public class Lobby_Potential_Item : MonoBehaviour {
	/// <summary>
	/// Set compares an owned skill id against this value to show the unlimited text instead of a
	/// countdown.
	/// </summary>
	public const int DEFAULT_POTENTIAL = 6001; //기본 잠재력(무기한 잠재력) skillID

	/// <summary>
	/// View uses this state to pick which of the purchase, lock and availability widgets is
	/// visible; NONE hides all three.
	/// </summary>
	public enum ItemType {
		NONE,
		OWN,
		NOT_OWN,
		LOCK
	}

	//상품.
	private UISprite skill_icon;
	private UILabel skillName_label;
	private UILabel available_label;
	
	private GameObject purchaseInfo;
	private UILabel price_label;
	private UISprite purchaseType_icon;
	
	private GameObject lockedInfo;
	private UILabel require_label;

	/// <summary>
	/// Init sets this to NOT_OWN or LOCK and Set sets it to OWN; OnClick reads it, so Init must run
	/// before clicks are handled.
	/// </summary>
	private ItemType type;
	
	//상시
	private GameObject select;

	//서버에서 내려준 잠재력 상품 데이터.
	private Product product;

	//static 베이스 잠재력 테이블 데이터.
	private SpecialtyData data;

	/// <summary>
	/// Binds widgets by child name, so the prefab must contain Icon, Skill_Name, Available_Label,
	/// Purchase, Lock and Select children.
	/// </summary>
	void Awake() {
		skill_icon = GameUtil.Bind<UISprite>(transform, "Icon");
		skillName_label = GameUtil.Bind<UILabel>(transform, "Skill_Name");
		available_label = GameUtil.Bind<UILabel>(transform, "Available_Label");

		purchaseInfo = transform.FindChild("Purchase").gameObject;
		price_label = GameUtil.Bind<UILabel>(purchaseInfo.transform, "Price_Label");
		purchaseType_icon = GameUtil.Bind<UISprite>(purchaseInfo.transform, "Purchase_Icon");

		lockedInfo = transform.FindChild("Lock").gameObject;
		require_label = GameUtil.Bind<UILabel>(lockedInfo.transform, "Label");

		select = transform.FindChild("Select").gameObject;
	}

	/// <summary>
	/// LOCK, NOT_OWN and OWN each show exactly one of the three state widgets; the select marker is
	/// not touched here.
	/// </summary>
	private void View(ItemType type) {
		switch(type) {
			case ItemType.LOCK:
				purchaseInfo.SetActive(false);
				lockedInfo.SetActive(true);
				available_label.gameObject.SetActive(false);
				break;
			case ItemType.NOT_OWN:
				purchaseInfo.SetActive(true);
				lockedInfo.SetActive(false);
				available_label.gameObject.SetActive(false);
				break;
			case ItemType.OWN:
				purchaseInfo.SetActive(false);
				lockedInfo.SetActive(false);
				available_label.gameObject.SetActive(true);
				break;
			default:
				purchaseInfo.SetActive(false);
				lockedInfo.SetActive(false);
				available_label.gameObject.SetActive(false);
				break;
		}
	}

	//잠재력 상품 init.
	public void Init(Product product) {
		this.product = product;
		// Defaults to purchasable; the league check below may downgrade it to LOCK.
		type = ItemType.NOT_OWN;

		//리그 체크.
		if ((int)LobbyResult.user.league < (int)product.minimumPurchasableLeague) {
			type = ItemType.LOCK;
		}

		data = GameDB.specialty.Find((Specialty)this.product.potentialSkillId);

		// When the skill id has no table entry, labels and widget visibility are left as they were
		// and View is skipped; OnClick then does nothing because data stays null.
		if (data == null) {
			ArchLogger.Error("[Lobby_Potential_Item.Init]");
			return;
		}

		skill_icon.spriteName = data.GetIconSprite();
		skillName_label.text = data.GetName();
		available_label.text = string.Empty;
		price_label.text = this.product.originalPrice.ToString();
		purchaseType_icon.spriteName = product.purchaseMethod.GetSpriteName();
		// The lock text is the minimum league's name plus a localized league word, inserted into a
		// localized format string.
		require_label.text = LocalizationDB.StringFormat("{0}부터 구입 가능", string.Format("{0} {1}", product.minimumPurchasableLeagueData.name, LocalizationDB.Dynamic("리그")));

		View(type);
		select.SetActive(false);
	}

	public void Set(UserPotentialSkill potentialSkill) {
		// Called for products the user already holds, after Init; it overrides the type and
		// visibility that Init chose.
		type = ItemType.OWN;
		View(type);
		//사용 중이었으나 사용기간 만료 & 리뉴얼하여 보유 중인 잠재력 & 사용 가능으로 변경된 경우
		//색상 변경해주어야 함.
		if (available_label.color == Color.red) {
			available_label.color = Color.black;
		}

		//만료.
		if (potentialSkill.remainTime < 0) {
			available_label.color = Color.red;
			available_label.text = LocalizationDB.Dynamic("사용기간 만료");
			return;
		}

		//무기한.
		if (potentialSkill.skillId == DEFAULT_POTENTIAL) {
			available_label.text = LocalizationDB.Dynamic("무기한");
			return;
		}

		//1일 이상 남으면 '*일 *시간'
		//1일 미만은 '*시간 *분'
		TimeSpan remaining = new TimeSpan(potentialSkill.remainTime * 10000);

		if (remaining.Days > 0) {
			available_label.text = LocalizationDB.StringFormat("{0}일 {1}시간 남음", remaining.Days, remaining.Hours);
		} else {
			available_label.text = LocalizationDB.StringFormat("{0}시간 {1}분 남음", remaining.Hours, remaining.Minutes);
		}
	}

	/// <summary>
	/// Loading is shown first and hidden again if Lobby_Request_Manager refuses a new request;
	/// otherwise the coroutine hides it.
	/// </summary>
	public void BuyPotential(string id) {
		MonoBehaviourInstance<Lobby_Request_Manager>.inst.LoadingOn();
		if (!(MonoBehaviourInstance<Lobby_Request_Manager>.inst.IsRequestable())) {
			MonoBehaviourInstance<Lobby_Request_Manager>.inst.LoadingOff();
			return;
		}

		StartCoroutine(RequestBuyPotential(id));
	}

	IEnumerator RequestBuyPotential(string id) {
		// The using block disposes the request after the response is processed and every follow-up
		// call has been issued.
		using (Valvador.Http.HttpRequest req = ProductApi.purchase(id)) {
			yield return StartCoroutine(req);

			// A null result means the purchase failed; only result code 9084 produces an alert in
			// this method.
			ProductApi.PurchaseResult result = ApiRequestHandler.Process<ProductApi.PurchaseResult>(req);

			if (result != null) {
				SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN_PURCHASE);
				MonoBehaviourInstance<Lobby_UIData_Refresher>.Instance.RefreshUIDataInMainCurrency();
				PopUpControl.inst.Alert(LocalizationDB.Dynamic("알림"), LocalizationDB.Dynamic("잠재력 구매 성공"));
				// After a successful purchase, RequestChance is called with the table entry's id
				// to make the bought skill the active one.
				RequestChance(data.id);
			} else {
				if (LobbyResult.resultCode == 9084) {
					PopUpControl.inst.AlertNoCallback(LocalizationDB.Dynamic("잠재력리그충분조건되지않음"));
				}
			}
			MonoBehaviourInstance<Lobby_Request_Manager>.inst.LoadingOff();
		}
	}

	//서버쪽에 잠재력 변경 요청.
	public void RequestChance(int id) {
		MonoBehaviourInstance<Lobby_Request_Manager>.inst.LoadingOn();
		if (!(MonoBehaviourInstance<Lobby_Request_Manager>.inst.IsRequestable())) {
			MonoBehaviourInstance<Lobby_Request_Manager>.inst.LoadingOff();
			return;
		}

		Valvador.Http.HttpRequest request = Valvador.Http.HttpRequestFactory.Get(ApiConstants.Url(string.Format("/users/{0}/changePotentialSkill/{1}", LobbyResult.user.userNum, id)));

		request.request<UserApi.PotentialChangeResult>((err, res) => {
			MonoBehaviourInstance<Lobby_Request_Manager>.inst.LoadingOff();
			if (err != null) {
				// For an unusable skill, the user refresh and list reload wait until the error
				// popup closes; every failure type is logged.
				if (err.errorType == ErrorType.NOT_USABLE_POTENTIAL_SKILL) {
					PopUpControl.inst.Error(LocalizationDB.Dynamic("알림"), LocalizationDB.Dynamic("선택한 잠재력은 이미 만료되어 사용할 수 없습니다"), () => {
						MonoBehaviourInstance<Lobby_UIData_Refresher>.Instance.RefreshUIDataInMainUser();
						MonoBehaviourInstance<Lobby_Request_Manager>.Instance.GetPotentialList();
					});
				}
				
				ArchLogger.Error(err.message);
				return;
			}

			// The cached user is replaced with the server copy before the refresh, so the refresh
			// and the list reload see the new active skill.
			LobbyResult.user = res.user;

			MonoBehaviourInstance<Lobby_UIData_Refresher>.Instance.RefreshUIDataInMainUser();
			MonoBehaviourInstance<Lobby_Request_Manager>.Instance.GetPotentialList();
		});
	}

	/// <summary>
	/// Only turns the marker on; Init is what turns it off.
	/// </summary>
	public void Select() {
		select.SetActive(true);
	}

	//팝업.
	/*
	 * 1. LOCK: 구매 불가능. 리그 때문에 구매 불가능. 확인.
	 * 2. NON_OWN: 구매로직. 결제.
	 * 3. OWVEN: 사용 중이라면 확인만. 미사용 중이라면 변경할것인지 체크 및 변경 시 서버쪽에 requst.
	 */
	public void OnClick() {
		// Entries whose Init found no table data, or that were never initialized, ignore clicks.
		if (data == null || product == null) {
			return;
		}

		switch (type) {
		  //팝업만 보여주면 됨.
		  case ItemType.LOCK:
			    PopUpControl.inst.CustomSimplePopup(ButtonCountType.ONE,
			                                        data.GetName(),
			                                        data.GetDesc(),
			                                        "확인",
			                                        string.Empty);
			    break;
		  //구매 로직 필요.
		  case ItemType.NOT_OWN:
				PopUpControl.inst.PurcharseCustomSpritePopup(data.GetName(), 
				                                             data.GetDesc(),
				                                             Korean.ReplaceJosa(LocalizationDB.StringFormat("{0}(을)를 구매하시겠습니까?", data.GetName())),
				                                             product.originalPrice,
				                                             product.purchaseMethod,
				                                             data.GetIconSprite(),
				                                             "Common",
				                                             () => BuyPotential(product.productId));
			    break;
		  //이미 보유 중인 경우.
		  //선택 중인 경우 -> 팝업만 '확인' 하나만.
		  //선택 중이 아닌 경우 -> 팝업만 '선택 버튼' 하나만.
		  case ItemType.OWN:

			// The active skill id is compared as text with this entry's skill id. On a match, a
			// confirm-only popup is shown; otherwise a two-button popup lets the user switch to
			// this skill through RequestChance.
			if (LobbyResult.user.activatedPotentialSkillId.ToString() == data.GetSkillId()) {
				
				PopUpControl.inst.CustomSimplePopup(ButtonCountType.ONE,
				                                    data.GetName(),
				                                    data.GetDesc(),
				                                    "확인",
				                                    string.Empty);
			} else {

				PopUpControl.inst.CustomSimplePopup(ButtonCountType.TWO,
				                                    data.GetName(),
				                                    data.GetDesc(),
				                                    "버튼선택",
				                                    "취소",
				                                    ()=> RequestChance((int)data.specialty));
			}
			break;
		}
	}
}
