/*
 * Drives the entered-character portrait frame. The constructor looks up child widgets under the
 * given parent and resets everything through Init. The setters for status, purchase type and grade
 * store the value and also toggle the overlays, the trial badge, the star row's position and how
 * many stars show. RefreshUIDataPerSecond turns LobbyResult.enterCharToNormalStatusTime into
 * remaining seconds and asks Lobby_Data_Checker for the matching status. It then updates the
 * dead-state labels and the grayscale tint, both of which read the stored status. Because this is
 * a struct, copies share the widget references but keep their own enum and timer fields.
 */
using BlackSurvival.Model;
using System;
using UnityEngine;

public struct EnterCharPicFrame
{
	private Transform transEnterChar_Grade;

	private UITexture texEnterCharImg;

	private UILabel sprEnterCharName;

	private GameObject objEnterChar_State_Dead;

	private GameObject objEnterChar_State_Injury;

	private GameObject objEnterChar_State_FreeTrial;

	private UILabel lbEnterCharProfile;

	private UILabel lbEnterCharRecoveryTimeToNormalStateDesc;

	private UILabel lbEnterCharRecoveryTimeToRecoveringStateDesc;

	private UILabel lbEnterCharRecoveryTimeToNormalState;

	private UILabel lbEnterCharRecoveryTimeToRecoveringState;

	private CharacterPurchaseType eEnterCharPurchaseType;

	private CharacterGrade eEnterCharGrade;

	private CharacterStatus eEnterCharStatus;

	/// <summary>
	/// Seconds until the character returns to normal, as cut from a TimeSpan by CheckRecoverTime;
	/// it goes negative once that moment has passed.
	/// </summary>
	private long toEnterCharNormalRemainSeconds;

	private Vector3 starPosition;

	/// <summary>
	/// Same x as starPosition but 40 units higher on y (52 against 12), used only while the
	/// purchase type is TRIAL.
	/// </summary>
	private Vector3 trialStarPosition;

	public CharacterStatus Enter_Char_Status
	{
		get
		{
			return this.eEnterCharStatus;
		}
		set
		{
			this.eEnterCharStatus = value;
			// NONE and NORMAL both hide the two overlays; a value outside the four cases is stored
			// but leaves the overlays as they were.
			switch (this.eEnterCharStatus)
			{
			case CharacterStatus.NONE:
				this.objEnterChar_State_Dead.SetActive(false);
				this.objEnterChar_State_Injury.SetActive(false);
				break;
			case CharacterStatus.NORMAL:
				this.objEnterChar_State_Dead.SetActive(false);
				this.objEnterChar_State_Injury.SetActive(false);
				break;
			case CharacterStatus.DEAD:
				this.objEnterChar_State_Dead.SetActive(true);
				this.objEnterChar_State_Injury.SetActive(false);
				break;
			case CharacterStatus.RECOVERING:
				this.objEnterChar_State_Dead.SetActive(false);
				this.objEnterChar_State_Injury.SetActive(true);
				break;
			}
		}
	}

	public CharacterPurchaseType Enter_Char_Purchase_Type
	{
		get
		{
			return this.eEnterCharPurchaseType;
		}
		set
		{
			// Reset to the normal position first so that leaving TRIAL moves the stars back; only
			// the TRIAL case moves them again, and every listed case shows the grade row.
			this.transEnterChar_Grade.localPosition = this.starPosition;
			this.eEnterCharPurchaseType = value;
			switch (this.eEnterCharPurchaseType)
			{
			case CharacterPurchaseType.NONE:
				this.objEnterChar_State_FreeTrial.SetActive(false);
				this.transEnterChar_Grade.gameObject.SetActive(true);
				break;
			case CharacterPurchaseType.FREE:
				this.objEnterChar_State_FreeTrial.SetActive(false);
				this.transEnterChar_Grade.gameObject.SetActive(true);
				break;
			case CharacterPurchaseType.TRIAL:
				this.objEnterChar_State_FreeTrial.SetActive(true);
				this.transEnterChar_Grade.gameObject.SetActive(true);
				this.transEnterChar_Grade.localPosition = this.trialStarPosition;
				break;
			case CharacterPurchaseType.PURCHASED:
				this.objEnterChar_State_FreeTrial.SetActive(false);
				this.transEnterChar_Grade.gameObject.SetActive(true);
				break;
			}
		}
	}

