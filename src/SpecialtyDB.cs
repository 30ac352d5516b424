/*
 * Builds a lookup table from Specialty enum values to SpecialtyData, filled from hard-coded
 * entries, and answers name, description, icon and character-specialty queries against it. load
 * fills the table in two passes: first the SpecialtyData rows, then loadCharacterSpecialty
 * attaches a CharacterSpecialtyData to each matching row, found through Find. The second pass
 * depends on the first, because for a key not yet stored Find yields a fresh SpecialtyData instead
 * of the stored one. Queries made before load run against an empty table and fall into Find's
 * not-found path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BlackSurvival.Model;

public class SpecialtyDB : Singleton<SpecialtyDB>
{
    /// <summary>
    /// Guards load so the hard-coded rows are added at most once per instance.
    /// </summary>
    bool isInitialized = false;
    /// <summary>
    /// Public and mutable, so callers can read or change entries directly; through add, each key
    /// holds at most one entry.
    /// </summary>
    public Dictionary<Specialty, SpecialtyData> table = null;

    /// <summary>
    /// Starts empty; nothing is registered until load runs.
    /// </summary>
    public SpecialtyDB()
    {
        this.table = new Dictionary<Specialty, SpecialtyData>();
    }
    /// <summary>
    /// Null data and an already present key are both logged and ignored, so the first registration
    /// for a Specialty wins and later ones are dropped without throwing.
    /// </summary>
    void add(SpecialtyData data)
    {
        if (null == data)
        {
            Debug.LogError("passing argument is null");
            return;
        }
        // This check keeps Dictionary.Add from throwing ArgumentException on a repeated key.
        if (this.table.ContainsKey(data.specialty))
        {
            Debug.LogError("using duplicated key");
            return;
        }

        this.table.Add(data.specialty, data);
    }

    /// <summary>
    /// Attaches character data to the SpecialtyData already registered for the same Specialty; it
    /// adds no key to the table.
    /// </summary>
    void add(CharacterSpecialtyData data)
    {
        if (null == data)
        {
            Debug.LogError("passing argument is null");
            return;
        }
        Specialty specialty = data.specialty;
        // For a key not yet in the table, Find returns a new, unstored SpecialtyData, so the data
        // is kept only when the matching row was added first; for Specialty.NONE, Find returns
        // null.
        this.Find(specialty).SetCharacterSpecialtyData(data);
    }

    /// <summary>
    /// Collects distinct SpecialtyData ids in the order the dictionary enumerates its values, and
    /// lists an id shared by several Specialty keys only once. For example, rows with ids 2, 7, 7
    /// yield [2, 7].
    /// </summary>
    public List<int> GetSpecialtyTypes()
    {
        List<int> result = new List<int>();
        foreach (SpecialtyData data in this.table.Values)
        {
            // Contains scans the result list, so each step is linear in the number of ids gathered
            // so far.
            if (false == result.Contains(data.id))
            {
                result.Add(data.id);
            }
        }
        return result;
    }

    /// <summary>
    /// Has three outcomes: NONE gives null; an unknown key or a null stored value logs the key and
    /// gives a new empty SpecialtyData; a known key gives the stored object.
    /// </summary>
    public SpecialtyData Find(Specialty specialty)
    {
        if (Specialty.NONE == specialty)
        {
            return null;
        }

        // Covers both an absent key and a key mapped to null, which the public table field
        // permits.
        if (false == this.table.ContainsKey(specialty) || null == this.table[specialty])
        {
            ArchLogger.Error(specialty.ToString());
            // Because a fresh object comes back instead of null, GetName, GetDesc and
            // GetIconSprite call straight through, and their null checks only catch
            // Specialty.NONE.
            return new SpecialtyData();
        }
        return this.table[specialty];
    }

    /// <summary>
    /// Unlike Find, a missing key gives null rather than a placeholder object, and NONE is handled
    /// as a missing key that is simply not logged.
    /// </summary>
    public CharacterSpecialtyData FindCharacterSpecialty(Specialty specialty)
    {
        if (false == this.table.ContainsKey(specialty) || null == this.table[specialty])
        {
            // NONE is an expected absence, so only other missing keys are reported.
            if (Specialty.NONE != specialty)
            {
                // 존재하지 않는건 로거 출력
                ArchLogger.Error("[SpecialtyDB] No Data In DB {0}", specialty.ToString());
            }
            return null;
        }
        // The stored row answers this, and in this class only add(CharacterSpecialtyData) gives a
        // row character data.
        return this.table[specialty].GetCharacterSpecialty();
    }

    /// <summary>
    /// Falls back to an empty string only when Find returns null, which happens just for NONE; an
    /// unknown key gets the placeholder's name.
    /// </summary>
    public string GetName(Specialty specialty)
    {
        SpecialtyData data = this.Find(specialty);
        if (null != data)
        {
            return data.GetName();
        }
        return string.Empty;
    }

    public string GetDesc(Specialty specialty)
    {
        SpecialtyData data = this.Find(specialty);
        if (null != data)
        {
            return data.GetDesc();
        }
        return string.Empty;
    }

    /// <summary>
    /// Follows the same lookup pattern as GetName and GetDesc: an empty string for NONE, otherwise
    /// whatever the found object, placeholder or stored, reports.
    /// </summary>
    public string GetIconSprite(Specialty specialty)
    {
        SpecialtyData data = Find(specialty);
        if (null == data)
        {
            return string.Empty;
        }
        return data.GetIconSprite();
    }

	/// <summary>
	/// Fills the table for this instance: the SpecialtyData rows first, then the character data
	/// that attaches to them. It must run before any lookup that should find real data.
	/// </summary>
	public void load()
    {
        // A repeated call returns at once, which keeps add from logging a duplicate-key error for
        // every row.
        if (this.isInitialized == true) return;
        // Set before the rows are added, so a call that logs errors partway still counts as done
        // and is not retried.
        this.isInitialized = true;

        // The arguments are, in order: the numeric id, the display name, the Specialty key, a
        // SkillActivateType, a SkillEffectType and two BattleActionLogSequence values. Ids in this
        // block run upward from 1, keys must be unique across all rows, and add drops any row that
        // repeats a key.
        this.add(new SpecialtyData(1, "피의 축제", Specialty.BLOOD_CARNIVAL, SkillActivateType.Passive, SkillEffectType.Activated, BattleActionLogSequence.None, BattleActionLogSequence.None));
        this.add(new SpecialtyData(2, "무기연마", Specialty.WEAPON_ENHANCE, SkillActivateType.Passive, SkillEffectType.Activated, BattleActionLogSequence.None, BattleActionLogSequence.EncounterDefence));
        this.add(new SpecialtyData(3, "처단", Specialty.PUNISHMENT, SkillActivateType.Passive, SkillEffectType.Activated, BattleActionLogSequence.None, BattleActionLogSequence.None));
        this.add(new SpecialtyData(4, "선제", Specialty.PREEMPTIVE_ATTACK, SkillActivateType.Passive, SkillEffectType.Activated, BattleActionLogSequence.None, BattleActionLogSequence.None));
        this.add(new SpecialtyData(5, "사신의눈", Specialty.EYE_OF_AZRAEL, SkillActivateType.Field, SkillEffectType.Activated, BattleActionLogSequence.None, BattleActionLogSequence.None));
        this.add(new SpecialtyData(6, "이닝이터", Specialty.INNING_EATER, SkillActivateType.Passive, SkillEffectType.Activated, BattleActionLogSequence.None, BattleActionLogSequence.None));
        this.add(new SpecialtyData(7, "홈런", Specialty.HOMERUN, SkillActivateType.Passive, SkillEffectType.Activated, BattleActionLogSequence.None, BattleActionLogSequence.NormalAttack));
        this.add(new SpecialtyData(8, "죽음의 연기", Specialty.ACT_OF_DEATH, SkillActivateType.Passive, SkillEffectType.Activated, BattleActionLogSequence.Defence, BattleActionLogSequence.CounterDefence));
        this.add(new SpecialtyData(9, "해킹", Specialty.HACKING, SkillActivateType.Passive, SkillEffectType.None, BattleActionLogSequence.None, BattleActionLogSequence.None));
        this.add(new SpecialtyData(10, "요리", Specialty.COOKING, SkillActivateType.Passive, SkillEffectType.Activated, BattleActionLogSequence.None, BattleActionLogSequence.None));
        this.add(new SpecialtyData(11, "천리안", Specialty.CLAIRVOTANT, SkillActivateType.Field, SkillEffectType.Activated, BattleActionLogSequence.None, BattleActionLogSequence.None));
        this.add(new SpecialtyData(12, "정의", Specialty.JUSTICE, SkillActivateType.Passive, SkillEffectType.Activated, BattleActionLogSequence.Defence, BattleActionLogSequence.None));
        this.add(new SpecialtyData(13, "이화접목", Specialty.RING_OF_DESTINY, SkillActivateType.Passive, SkillEffectType.Activated, BattleActionLogSequence.Defence, BattleActionLogSequence.reflection));
        this.add(new SpecialtyData(14, "투척", Specialty.THROW, SkillActivateType.Combat, SkillEffectType.Activated, BattleActionLogSequence.Attack, BattleActionLogSequence.CaseByCase));
        this.add(new SpecialtyData(15, "의술", Specialty.TREATMENT, SkillActivateType.Passive, SkillEffectType.None, BattleActionLogSequence.None, BattleActionLogSequence.None));
        this.add(new SpecialtyData(16, "무인로봇", Specialty.MANLESS_ROBOT, SkillActivateType.Field, SkillEffectType.Activated, BattleActionLogSequence.Attack, BattleActionLogSequence.SubNormalAttack));
        this.add(new SpecialtyData(17, "유격전", Specialty.GUERILLA_WARFARE, SkillActivateType.Passive, SkillEffectType.Activated, BattleActionLogSequence.None, BattleActionLogSequence.UseItem));
        this.add(new SpecialtyData(18, "기억력", Specialty.MEMPRY_POWER, SkillActivateType.Field, SkillEffectType.Activated, BattleActionLogSequence.None, BattleActionLogSequence.None));
        this.add(new SpecialtyData(19, "은신", Specialty.STEALTH, SkillActivateType.Field, SkillEffectType.Activated, BattleActionLogSequence.None, BattleActionLogSequence.Update));
        this.add(new SpecialtyData(20, "인간 어뢰", Specialty.HUMAN_TORPEDO, SkillActivateType.Combat, SkillEffectType.Activated, BattleActionLogSequence.Attack, BattleActionLogSequence.None));
        this.add(new SpecialtyData(21, "17대 1", Specialty.BATTLE_17VS1, SkillActivateType.Combat, SkillEffectType.Activated, BattleActionLogSequence.Attack, BattleActionLogSequence.NormalAttack));
        this.add(new SpecialtyData(22, "뜨거운맛", Specialty.SPICY, SkillActivateType.Field, SkillEffectType.Activated, BattleActionLogSequence.None, BattleActionLogSequence.None));
        this.add(new SpecialtyData(23, "상처 공격", Specialty.CUT_INJURY, SkillActivateType.Combat, SkillEffectType.Activated, BattleActionLogSequence.Attack, BattleActionLogSequence.None));
        this.add(new SpecialtyData(24, "액운", Specialty.MISFORTUNE, SkillActivateType.Combat, SkillEffectType.Activated, BattleActionLogSequence.Attack, BattleActionLogSequence.Curse));
        this.add(new SpecialtyData(25, "2연발", Specialty.DOUBLE_BARRELED, SkillActivateType.Combat, SkillEffectType.Activated, BattleActionLogSequence.Attack, BattleActionLogSequence.Projectile));
        this.add(new SpecialtyData(26, "수집욕", Specialty.MANY_FIND_ITEM, SkillActivateType.Passive, SkillEffectType.Activated, BattleActionLogSequence.None, BattleActionLogSequence.None));
        this.add(new SpecialtyData(27, "맷집", Specialty.RESILLIENT, SkillActivateType.Passive, SkillEffectType.None, BattleActionLogSequence.None, BattleActionLogSequence.None));
        this.add(new SpecialtyData(28, "유인구", Specialty.ATTRACT_BALL, SkillActivateType.Combat, SkillEffectType.Activated, BattleActionLogSequence.Attack, BattleActionLogSequence.Instead));
        this.add(new SpecialtyData(29, "클러치히터", Specialty.CLUTCH_HITTER, SkillActivateType.Combat, SkillEffectType.Activated, BattleActionLogSequence.Attack, BattleActionLogSequence.NormalAttack));
        this.add(new SpecialtyData(30, "도그파이트", Specialty.DOG_FIGHT, SkillActivateType.Combat, SkillEffectType.Activated, BattleActionLogSequence.Attack, BattleActionLogSequence.None));
        this.add(new SpecialtyData(31, "신체개조", Specialty.CYBERNETICS, SkillActivateType.Passive, SkillEffectType.None, BattleActionLogSequence.None, BattleActionLogSequence.None));
        this.add(new SpecialtyData(32, "무인로봇 설치", Specialty.INSTALL_ROBOT, SkillActivateType.Field, SkillEffectType.None, BattleActionLogSequence.None, BattleActionLogSequence.None));
        this.add(new SpecialtyData(33, "무인로봇 폭파", Specialty.USE_ROBOT, SkillActivateType.Field, SkillEffectType.Activated, BattleActionLogSequence.Attack, BattleActionLogSequence.None));
        this.add(new SpecialtyData(34, "꽁뜨르아따끄", Specialty.CONTRE_ATTAQUE, SkillActivateType.Field, SkillEffectType.DeActivated, BattleActionLogSequence.Defence, BattleActionLogSequence.CounterAttack));
        this.add(new SpecialtyData(35, "사냥", Specialty.HUNTER, SkillActivateType.Passive, SkillEffectType.Activated, BattleActionLogSequence.None, BattleActionLogSequence.None));
        this.add(new SpecialtyData(36, "복수극", Specialty.REVENGE_PLAY, SkillActivateType.Combat, SkillEffectType.Activated, BattleActionLogSequence.Attack, BattleActionLogSequence.None));
        this.add(new SpecialtyData(37, "질주", Specialty.RUSH, SkillActivateType.Passive, SkillEffectType.Activated, BattleActionLogSequence.None, BattleActionLogSequence.None));
        this.add(new SpecialtyData(38, "기동전", Specialty.BLITZ, SkillActivateType.Combat, SkillEffectType.Activated, BattleActionLogSequence.Attack, BattleActionLogSequence.None));
        this.add(new SpecialtyData(39, "숨바꼭질", Specialty.HIDE_AND_SEEK, SkillActivateType.Field, SkillEffectType.Activated, BattleActionLogSequence.None, BattleActionLogSequence.None));
        this.add(new SpecialtyData(40, "적외선감지", Specialty.INFRARED_DETECT, SkillActivateType.Field, SkillEffectType.Activated, BattleActionLogSequence.None, BattleActionLogSequence.Update));
        this.add(new SpecialtyData(41, "취권", Specialty.DRUNKEN_MASTER, SkillActivateType.Passive, SkillEffectType.DeActivated, BattleActionLogSequence.Defence, BattleActionLogSequence.CounterDefence));
        this.add(new SpecialtyData(42, "리화자", Specialty.YOUNG_BEGGAR, SkillActivateType.Field, SkillEffectType.Activated, BattleActionLogSequence.None, BattleActionLogSequence.None));
        this.add(new SpecialtyData(44, "낙인", Specialty.STIGMA, SkillActivateType.Passive, SkillEffectType.None, BattleActionLogSequence.None, BattleActionLogSequence.None));
        this.add(new SpecialtyData(45, "심판", Specialty.JUDGEMENT, SkillActivateType.Combat, SkillEffectType.Activated, BattleActionLogSequence.Attack, BattleActionLogSequence.Curse));
        this.add(new SpecialtyData(46, "피스메이커", Specialty.PEACEMAKER, SkillActivateType.Field, SkillEffectType.Activated, BattleActionLogSequence.None, BattleActionLogSequence.None));
        this.add(new SpecialtyData(47, "불협화음", Specialty.DISSONANCES, SkillActivateType.Combat, SkillEffectType.Activated, BattleActionLogSequence.Attack, BattleActionLogSequence.CaseByCase));
        this.add(new SpecialtyData(48, "무자비", Specialty.NO_MERCY, SkillActivateType.Passive, SkillEffectType.Activated, BattleActionLogSequence.None, BattleActionLogSequence.None));
        this.add(new SpecialtyData(49, "부당거래", Specialty.UNFAIR_BARGAIN, SkillActivateType.Combat, SkillEffectType.Activated, BattleActionLogSequence.Attack, BattleActionLogSequence.None));
        this.add(new SpecialtyData(50, "고고학적분석", Specialty.AANL, SkillActivateType.Passive, SkillEffectType.None, BattleActionLogSequence.None, BattleActionLogSequence.None));
        this.add(new SpecialtyData(51, "발굴금지", Specialty.NOEXC, SkillActivateType.Field, SkillEffectType.Activated, BattleActionLogSequence.None, BattleActionLogSequence.None));
        this.add(new SpecialtyData(52, "영혼도둑", Specialty.ALMA_LADRON, SkillActivateType.Combat, SkillEffectType.Activated, BattleActionLogSequence.Attack, BattleActionLogSequence.Debuff));
        this.add(new SpecialtyData(53, "두엔테", Specialty.DUENDE, SkillActivateType.Field, SkillEffectType.Activated, BattleActionLogSequence.None, BattleActionLogSequence.None));
        this.add(new SpecialtyData(54, "레그샷", Specialty.LEGSHOT, SkillActivateType.Combat, SkillEffectType.Activated, BattleActionLogSequence.Attack, BattleActionLogSequence.Debuff));
        this.add(new SpecialtyData(55, "사냥덫", Specialty.HUNTING_TRAP, SkillActivateType.Field, SkillEffectType.Activated, BattleActionLogSequence.None, BattleActionLogSequence.None));
        this.add(new SpecialtyData(56, "고통기억", Specialty.KEEP_PAIN, SkillActivateType.Passive, SkillEffectType.None, BattleActionLogSequence.None, BattleActionLogSequence.None));
        this.add(new SpecialtyData(57, "해방", Specialty.RELEASE, SkillActivateType.Field, SkillEffectType.Activated, BattleActionLogSequence.Attack, BattleActionLogSequence.NormalAttack));
        // The rows with ids from 6001 upward are exactly the ones that use
        // SkillActivateType.Potential; every row above them uses Passive, Field or Combat.
        this.add(new SpecialtyData(6001, "빵찾기", Specialty.BREAD_FIND, SkillActivateType.Potential, SkillEffectType.Activated, BattleActionLogSequence.None, BattleActionLogSequence.None));
        this.add(new SpecialtyData(6002, "매복", Specialty.AMBUSH, SkillActivateType.Potential, SkillEffectType.Activated, BattleActionLogSequence.Defence, BattleActionLogSequence.CaseByCase));
        this.add(new SpecialtyData(6003, "탐지", Specialty.DETECTION, SkillActivateType.Potential, SkillEffectType.Activated, BattleActionLogSequence.None, BattleActionLogSequence.None));
        this.add(new SpecialtyData(6004, "반격", Specialty.COUNTER, SkillActivateType.Potential, SkillEffectType.Activated, BattleActionLogSequence.Defence, BattleActionLogSequence.CaseByCase));
        this.add(new SpecialtyData(6005, "가속", Specialty.ACCELATE, SkillActivateType.Potential, SkillEffectType.Activated, BattleActionLogSequence.None, BattleActionLogSequence.None));
        // Runs after all rows exist, since each character entry is attached through Find and would
        // otherwise land on a throwaway placeholder.
        this.loadCharacterSpecialty();
    }

    /// <summary>
    /// Public and outside the isInitialized guard, so each call builds and attaches a fresh set of
    /// CharacterSpecialtyData; it needs load's rows already in the table. INSTALL_ROBOT and
    /// USE_ROBOT are not listed here, so they get no character data from this method.
    /// </summary>
    public void loadCharacterSpecialty()
    {
        // Order here does not have to follow load, because each entry is matched by its Specialty
        // key, not by position.
        this.add(new CharacterSpecialtyData(Specialty.BLOOD_CARNIVAL));
        this.add(new CharacterSpecialtyData(Specialty.WEAPON_ENHANCE));
        this.add(new CharacterSpecialtyData(Specialty.PUNISHMENT));
        this.add(new CharacterSpecialtyData(Specialty.PREEMPTIVE_ATTACK));
        this.add(new CharacterSpecialtyData(Specialty.EYE_OF_AZRAEL));
        this.add(new CharacterSpecialtyData(Specialty.INNING_EATER));
        this.add(new CharacterSpecialtyData(Specialty.HOMERUN));
        this.add(new CharacterSpecialtyData(Specialty.ACT_OF_DEATH));
        this.add(new CharacterSpecialtyData(Specialty.HACKING));
        this.add(new CharacterSpecialtyData(Specialty.COOKING));
        this.add(new CharacterSpecialtyData(Specialty.CLAIRVOTANT));
        this.add(new CharacterSpecialtyData(Specialty.JUSTICE));
        this.add(new CharacterSpecialtyData(Specialty.RING_OF_DESTINY));
        // setCastingTime runs before add, and add receives the value it returns; entries without
        // the call keep the constructor's default casting settings.
        this.add(new CharacterSpecialtyData(Specialty.THROW).setCastingTime(1, false));
        this.add(new CharacterSpecialtyData(Specialty.TREATMENT));
        this.add(new CharacterSpecialtyData(Specialty.MANLESS_ROBOT));
        this.add(new CharacterSpecialtyData(Specialty.GUERILLA_WARFARE));
        this.add(new CharacterSpecialtyData(Specialty.MEMPRY_POWER));
        this.add(new CharacterSpecialtyData(Specialty.STEALTH));
        this.add(new CharacterSpecialtyData(Specialty.HUMAN_TORPEDO));
        this.add(new CharacterSpecialtyData(Specialty.BATTLE_17VS1));
        this.add(new CharacterSpecialtyData(Specialty.SPICY).setCastingTime(3, false));
        this.add(new CharacterSpecialtyData(Specialty.CUT_INJURY));
        this.add(new CharacterSpecialtyData(Specialty.MISFORTUNE).setCastingTime(1, false));
        this.add(new CharacterSpecialtyData(Specialty.DOUBLE_BARRELED));
        this.add(new CharacterSpecialtyData(Specialty.MANY_FIND_ITEM));
        this.add(new CharacterSpecialtyData(Specialty.CLUTCH_HITTER));
        this.add(new CharacterSpecialtyData(Specialty.REVENGE_PLAY).setCastingTime(1, false));
        this.add(new CharacterSpecialtyData(Specialty.ATTRACT_BALL));
        this.add(new CharacterSpecialtyData(Specialty.RESILLIENT));
        this.add(new CharacterSpecialtyData(Specialty.DOG_FIGHT));
        this.add(new CharacterSpecialtyData(Specialty.CYBERNETICS));
        this.add(new CharacterSpecialtyData(Specialty.HUNTER));
        this.add(new CharacterSpecialtyData(Specialty.CONTRE_ATTAQUE));
        this.add(new CharacterSpecialtyData(Specialty.HIDE_AND_SEEK));
        this.add(new CharacterSpecialtyData(Specialty.RUSH));
        this.add(new CharacterSpecialtyData(Specialty.BLITZ));
        this.add(new CharacterSpecialtyData(Specialty.INFRARED_DETECT));
        this.add(new CharacterSpecialtyData(Specialty.DRUNKEN_MASTER));
        this.add(new CharacterSpecialtyData(Specialty.YOUNG_BEGGAR));
        this.add(new CharacterSpecialtyData(Specialty.STIGMA));
        this.add(new CharacterSpecialtyData(Specialty.JUDGEMENT));
        this.add(new CharacterSpecialtyData(Specialty.NO_MERCY));
        this.add(new CharacterSpecialtyData(Specialty.UNFAIR_BARGAIN));
        this.add(new CharacterSpecialtyData(Specialty.PEACEMAKER).setCastingTime(2, false));
        this.add(new CharacterSpecialtyData(Specialty.DISSONANCES));
        this.add(new CharacterSpecialtyData(Specialty.AANL));
        this.add(new CharacterSpecialtyData(Specialty.NOEXC).setCastingTime(2, false));
        this.add(new CharacterSpecialtyData(Specialty.ALMA_LADRON));
        this.add(new CharacterSpecialtyData(Specialty.DUENDE).setCastingTime(3, false));
        this.add(new CharacterSpecialtyData(Specialty.LEGSHOT));
        this.add(new CharacterSpecialtyData(Specialty.HUNTING_TRAP));
        this.add(new CharacterSpecialtyData(Specialty.KEEP_PAIN));
        this.add(new CharacterSpecialtyData(Specialty.RELEASE).setCastingTime(2, false));
        this.add(new CharacterSpecialtyData(Specialty.BREAD_FIND));
        // This is the only entry that passes true as setCastingTime's second argument; the others
        // that set a casting time pass false, with values 1, 2 or 3.
        this.add(new CharacterSpecialtyData(Specialty.AMBUSH).setCastingTime(3, true));
        this.add(new CharacterSpecialtyData(Specialty.DETECTION));
        this.add(new CharacterSpecialtyData(Specialty.COUNTER));
        this.add(new CharacterSpecialtyData(Specialty.ACCELATE));
    }
}
