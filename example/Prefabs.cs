// The game's prefab assets, built in code (Unity's prefab files are not part of the project): every prefab the
// code loads with Resources.Load, and the ones the scene's inspector fields hold. Animator state lengths and the
// animation events that deal damage stand for the animation clips.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using static Kit;

/// <summary>
/// Builds, in code, every template object the game instantiates: the actors, the level pieces, the
/// cinematics and the UI items. BuildAll runs each builder once. Some results go into the public
/// static fields that Scene.Build copies into inspector fields; the rest go to Register under the
/// resource paths the game loads them from. Order matters: the arrow is built first because every
/// ranged monster copies the Arrow field, and BuildBlock serves both the standalone level block and
/// the head cinematic's five blocks. Each actor pairs a NavMeshAgent with an animator whose state
/// lengths and timed events drive its attacks, and takes its combat stats from Attr.
/// </summary>
public static class Prefabs
{
    // Inspector-held prefabs (filled into the scene's fields by Scene.Build).
    public static GameObject Hero, LevelBlock, HeadCinematic, Arrow;
    /// <summary>
    /// These stay null until BuildAll has run, which is why Scene.Build calls Prefabs.BuildAll
    /// before reading any of them.
    /// </summary>
    public static GameObject DropRed, FlyRed, OccupancyRed, LevelUpHint, SkillNameHint, DialogItem, DebugLine;

    /// <summary>Monster classes by id, as the level line-ups name them (Monsters/&lt;id&gt;).</summary>
    public static readonly string[] MonsterIds =
    {
        "Monster02", "Monster03", "Monster04", "Monster05", "Monster06", "Monster07", "Monster08",
        "Monster09", "Monster10", "Monster11", "Monster12", "Monster13", "Monster14",
    };
    /// <summary>
    /// An id in this set gets a Remote attack, a 10 unit attack distance, an arrow anchor and the
    /// Arrow prefab; every other id is melee at 2.5.
    /// </summary>
    static readonly HashSet<string> Ranged = new HashSet<string> { "Monster02", "Monster06", "Monster07", "Monster08" };
    /// <summary>
    /// A boss id gets MonsterType.Boss and the 500 blood, 10 attack stats instead of 10 blood, 2
    /// attack.
    /// </summary>
    static readonly HashSet<string> Bosses = new HashSet<string> { "Monster14" };

    /// <summary>
    /// Every template in this file starts here, so each one passes through Kit's Template before
    /// any component is added.
    /// </summary>
    static GameObject NewTemplate(string name) { return Template(new GameObject(name)); }

    /// <summary>
    /// Calling this again builds fresh templates and overwrites every static field and registration
    /// with the new objects.
    /// </summary>
    public static void BuildAll()
    {
        // The arrow has to exist before the monster loop, because BuildMonster copies Arrow into
        // each ranged monster and would otherwise get null.
        Arrow = BuildArrow();
        Hero = BuildHero();
        // Each id is registered at "Monsters/" plus the id, for example "Monsters/Monster07".
        foreach (var id in MonsterIds) Register("Monsters/" + id, BuildMonster(id));
        Register("Partners/Partner00", BuildPartner());
        // The level block uses the same BuildBlock layout that BuildHeadCinematic gives each of
        // its blocks.
        LevelBlock = BuildBlock(NewTemplate("Block"));
        HeadCinematic = BuildHeadCinematic();
        Register("Cinematics/BossAnim", BuildBossAnim());
        BuildUIPrefabs();
        Register("RedEnPrefabs/ReBox", NewTemplate("ReBox"));
        Register("RedEnPrefabs/ReEnve", NewTemplate("ReEnve"));
        Register("BeHitNum/BeHitNumPre", BuildBeHitNum());
        var heal = NewTemplate("huixue");   // Buff05's healing effect: it plays its ParticleSystem
        heal.AddComponent<ParticleSystem>();
        Register("Effects/Prefabs/huixue", heal);
    }

    // ------------------------------------------------------------------ actors

    static ActorAttribute Attr(int blood, int attack, float crit, float dodge, float attackSpeed)
    {
        // Only baseAttribute is filled; any other part of ActorAttribute keeps its default.
        return new ActorAttribute
        {
            baseAttribute = new AttrData { blood = blood, attack = attack, crit = crit, dodge = dodge, attackSpeed = attackSpeed },
        };
    }

