/*
 * Drives one selectable stance button. SetDesc fills the icon, name and colour-coded percentage
 * labels for the assigned stance, and Select and Cancel switch its selected look. NORMAL shows
 * only the item-find rate, while ATTACK and HIDE show the four combat and detection rates and
 * blank the item-find label.
 */
using UnityEngine;
using BlackSurvival.Model;

public class CharacterStanceButton : MonoBehaviour {
    public CharacterStance stance;
	public UISprite iconStance;
    public UISprite buttonStance;
	public UILabel labelName;
	public UILabel labelOffenceRate;
	public UILabel labelDeffenceRete;
	public UILabel labelFindEnemyRate;
	public UILabel labelBeFindRate;
	public UILabel labelBasicRate;
    public UISprite selectedBackground;

	private bool isSelected;

    private void Awake() {
    }

	/// <summary>
	/// Rates are fractions, so 0.1 prints as +10%. A stance outside the three handled cases keeps
	/// whatever rate text its labels already had.
	/// </summary>
	public void SetDesc(float offenceRate, float deffenceRate, float findEnemyRate, float beFindRate, float itemFindRate) {
        iconStance.spriteName = stance.GetSpriteName();
		labelName.text = stance.GetName();

		switch (stance) {
			case CharacterStance.NORMAL:
				labelBasicRate.text = string.Format("{0}{1} [b]{2}[/b][-]", GetColor(itemFindRate, false), LocalizationDB.Dynamic("아이템 발견률"),  GetPercentText(itemFindRate));
				labelOffenceRate.text = string.Empty;
				labelDeffenceRete.text = string.Empty;
				labelFindEnemyRate.text = string.Empty;
				labelBeFindRate.text = string.Empty;
				break;
			case CharacterStance.ATTACK:
			case CharacterStance.HIDE:
				labelBasicRate.text = string.Empty;
				labelOffenceRate.text = string.Format("{0}{1} [b]{2}[/b][-]", GetColor(offenceRate, false), LocalizationDB.Dynamic("공격력"), GetPercentText(offenceRate));
				labelDeffenceRete.text = string.Format("{0}{1} [b]{2}[/b][-]", GetColor(deffenceRate, false), LocalizationDB.Dynamic("방어력"), GetPercentText(deffenceRate));
				labelFindEnemyRate.text = string.Format("{0}{1} [b]{2}[/b][-]", GetColor(findEnemyRate, false), LocalizationDB.Dynamic("적 발견"), GetPercentText(findEnemyRate));
				// Being found uses reversed colouring, so a positive value gets the colour that
				// the other rates use for negatives.
				labelBeFindRate.text = string.Format("{0}{1} [b]{2}[/b][-]", GetColor(beFindRate, true), LocalizationDB.Dynamic("발견될 확률"), GetPercentText(beFindRate));
				break;
		}
	}

	/// <summary>
	/// Only positive rates get an explicit plus sign. Zero and negatives print as they are, so
	/// -0.25 gives -25% and 0 gives 0%.
	/// </summary>
	private string GetPercentText(float rate) {
		if (rate > 0) {
			return string.Format("+{0}%", rate * 100);
		} else {
			return string.Format("{0}%", rate * 100);
		}
	}

	/// <summary>
	/// Returns an NGUI colour tag. Positive and negative rates get opposite colours, swapped when
	/// isReverse is set, and zero gets a neutral colour.
	/// </summary>
	private string GetColor(float rate, bool isReverse) {
		if (rate > 0) {
			if(isReverse) {
				return "[DE6B5B]";
			} else {
				return "[69E291]";
			}
		} else if (rate == 0) {
			return "[C3BEACFF]";
		} else {
			if (isReverse) {
				return "[69E291]";
			} else {
				return "[DE6B5B]";
			}
		}
	}
    
	public void Select() {
		isSelected = true;
		SetSelectedBackground(true);
    }

	public void Cancel() {
		isSelected = false;
		SetSelectedBackground(false);
	}

	/// <summary>
	/// A selected button is drawn in grayscale and shows the selected background; Cancel turns both
	/// off again.
	/// </summary>
	private void SetSelectedBackground(bool isSelected) {
        buttonStance.GrayScale(isSelected);
		selectedBackground.gameObject.SetActive(isSelected);
	}
}
