/*
 * Static registry of the game's reference data, with one database object per area, shared through
 * static fields. GameDBLoader fills the fields from downloaded or cached tables. InitDummy instead
 * fills seven of them with default instances and leaves league, scenario and navigation
 * unassigned.
 */
using BlackSurvival.Model;
using UnityEngine;

public static class GameDB
{
    public static BattleDB battle;
    public static SpecialtyDB specialty;
    public static ItemDB item;
    public static ItemSkillDB itemSkill;
    public static CharacterDB character;
    public static MonsterDB monster;
    public static FieldTypeDB fieldType;
    public static LeagueDB league;
    public static ScenarioDB scenario;
    public static NavigationDB navigation;

    public static bool isSpeedMode = false;
    static GameDB() {}

    public static void InitDummy()
    {
        battle = new BattleDB();
        specialty = new SpecialtyDB();
        item = new ItemDB();
        itemSkill = new ItemSkillDB();
        character = new CharacterDB();
        monster = new MonsterDB();
        fieldType = new FieldTypeDB();
    }

}
