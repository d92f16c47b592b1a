// The game's scene, built in code (Unity's scene file is not part of the project): the managers, Game with its
// SDK callback object, the main camera, the UI canvas with every field the UI code reads, the world-space hit
// numbers, the debug panel and the demo scripts. As Unity's scene load: everything is built under inactive roots,
// the inspector fields are set, then the roots are activated (Awake/OnEnable run then, Start on the first frame).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

/// <summary>
/// Assembles the game's scene in a fixed order and only then switches it on. Build first calls
/// Prefabs.BuildAll, because many fields set here point at those templates, then creates each
/// top-level object through Root, which makes it inactive and appends it to Roots. The builders add
/// components and set their inspector fields while everything is still inactive. The shared ui
/// field carries the UIManager from BuildCanvas into BuildTopUI and BuildBottomUI. The final loop
/// in Build activates the roots in list order, so the components on Managers wake before those on
/// the Canvas.
/// </summary>
public static class Scene
{
    /// <summary>The scene's roots, in scene order (after Build).</summary>
    public static readonly List<GameObject> Roots = new List<GameObject>();

    /// <summary>
    /// BuildCanvas assigns this before it calls BuildTopUI and BuildBottomUI, which both write into
    /// it; those two must not run on their own.
    /// </summary>
    static UIManager ui;

    /// <summary>
    /// Builds the prefabs and the scene, then activates it. isCheat / isDebug are the inspector switches
    /// UIManager.IsCheat and DebuggerUIManager.isDebug; useGuide is Game.useGuide.
    /// Run frames afterwards (Engine.Step / Engine.Run / Engine.Execute) to start the game.
    /// </summary>
    public static void Build(bool isCheat = false, bool isDebug = false, bool useGuide = true)
    {
        // Clearing drops a previous build's roots from the list, so the activation loop at the end
        // touches only this build's objects.
        Roots.Clear();
        // Game.headCinematicPrefab, PlayerManager.playerPrefab, LevelManager.levelPrefab and the
        // UI prefab fields all read Prefabs fields, which are null before this call.
        Prefabs.BuildAll();

        // The calls to Root fix the scene order: Managers, the callback object, Game, Main Camera,
        // Canvas, HUDCanvas, DebuggerUIManager, TestDemos. Managers comes first but is filled
        // later by BuildManagers.
        var managers = Root("Managers");
        var callbackGo = Root("GartaLioCallback");
        var callback = callbackGo.AddComponent<GartaLioCallback>();
        var gameGo = Root("Game");
        var game = gameGo.AddComponent<Game>();
        game.useGuide = useGuide;
        game.headCinematicPrefab = Prefabs.HeadCinematic;
        game.gartaLioCallback = callback;

        BuildManagers(managers);

        var cameraGo = Root("Main Camera");
        // The MainCamera tag is what Unity's Camera.main looks for.
        cameraGo.tag = "MainCamera";
        cameraGo.AddComponent<Camera>();
        cameraGo.AddComponent<CameraController>();

        BuildCanvas(Root("Canvas"), isCheat);

        var hud = Root("HUDCanvas");
        // The hit numbers live on their own world-space canvas, apart from the screen UI.
        hud.AddComponent<Canvas>().renderMode = RenderMode.WorldSpace;
        hud.AddComponent<BeHitNumManager>();

        BuildDebugger(Root("DebuggerUIManager"), isDebug);
        BuildDemos(Root("TestDemos"));

        // Activating a root wakes every component under it, so each root's Awake and OnEnable run
        // before the next root is switched on.
        foreach (var r in Roots) r.SetActive(true);
    }

    /// <summary>
    /// Creating the object inactive keeps AddComponent from running Awake or OnEnable while the
    /// fields are still unset.
    /// </summary>
    static GameObject Root(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        Roots.Add(go);
        return go;
    }

    // ------------------------------------------------------------------ managers

