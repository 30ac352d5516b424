/*
 * Holds monster rows and per-class data, and answers lookups keyed by an int monster class. The
 * per-class getters go through FindClass and return an empty string or a null texture when the
 * class is unknown, so callers need not check for absence first.
 */
using System.Collections.Generic;
using UnityEngine;

public class MonsterDB
{
    readonly List<MonsterData> monsters;
    readonly List<MonsterClassData> monsterClasses;

    public MonsterDB()
    {
        this.monsters = new List<MonsterData>();
        this.monsterClasses = new List<MonsterClassData>();
    }

    /// <summary>
    /// Keeps the model's list references instead of copying them, so later changes to
    /// model.monsters or model.monsterClasses show up here.
    /// </summary>
    public MonsterDB(MonsterDB.Model model)
    {
        this.monsters = model.monsters;
        this.monsterClasses = model.monsterClasses;
    }

    /// <summary>
    /// key는 MonsterClass임.  MonsterClass가 같은 몬스터는 강화형이라고 함
    /// </summary>
    public List<MonsterData> Find(int monsterClass)
    {
        // Compares the enum cast to int with the key, and returns an empty list, not null, when
        // nothing matches.
        return this.monsters.FindAll(
            (MonsterData data) => {
                return (int)data.monster == monsterClass;
            });
    }

    public MonsterClassData FindClass(int monsterClass)
    {
        // If several entries share a class, the first one wins; returns null when there is none.
        return this.monsterClasses.Find(
            (MonsterClassData data) => {
                return data.monsterClass == monsterClass;
            });
    }

    public string GetName(int monsterClass)
    {
        MonsterClassData data = FindClass(monsterClass);
        if (null == data)
        {
            return string.Empty;
        }
        return data.GetName();
    }

    public string GetDesc(int monsterClass)
    {
        MonsterClassData data = FindClass(monsterClass);
        if (null == data)
        {
            return string.Empty;
        }
        return data.GetDesc();
    }

    public Texture2D GetProfileTexture(int monsterClass)
    {
        MonsterClassData data = FindClass(monsterClass);
        if (null == data)
        {
            return null;
        }
        return data.GetProfileTexture();
    }

    public Texture2D GetFullTexture(int monsterClass)
    {
        MonsterClassData data = FindClass(monsterClass);
        if (null == data)
        {
            return null;
        }
        return data.GetFullTexture();
    }

    /// <summary>
    /// Deserialization shape whose lists the second constructor adopts directly.
    /// </summary>
    public class Model
    {
        public List<MonsterData> monsters;
        public List<MonsterClassData> monsterClasses;
    }
}
