/*
 * Spawns level monsters from Resources prefabs, tracks the live ones and answers nearest-monster
 * queries. SpawnMonsters picks the current level's monster data, sorts it, and lays each kind out
 * in rows of at most nine, one block anchor per row, calling SpawnMonster for each grid point.
 * SpawnMonster adds each instance to monsters and sets its attributes for the current level.
 * OnMonsterDeath moves a dead monster from monsters into monsterPool, which lowers
 * AliveEnemyCount, and Clear destroys the objects in both lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MonsterManager:MonoSingleton<MonsterManager>
{
    public List<GameObject> monsters = new List<GameObject>();
    public LevelMonsterDatas levelMonsterDatas;
    /// <summary>
    /// Dead monsters moved here by OnMonsterDeath; they are destroyed together with the live ones
    /// in Clear.
    /// </summary>
    public List<GameObject> monsterPool = new List<GameObject>();

    public int AliveEnemyCount => monsters.Count;

    public GameObject SpawnMonster(string monsterID,Vector3 position, Quaternion rotation)
    {
        var m = Instantiate(Resources.Load<GameObject>($"Monsters/{monsterID}"), position, rotation, transform);
        monsters.Add(m);
        var comp = m.GetComponent<Monster>();
        // Attributes are applied after instantiation using the current level number, so the same
        // prefab yields level-dependent monsters.
        levelMonsterDatas.DealMonsterAttribute(comp, monsterID, MonoSingleton<LevelManager>.Instance.GetCurrentLevel());
        if(comp.monsterType == MonsterType.Boss)
        {
            // Only bosses get this handler, so the break item view appears when a boss dies.
            comp.deathEvent += () => {
                UIManager.GetSingleton().ShowBreakItem();
            };
        }
       
        return m;
    }

    public void SpawnMonsters(Block block)
    {
        // Levels wrap around the configured data: with 10 level entries, level 12 uses index
        // (12-1)%10 = 1.
        var levelindex = (MonoSingleton<LevelManager>.Instance.GetCurrentLevel() - 1) % levelMonsterDatas.levelDatas.Count;
        var levelCopy = (LevelMonsterDatas.LevelData)levelMonsterDatas.levelDatas[levelindex].Clone();
        
        levelCopy.monsterDatas.Sort();
        var anchorIndex = 0;
        foreach(var md in levelCopy.monsterDatas)
        {
            // Rows hold nine monsters each: 20 monsters give 20/9 = 2 full rows plus a last row of
            // 20%9 = 2, so lineCount is 3.
            var lineCount = md.monsterCount / 9;
            if(md.monsterCount % 9 > 0)
            {
                lineCount++;
            }
            for(int i = 0; i < lineCount; i++)
            {
                var currentMonsterCount = 9;
                if(i == lineCount - 1 && md.monsterCount % 9 > 0)
                {
                    currentMonsterCount = md.monsterCount % 9;
                }
                // Each row is centred on the next monster anchor along world right, and the
                // callback spawns a monster facing back (180° yaw) at each grid point. anchorIndex
                // keeps counting across monster kinds, so a block needs one anchor per row in
                // total.
                MathTools.GetLineGridWithCenterPoints(block.monsterAnchor[anchorIndex].centerAnchor.position, Vector3.right, currentMonsterCount * 2, currentMonsterCount, (x) => {
                    SpawnMonster(md.monsterId, x, Quaternion.Euler(0, 180, 0));
                });
                anchorIndex++;
            }
        }
       
        
    }
    public void Clear()
    {
        foreach (var m in monsters)
        {
            Destroy(m);
        }
        monsters = new List<GameObject>();

        foreach(var m in monsterPool)
        {
            Destroy(m);
        }
        
        monsterPool = new List<GameObject>();
    }

    public void OnMonsterDeath(GameObject monster)
    {
        // Unity's bool check also rejects destroyed objects, not just null.
        if(!monster)
        {
            return;
        }
        monsters.Remove(monster);
        monsterPool.Add(monster);
        MonoSingleton<AudioManager>.GetSingleton().PlayMonsterDeathSound();
        RedEnvelopeManager.Instance.RealTimeRedEnvelope(monster);
    }
    //获取离某位置最近的怪物物体以及它距离
    public (GameObject monster,float distance) GetNearstMonster(Vector3 referPos)
    {
        if(monsters.Count==0)
        {
            return (null,0);
        }
        var dist = Vector3.Distance(referPos, monsters[0].transform.position);
        GameObject nearstMonster = monsters[0];
        foreach(var m in monsters)
        {
            var newDist = Vector3.Distance(referPos, m.transform.position);
            if(newDist<dist)
            {
                dist = newDist;
                nearstMonster = m;
            }
        }

        return (nearstMonster, dist);
    }
}
