// Rules behind the battle jobs: damage (dodge, crit, block, filters), level line-ups with per-level attributes,
// boss-level processes, hero exp and level-up thresholds.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static BattleTests;

public class BattleRuleTests
{
    /// <summary>
    /// This joins the sprite names of the hit-number popup, or gives "" when none is shown.
    /// </summary>
    static string HitNumber() => string.Concat(Play.Find("BeHitNumPre(Clone)")?.GetComponentsInChildren<Image>().Select(i => i.sprite.name) ?? new string[0]);

    [Fact]
    public void Damage_DodgeCritBlockFilterAndDeathClamp()
    {
        // There is no Begin here, so it waits for the first line-up itself. monsters[4] is one of
        // the five in it.
        Play.Start();
        var mm = Play.Get<MonsterManager>();
        Until(() => mm.AliveEnemyCount > 0, 12);
        var m = mm.monsters[4].GetComponent<Monster>();
        var attacker = new GeneralAttacker();
        attacker.InitFromActor(Hero);
        attacker.attack = 7;
        var hits = new List<(int, bool)>();
        Hero.attackActorEvent += (a, dmg, crit) => hits.Add((dmg, crit));
        int blood = m.blood;

        // A full dodge takes no blood and shows no number, but the attack event still reports (0,
        // false).
        m.actorAttribute.calculateAttribute.dodge = 1;
        attacker.crit = 0;
        attacker.Attack(m);
        Assert.Equal(blood, m.blood);
        Assert.Equal("", HitNumber());
        m.actorAttribute.UseDodge = false;
        attacker.Attack(m);
        Assert.Equal(blood - 7, m.blood);
        Assert.Equal("-7", HitNumber());
        // A crit doubles the damage: 7 becomes 14, 21 lost in all.
        attacker.crit = 1;
        attacker.Attack(m);
        Assert.Equal(blood - 21, m.blood);
        Assert.Equal(new[] { (0, false), (7, false), (14, true) }, hits);

        // A filter halves 10 to 5. A block returns 0 and costs nothing, so 26 is lost in all.
        m.damageFilterActionsDic.Add(1, d => d / 2);
        Assert.Equal(5, m.BeAttack(10));
        m.blockActionsDic.Add(1, () => true);
        Assert.Equal(0, m.BeAttack(10));
        Assert.Equal(blood - 26, m.blood);
        m.blockActionsDic.Clear();
        m.damageFilterActionsDic.Clear();
        // Overkill is reported in full, but blood stops at 0. A dead monster takes no damage and
        // no healing.
        Assert.Equal(1000, m.BeAttack(1000));
        Assert.Equal(0, m.blood);
        Assert.True(m.IsDeath);
        Assert.Equal(4, mm.AliveEnemyCount);
        Assert.Equal(0, m.BeAttack(10));
        Assert.Equal(0, m.AddBlood(10));
    }

