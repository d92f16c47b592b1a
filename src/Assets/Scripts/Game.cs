/*
 * A singleton that drives the game loop. Start initialises dialogue, the debug UI and audio and
 * counts the launch; after the loading screen it either plays the opening cinematic and guide or
 * starts play directly. BeginGame prepares the levels, a process object and the player. From then
 * on, player events (creation, victory, death, arrival at the pause point) are forwarded to the
 * current BasicProcess or BossLevelProcess, which is replaced on every level change. The
 * regeneration and fight-dialogue coroutines are kept in public fields so the process classes can
 * start and stop them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Game : MonoSingleton<Game>
{
    public BasicProcess process;

    [Header("模拟状态:0创建完成， 1向当前停顿点移动成功，2战斗成功，3死亡状态中")]
    public int state = -1;

    [Header("是否播放开头动画")]
    public bool useGuide = true;

    public GameObject headCinematicPrefab;


    [HideInInspector]
    public DialogueTempData dialogueTempData;

    [HideInInspector]
    public Coroutine rebackBloodCoroutine, fightDialogueCoroutine;

    /// <summary>
    /// Set while the opening cinematic hands over to the guide. While it is true, OnPlayerCreated
    /// only idles the player instead of handing off to the process.
    /// </summary>
    private bool unUseOnPlayerCreated;

    [Space]
    public GartaLioCallback gartaLioCallback;



    #region Functions
    protected override void OnInitial()
    {
        DontDestroyOnLoad(this.gameObject);
        gartaLioCallback.Init();
    }
    private void Start()
    {
        //初始化对话数据
        dialogueTempData = new DialogueTempData();
        dialogueTempData.Init();

        MonoSingleton<DebuggerUIManager>.Instance.Init();

        MonoSingleton<DataManager>.Instance.userData.intoGameCount++;

        //加载音效
        MonoSingleton<AudioManager>.GetSingleton().Init();

        MonoSingleton<UIManager>.GetSingleton().LoadUI.DoLoading(() =>
        {
            // The cinematic and guide run only when the guide is unfinished and useGuide is on;
            // otherwise play starts right away.
            if (!MonoSingleton<DataManager>.Instance.userData.isFinishedGuid && useGuide)
            {
                BeginWithHeadAnim();
            }
            else
            {
                BeginWithNormal();
            }
            MonoSingleton<AudioManager>.GetSingleton().PlayBg(AudioType.Audio12);
        });
    }

    private void BeginWithHeadAnim()
    {
        MonoSingleton<UIManager>.GetSingleton().ShowGuideView(false, false);
        MonoSingleton<UIManager>.GetSingleton().ShowAllUI(false);
        unUseOnPlayerCreated = true;
        GameObject headAnimObj = GameObject.Instantiate(headCinematicPrefab, Vector3.zero, Quaternion.identity);

        headAnimObj.GetComponent<HeadCineatics>().StartAnims(() =>
        {
            if (headAnimObj)
            {
                Destroy(headAnimObj);
            }
            MonoSingleton<UIManager>.GetSingleton().ShowAllUI(true);
            MonoSingleton<UIManager>.GetSingleton().ShowGuideView(true, false);
            // When the guide ends, the player starts walking to the pause point and the guide is
            // marked done, so once saved the check in Start skips it. The red envelope manager is
            // initialised only at this point on this path.
            MonoSingleton<UIManager>.Instance.GuideUI.finishAction += () =>
            {
                MonoSingleton<PlayerManager>.Instance.currentPlayer.BehavPattern = BehavPattern.ToPausePos;

                MonoSingleton<DataManager>.Instance.userData.isFinishedGuid = true;
                MonoSingleton<RedEnvelopeManager>.Instance.Init();
                MonoSingleton<RedEnvelopeManager>.Instance.CheckDailyDividendsGuid();
            };
            BeginGame();
            MonoSingleton<UIManager>.Instance.ShowDividendsItem(true,false);
            // Cleared only after BeginGame, so any OnPlayerCreated call made during BeginGame
            // leaves the player idle.
            unUseOnPlayerCreated = false;
        });
    }

    private void BeginWithNormal()
    {
        BeginGame();
        MonoSingleton<RedEnvelopeManager>.Instance.Init();
    }


    private void BeginGame()
    {
        MonoSingleton<SyntheticManager>.Instance.Init();
        //关卡预加载
        MonoSingleton<LevelManager>.Instance.PreLoad();
        //创建处理逻辑
        CreateProcess();
        //玩家生成
        MonoSingleton<PlayerManager>.Instance.SpawnPlayer();
        Camera.main.GetComponent<CameraController>().AlignWithPlayer();

        MonoSingleton<RedEnvelopeManager>.Instance.CheckDailyDividendsGuid();
    }

    public void OnPlayerCreated()
    {
        if (unUseOnPlayerCreated)
        {
            MonoSingleton<PlayerManager>.Instance.currentPlayer.BehavPattern = BehavPattern.Idle;
            return;
        }

        process.OnPlayerCreated();
        Debug.Log("跳转向下一关目标点移动");
        // Reports the current level counted from zero; for example, level 5 is reported as "4".
        GartaLioCallback.instance.Level((MonoSingleton<LevelManager>.Instance.GetCurrentLevel() - 1).ToString());
    }

    public void OnPlayerSucced()
    {
        Debug.Log("战斗胜利");
        process.OnPlayerSucced();
    }

    /// <summary>
    /// Refills blood in steps of one fifth of the gap to the maximum, one step per second. For
    /// example, a gap of 63 gives 63 / 5 = 12 per step. A gap below 5 would give 0 after integer
    /// division, so the step is raised to 1 to let the loop still progress.
    /// </summary>
    public System.Collections.IEnumerator RebackBlood()
    {
        int dis = MonoSingleton<PlayerManager>.Instance.currentPlayer.actorAttribute.calculateAttribute.blood - MonoSingleton<PlayerManager>.Instance.currentPlayer.blood;
        int perSpeed = dis / 5;
        if (perSpeed <= 0)
        {
            perSpeed = 1;
        }
        while (MonoSingleton<PlayerManager>.Instance.currentPlayer.blood < MonoSingleton<PlayerManager>.Instance.currentPlayer.actorAttribute.calculateAttribute.blood)
        {
            // WaitForSeconds uses scaled time, so PauseGame's timeScale of 0 also halts
            // regeneration.
            yield return new WaitForSeconds(1);
            MonoSingleton<PlayerManager>.Instance.currentPlayer.AddBlood(perSpeed);
        }
    }

    public void OnPlayerDeath()
    {
        Debug.Log("战斗失败，玩家死亡");
        process.OnPlayerDeath();
    }

    public void RevivePlayer()
    {
        MonoSingleton<PlayerManager>.Instance.currentPlayer.Revive();
        //特效
        GameObject effObj = Resources.Load<GameObject>("Effects/Prefabs/fuhuo");
        // The player is revived first. The effect and sound are skipped if the prefab is missing
        // or there is no current player.
        if (!effObj || MonoSingleton<PlayerManager>.Instance.currentPlayer == null)
        {
            return;
        }
        GameObject.Destroy(GameObject.Instantiate(effObj, MonoSingleton<PlayerManager>.Instance.currentPlayer.transform.position, effObj.transform.rotation), 1);

        MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio26);
    }

    public void OnPlayerArrivedPausePos()
    {
        Debug.Log("到达停顿点");
        process.OnPlayerArrivedPausePos();
        //检查进入时间关卡
        MonoSingleton<RedEnvelopeManager>.Instance.BigLevelTriggered();
        MonoSingleton<RedEnvelopeManager>.Instance.PropsLevelTriggered();


    }

    public System.Collections.IEnumerator FightDialogue()
    {
        // After eight seconds of fighting, tries the player's line first and falls back to a
        // monster line only when ShowPlayerFightDialogue returns false.
        yield return new WaitForSeconds(8f);
        if (dialogueTempData.ShowPlayerFightDialogue())
        {
            yield break;
        }
        dialogueTempData.ShowMonsterFightDialogue();
    }
    #endregion

    #region 前往下一关
    public void ToNextLevel()
    {
        Debug.Log("跳转向下一关目标点移动");
        MonoSingleton<LevelManager>.Instance.ToNextLevel();
        MonoSingleton<PlayerManager>.Instance.currentPlayer.BehavPattern = BehavPattern.ToPausePos;
        CreateProcess();

        GartaLioCallback.instance.reportLevel(MonoSingleton<LevelManager>.Instance.GetCurrentLevel());
        //检测道具出现
        MonoSingleton<RedEnvelopeManager>.Instance.PropsCheckInitObj();
        //怪物检测
        MonoSingleton<RedEnvelopeManager>.Instance.BigLevelCheckInitObj();

        MonoSingleton<RedEnvelopeManager>.Instance.CheckDailyDividendsGuid();

    }
    #endregion

    #region 创建处理逻辑
    /// <summary>
    /// Only boss levels (every 20th) can get a BossLevelProcess, and then with a 50% chance:
    /// Random.Range(0, 100) yields 0 to 99, and 50 of those values are below 50.
    /// </summary>
    private void CreateProcess()
    {
        if (!MonoSingleton<LevelManager>.Instance.IsBossLevel)
        {
            process = new BasicProcess();
            return;
        }

        int processKey = Random.Range(0, 100);
        if (processKey < 50)
        {
            this.process = new BossLevelProcess();
        }
        else
        {
            process = new BasicProcess();
        }
    }
    #endregion

    #region 暂停或者继续
    public void PauseGame()
    {
        Time.timeScale = 0;

        MonoSingleton<AudioManager>.Instance.Pause(false);
    }

    public void ContinueGame()
    {
        Time.timeScale = 1;
        MonoSingleton<AudioManager>.Instance.Continue();
    }
    #endregion

    #region 程序退出
    private void OnApplicationQuit()
    {
        //数据持久化
        MonoSingleton<DataManager>.Instance.Save();
    }
    #endregion
}