    static void BuildManagers(GameObject root)
    {
        Child(root, "DataManager").AddComponent<DataManager>();

        var audio = Child(root, "AudioManager").AddComponent<AudioManager>();
        // Resources.Load returns null when nothing is found at the path, and the manager then
        // holds null.
        audio.m_AudioPrefabable = Resources.Load<AudioPrefabable>("Data/AudioDatas");

        var effects = Child(root, "EffectManager").AddComponent<EffectManager>();
        effects.m_EffectPrefabable = Resources.Load<EffectPrefabable>("Data/EffectDatas");

        var syn = Child(root, "SyntheticManager").AddComponent<SyntheticManager>();
        syn.staticDatas = Resources.Load<StaticDatas>("Data/StaticDatas");

        // One loaded asset is shared by MonsterManager and LevelManager.
        var levelMonsterDatas = Resources.Load<LevelMonsterDatas>("Data/LevelMonsterDatas");
        Child(root, "PlayerManager").AddComponent<PlayerManager>().playerPrefab = Prefabs.Hero;
        Child(root, "MonsterManager").AddComponent<MonsterManager>().levelMonsterDatas = levelMonsterDatas;

        var levelGo = Child(root, "LevelManager");
        var level = levelGo.AddComponent<LevelManager>();
        level.levelMonsterDatas = levelMonsterDatas;
        level.levelPrefab = Prefabs.LevelBlock;
        // The NavMesh plane is a child of the LevelManager object.
        level.navmeshPlane = Child(levelGo, "NavMeshPlane").transform;

        Child(root, "RedEnvelopeManager").AddComponent<RedEnvelopeManager>();
        Child(root, "PropsManager").AddComponent<PropsManager>();
        Child(root, "UIDGTools").AddComponent<UIDGTools>();
    }

    // ------------------------------------------------------------------ UI

    // The backpack grid: 4 columns × 3 rows, 210 apart (so CurrencyItem.OnEndDrag's ±80 boxes never overlap),
    // cells 0,1 at y 218 and 4,5 at y 8 with x inside the guide's drag clamp [-398, -161].
    public static Vector2 CellPos(int i) { return new Vector2(-380 + 210 * (i % 4), 218 - 210 * (i / 4)); }

    /// <summary>
    /// The Canvas component is added first because UIRoot reads it back with GetComponent. The
    /// views are built before the top and bottom bars, and the load and preview views and the black
    /// overlay come last.
    /// </summary>
    static void BuildCanvas(GameObject canvas, bool isCheat)
    {
        canvas.AddComponent<Canvas>();
        ui = canvas.AddComponent<UIManager>();
        ui.IsCheat = isCheat;
        ui.UIRoot = canvas.GetComponent<Canvas>();
        ui.UICamera = Child(canvas, "UICamera").AddComponent<Camera>();

        // Heads-up layers.
        ui.TopUI = Child(canvas, "TopUI", 0, 850);
        // The top layer sits at y 850 and the bottom layer at y -500; offsets inside BottomUI add
        // to this -500.
        ui.BottomUI = Child(canvas, "BottomUI", 0, -500);
        ui.HPGroup = Child(canvas, "HPGroup").transform;
        var dialogs = Child(canvas, "DialogGroup");
        dialogs.AddComponent<DialogController>().DialogItemPre = Prefabs.DialogItem;
        ui.DialogGroup = dialogs.transform;
        ui.RedGroup = Child(canvas, "RedGroup").transform;
        ui.m_DropRedPre = Prefabs.DropRed;
        // Only the two bar layers go into AllUIList, not the pop-up views.
        ui.AllUIList = List(ui.TopUI, ui.BottomUI);

        var hints = Child(canvas, "HintManager").AddComponent<HintManager>();
        hints.m_FlyRedPre = Prefabs.FlyRed;
        hints.m_LevelUpPre = Prefabs.LevelUpHint;
        hints.m_SkillNamePre = Prefabs.SkillNameHint;

        // Pop-up views (built before the top bar, which holds references to some of them).
        ui.CheatView = BuildCheatView(canvas);
        ui.MapUI = BuildMapView(canvas);
        ui.BattleUI = BuildBattleView(canvas);
        ui.ShortageUI = BuildShortageView(canvas);
        ui.VictoryUI = BuildResultView(canvas, "VictoryUI", false);
        ui.DefeatUI = BuildResultView(canvas, "DefeatUI", true);
        ui.EquipUI = BuildEquipView(canvas);
        ui.SelectBoxUI = BuildSelectBoxView(canvas);
        ui.GetRedUI = BuildGetRedView(canvas);
        // These four views are not stored on the UIManager; they reach the UI only through the top
        // bar items that hold them.
        var propView = BuildPropView(canvas);
        var setView = BuildSetView(canvas);
        var withdrawal = BuildWithdrawalView(canvas);
        var dividends = PanelView<DividendsView>(canvas, "DividendsUI");
        ui.GuideUI = BuildGuideView(canvas);

        BuildTopUI(ui.TopUI, propView, setView, withdrawal, dividends);
        BuildBottomUI(ui.BottomUI);

        // Built after the bars, these come later among the canvas children, so uGUI draws them
        // over the bars.
        ui.LoadUI = BuildLoadView(canvas);
        ui.PreUI = BuildPreView(canvas);

        ui.TipItem = Child(canvas, "TipItem").AddComponent<TipItem>();
        Fill(ui.TipItem);
        // The tip item and the click button both start inactive.
        Inactive(ui.TipItem);
        ui.ClickBtn = Btn(canvas, "ClickBtn");
        Inactive(ui.ClickBtn);

        var black = Child(canvas, "Black");
        black.AddComponent<Image>();
        ui.Black = black.AddComponent<CanvasGroup>();
        ui.Black.alpha = 0;
        // Built last but moved to first sibling, the black overlay draws behind every other canvas
        // child, and alpha 0 starts it fully transparent.
        black.transform.SetAsFirstSibling();
    }

