/*
 * Shows seven monster entries, each a name label and a profile texture filled from GameDB.monster
 * for class numbers 1 to 7. The entries are rebuilt on every enable, and each entry's
 * disposeTexture runs on every disable. A click opens the monster detail panel for the number
 * taken from the clicked object's name. InitConnectObject must run before the first enable, since
 * OnEnable reads the array and the parent object it sets up.
 */
using UnityEngine;
using BlackSurvival.Model;

public class Lobby_Tab_Dictionary_Monster : MonoBehaviour {
	private static Lobby_Tab_Dictionary_Monster instance;

	private GameObject MonsterListParent;
	private MonsterInfoStruct[] MonsterListObject;

	private int SelectedMonster;

	public static Lobby_Tab_Dictionary_Monster Instance{
		get { return instance; }
		set{ instance = value;}
	}

	public void InitConnectObject(){
		MonsterListParent = transform.FindChild("Grid_Dic_Monster").gameObject;
		MonsterListObject = new MonsterInfoStruct[7];
	}

	public void OnClickMonster(GameObject _Target){
		SoundManager.Instance.PlaySoundFX (SoundFXType.UI_BTN);	
		string[] name = _Target.name.Split('_');
		int index = 0;
		// The last underscore-separated part of the name is the class number; a non-number gives
		// 0.
		int.TryParse(name[name.Length-1], out index);
		
		SelectedMonster = index;
		
		MonoBehaviourInstance<LayerControl>.inst.ShowPanel (Lobby_Dictionary_Monster_Detail.Instance.gameObject);
		Lobby_Dictionary_Monster_Detail.Instance.SelectDetailMonster(SelectedMonster);
	}

	void OnEnable(){
		for(int i = 1; i < MonsterListObject.Length + 1 ; i++){
			// Pool_Dic_Monster_01 to Pool_Dic_Monster_07 map to class numbers 1 to 7.
			MonsterListObject[i-1] = new MonsterInfoStruct(MonsterListParent.transform.FindChild (string.Format("Pool_Dic_Monster_{0:00}", i)));
			MonsterListObject[i-1].SetMonster(i);
		}
	}

	void OnDisable(){
		for (int i = 1; i < MonsterListObject.Length + 1; i++) { 
			MonsterListObject [i - 1].disposeTexture();
		}
	}
	
	private struct MonsterInfoStruct{
		private UILabel Name;
		private UITexture Profile;

		public MonsterInfoStruct(Transform _Target){
			Name = _Target.FindChild("Label_Dic_Monster_Name").GetComponent<UILabel>();
			Profile = _Target.FindChild("Tx_Dic_Monster_Img").GetComponent<UITexture>();
		}

		public void SetMonster(int monsterClass){
			MonsterClassData monsterData = GameDB.monster.FindClass (monsterClass);
			// A class missing from the table leaves that entry's previous text and texture in
			// place.
			if(monsterData != null){
				Name.text = monsterData.GetName();
				Profile.mainTexture = monsterData.GetProfileTexture();
			}
		}

		public void disposeTexture(){
			
			if (Profile.material != null && Profile.material.mainTexture != null) {
				Resources.UnloadAsset(Profile.material.mainTexture);
			}
			
			if (Profile.mainTexture != null) {
				
				Profile.mainTexture = null;	
				Resources.UnloadAsset(Profile.mainTexture);
			}
		}
	}
	
}