	public CharacterGrade Enter_Char_Grade
	{
		get
		{
			return this.eEnterCharGrade;
		}
		set
		{
			this.eEnterCharGrade = value;
			// Shows the first N children, where N is the grade's numeric value, and hides the
			// rest. With value 3 and five children, children 0 to 2 are active and 3 and 4 hidden;
			// a value of 0 hides all.
			for (byte b = 0; b < this.transEnterChar_Grade.transform.childCount; b++)
			{
				if (b < (byte)this.eEnterCharGrade)
				{
					this.transEnterChar_Grade.GetChild(b).gameObject.SetActive(true);
				}
				else
				{
					this.transEnterChar_Grade.GetChild(b).gameObject.SetActive(false);
				}
			}
		}
	}

	public EnterCharPicFrame(Transform _Obj_Parent)
	{
		// Every field is assigned before Init runs, because a struct constructor cannot call its
		// own members until all fields are definitely assigned.
		this.transEnterChar_Grade = _Obj_Parent.FindChild("Obj_YN_Main_Enter_Char_PicFrame_Grade");
		this.texEnterCharImg = _Obj_Parent.FindChild("Texture_Main_Enter_Char_Img").GetComponent<UITexture>();
		this.sprEnterCharName = _Obj_Parent.FindChild("Spr_Main_Enter_Char_Name").GetComponent<UILabel>();
		this.objEnterChar_State_Dead = _Obj_Parent.FindChild("Obj_YN_Main_Enter_Char_State_Dead").gameObject;
		this.objEnterChar_State_Injury = _Obj_Parent.FindChild("Obj_YN_Main_Enter_Char_State_Injury").gameObject;
		this.objEnterChar_State_FreeTrial = _Obj_Parent.FindChild("Obj_YN_Main_Enter_Char_State_FreeTrial").gameObject;
		this.lbEnterCharProfile = _Obj_Parent.FindChild("Label_Main_Enter_Char_Profile").GetComponent<UILabel>();
		// The ToNormalState labels sit under the injury overlay and the ToRecoveringState labels
		// under the dead overlay, so each pair shows and hides with its overlay.
		this.lbEnterCharRecoveryTimeToNormalState = _Obj_Parent.FindChild("Obj_YN_Main_Enter_Char_State_Injury/Label_Main_Enter_Char_State_Injury_Time_Recovery").GetComponent<UILabel>();
		this.lbEnterCharRecoveryTimeToRecoveringState = _Obj_Parent.FindChild("Obj_YN_Main_Enter_Char_State_Dead/Label_Main_Enter_Char_State_Dead_Time_Recovery").GetComponent<UILabel>();
		this.lbEnterCharRecoveryTimeToNormalStateDesc = _Obj_Parent.FindChild("Obj_YN_Main_Enter_Char_State_Injury/Label_Main_Enter_Char_State_Injury_Status_Desc").GetComponent<UILabel>();
		this.lbEnterCharRecoveryTimeToRecoveringStateDesc = _Obj_Parent.FindChild("Obj_YN_Main_Enter_Char_State_Dead/Label_Main_Enter_Char_State_Dead_Status_Desc").GetComponent<UILabel>();
		this.eEnterCharStatus = CharacterStatus.NONE;
		this.eEnterCharPurchaseType = CharacterPurchaseType.NONE;
		this.eEnterCharGrade = CharacterGrade.NONE;
		this.toEnterCharNormalRemainSeconds = 0L;
		this.starPosition = new Vector3(384f, 12f, 0f);
		this.trialStarPosition = new Vector3(384f, 52f, 0f);
		// Runs the setters so the overlays, the badge and the stars match the NONE values just
		// stored.
		this.Init();
	}