    static void BuildTopUI(GameObject top, PropView propView, SetView setView, WithdrawalView withdrawal, DividendsView dividends)
    {
        // The head item sits at the left of the top bar (x -400), with the level item at 0 and the
        // map button at 400.
        var head = Child(top, "HeadItem", -400, 0).AddComponent<HeadItem>();
        Fill(head);
        head.HeadIcon.gameObject.AddComponent<Button>();
        Inactive(head.HeadDetails);
        // HeadDetails is reparented under the head item, and TotalHP and TotalAtk under
        // HeadDetails, so hiding HeadDetails hides both texts. With false, SetParent keeps their
        // local positions.
        head.HeadDetails.transform.SetParent(head.transform, false);
        foreach (var t in new[] { head.TotalHP, head.TotalAtk }) t.transform.SetParent(head.HeadDetails.transform, false);
        ui.HeadItem = head;

        ui.LevelItem = Child(top, "LevelItem", 0, 0).AddComponent<LevelItem>();
        Fill(ui.LevelItem);

        var map = Child(top, "MapItem", 400, 0);
        MakeButton(map, "地图");
        ui.MapItem = map.AddComponent<MapItem>();

        var prop = Child(top, "PropItem", 400, -120);
        MakeButton(prop, "道具");
        ui.PropItem = prop.AddComponent<PropItem>();
        ui.PropItem.PropUI = propView;

        // WithdrawalUI is set before Fill and RedIcon is hidden after it, so Fill must have
        // created RedIcon.
        var funds = Child(top, "FundsItem", 0, -120).AddComponent<FundsItem>();
        funds.WithdrawalUI = withdrawal;
        Fill(funds);
        Inactive(funds.RedIcon);
        ui.FundsItem = funds;

        var div = Child(top, "DividendsItem", -400, -120);
        MakeButton(div, "分红");
        var dItem = div.AddComponent<DividendsItem>();
        dItem.dividendsView = dividends;
        dItem.finger = Inactive(Child(div, "Finger"));
        ui.DividendsItem = dItem;

        // The settings button: its inspector onClick opens SetView.
        var setBtn = Btn(top, "SetBtn", "设置", 400, 120);
        // The listener captures setView, which BuildCanvas built inactive, and switches it on when
        // clicked.
        setBtn.onClick.AddListener(() => setView.gameObject.SetActive(true));
    }

