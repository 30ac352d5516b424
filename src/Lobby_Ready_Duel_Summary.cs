/*
 * Fills the duel ready screen's summary panel from a fixed pool of entry objects. SetSummary hides
 * every entry, sets the title, and for NORMAL builds one Mode entry per league difficulty, a
 * Reward entry for herbivore leagues with at least two difficulties, and a Noraml note for
 * free-trial characters; other modes build no entries. SortEntries then stacks them downward using
 * the height each entry reports.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using BlackSurvival.Model;

public class Lobby_Ready_Duel_Summary : MonoBehaviour {
	
	/// <summary>
	/// Vertical gap added above every entry except the first.
	/// </summary>
	const float Entry_Margin_Y = 25;
	public Lobby_Ready_Duel_Summary_Entry[] summaries;
	
	public UILabel title;
	
	void Awake()
	{
		if(summaries == null || summaries.Length < 1)
		{
			ArchLogger.Error("[SetSummary] does not exist summaries");
			return;
		}
	}
	
	/// <summary>
	/// Hides every pooled entry, so rows from an earlier call vanish when fewer entries are shown
	/// now.
	/// </summary>
	void Init()
	{
		for(int i = 0; i < summaries.Length; i++)
		{
			summaries[i].gameObject.SetActive(false);
		}
	}
	
	public void SetSummary(PlayMode mode, League league, bool isFreeTrial)
	{
		Init();
		
		title.text = mode.GetName();
		
		List<Lobby_Ready_Duel_Summary_Entry.SummaryEntry> entryList = new List<Lobby_Ready_Duel_Summary_Entry.SummaryEntry>();
		
		switch(mode)
		{
			case PlayMode.NORMAL:	
			{
				NormalModeDifficulty[] diffeculties = LeagueExtension.GetDifficulty(league);
				if(diffeculties == null || diffeculties.Length < 1)
				{
					ArchLogger.Error("[SetSummary] does not exist difficulties");
					// Returning here leaves the title set and all entries hidden.
					return;
				}
				
				for(int i = 0; i < diffeculties.Length; i++)
				{
					entryList.Add(
						new Lobby_Ready_Duel_Summary_Entry.SummaryEntry(){
							entryType = Lobby_Ready_Duel_Summary_Entry.SummaryEntryType.Mode,
							mainText = string.Format("{0}: {1}", diffeculties[i].GetName(), diffeculties[i].GetModeDesc()),
							subText = diffeculties[i].GetLeagueDesc(),
							topMarginY = Entry_Margin_Y} );
				}
				
				if(LeagueExtension.IsHerbivoreLeague(league) && diffeculties.Length > 1)
				{
					// The reward text names the second difficulty.
					NormalModeDifficulty diff = diffeculties[1];
					entryList.Add(
						new Lobby_Ready_Duel_Summary_Entry.SummaryEntry(){
							entryType = Lobby_Ready_Duel_Summary_Entry.SummaryEntryType.Reward,
							mainText = LocalizationDB.StringFormat("{0} 입장시\\n금화 [990000]50%[-] 추가 지급\\n경험치 [990000]30%[-] 추가 지급",
								diff.GetName()), 
							topMarginY = Entry_Margin_Y} );	
				}
				
			if(isFreeTrial)
				{
					entryList.Add(
						new Lobby_Ready_Duel_Summary_Entry.SummaryEntry(){
							entryType = Lobby_Ready_Duel_Summary_Entry.SummaryEntryType.Noraml,
							mainText = LocalizationDB.Dynamic("무료 체험 캐릭터는\\n최고등급으로 출전됩니다."),
							topMarginY = Entry_Margin_Y} );	
				}	
			
			}break;
			default:break;
		}
		
		SortEntries(entryList);
	}
	
	/// <summary>
	/// Positions run downward from 0: each entry after the first subtracts its margin, then the
	/// height SetText returns. For heights 40 and 30 with margin 25, entries sit at 0 and -65.
	/// Entries past summaries.Length are dropped.
	/// </summary>
	void SortEntries(List<Lobby_Ready_Duel_Summary_Entry.SummaryEntry> entries)
	{
		if(entries == null || entries.Count < 1)
		{
			ArchLogger.Error("[SortEntries] does not exist entries");
			return;
		}
		
		float setPosition = 0;
		int summariesNum = entries != null ? entries.Count : 0;
		summariesNum = Mathf.Min(summariesNum, summaries.Length);

		for(int i = 0; i < summariesNum; i++)
		{
			// 첫 Entry 엔 Margine Y 제외
			if(i != 0)
			{
				setPosition -= entries[i].topMarginY;	
			}

			summaries[i].gameObject.SetActive(true);
			summaries[i].SetPosition(setPosition);
			setPosition -= summaries[i].SetText(entries[i].entryType, entries[i].mainText, entries[i].subText);
		}
	}
}