	public void Init()
	{
		this.Enter_Char_Status = CharacterStatus.NONE;
		this.Enter_Char_Purchase_Type = CharacterPurchaseType.NONE;
		this.Enter_Char_Grade = CharacterGrade.NONE;
	}

	public void disposeRf()
	{
		// Clears the material's texture and then the widget's own texture, checking each for null,
		// before SetEnterCharImage assigns a new skin.
		if (this.texEnterCharImg.material != null && this.texEnterCharImg.material.mainTexture != null)
		{
			this.texEnterCharImg.material.mainTexture = null;
		}
		if (this.texEnterCharImg.mainTexture != null)
		{
			this.texEnterCharImg.mainTexture = null;
		}
	}

	public void SetEnterCharImage(int _charSkinType)
	{
		this.disposeRf();
		this.texEnterCharImg.mainTexture = GameDB.character.GetSkinTexture(_charSkinType);
		// Reapplies the tint after the swap so a dead character's new image is gray as well.
		this.SetEnterCharImageColorPerSecond();
	}

	public void SetSelectedCharProfile(int _charClass)
	{
		// D3 zero-pads to three digits: class 7 gives the key Character/Char_Profile/007, while
		// 1234 stays 1234.
		this.lbEnterCharProfile.text = LocalizationDB.Dynamic(string.Format("Character/Char_Profile/{0}", _charClass.ToString("D3")));
	}

	public void SetEnterCharName(CharacterClassData data)
	{
		this.sprEnterCharName.text = data.Name;
	}

	public void SetEnterCharRemianTime(long toNormalRemainSeconds)
	{
		// Only DEAD writes labels here; in other states the labels keep their last text, and the
		// injury-overlay labels are not written by this method.
		CharacterStatus characterStatus = this.eEnterCharStatus;
		if (characterStatus == CharacterStatus.DEAD)
		{
			this.lbEnterCharRecoveryTimeToRecoveringStateDesc.text = string.Format("[FFFFFF]{0}[-]", MonoBehaviourInstance<Lobby_Data_Checker>.Instance.GetCharInjuryStatusTextPerSecond(this.eEnterCharStatus, this.eEnterCharGrade, toNormalRemainSeconds));
			this.lbEnterCharRecoveryTimeToRecoveringState.text = LocalizationDB.StringFormat("[FF0000]부활중\\n{0}[-]", new object[]
			{
				MonoBehaviourInstance<Lobby_Data_Checker>.Instance.GetCharInjuryStatusTimeTextPerSecond(toNormalRemainSeconds)
			});
		}
	}

	public void CheckRecoverTime()
	{
		// The cast truncates toward zero: 90.7 seconds left gives 90, and 0.4 seconds past the
		// deadline gives 0, so the value turns negative only a full second after the deadline.
		TimeSpan timeSpan = LobbyResult.enterCharToNormalStatusTime - DateTime.Now;
		this.toEnterCharNormalRemainSeconds = (long)timeSpan.TotalSeconds;
	}

	public void RefreshUIDataPerSecond()
	{
		this.CheckRecoverTime();
		// Order matters: the status setter must run first, because the label and tint steps read
		// eEnterCharStatus instead of taking the new status as an argument.
		this.Enter_Char_Status = MonoBehaviourInstance<Lobby_Data_Checker>.Instance.GetCharStatusPerSecond(this.toEnterCharNormalRemainSeconds);
		this.SetEnterCharRemianTime(this.toEnterCharNormalRemainSeconds);
		this.SetEnterCharImageColorPerSecond();
	}

	private void SetEnterCharImageColorPerSecond()
	{
		// Only DEAD is gray. Each branch checks the current flag first, so GrayScale is called
		// only when the state actually changes.
		CharacterStatus characterStatus = this.eEnterCharStatus;
		if (characterStatus == CharacterStatus.DEAD)
		{
			if (!this.texEnterCharImg.IsGrayScale())
			{
				this.texEnterCharImg.GrayScale(true);
			}
		}
		else if (this.texEnterCharImg.IsGrayScale())
		{
			this.texEnterCharImg.GrayScale(false);
		}
	}
}