    static void BuildBottomUI(GameObject bottom)
    {
        // The three equipment slots stand at x -215, 0 and 215 for Weapon, Armor and Horse. Each
        // has five stars 20 apart, from x -40 to 40.
        var equip = Child(bottom, "Equip", 0, 450);
        ui.Equip = equip;
        var types = new[] { EquipType.Weapon, EquipType.Armor, EquipType.Horse };
        for (int i = 0; i < 3; i++)
        {
            var item = Child(equip, types[i].ToString(), -215 + 215 * i, 0).AddComponent<EquipItem>();
            item.EquipType = types[i];
            var stars = Child(item, "SkillLevelItem");
            for (int s = 0; s < 5; s++) Child(stars, "Star" + s, -40 + 20 * s, 0).AddComponent<Image>();
            item.SkillLevelItem = stars.AddComponent<SkillLevelItem>();
            Fill(item);
        }

        // The backpack grid.
        var latticeGo = Child(bottom, "LatticeItem");
        var lattice = latticeGo.AddComponent<LatticeItem>();
        lattice.Frames = Child(latticeGo, "Frames").transform;
        // CellPos lays the 12 cells out row by row. For example, cell 5 is at (-380 + 210, 218 -
        // 210) = (-170, 8) and cell 11 at (250, -202).
        for (int i = 0; i < 12; i++)
        {
            var p = CellPos(i);
            var cell = Child(lattice.Frames, "Cell" + i, p.x, p.y);
            cell.AddComponent<Image>();
            // Each cell's level badge sits at its top right (60, 60), holds LevelText and starts
            // hidden.
            var badge = Child(cell, "Level", 60, 60);
            Txt(badge, "LevelText");
            badge.SetActive(false);
        }
        lattice.Currencies = Child(latticeGo, "Currencies").transform;
        lattice.RedIcons = Child(latticeGo, "RedIcons").transform;
        lattice.EquipIcons = Child(latticeGo, "EquipIcons").transform;
        lattice.BoxIcons = Child(latticeGo, "BoxIcons").transform;
        // One hidden box icon waits under BoxIcons.
        var box = Child(lattice.BoxIcons, "BoxIcon");
        box.AddComponent<DragonBones.UnityArmatureComponent>();
        MakeButton(box, "宝箱");
        box.AddComponent<BoxItem>();
        box.SetActive(false);
        lattice.Experiences = Child(latticeGo, "Experiences").transform;
        lattice.m_OccupancyRedPre = Prefabs.OccupancyRed;
        // InGuideImg1 sits halfway between cells 0 and 1: x (-380 + -170) / 2 = -275, y 218.
        // InGuideImg2 is at (-275, 8), between cells 4 and 5.
        var g1 = CellPos(0); var g2 = CellPos(4);
        lattice.InGuideImg1 = (RectTransform)Child(latticeGo, "InGuideImg1", (g1.x + CellPos(1).x) / 2, g1.y).transform;
        lattice.InGuideImg2 = (RectTransform)Child(latticeGo, "InGuideImg2", (g2.x + CellPos(5).x) / 2, g2.y).transform;
        ui.m_LatticeItem = lattice;

        // The buy button and its bag.
        var buy = Child(bottom, "BuyItem", 0, -420).AddComponent<BuyItem>();
        // NumSlider and BagPos are read right after Fill, so Fill must have created them.
        Fill(buy);
        buy.NumSlider.value = 1;
        buy.BagPos.transform.localPosition = new Vector3(0, 80, 0);
        ui.m_BuyItem = buy;

        // The auto-synthesis button.
        var autoGo = Child(bottom, "AutoItem", 300, -420);
        // The auto button sits at (300, -420) inside BottomUI, beside the buy button at (0, -420).
        MakeButton(autoGo, "自动合成");
        var auto = autoGo.AddComponent<AutoItem>();
        Fill(auto);
        // The progress circle and the timer text start hidden.
        Inactive(auto.CircleImg);
        Inactive(auto.m_Time);
        ui.m_AutoItem = auto;
    }

    /// <summary>A pop-up view: the object (inactive), its component, and child 0 "Panel" (what the views scale in).</summary>
    static T PanelView<T>(GameObject canvas, string name, bool active = false) where T : Component
    {
        // The Panel child is created before any other child, so it is child 0, which is what
        // Panel() reads. Only CheatUI passes active = true.
        var go = Child(canvas, name);
        go.AddComponent<Image>();
        Child(go, "Panel");
        var c = go.AddComponent<T>();
        if (!active) go.SetActive(false);
        return c;
    }

    /// <summary>
    /// This relies on Panel staying the first child; a child inserted ahead of it would be returned
    /// instead.
    /// </summary>
    static GameObject Panel(Component view) { return view.transform.GetChild(0).gameObject; }

