/*
 * One row of the summary panel with a main and a sub label. SetText adds an NGUI color tag by
 * entry type, fills the labels, puts the sub label under the main one and returns the height used,
 * which Lobby_Ready_Duel_Summary subtracts to place the next row.
 */
using UnityEngine;
using BlackSurvival.Model;

public class Lobby_Ready_Duel_Summary_Entry : MonoBehaviour {

	public enum SummaryEntryType{
		None,
		Noraml,
		Warning,
		Mode,
		Reward,
	}
	
	public class SummaryEntry{
		public SummaryEntryType entryType;
		public string mainText;
		public string subText;
		
		public float topMarginY;
	}
	
	public UILabel mainDesc;
	public UILabel subDesc;
	
	SummaryEntryType entryType;
	
	void Awake()
	{

	}
	
	public void SetPosition(float Y)
	{
		transform.localPosition = new Vector2(transform.localPosition.x, Y);
	}
	
	/// <summary>
	/// Returns main height plus sub height, e.g. 30 + 20 = 50, with the sub label 30 below the main
	/// one. With no sub text it returns 30 minus mainDesc.spacingY. The prefix makes a Mode entry's
	/// subText non-empty even when none was given; None gets no prefix.
	/// </summary>
	public float SetText(SummaryEntryType entryType, string mainText, string subText)
	{
		mainDesc.text = string.Empty;
		subDesc.text = string.Empty;
		
		switch(entryType)
		{
			case SummaryEntryType.Mode:
				mainText = "[311610]" + mainText;
				subText = "[990000]" + subText;
				break;
			case SummaryEntryType.Warning:
				mainText = "[990000]" + mainText;
				break;
			case SummaryEntryType.Noraml:
			case SummaryEntryType.Reward:
				mainText = "[311610]" + mainText;
				break;
		}
		
		float diffPosY = 0;
		if(!string.IsNullOrEmpty(mainText))
		{
			mainDesc.text = mainText;
			diffPosY += mainDesc.localSize.y;
		}
		
		if(!string.IsNullOrEmpty(subText))
		{
			subDesc.text = subText;
			subDesc.transform.localPosition = new Vector2(mainDesc.transform.localPosition.x, mainDesc.transform.localPosition.y - diffPosY);
			diffPosY += subDesc.localSize.y;
		}
		else
		{
			diffPosY -= mainDesc.spacingY;
		}
		
		return diffPosY;
	}
}
