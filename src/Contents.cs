/*
 * Plain records that Newtonsoft.Json fills from three-letter JSON keys, so each field's attribute
 * must match its key in the source table. BattleData holds a list of CharacterStanceData rows, and
 * CharacterHelpData nests a CharacterDifficulty for each game phase. CharacterSpecialtyData is
 * built in code instead: its constructor looks up the skill's data in SpecialtyDB, setCastingTime
 * then adjusts it, and its getters return localized text and the icon.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using BlackSurvival.Model;

public class ActionScoreData
{
	[JsonProperty("cod")]	public int navigatorType;
	[JsonProperty("asr")]	public int actionScore;
	
	
}
public class BattleData 
{
	[JsonProperty("sts")]	public readonly List<CharacterStanceData> stances;
	
	
}
public class CharacterHelpData
{
	[JsonProperty("cod")]	public readonly int code;
	[JsonProperty("ito")]	public readonly int item1;
	[JsonProperty("sio")]	public readonly int subItem1;
	[JsonProperty("itt")]	public readonly int item2;
	[JsonProperty("sit")]	public readonly int subItem2;
	[JsonProperty("fio")]	public readonly int field1;
	[JsonProperty("fit")]	public readonly int field2;
	[JsonProperty("eps")]	public readonly CharacterDifficulty earlyPhase;
	[JsonProperty("mps")]	public readonly CharacterDifficulty middlePhase;
	[JsonProperty("lps")]	public readonly CharacterDifficulty latePhase;
	[JsonProperty("hbo")]	public readonly int help_box1;
	[JsonProperty("hbt")]	public readonly int help_box2;
	[JsonProperty("civ")]	public readonly List<string> invenUrl;
	
	
}
public class CharacterPivotData
{
	[JsonProperty("csc")]		public readonly int	skinCode;
	[JsonProperty("xpt")]   	public readonly int recordPivotX;
	[JsonProperty("ypt")]   	public readonly int recordPivotY;
	[JsonProperty("ixp")]   	public readonly int ingamePivotX;
	[JsonProperty("iyp")]   	public readonly int ingamePivotY;
	[JsonProperty("isc")]   	public readonly int ingameScaleX;
	
	
}
public class CharacterSpecialtyData 
{
	public readonly Specialty specialty;
	public readonly SpecialtyData specialtyData;
	public readonly string name;
	public float castingTime = 0f;
	public bool isForceCancel;
	
	public CharacterSpecialtyData() {}
	
	/// <summary>
	/// Looks up the skill data once, here; if the lookup yields null, GetIconSprite later returns
	/// an empty string instead.
	/// </summary>
	public CharacterSpecialtyData(Specialty specialty)
	{
		this.specialty		= specialty;
		this.specialtyData	= Singleton<SpecialtyDB>.inst.Find( specialty );
		this.castingTime	= 0;
	}
	
	/// <summary>
	/// Returns the same instance so the call can chain onto the constructor, as in new
	/// CharacterSpecialtyData(s).setCastingTime(1.5f, true).
	/// </summary>
	public CharacterSpecialtyData setCastingTime(float castingTime, bool isForceCancel)
	{
		this.castingTime = castingTime;
		this.isForceCancel = isForceCancel;
		
		return this;
	}
	
	
	/// <summary>
	/// Uses the enum's integer value as the text key, so a specialty whose value is 12 reads entry
	/// "12" under the skill names; GetDesc uses the same key under the descriptions.
	/// </summary>
	public string			GetName()		{ return LocalizationControl.GetTextData( eTextPath_01.Character, eTextPath_02.Skill_Name, ((int)specialty).ToString() ); }
	public string			GetDesc()		{ return LocalizationControl.GetTextData( eTextPath_01.Character, eTextPath_02.Skill_Desc, ((int)specialty).ToString() ); }
	
	public string			GetIconSprite()		{ if( specialtyData == null )	return string.Empty;	else	return specialtyData.GetIconSprite(); }
	public Texture2D		GetIconTexture()	{	return null;	}
}
public class CharacterStanceData
{
    [JsonProperty("sst")]	public readonly int stanceType;
    [JsonProperty("ofr")]	public readonly float offenceRate;
    [JsonProperty("dfr")]	public readonly float deffenceRate;
    [JsonProperty("fer")]	public readonly float findEnemyRate;
    [JsonProperty("bfr")]	public readonly float befindEnemyRate;
    [JsonProperty("ifr")]	public readonly float itemFindRate;
	
	
}
public class NearField
{
    [JsonProperty("cod")]	public readonly int code;
    /// <summary>
    /// Codes of the fields listed as near the field named by code.
    /// </summary>
    [JsonProperty("nfd")]	public readonly List<int> nearField;
	
	
}
public class ItemCombinationData
{
	[JsonProperty("cod")]	public readonly int code;
	[JsonProperty("agd")]	public readonly int augend;
	[JsonProperty("add")]	public readonly int addend;
	[JsonProperty("rst")]	public readonly int result;
	
	
}