    static CheatView BuildCheatView(GameObject canvas)
    {
        // CheatUI is the only PanelView built active. Whether cheats apply is left to
        // UIManager.IsCheat, set in BuildCanvas.
        var v = PanelView<CheatView>(canvas, "CheatUI", true);
        var p = Panel(v);
        v.BuyGroups = Child(p, "BuyGroups");
        v.CheatFiveBtn = Btn(v.BuyGroups, "CheatFiveBtn", "放5级");
        v.BuyFive = Btn(v.BuyGroups, "BuyFive", "5级");
        v.BuyFour = Btn(v.BuyGroups, "BuyFour", "4级");
        v.BuyThree = Btn(v.BuyGroups, "BuyThree", "3级");
        v.BuyTwo = Btn(v.BuyGroups, "BuyTwo", "2级");
        v.AutoBuyGroups = Child(p, "AutoBuyGroups");
        v.AutoBuyFive = Btn(v.AutoBuyGroups, "AutoBuyFive", "自动5级");
        v.AutoBuyFour = Btn(v.AutoBuyGroups, "AutoBuyFour", "自动4级");
        v.AutoBuyThree = Btn(v.AutoBuyGroups, "AutoBuyThree", "自动3级");
        v.AutoBuyTwo = Btn(v.AutoBuyGroups, "AutoBuyTwo", "自动2级");
        v.AutoBuyOne = Btn(v.AutoBuyGroups, "AutoBuyOne", "自动1级");
        v.CheatBuyBtn = Btn(p, "CheatBuyBtn", "次数回满");
        v.CheatAutoBtn = Btn(p, "CheatAutoBtn", "开启自动合成");
        v.CheatAutoBuyBtn = Btn(p, "CheatAutoBuyBtn", "自动挂机购买");
        // The auto-buy cheat button and the mask start hidden.
        Inactive(v.CheatAutoBuyBtn);
        v.Mask = Inactive(Child(p, "Mask"));
        return v;
    }

    static MapView BuildMapView(GameObject canvas)
    {
        var v = PanelView<MapView>(canvas, "MapUI");
        // Fill looks under the Panel child; TitleText and Battles are used right after it.
        Fill(v, Panel(v));
        v.TitleText.text = "地图";
        for (int i = 0; i < 3; i++) Child(v.Battles, "MapBattleItem" + i).AddComponent<MapBattleItem>();
        return v;
    }

    static BattleView BuildBattleView(GameObject canvas)
    {
        var v = PanelView<BattleView>(canvas, "BattleUI");
        Fill(v, Panel(v));
        // Four battle items, against the map view's three.
        for (int i = 0; i < 4; i++) Child(v.Battles, "BattleItem" + i).AddComponent<BattleItem>();
        return v;
    }

    static ShortageView BuildShortageView(GameObject canvas)
    {
        var v = PanelView<ShortageView>(canvas, "ShortageUI");
        // The shortage view's fields are filled from an Inner child of its Panel, not from the
        // Panel itself.
        var inner = Child(Panel(v), "Inner");
        Fill(v, inner);
        Inactive(v.GiveUpBtn);
        return v;
    }

    static ResultView BuildResultView(GameObject canvas, string name, bool defeat)
    {
        var v = PanelView<ResultView>(canvas, name);
        var p = Panel(v);
        // For the defeat view, the countdown and its two images are set by hand and hidden before
        // Fill runs on the rest.
        if (defeat)
        {
            v.Countdown = Child(p, "Countdown");
            v.Num = Comp<Image>(v.Countdown, "Num");
            v.CountdownSlider = Comp<Image>(v.Countdown, "CountdownSlider");
            Inactive(v.Countdown);
            Fill(v, p);
            Inactive(v.GiveUpBtn);
        }
        else
        {
            // The victory view has no revive, give-up or countdown (ResultView tests them for null).
            Fill(v, p, "RebirthBtn", "GiveUpBtn", "Countdown", "Num", "CountdownSlider");
        }
        // Both result views hide m_Effect, so Fill has to supply it in both branches.
        Inactive(v.m_Effect);
        return v;
    }

    static EquipView BuildEquipView(GameObject canvas)
    {
        var v = PanelView<EquipView>(canvas, "EquipUI");
        var p = Panel(v);
        // The attribute texts are set by hand before Fill, which must then supply ScrollRect for
        // the skill list below.
        v.Attributes = Child(p, "Attributes");
        Txt(v.Attributes, "Title", "属性");
        v.AttackText = Txt(Child(v.Attributes, "Attack"), "AttackText");
        v.HealthText = Txt(Child(v.Attributes, "Health"), "HealthText");
        v.CritText = Txt(Child(v.Attributes, "Crit"), "CritText");
        v.EvadeText = Txt(Child(v.Attributes, "Evade"), "EvadeText");
        Fill(v, p);
        v.SkillDetails = new List<Text>();
        for (int i = 0; i < 5; i++)
            v.SkillDetails.Add(Txt(Child(v.ScrollRect.content.gameObject, "Skill" + i, 0, -60 * i), "Detail"));
        return v;
    }