    /// <summary>
    /// Creates count children named Mesh0 to Mesh(count-1) under model, each with a
    /// SkinnedMeshRenderer. For example, model "Model" with count 3 gives Mesh0 to Mesh2 with
    /// materials ModelMat0 to ModelMat2. A count of 0 gives an empty array.
    /// </summary>
    static Renderer[] Meshes(GameObject model, int count, List<GameObject> bodies = null)
    {
        var list = new Renderer[count];
        for (int i = 0; i < count; i++)
        {
            var r = Child(model, "Mesh" + i).AddComponent<SkinnedMeshRenderer>();
            // Each renderer gets its own new Material, so a change to one renderer's material
            // leaves the others untouched.
            r.material = new Material(Shader.Find("Standard")) { name = model.name + "Mat" + i };
            list[i] = r;
        }
        return list;
    }

    /// <summary>
    /// The NavMeshAgent and Player01 sit on the root while the animator sits on the Model child, so
    /// the animation events fire on the model and reach the hero through the two event components
    /// added below.
    /// </summary>
    static GameObject BuildHero()
    {
        var root = NewTemplate("Player01");
        var agent = root.AddComponent<NavMeshAgent>();
        agent.speed = 10;
        var hero = root.AddComponent<Player_Player01.Player01>();
        var model = Child(root, "Model");
        // Each pair is a state name and its length in seconds, for example ContinueAttack02 lasts
        // 0.6.
        var animator = Anim(model,
            ("Idle", 1f), ("Run", 0.8f), ("Death", 1.5f), ("Skill1", 1.2f),
            ("ContinueAttack00", 0.5f), ("ContinueAttack01", 0.5f), ("ContinueAttack02", 0.6f), ("ContinueAttackEnd", 0.4f));
        // The clips' events: the blow lands half-way through each swing (forwarded to the Player01 on the root).
        foreach (var s in new[] { "ContinueAttack00", "ContinueAttack01", "ContinueAttack02", "Skill1" })
        {
            // The attack sound event comes at 0.2, ahead of the blow event at 0.5, in every swing
            // and in Skill1.
            animator.AddEvent(s, 0.2f, "PlaySfxAttackForward");
            // AnimatorEvent receives "AttackTarget" as its argument.
            animator.AddEvent(s, 0.5f, "AnimatorEvent", "AttackTarget");
        }
        model.AddComponent<AnimationTransEvent>().target = root.transform;
        model.AddComponent<Player01AnimEvents>().player01 = hero;

        hero.animator = animator;
        hero.agent = agent;
        hero.attackType = AttackType.Melee;
        hero.attackDistance = 2.5f;
        hero.attackSpace = 1f;
        // 0.5 equals the length of the ContinueAttack00 and ContinueAttack01 states.
        hero.attackClipTime = 0.5f;
        hero.actorAttribute = Attr(200, 10, 0.1f, 0.05f, 1f);
        // Body parts: normal body/weapon (0, 2) and the skill look (1, 3).
        hero.bodyMeshs = List(Child(model, "Body0"), Inactive(Child(model, "Body1")), Child(model, "Body2"), Inactive(Child(model, "Body3")));
        // These three renderers are Mesh0 to Mesh2, created under the same Model child that holds
        // the body parts.
        hero.meshRenderers = Meshes(model, 3);
        // Index 0 is the normal material and index 1 the skill material.
        hero.materials = List(new Material(Shader.Find("Standard")) { name = "HeroNormal" }, new Material(Shader.Find("Standard")) { name = "HeroSkill" });
        hero.effects = new List<GameObject>();
        // The three effect children start inactive, each carrying a ParticleSystem.
        for (int i = 0; i < 3; i++)
        {
            var fx = Child(root, "Effect" + i);
            fx.AddComponent<ParticleSystem>();
            fx.SetActive(false);
            hero.effects.Add(fx);
        }
        hero.shadowObj = Child(root, "Shadow");
        return root;
    }

