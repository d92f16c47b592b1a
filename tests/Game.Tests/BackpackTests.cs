// Jobs 9–12, 20, 24–28, 30: the backpack, equipment, props, settings, audio, save, cheat, debug and map views.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BackpackTests
{
    /// <summary>
    /// The large SDK intervals keep extra packs out. The 10 s wait gets past the loading bar before
    /// any step.
    /// </summary>
    internal static void Begin(bool cheat = false, bool debug = false, bool keepSave = false)
    {
        Play.Start(cheat: cheat, debug: debug, keepSave: keepSave);
        // keep other envelopes (merge, placed, airdrop) out of the backpack
        Android.XsBusiSdk.MergePacketEvery = 1000;
        Android.XsBusiSdk.FloatRewardCD = Android.XsBusiSdk.AirdropRewardCD = 100000;
        Play.Do("wait 10");
    }
    // runs game time, setting aside claim views that open meanwhile (they pause the game; other jobs)
    internal static void Wait(float seconds)
    {
        // Time runs in 0.5 s steps, so Wait(25) is 50 steps and Wait(0.7) runs a full 1 s.
        for (float t = 0; t < seconds; t += 0.5f)
        {
            Play.Do("wait 0.5");
            var ui = Play.Get<UIManager>();
            // Only an open claim view is closed, and the game is then resumed since the view
            // paused it.
            if (!ui.GetRedUI.gameObject.activeSelf && !ui.SelectBoxUI.gameObject.activeSelf) continue;
            ui.GetRedUI.gameObject.SetActive(false);
            ui.SelectBoxUI.gameObject.SetActive(false);
            Play.Get<Game>().ContinueGame();
        }
    }
    static string Text(string name) => Play.Find(name).GetComponent<Text>().text;
    static System.Collections.Generic.Dictionary<int, int> Packs => Play.Save.currencyData.currencyDic;

    [Fact]
    public void BuyPutsLevelOnePackInFirstFreeSlotAndRefills()
    {
        // Spawns start at 20 and each buy spends one. A spent spawn returns later: 6.5 s after the
        // second buy it has not, and 1 s more and it has.
        Begin();
        Play.Do("click BuyBtn", "wait 1");
        Assert.Equal(1, Packs[0]);
        Assert.Equal(19, Play.Save.currencyData.spawnCount);
        Assert.Equal("19", Text("ResidualNumText"));
        Play.Do("click BuyBtn", "wait 6.5");
        Assert.Equal(new[] { 0, 1 }, Packs.Keys.OrderBy(k => k));
        Assert.Equal(18, Play.Save.currencyData.spawnCount);
        Play.Do("wait 1");
        Assert.Equal(19, Play.Save.currencyData.spawnCount);
        Assert.Equal("19", Text("ResidualNumText"));
    }

    [Fact]
    public void BuyAtZeroOpensShortageViewWhoseAdGivesTwenty()
    {
        Begin();
        // At zero, a buy places nothing and opens the shortage view. Its ad sets the count to 20
        // rather than adding to it.
        Play.Save.currencyData.spawnCount = 0;
        Play.Do("click BuyBtn", "wait 1");
        Assert.Empty(Packs);
        Assert.True(Play.Get<UIManager>().ShortageUI.gameObject.activeSelf);
        Play.Do("click GetBtn", "wait 1");
        Assert.Equal(20, Play.Save.currencyData.spawnCount);
        Assert.Equal("20", Text("ResidualNumText"));
        Assert.False(Play.Get<UIManager>().ShortageUI.gameObject.activeSelf);
    }

    static LatticeItem Lattice => Play.Get<UIManager>().m_LatticeItem;
    static Vector3 CellPos(int i) => Play.Find("Cell" + i).transform.position;
    static CurrencyItem PackAt(int i) => Lattice.m_GridDic[Lattice.m_GridList[i]];

    [Fact]
    public void DragMovesMergesSwapsOrReturns()
    {
        Begin();
        // Three buys fill cells 0 to 2 with level-1 packs. Dragging onto empty cell 5 moves the
        // pack and its view.
        Play.Do("click BuyBtn", "click BuyBtn", "click BuyBtn", "wait 1");
        Play.Do("drag Cell2 Cell5", "wait 0.5");
        Assert.Equal(new[] { 0, 1, 5 }, Packs.Keys.OrderBy(k => k));
        Assert.Equal(CellPos(5), PackAt(5).transform.position);
        // Equal packs merge into a level-2 pack in cell 1. The cell's nested label shows the
        // level, and the hero gets 10 exp.
        Play.Do("drag Cell0 Cell1", "wait 1");
        Assert.Equal(new[] { 1, 5 }, Packs.Keys.OrderBy(k => k));
        Assert.Equal(2, Packs[1]);
        Assert.Equal(2, PackAt(1).CurrencyLevel);
        Assert.Equal("2", Play.Find("Cell1").transform.GetChild(0).GetChild(0).GetComponent<Text>().text);
        Assert.Equal(10, Play.Save.heroData.exp);
        // Unequal levels swap both the data and the views.
        Play.Do("drag Cell5 Cell1", "wait 0.5");
        Assert.Equal(1, Packs[1]);
        Assert.Equal(2, Packs[5]);
        Assert.Equal(CellPos(5), PackAt(5).transform.position);
        Assert.Equal(1, PackAt(1).CurrencyLevel);
        // A drop outside the grid returns the pack to its cell.
        Play.Do("drag Cell1 MapItem", "wait 0.5");
        Assert.Equal(1, Packs[1]);
        Assert.Equal(CellPos(1), PackAt(1).transform.position);
    }

    [Fact]
    public void TwoLevelFivePacksMakeABoxWhoseClickUpgradesEquipmentAndSkill()
    {
        Begin();
        // Two fives merged into cell 1 leave no pack but a box whose index is that cell.
        Lattice.BuyCurrencyWithPosAndLevel(5, 0, false);
        Lattice.BuyCurrencyWithPosAndLevel(5, 1, false);
        Play.Do("wait 1", "drag Cell0 Cell1", "wait 1");
        Assert.Empty(Packs);
        var box = Lattice.BoxIcons.GetComponentsInChildren<BoxItem>().Single(b => b.isSet);
        string key = box.equipStr;
        Assert.Equal(1, box.index);
        // The two buys skip cell 1, since the unopened box holds it.
        Play.Do("click BuyBtn", "click BuyBtn", "wait 1");
        Assert.Equal(new[] { 0, 2 }, Packs.Keys.OrderBy(k => k));
        var hero = Play.Get<PlayerManager>().currentPlayer;
        string buffId = Play.Get<SyntheticManager>().GetSkillInfo(key, 1).Item1;
        Assert.Null(hero.buffSystem.Find(b => b.buffID == buffId));
        // Opening the box hides it, raises the equipment to 2, starts its skill at level 1 with
        // that skill's buff, and frees cell 1.
        Play.Do("click " + box.name, "wait 1.5");
        Assert.False(box.gameObject.activeSelf);
        Assert.Equal(2, Play.Save.equipDatas.equipDic[key].level);
        Assert.Equal(1, Play.Save.skillDatas.skillDic[key].level);
        Assert.NotNull(hero.buffSystem.Find(b => b.buffID == buffId));
        Assert.Equal("2", Play.Find(key).GetComponent<EquipItem>().SkillNum.text);
        Assert.False(Play.Get<SyntheticManager>().IsPosLocked(1));
        Play.Do("click " + key + "/ClickBtn", "wait 1");
        Assert.Equal("2", Play.Get<UIManager>().EquipUI.LevelText.text);
        // The first skill line starts with a color tag and the level-1 skill text.
        Assert.StartsWith("<color=#A34C00><b>" + Play.Get<SyntheticManager>().GetSkillInfo(key, 1).Item2, Play.Get<UIManager>().EquipUI.SkillDetails[0].text);
        Wait(30);
        Assert.Equal(0, Play.Save.skillDatas.skillDic[key].level);
        Assert.Null(hero.buffSystem.Find(b => b.buffID == buffId));
    }

    [Fact]
    public void AutoItemAdMergesEqualPacksUntilCountdownEnds()
    {
        Begin();
        // Four level-1 packs under auto merge become one level-3 pack (1+1, 1+1, then 2+2). The
        // 55s left after 5 s points to a 60 s countdown.
        Play.Do("click BuyBtn", "click BuyBtn", "click BuyBtn", "click BuyBtn", "wait 1");
        Assert.Equal(4, Packs.Count);
        Play.Do("click AutoItem", "wait 5");
        Assert.Contains("showAd", string.Join("\n", Android.XsBusiSdk.Calls));
        Assert.Equal(new[] { 3 }, Packs.Values);
        Assert.Equal("55s", Text("m_Time"));
        // New buys are merged while auto is on.
        Play.Do("click BuyBtn", "click BuyBtn", "wait 2");
        Assert.Equal(new[] { 2, 3 }, Packs.Values.OrderBy(v => v));
        Wait(56);
        Assert.False(Play.Get<UIManager>().IsAuto);
        Assert.False(Play.Get<UIManager>().m_AutoItem.m_Time.gameObject.activeSelf);
        // Once the countdown ends, new packs stay separate: 2, 3, 1 and 1.
        Play.Do("click BuyBtn", "click BuyBtn", "wait 2");
        Assert.Equal(4, Packs.Count);
    }

    [Fact]
    public void PropsCallPartnersForThirtySecondsAndRaiseSkillsToFive()
    {
        Begin();
        // HelpBtn spends "00" and AngerBtn spends "01". The count text turns from green to red
        // when it reaches 0.
        Play.Save.PropsDatas.keyValuePairs["00"] = 1;
        Play.Save.PropsDatas.keyValuePairs["01"] = 2;
        Play.Do("click PropItem", "wait 1");
        Assert.Equal("<color=#1B7024>剩余：1</color>", Text("HelpNum"));
        Play.Do("click HelpBtn");
        // Ten partners are called, five 5 units to each side of the hero.
        var partners = Object.FindObjectsOfType<Partner_Partner00.Partner00>();
        Assert.Equal(10, partners.Length);
        float x = Play.Get<PlayerManager>().currentPlayer.transform.position.x;
        Assert.Equal(5, partners.Count(p => p.transform.position.x == x + 5));
        Assert.Equal(5, partners.Count(p => p.transform.position.x == x - 5));
        Play.Do("wait 1");
        Assert.Equal(0, Play.Save.PropsDatas.keyValuePairs["00"]);
        Assert.Equal("<color=#B64040>剩余：0</color>", Text("HelpNum"));
        // One "01" raises every equipment skill to 5 with its level-5 buff and leaves 1.
        Play.Do("click AngerBtn", "wait 0.5");
        var hero = Play.Get<PlayerManager>().currentPlayer;
        foreach (var key in DataManager.equipKeys)
        {
            Assert.Equal(5, Play.Save.skillDatas.skillDic[key].level);
            Assert.NotNull(hero.buffSystem.Find(b => b.buffID == Play.Get<SyntheticManager>().GetSkillInfo(key, 5).Item1));
        }
        Assert.Equal("<color=#1B7024>剩余：1</color>", Text("AngerNum"));
        // Partners last 30 s; 36 s leaves margin for the step size.
        Wait(36);
        Assert.Equal(0, Play.Get<SyntheticManager>().partnerTempData.Count);
        Assert.All(partners, p => Assert.True(p == null));
    }

    [Fact]
    public void SetViewSwitchesAndSlidersChangeSoundAndSettings()
    {
        Begin();
        // The select buttons switch music and effects off, and the current track is muted.
        Play.Do("click SetBtn", "wait 1", "click BgSelectBtn", "click EffSelectBtn");
        Assert.False(Play.Save.audioData.isMusic);
        Assert.False(Play.Save.audioData.isSfx);
        var music = Play.Find("AudioManager").GetComponentsInChildren<AudioItem>().Single(a => a.AudioType == Play.Get<AudioManager>().curBgType);
        Assert.True(music.audioSource.mute);
        // Slider values go straight into the save, and the music volume reaches the playing
        // source.
        Play.Find("BgSlider").GetComponent<Slider>().value = 0.25f;
        Play.Find("EffSlider").GetComponent<Slider>().value = 0.5f;
        Assert.Equal(0.25f, Play.Save.audioData.musicVolume);
        Assert.Equal(0.5f, Play.Save.audioData.sfxVolume);
        Assert.Equal(0.25f, music.audioSource.volume);
        Play.Do("click BgSelectBtn");
        Assert.True(Play.Save.audioData.isMusic);
        Assert.False(music.audioSource.mute);
    }

    [Fact]
    public void MusicRotatesAndEffectsPlayFromAudioDatas()
    {
        Begin();
        var audio = Play.Get<AudioManager>();
        AudioItem Playing(AudioType t) => audio.GetComponentsInChildren<AudioItem>().FirstOrDefault(a => a.AudioType == t && a.audioSource.isPlaying);
        // Audio12 plays looped at start and has given way to Audio17 within 5 s.
        Assert.Equal(AudioType.Audio12, audio.curBgType);
        Assert.True(Playing(AudioType.Audio12).audioSource.loop);
        Play.Do("wait 5");
        Assert.Equal(AudioType.Audio17, audio.curBgType);
        Assert.Null(Playing(AudioType.Audio12));
        // a new track cancels the rotation timer of the one it replaces
        Play.Do("wait 2");
        audio.PlayBg(AudioType.Audio19);
        Play.Do("wait 4");
        Assert.Equal(AudioType.Audio19, audio.curBgType);
        Assert.NotNull(Playing(AudioType.Audio19));
        // A buy plays an Audio02 effect, which stops within 1.1 s.
        Play.Do("click BuyBtn");
        Assert.StartsWith("Audio02", Playing(AudioType.Audio02).audioSource.clip.name);
        Play.Do("wait 1.1");
        Assert.Null(Playing(AudioType.Audio02));
    }

    [Fact]
    public void RestartWithKeptSaveBringsProgressBack()
    {
        Begin();
        // Three buys and one merge leave a level-2 pack in cell 1 and a level-1 pack in cell 2,
        // plus 10 exp.
        Play.Do("click BuyBtn", "click BuyBtn", "click BuyBtn", "wait 1", "drag Cell0 Cell1", "wait 1");
        Play.Get<SyntheticManager>().UpGradeSkillToLevelWithUpdatePlayer("Armor", 3);
        Play.Get<PropsManager>().AddProps("01", 2);
        Play.Do("click SetBtn", "wait 1", "click EffSelectBtn");
        Play.Find("BgSlider").GetComponent<Slider>().value = 0.4f;
        // levelIndex is zero-based, so 2 here reads back as level 3.
        Play.Save.levelIndex = 2;
        Play.Do("wait 0.5", "quit");
        int spawns = Play.Save.currencyData.spawnCount;
        Play.Start(keepSave: true);
        Assert.Equal(spawns, Play.Save.currencyData.spawnCount);
        Assert.Equal(2, Play.Save.levelIndex);
        Assert.Equal(new[] { 1, 2 }, Packs.Keys.OrderBy(k => k));
        Assert.Equal(3, Play.Save.skillDatas.skillDic["Armor"].level);
        Assert.Equal(2, Play.Get<PropsManager>().GetPropsCount("01"));
        Assert.False(Play.Save.audioData.isSfx);
        Assert.Equal(10, Play.Save.heroData.exp);
        Play.Do("wait 4");
        Assert.Equal(2, PackAt(1).CurrencyLevel);
        Assert.Equal(CellPos(2), PackAt(2).transform.position);
        Assert.NotNull(Play.Get<PlayerManager>().currentPlayer.buffSystem.Find(b => b.buffID == "Buff07"));
        Assert.Equal(0.4f, Play.Get<AudioManager>().musicVolume);
        Assert.Equal(3, Play.Get<LevelManager>().GetCurrentLevel());
    }

    [Fact]
    public void CheatViewPlacesPacksRefillsAndTogglesAutoMergeAndAutoBuy()
    {
        Begin(cheat: true);
        // Each cheat button places its level in the next free cell and spends a spawn: 20 becomes
        // 16.
        Play.Do("click BuyTwo", "click BuyThree", "click BuyFour", "click BuyFive", "wait 1");
        Assert.Equal(new[] { 2, 3, 4, 5 }, Enumerable.Range(0, 4).Select(i => Packs[i]));
        Assert.Equal(16, Play.Save.currencyData.spawnCount);
        Play.Do("click CheatBuyBtn");
        Assert.Equal(20, Play.Save.currencyData.spawnCount);
        Assert.Equal("20", Text("ResidualNumText"));
        // With auto merge on, the new two chains through the 3, 4 and 5 into a box. The box is
        // opened, so no pack is left.
        Play.Do("click CheatAutoBtn", "click BuyTwo", "wait 3");
        Assert.True(Play.Get<UIManager>().IsAuto);
        Assert.Empty(Packs);
        Assert.Equal(4, DataManager.equipKeys.Sum(k => Play.Save.equipDatas.equipDic[k].level));
        Play.Do("click CheatAutoBtn", "click BuyTwo", "click BuyTwo", "wait 1");
        Assert.False(Play.Get<UIManager>().IsAuto);
        Assert.Equal(new[] { 2, 2 }, Packs.Values);
        // Auto buy keeps spawning, and auto merge raises some pack to 4 or more within 3 s.
        Play.Do("click AutoBuyOne", "wait 3");
        Assert.True(Play.Get<UIManager>().CheatView.IsAutoBuy);
        Assert.True(Packs.Values.Max() >= 4);
        // This one button stops both auto buy and auto merge, so the count holds still.
        Play.Do("click CheatAutoBuyBtn", "wait 1");
        int n = Packs.Count;
        Play.Do("wait 1");
        Assert.False(Play.Get<UIManager>().CheatView.IsAutoBuy);
        Assert.False(Play.Get<UIManager>().IsAuto);
        Assert.Equal(n, Packs.Count);
    }

    [Fact]
    public void DebugPanelLogsTimedLinesCappedAtMaxCount()
    {
        Begin(debug: true);
        var debug = Play.Get<DebuggerUIManager>();
        Assert.False(debug.panel.activeSelf);
        Play.Do("click DebugShowBtn");
        Assert.True(debug.panel.activeSelf);
        Android.XsBusiSdk.Beans = 1234;
        // Each line is a parseable timestamp, then '|' and the coin text carrying Beans.
        Play.Do("click DebugCoinsBtn", "wait 0.5");
        string line = debug.strs.Last().GetComponent<Text>().text;
        Assert.EndsWith("|  当前红包币数量为：1234", line);
        Assert.True(System.DateTime.TryParse(line.Substring(0, line.IndexOf('|')), out _));
        Assert.Same(debug.contentObj.transform, debug.strs.Last().transform.parent);
        // After 26 clicks only 20 lines and 20 children remain.
        for (int i = 0; i < 25; i++) Play.Do("click DebugCoinsBtn");
        Play.Do("wait 0.5");
        Assert.Equal(20, debug.strs.Count);
        Assert.Equal(20, debug.contentObj.transform.childCount);
        Play.Do("click DebugClearBtn", "wait 0.5");
        Assert.Empty(debug.strs);
        Assert.Equal(0, debug.contentObj.transform.childCount);
    }

    [Fact]
    public void MapViewShowsLevelAndOpensBattleView()
    {
        Begin();
        Play.Do("click MapItem", "wait 0.5");
        var ui = Play.Get<UIManager>();
        Assert.True(ui.MapUI.gameObject.activeSelf);
        // The map's chapter label shows the level with spaces, unlike the "第7关" level label.
        Assert.Equal("第 1 关", ui.MapUI.CharpterText.text);
        Play.Do("click BattleBtn", "wait 0.5");
        Assert.True(ui.BattleUI.gameObject.activeSelf);
        Assert.Equal(4, ui.BattleUI.BattleItems.Count);
        Play.Do("click BattleUI/Panel/CloseBtn", "click BackBtn", "wait 0.5");
        Assert.False(ui.BattleUI.gameObject.activeSelf);
        Assert.False(ui.MapUI.gameObject.activeSelf);
    }
}