    static SelectBoxView BuildSelectBoxView(GameObject canvas)
    {
        var v = PanelView<SelectBoxView>(canvas, "SelectBoxUI");
        var p = Panel(v);
        v.Boxs = Child(p, "Boxs").transform;
        // Six boxes in three columns and two rows: x -200, 0, 200 and y 150, -150. Each box gets a
        // hidden PropText and RedTip.
        for (int i = 0; i < 6; i++)
        {
            var box = Child(v.Boxs, "Box" + i, -200 + 200 * (i % 3), 150 - 300 * (i / 3));
            box.AddComponent<Image>();
            Inactive(Txt(box, "PropText"));
            Inactive(Child(box, "RedTip"));
        }
        v.OpenBtn = Btn(p, "OpenBtn");
        // This takes the button's first child as its Text, so Btn has to create the label as child
        // 0.
        v.OpenBoxText = v.OpenBtn.transform.GetChild(0).GetComponent<Text>();
        // RewardsIconPre and PropBoxPre are excluded from Fill.
        Fill(v, p, "RewardsIconPre", "PropBoxPre");
        Inactive(v.Mask);
        Inactive(v.CloseBtn);
        return v;
    }

    static GetRedView BuildGetRedView(GameObject canvas)
    {
        var v = PanelView<GetRedView>(canvas, "GetRedUI");
        var p = Panel(v);
        v.MultiGetBtn = Btn(p, "MultiGetBtn", "领取");
        v.MultiBtnText = v.MultiGetBtn.transform.GetChild(0).GetComponent<Text>();
        // The success view is nested inside GetRedUI's Panel and starts inactive like every
        // PanelView.
        var success = PanelView<GetSuccessView>(p.gameObject, "GetSuccessUI");
        MakeButton(success.gameObject);
        var tip = Child(success, "Tip");
        // All four tip texts get the same label.
        for (int i = 0; i < 4; i++) Txt(tip, "TipText" + i, "点击继续");
        success.Tip = tip;
        Fill(success);
        v.GetSuccessUI = success;
        Fill(v, p, "BoxRedGo", "DropRedGo");
        return v;
    }

    static PropView BuildPropView(GameObject canvas)
    {
        var v = PanelView<PropView>(canvas, "PropUI");
        Fill(v, Panel(v));
        return v;
    }

    static SetView BuildSetView(GameObject canvas)
    {
        var v = PanelView<SetView>(canvas, "SetUI");
        var p = Panel(v);
        // The effects button sits at y 100 and the music button at y -100, matching the two
        // sliders placed below.
        v.EffSelectBtn = Btn(p, "EffSelectBtn", "音效", -300, 100);
        v.BgSelectBtn = Btn(p, "BgSelectBtn", "音乐", -300, -100);
        Fill(v, p);
        // Sliders 400 wide: `drag BgSlider BgSlider` sets 0.5, `drag BgSlider BgSelectBtn` (left of it) sets 0.
        v.EffSlider.transform.localPosition = new Vector3(0, 100, 0);
        v.BgSlider.transform.localPosition = new Vector3(0, -100, 0);
        foreach (var s in new[] { v.EffSlider, v.BgSlider }) ((RectTransform)s.transform).sizeDelta = new Vector2(400, 20);
        // The sliders' inspector onValueChanged.
        v.EffSlider.onValueChanged.AddListener(_ => v.SetSfxVolume());
        // The listeners ignore the slider value and call the view's own setters.
        v.BgSlider.onValueChanged.AddListener(_ => v.SetMusicVolume());
        return v;
    }

