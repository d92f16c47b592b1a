/*
 * Runs the red envelope rewards: timed drop envelopes, placed envelopes that occupy merge slots,
 * level-based reward objects, item boxes and ad-backed reward callbacks, with most cooldowns and
 * configs read from GartaLioCallback.instance. Init relocks the slots of saved placed envelopes,
 * starts the limited timer, hooks callbacks that refresh the funds UI and sets useUpdate so Update
 * starts ticking. Each unpaused frame Update advances the limited timer, the real-time timer, the
 * drop cycle and the placed-envelope cycle. Clicks are answered with RedEnv action objects from
 * the Get...Action methods, which the UI then shows.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Selects which RedEnv action GetRedEnveAction builds; only Empty and Drop are mapped there.
/// </summary>
public enum RedEnveActionType
{
    //空类型
    Empty=0,
    //获取到金币的类型
    GetCoin=1,
    //掉落红包
    Drop=2,
    //获取奇遇
    Luck=3,
    //限时10倍奖励
    Limited10=4,
    //解锁第一个部件
    Unlock1=5,
    //解锁第二个部件
    Unlock2=6,
    //占位红包售价
    Placed=7,
    //宝箱红包
    Box=8
}


public class RedEnvelopeManager:MonoSingleton<RedEnvelopeManager>
{
    //实时红包的间隔
    private float realTimer;
    //掉落红包的累计时间
    private float dropTimer = 0;
    /// <summary>
    /// True while a drop envelope is on screen; set and cleared by the drop cycle and ResetDrop.
    /// </summary>
    bool isShow = false;
    GameObject dropRedEn;

    //每分钟可获得限制的判定次数
    int limitCount;
    //限定的时间
    private float limitTimer = 60;

    GameObject bigLevelObj;
    GameObject propsLevelObj;
    public void Init()
    {
        InitPlacedRedEn();
        InitLimitTimer();
        // Update does nothing until this flag is set, so every timer stays still before Init.
        useUpdate = true;
        var withdrawAction = GetWithdrawAction();
        // The red dot shows whether withdrawal is currently possible; the video callback
        // recomputes it after each ad.
        UIManager.GetSingleton().FundsItem.ShowRedDot(withdrawAction.IsCanWithdraw());
        GartaLioCallback.instance.InjectVideoDo(()=> {
            Debug.LogError("视频广告播放，如果满足提现条件，那么激活红点");
            var action = GetWithdrawAction();
            UIManager.GetSingleton().FundsItem.ShowRedDot(action.IsCanWithdraw());
        });
        GartaLioCallback.instance.InjectRedDo((x)=> {
            UIManager.GetSingleton().FundsItem.ShowRedDot(x);
        });
        GartaLioCallback.instance.InjectBeansChangeDo((x,y)=> {
            UIManager. GetSingleton().FundsItem.UpdateCoin();
        });

        //红包奖励刷新钱
        GartaLioCallback.instance.InjectRedEnvDo(() => {
            UIManager.GetSingleton().FundsItem.UpdateCoin();
        });
        //Toast显示
        GartaLioCallback.instance.InjectToastDo((x)=> {
            UIManager.Instance.ShowTip(x);
        
        });
        GartaLioCallback.instance.InjectWithdrawDo(() => {
            UIManager.GetSingleton().FundsItem.UpdateCoin();
        });
    }

    //判断是否正在使用update
    private bool useUpdate = false;
    private void Update()
    {
        // A zero time scale counts as paused and stops every timer below.
        if(Time.timeScale==0)
        {
            return;
        }
        if(!useUpdate)
        {
            return;
        }
        LimitTimerUpdater();
        UpdateRealTimeRedEnvelope();
        UpdateDrop();
        PlacedUpdate();
        if(Input.GetKeyDown(KeyCode.Space))
        {
            UIManager.GetSingleton().FundsItem.ShowRedDot(true) ;
        }
    }

    #region 道具红包相关
    public void PropsCheckInitObj()
    {
        
        // Item box levels are 6, 11, 16, …: level 11 gives (11-1)%5 = 0 and spawns, level 12 gives
        // 1 and is skipped.
        var level = MonoSingleton<LevelManager>.Instance.GetCurrentLevel();
        if (level < 6)
        {
            return;
        }
        if ((level-1) % 5 != 0)
        {
            return;
        }
        // Only one box at a time; an existing box is kept instead of spawning a second.
        if (propsLevelObj)
        {
            return;
        }
        var prefab = Resources.Load<GameObject>("RedEnPrefabs/ReBox");
        propsLevelObj = Instantiate(prefab, LevelManager.Instance.GetCurrenBlock().pauseAnchor.position, Quaternion.identity);
    }

    public void PropsLevelTriggered()
    {
        
        if(!propsLevelObj)
        {
            return;
        }
        //直接刷新道具
        CheckPassedPropsLevel(MonoSingleton<LevelManager>.Instance.GetCurrentLevel());
        Destroy(propsLevelObj);
        var txPrefab = Resources.Load<GameObject>("Effects/Prefabs/WPtx_shiqu");
        if (txPrefab)
        {
            // Destroy takes effect at the end of the frame, so the box's position is still
            // readable for the effect here.
            var obj = GameObject.Instantiate(txPrefab, propsLevelObj.transform.position, txPrefab.transform.rotation);
            Destroy(obj, 2f);
        }
        MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio25);
    }


    /// <summary>
    /// 通关检查道具奖励
    /// </summary>
    public void CheckPassedPropsLevel(int level)
    {
        if(level<6)
        {
            return;
        }
        if ((level - 1) % 5 != 0)
        {
            return;
        }
        UIManager.Instance.ShowSelectBoxView();

    }

    /// <summary>
    /// Same 6, 11, 16, … rule as PropsCheckInitObj and CheckPassedPropsLevel.
    /// </summary>
    public bool IsPropsLevel(int level)
    {
        if (level < 6)
        {
            return false;
        }
        if ((level - 1) % 5 != 0)
        {
            return false;
        }

        return true;
    }



    #endregion

    #region 共同积分系统
    public int GetCoint()
    {
        try
        {
            // The coin amount comes from the callback object; any exception reads as 0 coins.
            return GartaLioCallback.instance.getBeansAmount();
        }
        catch(Exception e)
        {
            return 0;
        }
    }

    /// <summary>
    /// Changes the locally saved coin count, which is separate from the amount GetCoint reads;
    /// non-positive amounts are ignored.
    /// </summary>
    public void AddCoint(int count)
    {
        if(count <= 0)
        {
            return;
        }
        MonoSingleton<DataManager>.Instance.userData.redEnvelopeData.redEnvelopeCoins += count;
    }

    /// <summary>
    /// Fails without change when count is not positive or exceeds the stored coins; otherwise
    /// subtracts and returns true.
    /// </summary>
    public bool DesCoint(int count)
    {
        if(count <= 0)
        {
            return false;
        }
        if (MonoSingleton<DataManager>.Instance.userData.redEnvelopeData.redEnvelopeCoins < count)
        {
            return false;
        }
        MonoSingleton<DataManager>.Instance.userData.redEnvelopeData.redEnvelopeCoins -= count;

        return true;
    }
    #endregion

    #region 实时红包
    private void UpdateRealTimeRedEnvelope()
    {
        if(realTimer>0)
        {
            realTimer-=Time.deltaTime;
        }
    }

    public void RealTimeRedEnvelope(GameObject monster)
    {
        if (!monster)
        {
            return;
        }
        // At most five flying envelopes at once; kills beyond that give none.
        if(MonoSingleton<HintManager>.GetSingleton().m_FlyRedList.Count >= 5)
        {
            return;
        }
        var value = GartaLioCallback.instance.getKillReward();
        MonoSingleton<HintManager>.GetSingleton().ShowFlyRedHint(value,monster.transform.position);
    }

    public void GetManyRedEnvelope(Vector3 position, int count)
    {
        for (int i = 0; i < count; i++)
        {
            // Envelopes are spread along world right around position: count 4 gives offsets -2,
            // -1, 0, 1, since count/2 is integer division.
            MonoSingleton<HintManager>.GetSingleton().ShowFlyRedHint(GartaLioCallback.instance.getKillReward(), position + Vector3.right * (i - count / 2));
        }
    }
    #endregion

    #region 掉落红包相关
    private void UpdateDrop()
    {
        // Two phases share one timer: with no drop on screen it counts up to the callback's
        // cooldown and then shows one; while a drop exists it counts 20 seconds and then removes
        // it, restarting the first phase.
        if (!dropRedEn)
        {
            dropTimer += Time.deltaTime;
            if (dropTimer >= GartaLioCallback.instance.getAirdropRewardCD())
            {
                isShow = true;
                dropTimer = 0;
                dropRedEn = MonoSingleton<HintManager>.GetSingleton().ShowDropRedHint(3);
            }
        }
        else
        {
            dropTimer += Time.deltaTime;
            if (dropTimer >= 20)
            {
                isShow = false;
                dropTimer = 0;
                if (dropRedEn)
                {
                    Destroy(dropRedEn);
                }
            }
        }
    }
    //获取掉落红包动作的方式
    public RedEnv.RedEnveActionBase GetDropRedEnveAction()
    {
        return GetRedEnveAction(RedEnveActionType.Drop);
    }
    #endregion

    #region 默认的点击操作
    /// <summary>
    /// One shared empty action is returned for every default click, while GetRedEnveAction(Empty)
    /// builds a new one each time.
    /// </summary>
    private RedEnv.RedEnveActionBase emptyAction = new RedEnv.EmptyRedEnveAction();

    //获取默认点击操作
    public RedEnv.RedEnveActionBase GetDefaultRedEnveAction()
    {
        return emptyAction;
    }
    #endregion

    #region 限时按钮12
    //重置掉落
    private void ResetDrop()
    {
        dropTimer = 0;
        isShow = false;
    }

    //初始化限时按钮定时器
    private void InitLimitTimer()
    {
        ResetLimitTimer();
    }

    public float GetLimitTimer()
    {
        return limitTimer;
    }
    //更新限时按钮定时器
    private void LimitTimerUpdater()
    {
        // Counts down to exactly 0 and stays there; CanLimitTimer is true from then until
        // ResetLimitTimer fetches a new cooldown.
        if(limitTimer<=0)
        {
            return;
        }
        limitTimer -= Time.deltaTime;
        if(limitTimer<=0)
        {
            limitTimer = 0;
        }
    }

    public void ResetLimitTimer()
    {
        limitTimer = GartaLioCallback.instance.GetLimitedCd();
    }

    public bool CanLimitTimer()
    {
        return limitTimer <= 0;
    }

    public RedEnv.RedEnveActionBase GetLimitRedEnveAction()
    {
        return new RedEnv.LimitRedEnveAction();
    }

    #endregion

    #region 奇遇按钮3

    public void CheckPassLevel(int level)
    {
        // Runs on every fifth level: 5, 10, 15, …
        if(level%5!=0)
        {
            return;
        }
        var value = GartaLioCallback.instance.GetRedPacketRewardConfigJson((int)REWARD_ID.REWARD_ID_LEVEL);
        // The config may come back as the text "null" as well as empty; both mean there is no
        // reward to show.
        if (string.IsNullOrEmpty(value) || value == "null")
        {
            return;
        }
        var luckAction = new RedEnv.LevelRedEnveAction(value);
        
        UIManager.GetSingleton().ShowRedPacketGetActionBase(luckAction);
    }
    #endregion
    #region 合成奖励按钮

    public void BigLevelCheckInitObj()
    {
        var level = MonoSingleton<LevelManager>.Instance.GetCurrentLevel();
        // Merge reward levels are 4, 9, 14, …: level 9 gives (9+1)%5 = 0, level 10 gives 1 and is
        // skipped.
        if(level<4)
        {
            return;
        }
        if((level+1)%5!=0)
        {
            return;
        }
        if(bigLevelObj)
        {
            return;
        }
        var prefab = Resources.Load<GameObject>("RedEnPrefabs/ReEnve");
        bigLevelObj = Instantiate(prefab, LevelManager.Instance.GetCurrenBlock().pauseAnchor.position,Quaternion.identity);
    }

    public void BigLevelTriggered()
    {
        if(!bigLevelObj)
        {
            return;
        }
        var bigLevelAction = new RedEnv.BigLevelRedEnveAction();
        UIManager.GetSingleton().ShowRedPacketGetActionBase(bigLevelAction);
        
        // The object is only removed at the end of the frame, so its position is still valid for
        // the effect below.
        Destroy(bigLevelObj);
        
        var txPrefab = Resources.Load<GameObject>("Effects/Prefabs/WPtx_shiqu");
        if(txPrefab)
        {
            var obj = GameObject.Instantiate(txPrefab, bigLevelObj.transform.position, txPrefab.transform.rotation);
            Destroy(obj, 2f);
        }
        MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio25);
    }

    public bool IsRedEnvelopeBigLevel(int level)
    {
        if (level < 4)
        {
            return false;
        }
        if ((level + 1) % 5 != 0)
        {
            return false;
        }
        return true;
    }

    public void CheckGetSynRedEnvlope()
    {
        var value = GartaLioCallback.instance.GetRedPacketRewardConfigJson(3);
        if(string.IsNullOrEmpty(value)||value=="null")
        {
            return;
        }
        Debug.LogError("弹出合成红包");
        Debug.LogError("合成红包Json字符串：" + value);
        var synAction = new RedEnv.SynRedEnveAction(value);
        
        UIManager.GetSingleton().ShowRedPacketGetActionBase(synAction);
    }

    #endregion


    #region 占位红包
    /// <summary>
    /// placedTime is the cooldown between placed envelopes from getFloatRewardCD; placedTimer
    /// counts up towards it.
    /// </summary>
    float placedTime;
    float placedTimer;
    //确保只执行一次的时间
    float placedCheckTimer=0;
    //不需要每帧执行，只需要每0.5秒执行一次即可
    void PlacedUpdate()
    {
        if(placedTimer<placedTime)
        {
            placedTimer += Time.deltaTime;
            return;
        }
        else
        {
            if(placedCheckTimer<=0.5f)
            {
                placedCheckTimer+= Time.deltaTime;
                return;
            }
            placedCheckTimer = 0;
            placedTime = GartaLioCallback.instance.getFloatRewardCD();

            var (success, index) = CreatedPlacedRedEn();
            if (success)
            {
                placedTimer = 0;
                //显示
                HintManager.GetSingleton().ShowOccupancyRedHint(index,2);
            }
        }
    }
    //初始化数据
    void InitPlacedRedEn()
    {
        // Slots of envelopes saved as existing are locked again, so saved envelopes keep their
        // slots reserved.
        var list = MonoSingleton<DataManager>.Instance.userData.redEnvelopeData.redEnvelopeDatas.FindAll(x => x.exist > 0);
        foreach(var en in list)
        {
            SyntheticManager.Instance.Lock(en.placedIndex);
        }
        placedTime = GartaLioCallback.instance.getFloatRewardCD();
    }
    //创建数据
    (bool,int) CreatedPlacedRedEn()
    {
        var list = MonoSingleton<DataManager>.Instance.userData.redEnvelopeData.redEnvelopeDatas.FindAll(x => x.exist > 0);
        // No more than three placed envelopes exist at once, and a negative slot index (no
        // unlocked slot) also refuses.
        if(list.Count>=3)
        {
            return (false,0);
        }
        var posIndex = SyntheticManager.Instance.GetUnLockedPosIndex();
        if(posIndex<0)
        {
            return (false, 0);
        }
        // The slot is locked before the record is written, so the same index cannot be handed out
        // twice.
        SyntheticManager.Instance.Lock(posIndex);

        // Records with exist 0 are reused before a new one is appended, keeping the saved list
        // small.
        var freeDatas = MonoSingleton<DataManager>.Instance.userData.redEnvelopeData.redEnvelopeDatas.FindAll(x=> x.exist <= 0);
        Data.PlacedRedEnData placedRedEnData;
        if (freeDatas.Count > 0)
        {
            placedRedEnData = freeDatas[0];
        }
        else
        {
            placedRedEnData = new Data.PlacedRedEnData();
            MonoSingleton<DataManager>.Instance.userData.redEnvelopeData.redEnvelopeDatas.Add(placedRedEnData);
        }
        placedRedEnData.placedIndex = posIndex;
        placedRedEnData.exist = 1;


        return (true, posIndex);
    }

    //消耗掉某个占位图标

    public bool ConsumeOnePlacedRedEn(int posIndex)
    {
        // Both the saved record and a cached config must exist: an envelope never opened through
        // GetPlacedRedEnveAction has no cached config and is not consumed.
        var d = MonoSingleton<DataManager>.Instance.userData.redEnvelopeData.redEnvelopeDatas.Find(x => x.placedIndex == posIndex && x.exist > 0);
        if (d == null)
        {
            Debug.LogError("占位红包存储数据为空");
            return false;
        }
        if (placedRedpacketConfigDic.ContainsKey(posIndex))
        {
            placedRedpacketConfigDic.Remove(posIndex);
        }
        else
        {
            Debug.LogError("不包含占位红包索引值");
            return false;
        }
        // The freed record stays in the list for reuse, and its slot is unlocked for the merge
        // board.
        d.exist = 0;
        SyntheticManager.Instance.UnLock(posIndex);
        Debug.LogError("成功消耗一个占位红包");
        return true;
    }
    /// <summary>
    /// 占位红包的配置，一旦激活之后的激活状态保持到下一次刷新为止
    /// </summary>
    Dictionary<int, string> placedRedpacketConfigDic = new Dictionary<int, string>();
    //获取占位红包的动作
    public RedEnv.RedEnveActionBase GetPlacedRedEnveAction(int index)
    {
        Debug.LogError("点击占位红包按钮");
        var placedAction = new RedEnv.PlacedRedEnveAction();

        string config = null;
        // A slot's config is fetched once and cached until the envelope is consumed, so reopening
        // shows the same reward; failed fetches are not cached and are retried on the next click.
        if (placedRedpacketConfigDic.ContainsKey(index))
        {
            config = placedRedpacketConfigDic[index];
            Debug.LogError("已有占位红包配置：" + config);
        }
        else
        {
            config = GartaLioCallback.instance.GetRedPacketRewardConfigJson((int)REWARD_ID.REWARD_ID_FLOAT);
            if (config != "null" && !string.IsNullOrEmpty(config))
            {
                placedRedpacketConfigDic.Add(index, config);
            }
            Debug.LogError("获取新的占位红包配置：" + config);
        }

        
        if (string.IsNullOrEmpty(config) || config == "null")
        {
            // The action is still returned with canUse false, leaving the caller to handle the
            // missing reward.
            placedAction.canUse = false;
            Debug.LogError("获取新的占位红包配置失败：" + config);
        }
        else
        {
            placedAction.packet = GartaLioCallback.instance.TransConfig(config);
            Debug.LogError("获取占位红包数据:" + placedAction.packet);
        }

        return placedAction;
    }

    //占位红包的位置索引
    public List<int> GetPlacedPosIndexList()
    {
        // Slot indices of all placed envelopes currently marked as existing.
        return MonoSingleton<DataManager>.Instance.userData.redEnvelopeData.redEnvelopeDatas.FindAll(x => x.exist > 0).Select(x => x.placedIndex).ToList();
    }

    #endregion

    #region 宝箱红包
    public RedEnv.RedEnveActionBase GetBoxEnveAction()
    {
        return new RedEnv.BoxRedEnveAction();
    }
    #endregion

    #region 每日分红
    public void CheckDailyDividendsGuid()
    {
        var canShow = GartaLioCallback.instance.isBonusShow();
        // doPop stays true until the daily dividend entry has been clicked once;
        // ClickedDailyDivide sets and saves that flag.
        var doPop = !MonoSingleton<DataManager>.Instance.userData.redEnvelopeData.clickedDailyDivideGuide;
        UIManager.Instance.ShowDividendsItem(canShow, doPop);
    }

    public void ClickedDailyDivide()
    {
        MonoSingleton<DataManager>.Instance.userData.redEnvelopeData.clickedDailyDivideGuide = true;
        var canShow = GartaLioCallback.instance.isBonusShow();
        // The entry is refreshed without the pop-up, and the flag is saved before leaving for the
        // dividend page.
        UIManager.Instance.ShowDividendsItem(canShow, false);
        MonoSingleton<DataManager>.Instance.Save();
        GartaLioCallback.instance.startLocalPage("com.xstone.android.sdk.DailyBonusActivity");
    }


    #endregion

    #region 提现
    public RedEnv.WithdrawAction GetWithdrawAction()
    {
        var withdrawAction = new RedEnv.WithdrawAction();
        withdrawAction.Init();
        return withdrawAction;
    }
    #endregion



    #region 金币红包

    //合成金币红包自动奖励
    public void AutoSynReward(UnityEngine.Events.UnityAction<bool> success)
    {
        // Turns the ad's two callbacks into one bool handler: the first reports true, the second
        // false; the methods below follow the same pattern.
        GartaLioCallback.instance.PlayAutoSynAds(() =>
        {
            success.Invoke(true);
        }, () =>
        {
            success.Invoke(false);
        });
    }

    //合成金币红包提升获得机会
    public void PlayGetCoinChanceTimes(UnityEngine.Events.UnityAction<bool> success)
    {
        GartaLioCallback.instance.PlayGetSynCointimes(() =>
        {
            success.Invoke(true);
        }, () =>
        {
            success.Invoke(false);
        });
    }

    public void BoxFirstRawReward(UnityEngine.Events.UnityAction<bool> success)
    {
        GartaLioCallback.instance.PlayGetFirstRawBox(() =>
        {
            success.Invoke(true);
        }, () =>
        {
            success.Invoke(false);
        });
    }

    public void BoxSecondRawReward(UnityEngine.Events.UnityAction<bool> success)
    {
        GartaLioCallback.instance.PlayGetSecondRawBox(() =>
        {
            success.Invoke(true);
        }, () =>
        {
            success.Invoke(false);
        });
    }

    public void PlayToRevive(UnityEngine.Events.UnityAction<bool> success)
    {
        GartaLioCallback.instance.PlayGetRevive(() =>
        {
            success.Invoke(true);
        }, () =>
        {
            success.Invoke(false);
        });
    }


    #endregion


    /// <summary>
    /// Only Empty and Drop build an action; any other type returns null.
    /// </summary>
    public RedEnv.RedEnveActionBase GetRedEnveAction(RedEnveActionType redEnveActionType)
    {
        RedEnv.RedEnveActionBase redEnveAction = null;
        switch (redEnveActionType)
        {
            case RedEnveActionType.Empty:
                redEnveAction = new RedEnv.EmptyRedEnveAction();
                break;
            case RedEnveActionType.Drop:
                redEnveAction = new RedEnv.DropRedEnveAction();
                break;
        }
        return redEnveAction;
    }
}
