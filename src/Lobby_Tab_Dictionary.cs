/*
 * Switches the dictionary panel among its item, field and monster sub-tabs. Clicks are routed by
 * the part of the button name that StringUtil.GetLastIndexString returns. Setting
 * Tab_Dic_Panel_Type then sets the title, leaves one sub-tab singleton active and tells
 * Lobby_Tab_Control which tab is selected. On disable in the lobby scene, item icon textures are
 * cleared and unused assets unloaded. InitConnectObject must run first to cache the title label.
 */
using UnityEngine;
using BlackSurvival.Model;

public class Lobby_Tab_Dictionary : Lobby_Panel_Parent {
	private static Lobby_Tab_Dictionary instance;
	private PanelDictionaryTabType eTab_Dic_Type;
	private UILabel lbDictionaryTitle;

	public enum PanelDictionaryTabType
	{
		NONE,
		ITEM,
		FIELD,
		MONSTER
	}


	public static Lobby_Tab_Dictionary Instance{
		get {return instance;}
		set{ instance = value;}
	}

	void OnDisable(){
		// Cleanup is skipped outside the lobby scene, when there is no LayerControl, or when
		// LayerControl reports a higher layer for this panel's object, so textures stay loaded in
		// that case.
		if(GlobalData.IsLoadedScene(SceneName.Lobby) && MonoBehaviourInstance<LayerControl>.inst != null &&
		   !MonoBehaviourInstance<LayerControl>.inst.IsExistHighLayer(Lobby_Tab_Dictionary.Instance.gameObject))
		{
			Lobby_Tab_Dictionary_Item.Instance.OnClearTextureRf ();
			Resources.UnloadUnusedAssets();
		}
	}

	public void InitConnectObject(){
		lbDictionaryTitle = gameObject.transform.FindChild("Label_Tab_Dic").GetComponent<UILabel>();
	}

	public string Dictionay_Title{
		get{return lbDictionaryTitle.text;}
		set{lbDictionaryTitle.text = value;}
	}

	public PanelDictionaryTabType Tab_Dic_Panel_Type{
		get{return eTab_Dic_Type;}
		set{
			// The value is stored before the switch, so NONE records itself but leaves the title,
			// sub-tabs and tab selection unchanged.
			eTab_Dic_Type = value;
			switch (eTab_Dic_Type) {
				case PanelDictionaryTabType.NONE :
					break;

				case PanelDictionaryTabType.ITEM :
					Dictionay_Title = LocalizationDB.Dynamic("아이템 도감");
					Lobby_Tab_Dictionary_Item.Instance.gameObject.SetActive(true);
					Lobby_Tab_Dictionary_Field.Instance.gameObject.SetActive(false);
					Lobby_Tab_Dictionary_Monster.Instance.gameObject.SetActive(false);
					gameObject.GetComponent<Lobby_Tab_Control>().SelectTab(PanelDictionaryTabType.ITEM.ToString());
					break;

				case PanelDictionaryTabType.FIELD :
					Dictionay_Title = LocalizationDB.Dynamic("지역 도감");
					Lobby_Tab_Dictionary_Item.Instance.gameObject.SetActive(false);
					Lobby_Tab_Dictionary_Field.Instance.gameObject.SetActive(true);
					Lobby_Tab_Dictionary_Monster.Instance.gameObject.SetActive(false);
					// The field sub-tab always reopens on its minimap, not on the drop info view.
					Lobby_Tab_Dictionary_Field.Instance.SetActiveMiniMap(true);
					gameObject.GetComponent<Lobby_Tab_Control>().SelectTab(PanelDictionaryTabType.FIELD.ToString());
					break;

				case PanelDictionaryTabType.MONSTER :
					Dictionay_Title = LocalizationDB.Dynamic("야생동물 및 NPC 도감");
					Lobby_Tab_Dictionary_Item.Instance.gameObject.SetActive(false);
					Lobby_Tab_Dictionary_Field.Instance.gameObject.SetActive(false);
					Lobby_Tab_Dictionary_Monster.Instance.gameObject.SetActive(true);
					gameObject.GetComponent<Lobby_Tab_Control>().SelectTab(PanelDictionaryTabType.MONSTER.ToString());
					break;
			}
		}
	}

	public void OnClickDictionary(GameObject _gameObj){
		SoundManager.Instance.PlaySoundFX (SoundFXType.UI_SLIDE);
		string btnName = StringUtil.GetLastIndexString(_gameObj.name);
		// The slide sound plays for every click; an empty name or a name outside the four cases
		// does nothing more.
		if (string.IsNullOrEmpty(btnName) == false)
		{				
			switch (btnName) {
				case "Close" : 
					MonoBehaviourInstance<LayerControl>.Instance.CloseLastPanel();
					break;

				case "ITEM" :
					// An already-selected tab skips the setter and its redraw.
					if(Tab_Dic_Panel_Type != PanelDictionaryTabType.ITEM){
						Tab_Dic_Panel_Type = PanelDictionaryTabType.ITEM;	
					}	
					break;
					
				case "FIELD" :
					if(Tab_Dic_Panel_Type != PanelDictionaryTabType.FIELD){
						Tab_Dic_Panel_Type = PanelDictionaryTabType.FIELD;	
					}	
					break;
					
				case "MONSTER" :
					if(Tab_Dic_Panel_Type != PanelDictionaryTabType.MONSTER){
						Tab_Dic_Panel_Type = PanelDictionaryTabType.MONSTER;	
					}
					break;
			}
			
		}
	}
}
