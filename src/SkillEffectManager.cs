using System.Collections;
using UnityEngine;

/// <summary>
/// The cut-in shown when one of the player's skills fires: the player's character art and the
/// skill's name fade in, stay a moment and go again. A new skill restarts it.
/// </summary>
public class SkillEffectManager : MonoBehaviour
{
	private const float SHOW_TIME = 1.5f;

	public GameObject effect;
	public UITexture character;
	public UILabel skillName;

	private TweenAlpha tween;

	public void Init()
	{
		tween = effect.GetComponent<TweenAlpha>();
		effect.SetActive(false);
	}

	public void SetCharacter(int skinType)
	{
		character.mainTexture = GameDB.character.GetSkinTexture(skinType);
	}

	public void Play(string skillName)
	{
		StopAllCoroutines();
		StartCoroutine(Show(skillName));
	}

	private IEnumerator Show(string name)
	{
		skillName.text = name;
		effect.SetActive(true);
		tween.ResetToBeginning();
		tween.PlayForward();
		yield return new WaitForSeconds(SHOW_TIME);
		effect.SetActive(false);
	}
}