    static GameObject BuildMonster(string id)
    {
        // The class name is derived from the id, for example "Monster_Monster07.Monster07", in
        // Monster's assembly. With throwOnError true, a missing class throws during BuildAll
        // instead of returning null, and the cast below throws if the class does not derive from
        // Monster.
        var type = typeof(Monster).Assembly.GetType("Monster_" + id + "." + id, true);
        var root = NewTemplate(id);
        var agent = root.AddComponent<NavMeshAgent>();
        agent.speed = 3.5f;
        var m = (Monster)root.AddComponent(type);
        bool ranged = Ranged.Contains(id), boss = Bosses.Contains(id);
        // Unlike the hero, the animator is on the monster's root, so the AttackTarget event at 0.5
        // reaches the monster component on the same object.
        var animator = Anim(root, ("Idle", 1f), ("Move", 1f), ("Attack", 1f), ("BeAttack", 0.4f), ("Death", 1.5f));
        animator.AddEvent("Attack", 0.5f, "AttackTarget");
        m.animator = animator;
        m.agent = agent;
        m.monsterType = boss ? MonsterType.Boss : MonsterType.Ordinary;
        m.attackType = ranged ? AttackType.Remote : AttackType.Melee;
        m.attackDistance = ranged ? 10f : 2.5f;
        m.attackSpace = 2f;
        // 1 equals the Attack state's length.
        m.attackClipTime = 1f;
        // Both stat sets have 0 dodge and a 0.5 attack speed; bosses differ in blood (500 against
        // 10), attack (10 against 2) and crit (0.1 against 0.05).
        m.actorAttribute = boss ? Attr(500, 10, 0.1f, 0f, 0.5f) : Attr(10, 2, 0.05f, 0f, 0.5f);
        var model = Child(root, "Model");
        m.meshRenderers = Meshes(model, 1);
        m.shadowObj = Child(root, "Shadow");
        if (ranged)
        {
            // Set names its field by string, so "arrowAnchor" and "arrowPrefab" must match the
            // monster class's field names. The anchor stands 1.5 up and 0.5 ahead of the root.
            Set(m, "arrowAnchor", Child(root, "ArrowAnchor", 0, 1.5f, 0.5f).transform);
            Set(m, "arrowPrefab", Arrow);
        }
        // Only Monster07 gets the fire effect child with its ParticleSystem.
        if (id == "Monster07")
        {
            var fire = Child(root, "FireEffect");
            fire.AddComponent<ParticleSystem>();
            Set(m, "fireEffect", fire);
        }
        return root;
    }

    static GameObject BuildArrow()
    {
        var root = NewTemplate("Arrow");
        // global:: picks the Arrow component type, since inside this class the name Arrow means
        // the static field.
        root.AddComponent<global::Arrow>().speed = 15f;
        return root;
    }

    /// <summary>
    /// The partner follows the monster layout, with its animator and AttackTarget event on the
    /// root, and attackClipTime 0.8 matches its Attack state length.
    /// </summary>
    static GameObject BuildPartner()
    {
        var root = NewTemplate("Partner00");
        var agent = root.AddComponent<NavMeshAgent>();
        agent.speed = 8f;
        var p = root.AddComponent<Partner_Partner00.Partner00>();
        var animator = Anim(root, ("Idle", 1f), ("Move", 1f), ("Attack", 0.8f));
        animator.AddEvent("Attack", 0.5f, "AttackTarget");
        p.animator = animator;
        p.agent = agent;
        p.attackType = AttackType.Melee;
        p.attackDistance = 2.5f;
        p.attackSpace = 1f;
        p.attackClipTime = 0.8f;
        p.actorAttribute = Attr(300, 5, 0.05f, 0f, 1f);
        p.meshRenderers = Meshes(Child(root, "Model"), 1);
        return root;
    }

    // ------------------------------------------------------------------ level pieces

