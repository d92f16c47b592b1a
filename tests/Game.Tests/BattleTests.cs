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

    internal static Player Hero => Play.Get<PlayerManager>().currentPlayer;

    /// <summary>
    /// This steps frame by frame until the condition holds, then fails if the time ran out.
    /// </summary>
    internal static void Until(Func<bool> done, float seconds = 60)
    {
        for (float t = 0; t < seconds && !done(); t += Engine.FrameStep) Engine.Step();
        Assert.True(done(), "condition not reached in " + seconds + " s");
    }

    static string[] Bubbles() => Play.Find("DialogGroup").GetComponentsInChildren<DialogItem>().Select(d => d.ContentText.text).ToArray();

    static int Count(string call) => Sdk.Calls.Count(c => c == call);

    // A save at the given level (1-based), then a restart on it.
    internal static void StartAtLevel(int level, int heroLevel = 1, int exp = 0)
    {
        Play.Start();
        Play.Do("wait 10");
        // levelIndex is zero-based, so level 98 is stored as 97.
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
        // One second in, the bar is partway. It is full at 8.6 s, and the hero appears only once
        // the intro closes.
        Assert.InRange(ui.LoadUI.LoadSlider.value, 0.2f, 0.95f);
        Assert.Contains("open com.dorbero.android.xsbusi.XSBusiSdk", Sdk.Calls);
        Assert.Equal(1, Play.Save.intoGameCount);
        Assert.Equal(20, Play.Save.currencyData.spawnCount);
        Play.Do("wait 7.6");
        Assert.Equal(1f, ui.LoadUI.LoadSlider.value);
        // Each intro file line shows as one Text, in order.
        var intro = File.ReadAllText(Path.Combine(Resources.Root, "Text/PreText.txt")).Split('\n');
        Assert.Equal(intro, Texts(ui.PreUI));
        Assert.Null(Hero);
        Play.Do("wait 2");
        Assert.False(ui.PreUI.gameObject.activeSelf);
        Assert.NotNull(Hero);
        Assert.Contains(Play.Get<AudioManager>().GetComponentsInChildren<AudioItem>(), a => a.AudioType == AudioType.Audio12 && a.audioSource.isPlaying);

        // A second start counts 2 and skips the intro.
        Play.Start(keepSave: true);
        Play.Do("wait 3");
        Assert.Equal(2, Play.Save.intoGameCount);
        Assert.False(Play.Get<UIManager>().PreUI.gameObject.activeSelf);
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
        // The peak of the black fade is sampled across 780 frames, since it only passes through
        // full.
        for (int i = 0; i < 26 * 30; i++) { Engine.Step(); black = Math.Max(black, ui.Black.alpha); }
        Assert.Equal(1f, black);
        Assert.Null(GameObject.Find("HeadCineatics(Clone)"));
        Assert.Equal(BehavPattern.Idle, Hero.behavPattern);
        Play.Do("click BuyBtn", "wait 2", "click BuyBtn", "wait 2", "drag Cell0 Cell1", "wait 2", "click Mask", "wait 2",
            "drag Cell4 Cell5", "wait 2", "click BoxIcon(Clone)", "wait 3");
        Assert.Equal(2, Play.Save.equipDatas.equipDic["Weapon"].level);
        for (int i = 0; i < 4; i++) Play.Do("click Mask", "wait 2");
        Assert.Equal(0, Play.Get<MonsterManager>().AliveEnemyCount);
        // The guide counts as finished only after the last Mask click, which also sets the
        // PlayerPrefs flag and starts the fight.
        Assert.False(Play.Save.isFinishedGuid);
        Play.Do("click Mask", "wait 1");
        Assert.Equal(1, PlayerPrefs.GetInt("IsGuideAllFinished"));
        Assert.Equal(BehavPattern.Fight, Hero.behavPattern);
        Assert.True(Play.Get<MonsterManager>().AliveEnemyCount > 0);
        Play.Do("quit");
        // With the flag saved, a guided start shows no cinematic and the hero does not stay idle.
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
        // Blocks are 30 apart: three from the current one forward and two behind.
        Assert.Equal(new[] { z0, z0 + 30, z0 + 60 }, lm.levels.Select(l => l.transform.position.z));
        Assert.Equal(new[] { z0 - 60, z0 - 30 }, lm.preLevels.Select(l => l.transform.position.z));
        Assert.Equal(lm.GetCurrentPausePos(), Hero.transform.position);
        var ui = Play.Get<UIManager>();
        Assert.Equal("第7关", ui.LevelItem.LevelText.text);
        Assert.Equal("3级", ui.HeadItem.LevelText.text);
        // Level 3 needs 40, so 15 exp fills 0.375 of the bar.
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
        // The first merge gives 10 of level 1's 20.
        Assert.Equal((1, 10), (Play.Save.heroData.level, Play.Save.heroData.exp));
        Assert.Equal("1级", ui.HeadItem.LevelText.text);
        Assert.Equal(0.5f, ui.HeadItem.AtkSlider.value, 4);
        int hints = Play.Get<HintManager>().transform.childCount;
        Play.Do("drag Cell2 Cell3", "wait 0.2");
        // The second merge reaches 20, giving level 2 with 0 left, one hint, and 80 more max
        // blood.
        Assert.Equal((2, 0), (Play.Save.heroData.level, Play.Save.heroData.exp));
        Assert.Equal("2级", ui.HeadItem.LevelText.text);
        Assert.Equal(0f, ui.HeadItem.AtkSlider.value);
        Assert.Equal(hints + 1, Play.Get<HintManager>().transform.childCount);
        Assert.Equal(hp1 + 80, Hero.actorAttribute.calculateAttribute.blood);
    }

    [Fact]
    public void Battle_LineUpSpawnsInALineBothSidesHitNumbersShowMonstersDie()
    {
        Play.Start();
        var mm = Play.Get<MonsterManager>();
        Until(() => mm.AliveEnemyCount > 0, 12);
        var monsters = mm.monsters.Select(m => m.GetComponent<Monster>()).ToList();
        Assert.Equal(5, monsters.Count);
        Assert.All(monsters, m => Assert.Equal("Monster04(Clone)", m.name));
        Assert.All(monsters, m => Assert.Equal(10 + 100, m.blood));
        Assert.Single(monsters.Select(m => m.transform.position.z).Distinct());
        Assert.Equal(new float[] { -4, -2, 0, 2, 4 }, monsters.Select(m => m.transform.position.x).OrderBy(x => x));
        Assert.Equal(6, Play.Find("HPGroup").GetComponentsInChildren<HPItem>(true).Length);
        int heroFull = Hero.blood, heroMin = heroFull;
        Until(() => monsters.Any(m => m.blood < 110), 5);
        int atk = Hero.actorAttribute.calculateAttribute.attack;
        var num = string.Concat(Play.Find("BeHitNumPre(Clone)").GetComponentsInChildren<Image>().Select(i => i.sprite.name));
        // A crit shows a crit icon and per-digit crit sprites of 2 × attack, e.g. attack 12 gives
        // "Crit_iconCrit_-Crit_2Crit_4". A normal hit shows "-" and the attack.
        Assert.Equal(num.StartsWith("Crit") ? "Crit_iconCrit_-" + string.Concat((2 * atk).ToString().Select(c => "Crit_" + c)) : "-" + atk, num);
        Until(() => { heroMin = Math.Min(heroMin, Hero.blood); return mm.AliveEnemyCount == 0; }, 60);
        Assert.True(heroMin < heroFull);
        Assert.All(monsters, m => Assert.True(m.IsDeath));
    }

    [Fact]
    public void Victory_ResultViewHealsSavesNextLevelReportsItAndWalksOn()
    {
        Play.Start();
        var mm = Play.Get<MonsterManager>();
        Until(() => mm.AliveEnemyCount > 0, 12);
        var firstPause = Play.Get<LevelManager>().GetCurrentPausePos();
        Until(() => mm.AliveEnemyCount == 0, 60);
        // One step after the last kill, the save, the report, the label and the next pause point
        // (30 on) are all in place.
        Engine.Step();
        var ui = Play.Get<UIManager>();
        Assert.True(ui.VictoryUI.gameObject.activeSelf);
        Assert.False(ui.DefeatUI.gameObject.activeSelf);
        Assert.Contains("\"levelIndex\":1", PlayerPrefs.GetString("UserData"));
        Assert.Equal(2, Sdk.LastReportedLevel);
        Assert.Contains("reportLevel 2", Sdk.Calls);
        Assert.Equal("第2关", ui.LevelItem.LevelText.text);
        Assert.Equal(firstPause + new Vector3(0, 0, 30), Play.Get<LevelManager>().GetCurrentPausePos());
        int max = Hero.actorAttribute.calculateAttribute.blood, b0 = Hero.blood;
        Assert.True(b0 < max);
        Play.Do("wait 1.1");
        // One heal tick adds a fifth of the missing blood, at least 1: max 200 and blood 150 give
        // 160.
        Assert.Equal(b0 + Math.Max(1, (max - b0) / 5), Hero.blood);
        Until(() => mm.AliveEnemyCount > 0, 10);
        Assert.Equal(Play.Get<LevelManager>().GetCurrentPausePos().z, Hero.transform.position.z, 0);
        // Level 2 brings 6 monsters.
        Assert.Equal(6, mm.AliveEnemyCount);
        // the fight stops the healing
        for (int b = Hero.blood, i = 0; i < 60; i++, b = Hero.blood)
        {
            Engine.Step();
            Assert.True(Hero.blood <= b);
        }
        Play.Do("wait 2.5");
        Assert.False(ui.VictoryUI.gameObject.activeSelf);
    }

    [Fact]
    public void Defeat_DefeatViewRebirthByAdRevivesInPlaceGiveUpRestartsLevel()
    {
        StartAtLevel(98);
        var ui = Play.Get<UIManager>();
        Until(() => Hero != null && Hero.IsDeath, 30);
        Play.Do("wait 2");
        Assert.True(ui.DefeatUI.gameObject.activeSelf);
        Assert.True(ui.DefeatUI.Countdown.activeSelf);
        var deadAt = Hero.transform.position;
        // A failed ad keeps the hero dead and the view open, and the next click's ad revives him
        // in place at full blood.
        Sdk.NextAdFails = true;
        Play.Do("click RebirthBtn", "wait 0.2");
        Assert.True(Hero.IsDeath);
        Assert.True(ui.DefeatUI.gameObject.activeSelf);
        Play.Do("click RebirthBtn", "wait 0.2");
        Assert.Equal(1, Sdk.AdsShown);
        Assert.False(ui.DefeatUI.gameObject.activeSelf);
        Assert.Equal(Hero.actorAttribute.calculateAttribute.blood, Hero.blood);
        Assert.Equal(deadAt, Hero.transform.position);

        Until(() => Hero.IsDeath, 30);
        var dead = Hero;
        var oldMonsters = Play.Get<MonsterManager>().monsters.ToList();
        // Giving up fades to full black, replaces the hero and the whole line-up, and keeps the
        // level.
        Play.Do("wait 2", "click GiveUpBtn", "wait 1");
        Assert.Equal(1f, ui.Black.alpha);
        Play.Do("wait 2.5");
        Assert.True(dead == null);
        Assert.False(Hero.IsDeath);
        Assert.Equal(97, Play.Save.levelIndex);
        Assert.Equal("第98关", ui.LevelItem.LevelText.text);
        Assert.Equal(8, Play.Get<MonsterManager>().AliveEnemyCount);
        Assert.Empty(Play.Get<MonsterManager>().monsters.Intersect(oldMonsters));
    }

    [Fact]
    public void BossLevel_HalfTheTimeCinematicBeforeAndAfterWithDialogueAndEnvelopeShower()
    {
        StartAtLevel(20, heroLevel: 30);
        // Restarts with new seeds until a boss process comes up.
        for (int seed = 1; !(Play.Get<Game>().process is BossLevelProcess); seed++)
        {
            Play.Start(keepSave: true);
            UnityEngine.Random.InitState(seed);
            Until(() => Hero != null, 5);
        }
        var mm = Play.Get<MonsterManager>();
        // During the opening cinematic no enemy is alive and the camera sits at the cinematic
        // anchor.
        Until(() => Bubbles().Any(b => b == "何人胆敢闯我营寨？" || b == "哼，又来一个送死的！"), 8);
        Assert.Equal(0, mm.AliveEnemyCount);
        var cine = GameObject.Find("BossAnim(Clone)").GetComponent<BossLevelCineatics>();
        Assert.True(Vector3.Distance(cine.cameraAnchor.position, Camera.main.transform.position) < 0.01f);
        Until(() => Bubbles().Contains("不识好歹的家伙，老夫就把你交给我的得力干将来干掉你，小的们拦住他！"), 12);
        Until(() => mm.AliveEnemyCount > 0, 10);
        Assert.Contains(mm.monsters, m => m.GetComponent<Monster>().monsterType == MonsterType.Boss);
        Until(() => mm.AliveEnemyCount == 0, 60);
        // By the closing bubble six more kill rewards are reported. The level only advances after
        // the closing cinematic is gone.
        int kills = Count("getKillReward");
        Until(() => Bubbles().Contains("Σ(ﾟ∀ﾟﾉ)ﾉ！卧槽！"), 3);
        Assert.Equal(kills + 6, Count("getKillReward"));
        Assert.Equal(19, Play.Save.levelIndex);
        Until(() => Play.Save.levelIndex == 20, 15);
        Assert.True(cine == null);
        Assert.True(Play.Get<UIManager>().VictoryUI.gameObject.activeSelf);
    }

    [Fact]
    public void Camera_FollowsCinematicTargetThenTheHero()
    {
        Play.Start(guide: true);
        Play.Do("wait 12");
        var cam = Camera.main.GetComponent<CameraController>();
        var target = GameObject.Find("HeadCineatics(Clone)").GetComponent<HeadCineatics>().animTarget;
        // The camera stays within 1.5 of its target plus the offset, first the cinematic target
        // and then the moving hero.
        Assert.True(Vector3.Distance(target.position + cam.offsetPos, cam.transform.position) < 1.5f, cam.transform.position + " " + target.position);
        Play.Start();
        cam = Camera.main.GetComponent<CameraController>();
        Until(() => Hero != null && Hero.behavPattern == BehavPattern.Fight, 12);
        var from = Hero.transform.position;
        Play.Do("wait 1");
        Assert.True(Vector3.Distance(from, Hero.transform.position) > 1);
        Assert.True(Vector3.Distance(Hero.transform.position + cam.offsetPos, cam.transform.position) < 1.5f, cam.transform.position.ToString());
    }

    [Fact]
    public void DemoScripts_KeysSwapWeaponMeshAndFreezeAnimator_SortLogsSums()
    {
        Play.Start();
        Play.Do("wait 0.1");
        // The sort demo logs 8 and then 3 as separate lines.
        Assert.Contains("8" + Environment.NewLine + "3" + Environment.NewLine, Play.Log.ToString());
        var actor = Play.Find("DemoActor");
        var weapon = (SkinnedMeshRenderer)actor.GetComponent<TestActor>().meshRenderers[0];
        // Q and T swap in the weapon meshes 0 and 4 with bones under the actor. F freezes the
        // animator, and G restarts it.
        Play.Do("key Q", "wait 0.05");
        Assert.Equal("Weapon_0", weapon.sharedMesh.name);
        Assert.Equal("Weapon_mat0", weapon.sharedMaterials[0].name);
        Assert.All(weapon.bones, b => Assert.True(b.IsChildOf(actor.transform)));
        Play.Do("key T", "wait 0.05");
        Assert.Equal("Weapon_4", weapon.sharedMesh.name);
        var animator = actor.GetComponent<Animator>();
        Play.Do("key F", "wait 0.05");
        float t = animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
        Play.Do("wait 0.5");
        Assert.Equal(0f, animator.speed);
        Assert.Equal(t, animator.GetCurrentAnimatorStateInfo(0).normalizedTime);
        Play.Do("key G", "wait 0.5");
        Assert.Equal(1f, animator.speed);
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).normalizedTime > t);
    }

    // Each bubble as it appears within the time: its data line ("type/role") and whether it stands over the hero or a monster.
    static System.Collections.Generic.List<(string kind, bool overHero, bool overMonster)> WatchBubbles(float seconds)
    {
        var data = Resources.Load<DialogueItemDatas>("Data/DialogueItemDatas").itemDatas;
        var shown = new System.Collections.Generic.Dictionary<DialogItem, string>();
        var seen = new System.Collections.Generic.List<(string, bool, bool)>();
        for (float t = 0; t < seconds; t += Engine.FrameStep)
        {
            Engine.Step();
            var active = Play.Find("DialogGroup").GetComponentsInChildren<DialogItem>();
            // This picks bubbles that are new or whose text changed since the last frame.
            foreach (var d in active.Where(d => !shown.TryGetValue(d, out var text) || text != d.ContentText.text))
            {
                // Each shown text must match exactly one data line.
                var item = data.Single(x => x.content == d.ContentText.text);
                // A bubble stands 4 units above its speaker's position.
                var head = d.transform.position - Vector3.up * 4;
                seen.Add((item.type + "/" + item.role, head == Hero.transform.position,
                    Play.Get<MonsterManager>().monsters.Any(m => m.transform.position == head)));
            }
            shown = active.ToDictionary(d => d, d => d.ContentText.text);
        }
        return seen;
    }

    [Fact]
    public void Dialogue_VictoryAndFightBubblesFromDataOverHeroOrMonster()
    {
        Play.Start();
        // the first levels' fights end before the fight dialogue's 8 s: the victory stops it
        Assert.DoesNotContain(WatchBubbles(120), s => s.kind.StartsWith("2/"));
        // Levels 15 and 12 with hero level 5 show the victory bubble and both fight roles. Role 1
        // stands over the hero and the others over a monster.
        StartAtLevel(15, heroLevel: 5);
        var seen = WatchBubbles(30);
        StartAtLevel(12, heroLevel: 5);
        seen.AddRange(WatchBubbles(30));
        Assert.Equal(new[] { "1/1", "2/1", "2/2" }, seen.Select(s => s.kind).Distinct().OrderBy(k => k));
        Assert.All(seen, s => Assert.Equal(s.kind.EndsWith("/1") ? (true, false) : (false, true), (s.overHero, s.overMonster)));
    }
}
