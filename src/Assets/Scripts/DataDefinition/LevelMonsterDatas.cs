/*
 * A ScriptableObject asset of per-level monster configuration: the monsters each level spawns,
 * optional bubble dialogue for given levels, base hp and attack per level, and per-monster
 * multipliers. DealMonsterAttribute combines the last two by multiplying a level's base values by
 * a monster's multipliers and adding the results to an actor's attributes. The nested data classes
 * are serializable so they can be edited in the inspector. The cloneable ones build new instances,
 * so callers can change copies without altering the asset.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 怪物关卡数据
/// </summary>
[CreateAssetMenu(fileName = "LevelMonsterDatas", menuName = "StaticConfigData/LevelMonsterDatas")]
public class LevelMonsterDatas : ScriptableObject
{
    public List<LevelData> levelDatas = new List<LevelData>();

    public List<LevelBublleEgg> levelBublleEggs = new List<LevelBublleEgg>();

    //关卡数据
    public List<LevelMonsterAttribute> levelMonsterAttributes = new List<LevelMonsterAttribute>();

    //怪物数据
    public List<MonsterAttributeMulti> monsterAttributeMultis = new List<MonsterAttributeMulti>();

    [System.Serializable]
    public class LevelData : System.ICloneable
    {
        public List<MonsterData> monsterDatas = new List<MonsterData>();
        /// <summary>
        /// Copies each MonsterData through its own Clone, so the new list holds new entries rather
        /// than references to the asset's entries.
        /// </summary>
        public object Clone()
        {
            LevelData levelData = new LevelData();
            foreach (var item in monsterDatas)
            {
                levelData.monsterDatas.Add(item.Clone() as MonsterData);
            }
            return levelData;
        }
    }
    [System.Serializable]
    public class MonsterData : System.ICloneable ,System.IComparable<MonsterData>
    {
        public string monsterId;       
        public int monsterCount;
        public object Clone()
        {
            return new MonsterData
            {
                monsterId = this.monsterId,
                monsterCount = this.monsterCount           
            };
        }

        /// <summary>
        /// Orders monsters by loading both prefabs from Resources/Monsters and comparing their
        /// Monster components: higher monsterType comes first, then higher attackType. The negation
        /// turns CompareTo's ascending order into descending. Both prefabs must exist and carry a
        /// Monster component.
        /// </summary>
        public int CompareTo(MonsterData other)
        {
            GameObject obj00 = Resources.Load<GameObject>("Monsters/" + monsterId);
            GameObject obj01 = Resources.Load<GameObject>("Monsters/" + other.monsterId);

            Monster monster00 = obj00.GetComponent<Monster>();
            Monster monster01 = obj01.GetComponent<Monster>();
            int result = -monster00.monsterType.CompareTo(monster01.monsterType);
            if(result != 0)
            {
                return result;
            }
            result = -monster00.attackType.CompareTo(monster01.attackType);
            return result;
        }
    }

    [System.Serializable]
    public class LevelBublleEgg : System.ICloneable
    {
        public int level;
        public string dialogue;
        public object Clone()
        {
            return new LevelBublleEgg()
            {
                level = this.level,
                dialogue = this.dialogue,
            };
        }
    }
    [System.Serializable]
    public class LevelMonsterAttribute : System.ICloneable
    {
        public int level;
        public int hp;
        public int attack;
        public object Clone()
        {
            return new LevelMonsterAttribute()
            {
                level = this.level,
                hp = this.hp,
                attack = this.attack
            };
        }
    }
    [System.Serializable]
    public class MonsterAttributeMulti
    {
        public int id;
        public string monsterId;
        public string monsterName;
        public float hpMulti;
        public float attackMulti;
        public float attackSpeedMulti;
        public float moveSpeedMulti;
        public float critMulti;
    }

    /// <summary>
    /// 对怪物属性的修改
    /// </summary>
    public void DealMonsterAttribute(Actor actor,string monsterId , int level)
    {
        // Needs an entry for this level and one for this monster id. For example, base hp 200 with
        // hpMulti 1.5 adds 300 to Blood.
        LevelMonsterAttribute levelMonsterAttribute = levelMonsterAttributes.Find(x => x.level == level);
        MonsterAttributeMulti monsterAttributeMulti = monsterAttributeMultis.Find(x => x.monsterId == monsterId);
        //设置最大血量
        actor.actorAttribute.AddAttr(AttrType.Blood, levelMonsterAttribute.hp * monsterAttributeMulti.hpMulti);
        //设置攻击力
        actor.actorAttribute.AddAttr(AttrType.Attack, levelMonsterAttribute.attack * monsterAttributeMulti.attackMulti);
    }
}
