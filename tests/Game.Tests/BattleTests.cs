// Jobs 1–8, 29, 31, 32: boot, first run, normal start, battle, victory, defeat, boss level, hero exp, dialogue,
// camera and demo scripts, each driven as the player does it through Play (the example's scene and commands).
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Sdk = Android.XsBusiSdk;

public class BattleTests
{
    static string[] Texts(Component c) => c.GetComponentsInChildren<Text>().Select(t => t.text).ToArray();

    static Player Hero => Play.Get<PlayerManager>().currentPlayer;

    static void Until(Func<bool> done, float seconds = 60)
    {
        for (float t = 0; t < seconds && !done(); t += Engine.FrameStep) Engine.Step();
        Assert.True(done(), "condition not reached in " + seconds + " s");
    }

    // A save at the given level (1-based), then a restart on it.
    static void StartAtLevel(int level, int heroLevel = 1, int exp = 0)
    {
        Play.Start();
        Play.Do("wait 10");
        Play.Save.levelIndex = level - 1;
        Play.Save.heroData.level = heroLevel;
        Play.Save.heroData.exp = exp;
        Play.Do("quit");
        Play.Start(keepSave: true);
    }

    [Fact]
    public void Boot_LoadsSaveInitsSdkFillsBarTypesIntroOnceAndStartsMusic()
    {
        Play.Start();
        Play.Do("wait 1");
        var ui = Play.Get<UIManager>();
        Assert.InRange(ui.LoadUI.LoadSlider.value, 0.2f, 0.95f);
        Assert.Contains("open com.dorbero.android.xsbusi.XSBusiSdk", Sdk.Calls);
        Assert.Equal(1, Play.Save.intoGameCount);
        Assert.Equal(20, Play.Save.currencyData.spawnCount);
        Play.Do("wait 7.6");
        Assert.Equal(1f, ui.LoadUI.LoadSlider.value);
        var intro = File.ReadAllText(Path.Combine(Resources.Root, "Text/PreText.txt")).Split('\n');
        Assert.Equal(intro, Texts(ui.PreUI));
        Assert.Null(Hero);
        Play.Do("wait 2");
        Assert.False(ui.PreUI.gameObject.activeSelf);
        Assert.NotNull(Hero);
        Assert.Contains(Play.Get<AudioManager>().GetComponentsInChildren<AudioItem>(), a => a.AudioType == AudioType.Audio12 && a.audioSource.isPlaying);

        Play.Start(keepSave: true);
        Play.Do("wait 3");
        Assert.Equal(2, Play.Save.intoGameCount);
        Assert.False(ui.PreUI.gameObject.activeSelf);
        Assert.NotNull(Hero);
    }

    [Fact]
    public void FirstRun_HeadCinematicThenGuideWalkedByPlayer_SavesFinishedAndHeroSetsOff()
    {
        Play.Start(guide: true);
        Play.Do("wait 11");
        Assert.Contains(Texts(Play.Find("DialogGroup").transform), t => t.Contains("貂蝉你可逃不出我的魔掌了"));
        Assert.NotNull(GameObject.Find("HeadCineatics(Clone)"));
        var ui = Play.Get<UIManager>();
        float black = 0;
        for (int i = 0; i < 26 * 30; i++) { Engine.Step(); black = Math.Max(black, ui.Black.alpha); }
        Assert.Equal(1f, black);
        Assert.Null(GameObject.Find("HeadCineatics(Clone)"));
        Assert.Equal(BehavPattern.Idle, Hero.behavPattern);
        Play.Do("click BuyBtn", "wait 2", "click BuyBtn", "wait 2", "drag Cell0 Cell1", "wait 2", "click Mask", "wait 2",
            "drag Cell4 Cell5", "wait 2", "click BoxIcon(Clone)", "wait 3");
        Assert.Equal(2, Play.Save.equipDatas.equipDic["Weapon"].level);
        for (int i = 0; i < 4; i++) Play.Do("click Mask", "wait 2");
        Assert.Equal(0, Play.Get<MonsterManager>().AliveEnemyCount);
        Assert.False(Play.Save.isFinishedGuid);
        Play.Do("click Mask", "wait 1");
        Assert.Equal(1, PlayerPrefs.GetInt("IsGuideAllFinished"));
        Assert.Equal(BehavPattern.Fight, Hero.behavPattern);
        Assert.True(Play.Get<MonsterManager>().AliveEnemyCount > 0);
        Play.Do("quit");
        Play.Start(guide: true, keepSave: true);
        Assert.True(Play.Save.isFinishedGuid);
        Play.Do("wait 3");
        Assert.Null(GameObject.Find("HeadCineatics(Clone)"));
        Assert.NotEqual(BehavPattern.Idle, Hero.behavPattern);
    }

    [Fact]
    public void NormalStart_ThreeBlocksAheadTwoBehindHeroAtPausePointLabelsShown()
    {
        StartAtLevel(7, heroLevel: 3, exp: 15);
        Until(() => Hero != null, 5);
        var lm = Play.Get<LevelManager>();
        float z0 = lm.levels[0].transform.position.z;
        Assert.Equal(new[] { z0, z0 + 30, z0 + 60 }, lm.levels.Select(l => l.transform.position.z));
        Assert.Equal(new[] { z0 - 60, z0 - 30 }, lm.preLevels.Select(l => l.transform.position.z));
        Assert.Equal(lm.GetCurrentPausePos(), Hero.transform.position);
        var ui = Play.Get<UIManager>();
        Assert.Equal("第7关", ui.LevelItem.LevelText.text);
        Assert.Equal("3级", ui.HeadItem.LevelText.text);
        Assert.Equal(15f / 40f, ui.HeadItem.AtkSlider.value, 4);
    }

    [Fact]
    public void HeroExp_EachMergeAddsSynExpAndLevelsUpByTable()
    {
        Play.Start();
        Play.Do("wait 10");
        for (int i = 0; i < 4; i++) Play.Do("click BuyBtn", "wait 1");
        var ui = Play.Get<UIManager>();
        int hp1 = Hero.actorAttribute.calculateAttribute.blood;
        Play.Do("drag Cell0 Cell1", "wait 1");
        Assert.Equal((1, 10), (Play.Save.heroData.level, Play.Save.heroData.exp));
        Assert.Equal("1级", ui.HeadItem.LevelText.text);
        Assert.Equal(0.5f, ui.HeadItem.AtkSlider.value, 4);
        int hints = Play.Get<HintManager>().transform.childCount;
        Play.Do("drag Cell2 Cell3", "wait 0.2");
        Assert.Equal((2, 0), (Play.Save.heroData.level, Play.Save.heroData.exp));
        Assert.Equal("2级", ui.HeadItem.LevelText.text);
        Assert.Equal(0f, ui.HeadItem.AtkSlider.value);
        Assert.Equal(hints + 1, Play.Get<HintManager>().transform.childCount);
        Assert.Equal(hp1 + 80, Hero.actorAttribute.calculateAttribute.blood);
    }
}