    /// <summary>A level block 30 long on +z: enter at anchor00 (-15), pause point in the middle, monster lines ahead.</summary>
    public static GameObject BuildBlock(GameObject root)
    {
        // Works on a root passed in, so it can fill a standalone block or a child placed along the
        // head cinematic. anchor00 sits at z -15, pauseAnchor at 0, and anchor01 and endAnchor
        // both at z 15. The monster anchors follow 8 + 3i: z 8, 11, 14 and 17.
        var b = root.AddComponent<Block>();
        b.anchor00 = Child(root, "Anchor00", 0, 0, -15).transform;
        b.anchor01 = Child(root, "Anchor01", 0, 0, 15).transform;
        b.pauseAnchor = Child(root, "PauseAnchor").transform;
        b.endAnchor = Child(root, "EndAnchor", 0, 0, 15).transform;
        b.monsterAnchor = new List<Block.MonsterAnchor>();
        for (int i = 0; i < 4; i++)
            b.monsterAnchor.Add(new Block.MonsterAnchor { centerAnchor = Child(root, "MonsterAnchor" + i, 0, 0, 8 + 3 * i).transform });
        return root;
    }

    static GameObject BuildHeadCinematic()
    {
        // The name and component keep the "HeadCineatics" spelling.
        var root = NewTemplate("HeadCineatics");
        var hc = root.AddComponent<HeadCineatics>();
        hc.blocks = new List<Block>();
        for (int i = 0; i < 5; i++)
        {
            // Block i sits at z 30i, giving 0, 30, 60, 90 and 120. With each block spanning z -15
            // to 15 locally, consecutive blocks meet end to end, for example block 1 covers 15 to
            // 45.
            var block = BuildBlock(Child(root, "Block" + i, 0, 0, 30 * i)).GetComponent<Block>();
            hc.blocks.Add(block);
        }
        hc.animTarget = Child(root, "AnimTarget").transform;
        hc.dongzhuo = Child(root, "Dongzhuo", 0, 0, 100).transform;
        hc.diaochan = Child(root, "Diaochan", 2, 0, 100).transform;
        hc.soldier00 = Child(root, "Soldier00", -3, 0, 95).transform;
        hc.soldier01 = Child(root, "Soldier01", 3, 0, 95).transform;
        // The cinematic's player figure has only Idle and Run states and starts inactive.
        var player = Child(root, "Player");
        Anim(player, ("Idle", 1f), ("Run", 0.8f));
        player.SetActive(false);
        hc.player = player;
        return root;
    }

    static GameObject BuildBossAnim()
    {
        var root = NewTemplate("BossAnim");
        // Placement anchors along z, from the player anchor at 2 to the end anchor at 40.
        var c = root.AddComponent<BossLevelCineatics>();
        c.playerAnchor = Child(root, "PlayerAnchor", 0, 0, 2).transform;
        var dong = Child(root, "AnimaObj00", 0, 0, 20);
        Anim(dong, ("Idle", 1f), ("Move", 1f));
        c.animaObj00 = dong.transform;
        c.cameraAnchor = Child(root, "CameraAnchor", 8, 8, 10).transform;
        c.cameraAnchor02 = Child(root, "CameraAnchor02", 8, 8, 16).transform;
        // Dongzuo is a child of AnimaObj00, so it moves with that animated object.
        c.dongzuo = Child(dong, "Dongzuo").transform;
        c.xiaoBing = Child(root, "XiaoBing", 3, 0, 15).transform;
        c.endAnchor = Child(root, "EndAnchor", 0, 0, 40).transform;
        c.animAnchor = Child(root, "AnimAnchor", 0, 0, 22).transform;
        return root;
    }

    // ------------------------------------------------------------------ UI prefabs

