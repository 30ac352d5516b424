/*
 * Carries two untyped values, an option text and a number.
 */
using UnityEngine;

public class ButtonProperty: MonoBehaviour{
	public object property;
	
	public object subProperty;
	
	public string optionText;

	public int optionNumber;
}