    static WithdrawalView BuildWithdrawalView(GameObject canvas)
    {
        var v = PanelView<WithdrawalView>(canvas, "WithdrawalUI");
        var p = Panel(v);
        v.Withdrawal = Child(p, "Withdrawal");
        v.Record = Child(p, "Record");
        v.RecordContent = Child(v.Record, "RecordContent");
        v.RecordCloseBtn = Btn(v.Record, "RecordCloseBtn", "返回");
        // The record page starts hidden, with the withdrawal page showing.
        Inactive(v.Record);

        var w = v.Withdrawal;
        v.NewPoint = Btn(w, "NewPoint", "积分兑换");
        v.NoPoint = Btn(w, "NoPoint", "无限瓜分");
        v.NewItems = Child(w, "NewItems");
        for (int i = 0; i < 6; i++)
        {
            // The new-player cells form three columns at x -200, 0, 200 and two rows at y 0 and
            // -150. Each cell's index is set by name to its position, 0 to 5, and its sprites are
            // listed grey, select, normal.
            var cell = Child(v.NewItems, "NewCell" + i, -200 + 200 * (i % 3), -150 * (i / 3));
            cell.AddComponent<Image>();
            cell.AddComponent<Button>();
            var c = cell.AddComponent<WithDrawNewPlayerCellButton>();
            c.mainText = Txt(cell, "MainText");
            c.tipObj = Child(cell, "Tip");
            c.tipText = Txt(c.tipObj, "TipText");
            c.sprites = List(Resources.Load<Sprite>("UISprite/Withdrawal/Cell_grey"),
                             Resources.Load<Sprite>("UISprite/Withdrawal/Cell_select"),
                             Resources.Load<Sprite>("UISprite/Withdrawal/Cell_normal"));
            Set(c, "index", i);
        }
        v.NoItems = Child(w, "NoItems");
        for (int i = 0; i < 6; i++)
        {
            var cell = Child(v.NoItems, "NoCell" + i, -200 + 200 * (i % 3), -150 * (i / 3));
            cell.AddComponent<Image>();
            cell.AddComponent<Button>();
            cell.AddComponent<WithDrawUnLimitCellButton>().mainText = Txt(cell, "MainText");
        }
        // The unlimited cells start hidden, so the new-player cells are showing at first.
        Inactive(v.NoItems);
        Fill(v, w);
        return v;
    }

    static GuideView BuildGuideView(GameObject canvas)
    {
        // Unlike the PanelViews, GuideUI has no Panel child and stays active; only its mask,
        // dialog and finger start hidden.
        var v = Child(canvas, "GuideUI").AddComponent<GuideView>();
        v.textfile = Resources.Load<TextAsset>("Text/GuideText");
        var mask = Child(v, "Mask");
        MakeButton(mask);
        mask.AddComponent<GuideMask>();
        v.Mask = Inactive(mask);
        v.GuideDialog = Child(v, "GuideDialog");
        v.GuideDialogText = Txt(v.GuideDialog, "GuideDialogText");
        Inactive(v.GuideDialog);
        v.GuideFinger = Child(v, "GuideFinger");
        Child(v.GuideFinger, "Hand").AddComponent<Animation>();
        Inactive(v.GuideFinger);
        // Per step: where the finger points (zero: no finger) and where the dialog stands.
        var buyPos = new Vector2(0, -920);
        // buyPos (0, -920) is the buy button's (0, -420) plus BottomUI's -500. The two (-275, ...)
        // entries are InGuideImg1 at y 218 and InGuideImg2 at y 8, each shifted by -500, giving
        // -282 and -492.
        var finger = new Vector2[]
        {
            buyPos, buyPos, new Vector2(-275, -282), Vector2.zero, new Vector2(-275, -492), new Vector2(-275, -492),
            Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero,
        };
        // The finger list starts with these 11 entries. The loop adds zeros for i = 11 to 15, so
        // both lists end with 16 entries and every dialog position is (0, 200).
        v.GuideFingerPos = new List<Vector2>(finger);
        v.GuideDialogPos = new List<Vector2>();
        for (int i = 0; i < 16; i++)
        {
            if (i >= finger.Length) v.GuideFingerPos.Add(Vector2.zero);
            v.GuideDialogPos.Add(new Vector2(0, 200));
        }
        return v;
    }

    static LoadView BuildLoadView(GameObject canvas)
    {
        // The load view stays active from the start, unlike PreUI, which is hidden below.
        var go = Child(canvas, "LoadUI");
        go.AddComponent<Image>();
        var v = go.AddComponent<LoadView>();
        Txt(go, "LoadText", "加载中");
        Fill(v);
        return v;
    }