    static void BuildUIPrefabs()
    {
        // The Outline starts disabled.
        var cur = NewTemplate("CurrencyItem");
        cur.AddComponent<Image>();
        cur.AddComponent<Outline>().enabled = false;
        cur.AddComponent<CurrencyItem>();
        Register("UIPrefab/CurrencyItem", cur);

        var equipIcon = NewTemplate("EquipIcon");
        equipIcon.AddComponent<Image>();
        Register("UIPrefab/EquipIcon", equipIcon);

        var exp = NewTemplate("ExpIcon");
        exp.AddComponent<CanvasGroup>();
        exp.AddComponent<Image>();
        Txt(exp, "ExpText", "EXP");
        Register("UIPrefab/ExpIcon", exp);

        // Both bars come from one builder and differ only in the m_IsMonster flag.
        Register("UIPrefab/HP_Player", BuildHp("HP_Player", false));
        Register("UIPrefab/HP_Monster", BuildHp("HP_Monster", true));

        var breakItem = NewTemplate("BreakItem");
        breakItem.AddComponent<Image>();
        Txt(breakItem, "BreakText", "破防");
        Register("UIPrefab/BreakItem", breakItem);

        var reward = NewTemplate("RewardsIcon");
        reward.AddComponent<Image>();
        // The reward icon's Button is added disabled.
        reward.AddComponent<Button>().enabled = false;
        Register("UIPrefab/RewardsIcon", reward);

        // The box opening clip: at its end its event shows the rewards (UIPrefabEvent.ShowPropBox).
        var propBox = NewTemplate("PropBoxIcon");
        propBox.AddComponent<Image>();
        var boxAnim = propBox.AddComponent<Animator>();
        boxAnim.SetStateLength("Open", 1f, false);
        // The event at 0.99 falls at the very end of the 1 second Open state.
        boxAnim.AddEvent("Open", 0.99f, "ShowPropBox");
        boxAnim.updateMode = AnimatorUpdateMode.UnscaledTime;   // it plays while SelectBoxView pauses the game
        boxAnim.Play("Open");                                  // its default state
        propBox.AddComponent<UIPrefabEvent>();
        Register("UIPrefab/PropBoxIcon", propBox);

        var record = NewTemplate("RecordPre");
        var ri = record.AddComponent<RecordItem>();
        // RecordItem's fields are left to Fill.
        Fill(ri);
        Register("UIPrefab/RecordPre", record);

        // Inspector-held UI prefabs.
        DropRed = NewTemplate("DropRedItem");
        DropRed.AddComponent<Image>();
        var drop = DropRed.AddComponent<DropRedItem>();
        drop.clickBtn = MakeButton(DropRed, "红包");
        // The drop item's four candidate positions.
        drop.RandomPos = List(new Vector2(-300, 300), new Vector2(300, 250), new Vector2(250, -100), new Vector2(-250, -150));

        FlyRed = NewTemplate("FlyRedItem");
        FlyRed.AddComponent<Image>();
        Fill(FlyRed.AddComponent<FlyRedItem>());

        OccupancyRed = NewTemplate("OccupancyRedItem");
        // The occupancy item is only a button, with no item component of its own.
        MakeButton(OccupancyRed, "红包");

        LevelUpHint = NewTemplate("LevelUpHint");
        LevelUpHint.AddComponent<Text>().text = "升级";

        SkillNameHint = NewTemplate("SkillNameHint");
        SkillNameHint.AddComponent<Text>();

        DialogItem = NewTemplate("DialogItem");
        var di = DialogItem.AddComponent<global::DialogItem>();
        Fill(di);
        di.Expressions = new List<GameObject>();
        // One inactive child per DialogExpressionType name. Enum.GetNames lists names by
        // underlying value, so with values 0, 1, 2 and so on, Expressions[i] is the child for
        // value i.
        foreach (var e in Enum.GetNames(typeof(DialogExpressionType))) di.Expressions.Add(Inactive(Child(DialogItem, e)));

        DebugLine = NewTemplate("DebugLine");
        DebugLine.AddComponent<Text>();
        // The debug line template is kept inactive.
        DebugLine.SetActive(false);
    }

    /// <summary>
    /// Both the root Slider and the TempSlider under Bar start at 1 (full), and m_Shows holds only
    /// the Bar object.
    /// </summary>
    static GameObject BuildHp(string name, bool monster)
    {
        var root = NewTemplate(name);
        root.AddComponent<Slider>().value = 1;
        var hp = root.AddComponent<HPItem>();
        hp.m_IsMonster = monster;
        var bar = Child(root, "Bar");
        hp.m_TempSlider = Sld(bar, "TempSlider", 1);
        hp.m_HPText = Txt(bar, "HPText");
        hp.m_Shows = List(bar);
        return root;
    }

    /// <summary>
    /// The hit number template is a CanvasGroup root with a Nums child holding one Num image.
    /// </summary>
    static GameObject BuildBeHitNum()
    {
        var root = NewTemplate("BeHitNumPre");
        root.AddComponent<CanvasGroup>();
        var nums = Child(root, "Nums");
        Child(nums, "Num").AddComponent<Image>();
        return root;
    }
}