    [Theory]
    [InlineData(19)]
    [InlineData(20)]
    [InlineData(41)]
    public void LineUp_SpawnsTheLevelsMonstersInLinesWithThatLevelsAttributes(int level)
    {
        // Line-ups repeat every 20 levels (41 uses the data for level 1, 20 the data for level
        // 20). Attributes come from the exact level.
        var data = Resources.Load<LevelMonsterDatas>("Data/LevelMonsterDatas");
        StartAtLevel(level, heroLevel: 30);
        var mm = Play.Get<MonsterManager>();
        Until(() => mm.AliveEnemyCount > 0, 30);
        var lineUp = data.levelDatas[(level - 1) % 20].monsterDatas;
        var attr = data.levelMonsterAttributes.Single(a => a.level == level);
        var monsters = mm.monsters.Select(g => g.GetComponent<Monster>()).ToList();
        Assert.Equal(lineUp.Sum(md => md.monsterCount), monsters.Count);
        // Lines start 8 units past the current block and are 3 apart. Each line holds one monster
        // kind.
        float z0 = Play.Get<LevelManager>().GetCurrenBlock().transform.position.z + 8;
        var lines = monsters.GroupBy(mo => mo.transform.position.z).OrderBy(g => g.Key).ToList();
        Assert.Equal(Enumerable.Range(0, lines.Count).Select(i => z0 + 3 * i), lines.Select(g => g.Key));
        Assert.All(lines, g => Assert.Single(g.Select(mo => mo.name).Distinct()));
        // The rank is monsterType × 2 + attackType, and the nearest line has the highest rank.
        var rank = lines.Select(g => (int)g.First().monsterType * 2 + (int)g.First().attackType).ToList();
        Assert.Equal(rank.OrderByDescending(r => r), rank);
        foreach (var md in lineUp)
        {
            var multi = data.monsterAttributeMultis.Single(x => x.monsterId == md.monsterId);
            var ofId = monsters.Where(mo => mo.name == md.monsterId + "(Clone)").ToList();
            Assert.Equal(md.monsterCount, ofId.Count);
            var proto = Resources.Load<GameObject>("Monsters/" + md.monsterId).GetComponent<Monster>().actorAttribute.baseAttribute;
            // For base 100, hp 30 and multi 1.5, the blood is 100 + (int)45 = 145.
            Assert.All(ofId, mo => Assert.Equal(proto.blood + (int)(attr.hp * multi.hpMulti), mo.actorAttribute.calculateAttribute.blood));
            Assert.All(ofId, mo => Assert.Equal(proto.attack + (int)(attr.attack * multi.attackMulti), mo.actorAttribute.calculateAttribute.attack));
        }
    }

    [Fact]
    public void BossProcess_OnlyEvery20thLevelAndThenHalfTheTime()
    {
        // Each seed is a fresh restart on the same save. Level 19 never gives the boss process in
        // 12 runs, while level 40 gives both kinds.
        foreach (var (level, expectBoss) in new[] { (19, false), (40, true) })
        {
            StartAtLevel(level);
            Play.Do("quit");
            var kinds = new HashSet<Type>();
            for (int seed = 1; seed <= 12; seed++)
            {
                Play.Start(keepSave: true);
                UnityEngine.Random.InitState(seed);
                Until(() => Hero != null, 5);
                kinds.Add(Play.Get<Game>().process.GetType());
            }
            Assert.Contains(typeof(BasicProcess), kinds);
            Assert.Equal(expectBoss, kinds.Contains(typeof(BossLevelProcess)));
        }
    }

    [Theory]
    [InlineData(1, 0, 60, 3, 10)]
    [InlineData(29, 0, 1000, 30, 700)]
    [InlineData(30, 700, 10, 30, 710)]
    [InlineData(3, 5, -5, 3, 5)]
    public void Exp_AddCarriesOverThresholdsStopsAtTopLevelIgnoresNonPositive(int level, int exp, int add, int newLevel, int newExp)
    {
        // The cases show that 60 exp from level 1 passes two thresholds and leaves 10. At top
        // level 30 exp still adds but the level stays. Non-positive exp is ignored.
        StartAtLevel(1, level, exp);
        Until(() => Hero != null, 5);
        int hp0 = Hero.actorAttribute.calculateAttribute.blood;
        var table = Play.Get<SyntheticManager>().staticDatas.playerLevelDatas;
        Play.Get<PlayerManager>().AddExp(add);
        Assert.Equal((newLevel, newExp), (Play.Save.heroData.level, Play.Save.heroData.exp));
        // Max blood rises by the table's hp difference between the two levels.
        Assert.Equal(hp0 + table.Single(l => l.level == newLevel).hp - table.Single(l => l.level == level).hp, Hero.actorAttribute.calculateAttribute.blood);
        var next = table.SingleOrDefault(l => l.level == newLevel + 1);
        // The bar is exp over the next level's need, and 1 at top level.
        Assert.Equal(next == null ? 1f : (float)newExp / next.needexp, Play.Get<UIManager>().HeadItem.AtkSlider.value, 4);
        Assert.Equal(newLevel + "级", Play.Get<UIManager>().HeadItem.LevelText.text);
    }
}