    static PreView BuildPreView(GameObject canvas)
    {
        var go = Child(canvas, "PreUI");
        var panel = Child(go, "Panel");
        panel.AddComponent<CanvasGroup>();
        var v = go.AddComponent<PreView>();
        v.text = Txt(panel, "PreText");
        v.textfile = Resources.Load<TextAsset>("Text/PreText");
        go.SetActive(false);
        return v;
    }

    // ------------------------------------------------------------------ debug panel and demos

    static void BuildDebugger(GameObject root, bool isDebug)
    {
        // maxCount and strPrefab go to the debug panel; the line template is the inactive
        // DebugLine prefab.
        var d = root.AddComponent<DebuggerUIManager>();
        d.isDebug = isDebug;
        d.maxCount = 20;
        d.strPrefab = Prefabs.DebugLine;
        d.canvas = Child(root, "DebugCanvas");
        d.canvas.AddComponent<Canvas>();
        // The panel starts hidden. The show button sits on the canvas outside it, so it stays
        // reachable, while the clear and coins buttons live inside it.
        d.panel = Inactive(Child(d.canvas, "DebugPanel"));
        d.contentObj = Child(d.panel, "DebugContent");
        // The panel's inspector buttons.
        Btn(d.canvas, "DebugShowBtn", "Debug").onClick.AddListener(d.Show);
        Btn(d.panel, "DebugClearBtn", "清空").onClick.AddListener(d.Clear);
        Btn(d.panel, "DebugCoinsBtn", "红包币").onClick.AddListener(d.ShowCoints);
    }

    /// <summary>
    /// The demo actor gets named bones, one default SkinnedMeshRenderer per part and an Animator
    /// playing Idle; the test components receive the actor, the mesh library and that animator.
    /// </summary>
    static void BuildDemos(GameObject root)
    {
        var actorGo = Child(root, "DemoActor");
        var actor = actorGo.AddComponent<TestActor>();
        var bones = Child(actorGo, "Bones");
        foreach (var b in new[] { "Hips", "Spine", "Hand_R" }) Child(bones, b);
        actor.meshRenderers = new List<Renderer>();
        foreach (var part in new[] { "WeaponMesh", "ArmorMesh", "HorseMesh" })
        {
            var r = Child(actorGo, part).AddComponent<SkinnedMeshRenderer>();
            r.sharedMesh = new Mesh { name = part + "_default" };
            actor.meshRenderers.Add(r);
        }
        var animator = Anim(actorGo, ("Idle", 1f));
        animator.Play("Idle");

        // The equipment meshes to swap in: five per part (skinned, bones named as the actor's).
        var holder = root.AddComponent<TestDemos.TestEquipHolder>();
        // The mesh library is inactive, so its renderers are only data to swap from.
        var library = Inactive(Child(root, "MeshLibrary"));
        foreach (var part in new[] { "Weapon", "Armor", "Horse" })
        {
            var meshs = new TestDemos.TestEquipHolder.Meshs { name = part, meshCells = new List<TestDemos.TestEquipHolder.MeshCell>() };
            for (int i = 0; i < 5; i++)
            {
                var r = Child(library, part + i).AddComponent<SkinnedMeshRenderer>();
                r.sharedMesh = new Mesh { name = part + "_" + i };
                r.sharedMaterials = new[] { new Material(Shader.Find("Standard")) { name = part + "_mat" + i } };
                // Each library renderer's bones are two new children of its own, named Hips and
                // Hand_R like the actor's bones.
                r.bones = new[] { Child(r.gameObject, "Hips").transform, Child(r.gameObject, "Hand_R").transform };
                // The MeshCell gets a new List copied from the renderer's sharedMaterials array.
                meshs.meshCells.Add(new TestDemos.TestEquipHolder.MeshCell { renderer = r, useSkinnedMeshrendrer = true, materials = new List<Material>(r.sharedMaterials) });
            }
            holder.meshsList.Add(meshs);
        }

        var test = root.AddComponent<TestDemos.Test>();
        test.equipHolder = holder;
        test.testActor = actor;
        root.AddComponent<TestDemos.TestFroze>().animator = animator;
        // TestSort receives the list 1, 2, 5.
        root.AddComponent<TestDemos.TestSort>().datas = List(1, 2, 5);
    }
}
