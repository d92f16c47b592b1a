// Rules under the backpack jobs: SyntheticManager merge/swap/spawn rules, skill and buff upgrades and expiry, save round trip.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test here drives the shared Play game and begins with BackpackTests.Begin, so no state
/// carries over from another test.
/// </summary>
public class BackpackRuleTests
{
    /// <summary>
    /// Keys are cell positions and values are pack levels. An empty cell has no key, which is why a
    /// merge or move is checked with ContainsKey.
    /// </summary>
    static System.Collections.Generic.Dictionary<int, int> Packs => Play.Save.currencyData.currencyDic;
    static SyntheticManager Syn => Play.Get<SyntheticManager>();
    static LatticeItem Lattice => Play.Get<UIManager>().m_LatticeItem;
    static int EquipLevel(string key) => Play.Save.equipDatas.equipDic[key].level;
    static Player Hero => Play.Get<PlayerManager>().currentPlayer;
    static bool HasBuff(string id) => Hero.buffSystem.Find(b => b.buffID == id) != null;

    [Fact]
    public void MergeNeedsTwoDistinctEqualPacksAndTwoFivesGiveTheLowestEquipWhenFarBehind()
    {
        BackpackTests.Begin();
        // This places two level-3 packs, one level-4 pack and four level-5 packs. Merging 3 with 4
        // is then the unequal case, and the fives give two separate boxes.
        foreach (var (pos, level) in new[] { (0, 3), (1, 3), (2, 4), (3, 5), (4, 5), (5, 5), (6, 5) }) Packs[pos] = level;
        // A pack onto its own cell, an empty source or target (cell 9 is empty), and unequal
        // levels are all refused. The count of 7 shows nothing moved.
        Assert.False(Syn.SynthticCurrency(0, 0));
        Assert.False(Syn.SynthticCurrency(0, 9));
        Assert.False(Syn.SynthticCurrency(9, 0));
        Assert.False(Syn.SynthticCurrency(1, 2));
        Assert.Equal(7, Packs.Count);
        // Two threes make a four in the target cell and clear the source. The fourth value matches
        // the 10 exp the hero gains.
        Assert.Equal((true, false, "", 10), Syn.SynthticCurrencyWithInfo(0, 1));
        Assert.False(Packs.ContainsKey(0));
        Assert.Equal(4, Packs[1]);
        Assert.Equal(10, Play.Save.heroData.exp);
        // Two fives give a box instead of a six. Both cells empty, one equipment key rises, and
        // its skill starts at level 1 with a 30 s timer.
        var box = Syn.SynthticCurrencyWithInfo(3, 4);
        Assert.True(box.isValid && box.getBox);
        Assert.False(Packs.ContainsKey(3) || Packs.ContainsKey(4));
        Assert.Equal(4, DataManager.equipKeys.Sum(EquipLevel));
        Assert.Equal(1, Play.Save.skillDatas.skillDic[box.equipStr].level);
        Assert.Equal(30, Play.Save.skillDatas.skillDic[box.equipStr].timer, 1);
        // Horse at 2 is far behind Weapon at 5, so the next box goes to Horse and raises it to 3.
        Play.Save.equipDatas.equipDic["Weapon"].level = 5;
        Play.Save.equipDatas.equipDic["Armor"].level = 3;
        Play.Save.equipDatas.equipDic["Horse"].level = 2;
        Assert.Equal("Horse", Syn.SynthticCurrencyWithInfo(5, 6).equipStr);
        Assert.Equal(3, EquipLevel("Horse"));
    }

    [Fact]
    public void SwapMoveAndSpawnRespectLocksBoundsAndCounts()
    {
        BackpackTests.Begin();
        Packs[0] = 1; Packs[1] = 2;
        // Two occupied cells trade levels.
        Assert.True(Syn.ExchangeCurrencyPos(0, 1));
        Assert.Equal((2, 1), (Packs[0], Packs[1]));
        // A pack moved onto an empty cell leaves no key behind in its source cell.
        Assert.True(Syn.ExchangeCurrencyPos(5, 0));
        Assert.Equal(2, Packs[5]);
        Assert.False(Packs.ContainsKey(0));
        // Two empty cells, or one cell with itself, are refused.
        Assert.False(Syn.ExchangeCurrencyPos(7, 8));
        Assert.False(Syn.ExchangeCurrencyPos(5, 5));
        // A locked cell refuses packs. The spawn then skips locked cell 0 and occupied cell 1 and
        // lands in cell 2, spending one of the 20.
        Syn.Lock(0);
        Assert.False(Syn.ExchangeCurrencyPos(5, 0));
        Assert.True(Syn.GetOneCurrencyWithLevel(3));
        Assert.Equal(3, Packs[2]);
        Assert.Equal(19, Play.Save.currencyData.spawnCount);
        Syn.UnLock(0);
        // Filling cells 0 to 11 makes the board full. Spawning then fails and spends nothing.
        for (int i = 0; i < 12; i++) Packs[i] = 1;
        Assert.False(Syn.GetOneCurrency());
        Assert.Equal(19, Play.Save.currencyData.spawnCount);
        // With a free cell but zero spawns left, spawning still fails.
        Packs.Remove(11);
        Play.Save.currencyData.spawnCount = 0;
        Assert.False(Syn.GetOneCurrency());
        // The count is clamped to 0..20: 0 - 5 stays 0, and 0 + 25 gives 20.
        Syn.AddSpawnCount(-5);
        Assert.Equal(0, Play.Save.currencyData.spawnCount);
        Syn.AddSpawnCount(25);
        Assert.Equal(20, Play.Save.currencyData.spawnCount);
    }

