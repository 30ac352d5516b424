/*
 * Collects localized battle action-log lines for passive skills, field skills and detections, and
 * later sends them to the in-game panel as one message. The Make methods fill an ActionLog_Param
 * from the skill data and the server result, choose one or more localization keys, and pass each
 * key to addUseSkillLog, which formats and stores the line under a sequence. For a given sequence
 * only the first stored line is kept. It stays until FlushAll joins the stored lines with
 * newlines, posts them and clears the dictionary.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Text;
using BlackSurvival.Model;

public class PassiveAndFieldSkillActionLogger
{
	Dictionary<FlushActionLogSequence, string> actionLogs;

	public PassiveAndFieldSkillActionLogger()
	{
		actionLogs = new Dictionary<FlushActionLogSequence, string>();
	}

	public void addUseSkillLog(FlushActionLogSequence seq, string key, params object[] param)
	{
		// A line is stored only when the sequence has no entry or a null one, so a later call with
		// the same sequence is ignored. An empty localized template stores nothing, and the params
		// fill the template's placeholders through string.Format.
		if(!actionLogs.ContainsKey(seq) || actionLogs[seq] == null)
		{
			string content = LocalizationDB.BattleActionLogger(seq, key);
			if(content != string.Empty)
			{
				string usePassiveSkillLog = ActionLog.MakeLogColor(BlackSurvival.Model.ColorType.Normal, string.Format(content, param));
				actionLogs[seq] = usePassiveSkillLog;	
			}
		}
	}

	#region Passive Skill

	/// <summary>
	/// 스킬데이터, 발동조건(1인 경우에만 파라미터 세팅), 필드이동, 세팅아이템 및 갯수
	/// </summary>
	public void MakePassiveSkillLog(SkillStatusNoti skillNoti)
	{
		SpecialtyData spedtyData = null;
		ActionLog_Param param = new ActionLog_Param();
		string key = string.Empty;
		FlushActionLogSequence seq = FlushActionLogSequence.UsePassive;
		spedtyData = skillNoti.skillStatus.specialty.data();
		
		//발동조건은 아이템 및 자신상태에 따른 key조합으로 나누어짐.
		param.param3 = Ingame.inst.player.CurrentfieldData.Name;
		param.param0 = spedtyData.GetName();
		
		// Both the source item and the resulting item write param2, so when both are present the
		// resulting item's name wins.
		if(skillNoti.item != null)
		{
			ItemData Items = GameDB.item.Find((int)skillNoti.item);
			param.param2 = string.Format("[{0}]{1}[-]", Items.GetGradeColor(), Items.GetItemName());
		}
		if(skillNoti.resultItem != null)
		{
			param.param2 = string.Format("[{0}]{1}[-]", skillNoti.resultItem.ItemData.GetGradeColor(), skillNoti.resultItem.ItemData.GetItemName());
			param.param4 = skillNoti.resultItemAddCount; //아이템 이미 가지고 있을시 추가되는 갯수
		}
		if(skillNoti.enemyInformation != null)
		{
			param.param1 = skillNoti.enemyInformation.userNickname;
		}
		
		//에너미 인포메이션이 오는 경우가 피아식별외에는 따로 없음
		key = spedtyData.GetSkillId();
		addUseSkillLog(seq, key, param.GetParams() );	
	}

	#endregion

	#region FieldSkill

	public void MakeFieldSkillLog(UseFieldSkillResult result, bool isRobotInstalled = true)
	{
		SpecialtyData spedtyData = null;
		List<string> keys = new List<string>();
		ActionLog_Param param = new ActionLog_Param();
		FlushActionLogSequence seq = FlushActionLogSequence.UseField;

		spedtyData = result.skillStatus.specialty.data();
		param.param0 = spedtyData.GetName();
		bool isManLessRobotIsInstalled = isRobotInstalled;

		// MakeLogKey always yields exactly two keys: the generic line first and an outcome line
		// second.
		MakeLogKey(result, spedtyData, ref keys, isManLessRobotIsInstalled);

		// 데이터소스에 따라서 실제 필드이동에 따른 결과를 생성한다 setparam
		if(result.trapList != null && result.trapList.Count > 0)
		{
			StringBuilder builder = new StringBuilder();
			for (int i = 0; i < result.trapList.Count; i++)
			{
				ItemData data = GameDB.item.Find(result.trapList[i]);
				if(i == 0)
				{
					builder.Append(data.GetItemColorName());
				}
				else{
					builder.Append(", " + data.GetItemColorName());
				}
			}
			param.param2 = builder.ToString();
		}
		else if(result.hideAndSeekPlaces != null && result.hideAndSeekPlaces.Count > 0)
		{
			StringBuilder builder = new StringBuilder();
			int Count = result.hideAndSeekPlaces.Count;
			foreach (FieldType item in result.hideAndSeekPlaces)
			{
				// Count is decremented before the check so that no separator follows the last
				// element: with three places, commas follow only the first two.
				Count--;
				builder.Append(GameDB.fieldType.GetFieldName((int)item));
				if(Count != 0)
				{
					builder.Append(",");
				}
			}
			param.param3 = builder.ToString();
		}
		else if(result.superEyeResult != null && result.superEyeResult.Count > 0)
		{
			StringBuilder builder = new StringBuilder();
			int Count = result.superEyeResult.Count;
			foreach (int id in result.superEyeResult.Keys)
			{
				Count--;
				builder.Append(GameDB.fieldType.GetFieldName(id));
				if (Count != 0)
				{
					builder.Append(",");
				}
			}
			param.param3 = builder.ToString();
		}
		else
		{
			param.param3 = Ingame.inst.player.CurrentfieldData.Name;
		}

		if(param.param3 == null)
		{
			ArchLogger.Warning("BattleActionLogger.UseSkillLog :: fieldData is null");
			param.param3 = string.Empty;
		}

		if(result.enemyCount != null)
		{
			param.param6 = result.enemyCount;
		}

		for (int i = 0; i < keys.Count; i++)
		{
			// seq++ moves to the next enum value for each key, so the two keys are stored under
			// UseField and the value after it, and neither blocks the other.
			addUseSkillLog(seq++, keys[i], param.GetParams());
		}
	}

	private static void MakeLogKey(UseFieldSkillResult result, SpecialtyData specialtyData, ref List<string> keys, bool isRobotInstalled)
	{
		string key = string.Empty;
		// The first key, id_0, is added unconditionally.
		key = string.Format("{0}_{1}", specialtyData.id, 0);
		keys.Add(key);
		if (result.openMap || result.trapExists || result.fieldSkillResult)
		{
			key = string.Format("{0}_{1}", specialtyData.id, 1);
		}
		else
		{
			key = string.Format("{0}_{1}", specialtyData.id, 2);
		}

		// For the manless robot, an installed robot forces the _1 outcome whatever the flags above
		// chose; otherwise the flag-based choice stands.
		if(specialtyData.specialty == Specialty.MANLESS_ROBOT)
		{
			if(isRobotInstalled)
			{
				key = string.Format("{0}_{1}", specialtyData.id, 1);
			}
		}

		// An empty super-eye list, a zero enemy count, or an empty Azrael-eye or hide-and-seek
		// list replaces the choice with _2. Example: id 5 with openMap set and an empty super-eye
		// list gives the keys 5_0 and 5_2.
		if(result.superEyeResult != null && result.superEyeResult.Count == 0)
		{
			key = string.Format("{0}_{1}", specialtyData.id, 2);
			keys.Add(key);
			return;
		}
		else if (result.enemyCount == 0 ||
					(result.eyeOfAzraelResult != null && result.eyeOfAzraelResult.Count == 0) ||
					(result.hideAndSeekPlaces != null && result.hideAndSeekPlaces.Count == 0)) /// && || 순서 바꾸면 버그
		{
			key = string.Format("{0}_{1}", specialtyData.id, 2);
			keys.Add(key);
			return;
		}
		keys.Add(key);
	}

	#endregion

	#region Detection

	public void MakeDetectionLog(EnemyInformationNoti enemyInformationNoti, SpecialtyData data)
	{
		ActionLog_Param param =  new ActionLog_Param();
		SpecialtyData sepedata = data;
		string key = string.Empty;
		FlushActionLogSequence seq = FlushActionLogSequence.UseField;
		param.param0 = data.GetName();

		// A single enemy selects the _3 key, and a non-empty enemy list then overrides it with _1
		// and puts the count in param6. When neither is present, the key stays empty.
		if(enemyInformationNoti.enemyInformation != null)
		{
			param.param1 = enemyInformationNoti.enemyInformation.userNickname;
			key = string.Format("{0}_{1}", sepedata.id, 3);
		}

		if(enemyInformationNoti.enemyInformations != null && enemyInformationNoti.enemyInformations.Count > 0)
		{
			param.param6 = enemyInformationNoti.enemyInformations.Count;
			key = string.Format("{0}_{1}", sepedata.id, 1);

		}
		param.param3 = Ingame.inst.player.CurrentfieldData.Name;
		// This shares the UseField sequence with MakeFieldSkillLog, so whichever line is stored
		// first for that sequence before the next flush is the one kept.
		addUseSkillLog(seq, key, param.GetParams());
	}
	#endregion

	public void FlushAll()
	{
		if (actionLogs == null || actionLogs.Count == 0)
		{
			return;
		}
		
		// All stored lines are merged into one newline-separated string, so logList holds a single
		// entry and the panel receives one action log.
		List<string> logList = new List<string>();
		StringBuilder builder = new StringBuilder();
		List<string> logs = actionLogs.Values.ToList();

		string logstr = null;

		for (int i = 0, length = logs == null ? 0 : logs.Count; i < length; i++)
		{
			logstr = logs[i];
			if (string.IsNullOrEmpty(logstr))
			{
				continue;
			}

			if (i == 0)
			{
				builder.Append(logstr);
			}
			else
			{
				builder.Append("\n" + logstr);
			}
		}
		
		logList.Add(builder.ToString());

		for (int i = 0, length = logList == null ? 0 : logList.Count; i < length; i++)
		{
			if (logList[i] == null)
			{
				continue;
			}
			
			Ingame_Panel<Ingame_Basic>.inst.MakeActionLog(AllLogType.LOG, logList[i], string.Empty);
		}

		// Clearing lets each sequence accept a new line in the next round of logging.
		actionLogs.Clear();
	}
}