    [Fact]
    public void DropOnAnUnopenedBoxCellGoesBack()
    {
        BackpackTests.Begin();
        // Merging the two fives leaves an unopened box in cell 1. The level-1 pack dropped on that
        // box stays in cell 2 and snaps back to Cell2's position.
        Lattice.BuyCurrencyWithPosAndLevel(5, 0, false);
        Lattice.BuyCurrencyWithPosAndLevel(5, 1, false);
        Lattice.BuyCurrencyWithPosAndLevel(1, 2, false);
        Play.Do("wait 1", "drag Cell0 Cell1", "wait 1", "drag Cell2 Cell1", "wait 1");
        Assert.Equal(new[] { 2 }, Packs.Keys);
        var pack = Lattice.m_GridDic[Lattice.m_GridList[2]];
        Assert.Equal(2, pack.BelongTo);
        Assert.Equal(Play.Find("Cell2").transform.position, pack.transform.position);
    }

    [Fact]
    public void WeaponSkillsStackReplaceLevelOneAtFourNeverDropAndExpireTogether()
    {
        BackpackTests.Begin();
        int attack = Hero.actorAttribute.calculateAttribute.attack;
        // Level 2 adds Buff11 and Buff13 and raises attack by a truncated 10%, e.g. 55 becomes 60.
        Syn.UpGradeSkillToLevelWithUpdatePlayer("Weapon", 2);
        Assert.True(HasBuff("Buff11") && HasBuff("Buff13"));
        Assert.Equal(attack + (int)(attack * 0.1f), Hero.actorAttribute.calculateAttribute.attack);
        // At level 4 Buff11 gives way to Buff10 and Buff04 while Buff13 stays. The attack interval
        // becomes 1/(speed × 1.5), e.g. speed 2 gives 0.3333.
        Syn.UpGradeSkillToLevelWithUpdatePlayer("Weapon", 4);
        Play.Do("wait 0.1");
        Assert.False(HasBuff("Buff11"));
        Assert.True(HasBuff("Buff13") && HasBuff("Buff10") && HasBuff("Buff04"));
        float speed = Hero.actorAttribute.baseAttribute.attackSpeed;
        Assert.Equal(1f / (speed * 1.5f), Hero.attackSpace, 4);
        Play.Do("wait 10");
        // A lower level never drops the skill from 4, but it restarts the 30 s timer.
        Syn.UpGradeSkillToLevel("Weapon", 2);
        Assert.Equal(4, Play.Save.skillDatas.skillDic["Weapon"].level);
        Assert.Equal(30, Syn.GetSkillTimer("Weapon"), 1);
        // Asking for 6 also leaves the skill at 4.
        Syn.UpGradeSkillToLevel("Weapon", 6);
        Assert.Equal(4, Play.Save.skillDatas.skillDic["Weapon"].level);
        // Buff04 is still on at 25 s. After 6 s more the 30 s have passed, and every buff, the
        // attack and the interval go back together.
        BackpackTests.Wait(25);
        Assert.True(HasBuff("Buff04"));
        BackpackTests.Wait(6);
        Assert.Equal(0, Play.Save.skillDatas.skillDic["Weapon"].level);
        Assert.False(HasBuff("Buff13") || HasBuff("Buff10") || HasBuff("Buff04"));
        Assert.Equal(attack, Hero.actorAttribute.calculateAttribute.attack);
        Assert.Equal(1f / speed, Hero.attackSpace, 4);
    }

    [Fact]
    public void TimedStatesResumeAfterRestart()
    {
        BackpackTests.Begin();
        Play.Save.PropsDatas.keyValuePairs["00"] = 1;
        // This turns on auto merge and uses the single "00" prop on HelpBtn, which calls the
        // partners.
        Play.Do("click AutoItem", "click PropItem", "wait 1", "click HelpBtn", "wait 4");
        Syn.UpGradeSkillToLevelWithUpdatePlayer("Horse", 1);
        Play.Do("wait 1", "quit");
        // These are the timers as they stood at quit.
        float auto = Play.Save.autoSyntheticData.timer, partner = Play.Save.partnerTimer;
        BackpackTests.Begin(keepSave: true);
        Assert.True(Play.Get<UIManager>().IsAuto);
        // After the restart both timers are 6 to 8 s below their values at quit, not reset.
        Assert.InRange(Play.Save.autoSyntheticData.timer, auto - 8, auto - 6);
        Assert.Equal(10, Syn.partnerTempData.Count);
        Assert.InRange(Play.Save.partnerTimer, partner - 8, partner - 6);
        Assert.Equal(1, Play.Save.skillDatas.skillDic["Horse"].level);
        Assert.True(HasBuff("Buff12"));
        // Partners and the Horse buff end first; auto merge runs about 25 s longer.
        BackpackTests.Wait(25);
        Assert.Equal(0, Syn.partnerTempData.Count);
        Assert.False(HasBuff("Buff12"));
        BackpackTests.Wait(25);
        Assert.False(Play.Get<UIManager>().IsAuto);
    }
}
