/*
 * Bridges the game to a native Android SDK through four static Java classes that Init binds, so
 * Init must run before any other call. Request methods store the caller's delegates in fields and
 * then call a static Java method. The SDK answers later by passing one JSON string to callback,
 * which reads its action name, parses the full payload into a typed packet, caches it in a field
 * exposed by a read-only property, and invokes the stored delegates. Some delegates are cleared
 * after one use, while the Inject methods build multicast delegates that fire on every matching
 * reply. SampleSecret is a separate static helper that XORs a byte array with a four-byte key and
 * reads the result as UTF-8.
 */
using System;
using System.Text;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

using DG.Tweening;

using Newtonsoft.Json;

/// <summary>
/// 默认单例销毁重建SDK
/// </summary>
public class GartaLioCallback : MonoBehaviour
{
    /// <summary>
    /// Only action is used from this shape: callback reads it to pick a case, then parses the whole
    /// raw string again with the type that case expects.
    /// </summary>
    public class Package
    {
        /// <summary>
        /// 方法名
        /// </summary>
        public string action;
        /// <summary>
        /// 返回的数据
        /// </summary>
        public string jsonData;
    }

    #region //参数定义
    /// <summary>
    /// These stay null until Init runs, and every SDK call goes through one of them, so any request
    /// method called before Init throws a NullReferenceException.
    /// </summary>
    private AndroidJavaClass androidJavaClass_GartaLio;//SDK单例
    private AndroidJavaClass androidJavaClass_Storage;//数据单例
    private AndroidJavaClass androidJavaClass_AD;//默认单例
    private AndroidJavaClass androidJavaClass_BusiSdk;//默认单例

    /// <summary>
    /// One-shot ad delegates: showAd overwrites both, and callback clears only the one it fires, so
    /// the other stays set until the next showAd replaces it.
    /// </summary>
    Action AdCanDo;//播放正常回调
    Action AdNoDo;//播放错误回调


    /// <summary>
    /// Set by wxBind; the wxbind case calls it only when the reply code is 0.
    /// </summary>
    Action WxDo;//微信绑定同步回调
    UnityAction<bool, WXBind> WxBindSuccess;//微信绑定成功的回调
    Action WithDrawDo;//提现
    UnityAction<Withdrawal> withdrawSccessDo;//提现成功回调
    Action<int> beans_add_syncDo;//红包币数量同步回调
    UnityAction<WithdrawalCallBack> withdrawalCallBackDo;//提现记录回调
    /// <summary>
    /// toastDo, withdrawRedDo, videoDo, beansChangeDo and redEnvDo are built with += by the Inject
    /// methods and never cleared. Every added handler runs on each matching reply, and adding the
    /// same handler twice makes it run twice.
    /// </summary>
    UnityAction<string> toastDo;
    UnityAction<bool> withdrawRedDo;

    UnityAction videoDo;//视频回调
    /// <summary>
    /// Replaced by each getRedPacketReward call and not cleared after a redpacket_got reply, so
    /// later replies still reach the last handler given.
    /// </summary>
    UnityAction<RedpacketGotCallBack> getRedPacketDo;//获取红包对象
    UnityAction<int,int> beansChangeDo;//红包币变化
    UnityAction redEnvDo;//红包获得
    #endregion

    #region //定义转接参数
    /// <summary>
    /// Last parsed payloads, kept so the read-only properties below can return them. They hold
    /// null, or 0 for m_beansAmount, until a callback case or a getter assigns them.
    /// </summary>
    NewWithdraw m_newWithdraw;
    Packet<WithdrawalCallBack> m_withdrawalCallBack;
    Packet<Withdrawal> m_withdrawal;
    FruitsShop m_fruitsShop;
    Packet<FruitsSell> m_fruitsSell;
    int m_beansAmount;
    Packet<WXBind> m_wXBind;
    Packet<QuotaEnvelopesCallBack> m_quotaEnvelopesCallBack;
    Packet<RedpacketGotCallBack> m_RedpacketGotCallBack;
    #endregion
    #region //单项访问属性
    /// <summary>
    /// Returns the config cached by the latest getNewWithdrawConfig call without asking the SDK
    /// again.
    /// </summary>
    public NewWithdraw newWithdraw
    {
        get
        {
            return m_newWithdraw;
        }
    }
    public Packet<WithdrawalCallBack> withdrawalCallBack
    {
        get
        {
            return m_withdrawalCallBack;
        }
    }
    public Packet<Withdrawal> withdrawal
    {
        get
        {
            return m_withdrawal;
        }
    }

    public FruitsShop fruitsShop
    {
        get
        {
            return m_fruitsShop;
        }
    }

    public Packet<FruitsSell> fruitsSell
    {
        get
        {
            return m_fruitsSell;
        }
    }

    /// <summary>
    /// Value from the latest getBeansAmount call. beans_add_sync replies do not change it; they
    /// update quotaEnvelopesCallBack instead.
    /// </summary>
    public int beansAmount
    {
        get
        {
            return m_beansAmount;
        }
    }

    public Packet<WXBind> wXBind
    {
        get
        {
            return m_wXBind;
        }
    }

    /// <summary>
    /// Holds the payload of the latest beans_add_sync reply.
    /// </summary>
    public Packet<QuotaEnvelopesCallBack> quotaEnvelopesCallBack
    {
        get
        {
            return m_quotaEnvelopesCallBack;
        }
    }
    #endregion

    /// <summary>
    /// Set by Init rather than on load, so it stays null until Init has run on some component.
    /// </summary>
    public static GartaLioCallback instance;

    /// <summary>
    /// 初始化
    /// </summary>
    public   void Init()
    {
        instance = this;
        // Binds the Java classes by fully qualified name; these names must match classes in the
        // native library of the build.
        androidJavaClass_GartaLio = new AndroidJavaClass("com.dorbero.android.xsbusi.GartaLio");
        androidJavaClass_Storage = new AndroidJavaClass("com.dorbero.android.xsbusi.Storage");
        androidJavaClass_AD = new AndroidJavaClass("com.dorbero.android.xsbusi.XSAdSdk");
        androidJavaClass_BusiSdk = new AndroidJavaClass("com.dorbero.android.xsbusi.XSBusiSdk");
        Debug.Log("初始化sdk");
    }

    /// <summary>
    /// SDK异步回调
    /// </summary>
    /// <param name="jsonCallbackData"></param>
    public void callback(string jsonCallbackData)
    {
        // Receives one JSON string per SDK event. The string is parsed twice: loosely here for its
        // action name, then with the type its case expects.
        Debug.LogError($"整包信息=>:{jsonCallbackData}");
        Package package = JsonUtility.FromJson<Package>(jsonCallbackData);
        string aciton = package.action;//接口名字
        // An action with no matching case falls through the switch and is ignored.
        switch (aciton)
        {

            case "ad_play"://播放视频回调
                Debug.LogError($"视频播放=>{aciton}");
                // videoDo also fires from getRedPacketReward when playvideo is true, so its
                // listeners can run twice around one video.
                videoDo?.Invoke();
                break;
            case "ad_error"://播放视频错误回调
                Debug.LogError($"视频播放错误=>{aciton}");
                // Clearing the delegate after the call makes the error delegate fire at most once
                // per showAd.
                if (AdNoDo != null)
                {
                    AdNoDo();
                    AdNoDo = null;
                }
                break;
            case "ad_over"://播放结束
                Debug.LogError($"播放结束=>{aciton}");
                // The success delegate is cleared after use, so a repeated ad_over for the same
                // showAd does nothing.
                if (AdCanDo != null)
                {
                    AdCanDo();
                    AdCanDo = null;
                }
                break;
            case "ad_cd":
                Debug.LogError($"ad_cd=>无需处理，SDK会提示用户");
                break;
            case "beans_add_sync":  //红包币数量同步回调
                Debug.LogError($"账户红包币变化同步回调=>{aciton}");
                // The lambda only hands back the raw string. The result is read as a Packet whose
                // jsonData field carries the typed payload.
                m_quotaEnvelopesCallBack = NetWork.NetWorks<Packet<QuotaEnvelopesCallBack>>(() =>
                {
                    return jsonCallbackData;
                });
                Debug.LogError($"同步玩家红包币：{m_quotaEnvelopesCallBack.jsonData.userAmount}");
                // Example: a payload with userAmount 120 and addAmount 20 calls
                // beans_add_syncDo(120) and then beansChangeDo(120, 20).
                beans_add_syncDo?.Invoke(m_quotaEnvelopesCallBack.jsonData.userAmount);
                if (beansChangeDo != null)
                    beansChangeDo(m_quotaEnvelopesCallBack.jsonData.userAmount, m_quotaEnvelopesCallBack.jsonData.addAmount);
                break;
            case "redpacket_got":   //红包领取结果回调
                Debug.LogError($"红包领取结果回调=>{aciton}");
                m_RedpacketGotCallBack = NetWork.NetWorks<Packet<RedpacketGotCallBack>>
                (() =>
                {
                    return jsonCallbackData;
                });
                MonoSingleton<DebuggerUIManager>.Instance.DebugLog("红包领取结果回调：" + m_RedpacketGotCallBack.ToString());
                // getRedPacketDo runs before redEnvDo, so the handler from getRedPacketReward sees
                // the result before the injected listeners do.
                if (getRedPacketDo != null)
                    getRedPacketDo(m_RedpacketGotCallBack.jsonData);
                if (redEnvDo != null)
                    redEnvDo();
                break;
            case "withdraw":    //提现
                Debug.LogError($"提现回调=>{aciton}");
                m_withdrawal = NetWork.NetWorks<Packet<Withdrawal>>
                (() =>
                {
                    return jsonCallbackData;
                });
                // A code of 0 counts as success, and any other value sends the failure event. The
                // native request has already run, so these events only report its result.
                if (m_withdrawal.jsonData.code == 0)
                {
                    onEvent("cashPopInBtnSucCli"); Debug.LogError("提现成功");
                }
                else
                { onEvent("cashPopInBtnFailCli"); Debug.LogError("提现失败"); }
                Debug.LogError(m_withdrawal);
                // Order of calls: the persistent WithDrawDo listeners, then the one-shot delegate
                // from withdraw, then the handler from InjectWitidrawTempDo. The last two both
                // receive the Withdrawal payload.
                if (WithDrawDo != null)
                    WithDrawDo();
                Debug.LogError("提现事件");
                if (withdrawSccessDo != null)
                {
                    withdrawSccessDo(m_withdrawal.jsonData);
                    withdrawSccessDo = null;
                }
                // withdralResultTempAction is not cleared, so it keeps receiving every withdraw
                // reply until InjectWitidrawTempDo replaces it.
                if (withdralResultTempAction != null)
                {
                    withdralResultTempAction(m_withdrawal.jsonData);
                }
                break;
            case "withdraw_record": //提现记录
                Debug.LogError($"提现记录回调=>{aciton}");
                m_withdrawalCallBack = NetWork.NetWorks<Packet<WithdrawalCallBack>>
                (() =>
                {
                    return jsonCallbackData;
                });
                Debug.LogError(m_withdrawalCallBack);
                // The handler is cleared after use, so each getWithdrawRecord call answers one
                // withdraw_record reply. A reply with no pending handler only updates
                // m_withdrawalCallBack.
                if (withdrawalCallBackDo != null)
                {
                    withdrawalCallBackDo(m_withdrawalCallBack.jsonData);
                    withdrawalCallBackDo = null;
                }
                break;
            case "wxbind":
                Debug.LogError($"微信绑定回调=>{aciton}");
                m_wXBind = NetWork.NetWorks<Packet<WXBind>>
                (() =>
                {
                    return jsonCallbackData;
                });
                Debug.LogError(m_wXBind);
                // WxDo runs only on code 0 and is called without a null check, so wxBind must have
                // stored an action before a successful reply arrives. WxBindSuccess then receives
                // the flag and the payload whether or not binding succeeded.
                bool iscanDo = m_wXBind.jsonData.code == 0;
                if (iscanDo)
                {
                    WxDo();
                }
                if (WxBindSuccess != null)
                {
                    WxBindSuccess(iscanDo, m_wXBind.jsonData);
                    WxBindSuccess = null;
                }
                break;
            case "toast":
                Debug.LogError($"通用消息提示=>{aciton}");
                // Parsed into a local only; unlike the other cases, nothing is cached for a toast.
                Packet<Toast> toast = NetWork.NetWorks<Packet<Toast>>
                (() =>
                {
                    return jsonCallbackData;
                });
                if (toastDo != null)
                {
                    toastDo(toast.jsonData.msg);
                }
                break;
            case "withdraw_redot":
                Debug.LogError($"提现按钮红点回调=>{aciton}");
                // The payload is not read here. The flag comes from a fresh SDK query, which
                // yields false if that query throws.
                withdrawRedDo?.Invoke(IsShowRedPoint());
                break;
        }
    }


    #region 事件打点

    /// <summary>
    /// 打点事件
    /// </summary>
    /// <param name="eventId">打点id</param> 
    public void onEvent(string eventId)
    {
        androidJavaClass_GartaLio.CallStatic("onEvent", eventId);
        Debug.LogError($"发送打点==>action:{eventId}");
    }

    /// <summary>
    /// 打点事件(带有json数据)
    /// </summary>
    /// <param name="eventId">打点id</param>
    /// <param name="jsonData">json参数，格式如：{"key":"value"}</param>
    public void onEvent(string eventId, string jsonData)
    {
        // Wraps the string as the source field, so onEvent("PopOpen", "7") sends {"source":"7"}. A
        // JSON string passed in arrives escaped inside source rather than merged into the object.
        EventSource eventSource = new EventSource()
        {
            source = jsonData
        };
        androidJavaClass_GartaLio.CallStatic("onEvent", eventId, JsonUtility.ToJson(eventSource));
    }

    /// <summary>
    /// 原生页面打点事件
    /// </summary>
    /// <param name="pageName">页面名称</param>
    public void startLocalPage(string pageName)
    {
        androidJavaClass_GartaLio.CallStatic("startLocalPage", pageName);
    }//原生打点


    #endregion
    #region 视频广告
    /// <summary>
    /// 展示视频接口
    /// </summary>
    /// <param name="aD_ID">视频</param>
    /// <param name="canDo">播放正常回调</param>
    /// <param name="noDo">播放错误回调</param>
    public void showAd(AD_ID aD_ID, Action canDo, Action noDo)
    {
        // The delegates are stored before the native call because the reply arrives later through
        // callback. A second showAd before the first reply replaces both delegates, so the first
        // caller never gets an answer.
        AdCanDo = canDo;
        AdNoDo = noDo;
        // Both ad_id and ad_source carry the enum's integer value, so an AD_ID worth 3 is sent
        // with ad_id "3" and ad_source "3".
        ADConfig config = new ADConfig()
        {
            ad_id = ((int)aD_ID).ToString(),  //广告ID
            ad_type = "reward_video",   //广告类型，全屏：interaction ;激励视频： reward_video
            ad_source = ((int)aD_ID).ToString()       //广告场景值
        };
        string data = JsonUtility.ToJson(config);
        androidJavaClass_AD.CallStatic("showAd", data);
    }

    #region MyRegion //默认单例销毁重建SDK调用
    /// <summary>
    /// Same as the AD_ID overload but takes the raw number; the Play wrappers below go through this
    /// overload.
    /// </summary>
    public void showAd(int id, Action canDo, Action noDo)
    {
        AdCanDo = canDo;
        AdNoDo = noDo;
        ADConfig config = new ADConfig()
        {
            ad_id = id.ToString(),  //广告ID
            ad_type = "reward_video",   //广告类型，全屏：interaction ;激励视频： reward_video
            ad_source = id.ToString()       //广告场景值
        };
        string data = JsonUtility.ToJson(config);
        androidJavaClass_AD.CallStatic("showAd", data);
    }



    /// <summary>
    /// Banner弹出
    /// </summary>
    /// <param name="source">banner场景</param>
    /// <param name="mode">banner类型：1在底部，2在中间</param>
    public void onGameWindowShow(int source, int mode)
    {
        androidJavaClass_AD.CallStatic("onGameWindowShow", source, mode);
        Debug.LogError($"Banner广告的弹窗的开=>{source},{mode}");
    }//默认单例销毁重建SDK调用

    /// <summary>
    /// Banner收回
    /// </summary>
    /// <param name="source">banner场景</param>
    /// <param name="mode">banner类型：1在底部，2在中间</param>
    public void onGameWindowClose(int source, int mode)
    {
        androidJavaClass_AD.CallStatic("onGameWindowClose", source, mode);
        Debug.LogError($"Banner广告的弹窗的关=>{source},{mode}");
    }//默认单例销毁重建SDK调用
    /// <summary>
    /// Banner收回
    /// </summary>
    /// <param name="source">banner场景</param>
    public void onGameWindowClose(int source)
    {
        androidJavaClass_AD.CallStatic("onGameWindowClose", source);
    }//默认单例销毁重建SDK调用
    #endregion
    #endregion

    #region 红包
    /// <summary>
    /// 获取红包币数量
    /// </summary>
    /// <returns></returns>
    public int getBeansAmount()
    {
        // Also caches the value for the beansAmount property.
        m_beansAmount = androidJavaClass_BusiSdk.CallStatic<int>("getBeansAmount");
        Debug.LogError($"获取红包豆数值=>{ m_beansAmount}");
        return m_beansAmount;
    }

    /// <summary>
    /// 获取红包奖励配置 红包弹窗
    /// </summary>
    /// <param name="sourceId">场景源</param>
    /// <returns></returns>
    public GetRedPacket getRedPacketRewardConfig(int sourceId)
    {
        // Parsed with Newtonsoft rather than JsonUtility. GetRedPacketRewardConfigJson followed by
        // TransConfig performs the same fetch and parse in two separate steps.
        return JsonConvert.DeserializeObject<GetRedPacket>(androidJavaClass_BusiSdk.CallStatic<string>("getRedPacketRewardConfig", sourceId));
    }

    public string GetRedPacketRewardConfigJson(int sourceId)
    {
        return androidJavaClass_BusiSdk.CallStatic<string>("getRedPacketRewardConfig", sourceId);
    }

    public GetRedPacket TransConfig(string str)
    {
        return JsonConvert.DeserializeObject<GetRedPacket>(str);
    }


    /// <summary>
    /// 领取红包奖励 领取 红包币
    /// </summary>
    /// <param name="configId">配置id</param>
    /// <param name="playvideo">是否看视频</param>
    /// <param name="resultDo">结果回调</param>
    public void getRedPacketReward(string configId, bool playvideo, UnityAction<RedpacketGotCallBack> resultDo = null)
    {
        // Replaces any earlier result handler; passing null leaves no handler for the reply.
        getRedPacketDo = null;
        getRedPacketDo = resultDo;
        Debug.LogError("领取红包弹窗前执行：PlayVideo?" + playvideo);
        // When playvideo is set, the injected videoDo listeners fire before the native request is
        // made, just as they do on ad_play.
        if (playvideo)
            videoDo?.Invoke();
        androidJavaClass_BusiSdk.CallStatic("getRedPacketReward", configId, playvideo);
        Debug.LogError($"红包奖励弹窗领取接口=>");
    }

    /// <summary>
    /// 红包弹窗关闭
    /// </summary>
    /// <param name="configId">配置id</param>
    public void onRedPacketClosed(string configId)
    {
        androidJavaClass_BusiSdk.CallStatic("onRedPacketClosed", configId);
    }
    /// <summary>
    /// 红包弹窗打开
    /// </summary>
    /// <param name="configId">id</param>
    public void onRedPacketOpen(string configId)
    {
        androidJavaClass_BusiSdk.CallStatic("onRedPacketOpen", configId);
    }

    /// <summary>
    /// 击杀奖励红包 
    /// </summary>
    /// <returns>击杀奖励红包</returns>
    public int getKillReward()
    {
        return androidJavaClass_BusiSdk.CallStatic<int>("getKillReward");
    }

    /// <summary>
    /// 天降奖励红包cd 
    /// </summary>
    /// <returns>天降奖励红包cd</returns>
    public long getAirdropRewardCD()
    {
        return androidJavaClass_BusiSdk.CallStatic<long>("getAirdropRewardCD");
    }

    /// <summary>
    /// 飘窗奖励红包cd
    /// </summary>
    /// <returns>飘窗奖励红包cd</returns>
    public long getFloatRewardCD()
    {
        return androidJavaClass_BusiSdk.CallStatic<long>("getFloatRewardCD");
    }
    #endregion

    #region 提现
    /// <summary>
    /// 提现 获取提现配置
    /// </summary>
    /// <returns></returns>
    public NewWithdraw getNewWithdrawConfig()
    {
        // The lambda logs the raw config before returning it for parsing. The parsed result is
        // cached for the newWithdraw property.
        string returnValue = androidJavaClass_BusiSdk.CallStatic<string>("getNewWithdrawConfig");
        m_newWithdraw = NetWork.NetWorks<NewWithdraw>
            (() =>
            {
                Debug.LogError($"提现配置接口=>{returnValue}");
                return returnValue;
            });
        return m_newWithdraw;
    }

    /// <summary>
    /// 是否有未领取的提现奖励
    /// </summary>
    /// <returns></returns>
    public bool isWithdrawRedotShow()
    {
        return androidJavaClass_BusiSdk.CallStatic<bool>("isWithdrawRedotShow");
    }

    /// <summary>
    /// 提现
    /// </summary>
    /// <param name="id">配置id</param>
    /// <param name="successAction"></param>
    public void withdraw(int id, UnityAction<Withdrawal> successAction = null)
    {
        // Stored before the request is sent; the withdraw case in callback calls it once and then
        // clears it.
        withdrawSccessDo = successAction;
        androidJavaClass_BusiSdk.CallStatic("withdraw", id);
    }

    /// <summary>
    /// 提现记录
    /// </summary>
    /// <param name="page">页数--从0开始</param>
    /// <param name="withdrawalCallBackDo">提现回调结果</param>
    public void getWithdrawRecord(int page, UnityAction<WithdrawalCallBack> withdrawalCallBackDo = null)
    {
        // The parameter shadows the field, hence this. Pages count from 0, as the doc comment
        // states.
        this.withdrawalCallBackDo = withdrawalCallBackDo;
        androidJavaClass_BusiSdk.CallStatic("getWithdrawRecord", page);
    }
    #endregion

    #region 微信绑定
    /// <summary>
    /// 检查微信是否绑定
    /// </summary>
    /// <returns></returns>
    public bool isWXBind()
    {
        bool isbind = androidJavaClass_BusiSdk.CallStatic<bool>("isWXBind");
        Debug.LogError($"检查微信是否绑定接口=>{isbind}");
        return isbind;//已绑定
    }

    /// <summary>
    /// 微信绑定
    /// </summary>
    public void wxBind(Action action, UnityAction<bool, WXBind> sccessAction = null)
    {
        // Sends the WX_BIND event before every bind request; WXBind() sends the same event id.
        onEvent("WX_BIND");
        WxDo = action;
        WxBindSuccess = sccessAction;
        androidJavaClass_BusiSdk.CallStatic("wxBind");
    }
    #endregion

    #region 每日分红
    /// <summary>
    /// 判断今日是否有可分红
    /// </summary>
    /// <returns></returns>
    public bool isBonusShow()
    {
        return androidJavaClass_BusiSdk.CallStatic<bool>("isBonusShow");
    }

    /// <summary>
    /// 今日可以分红发红包
    /// </summary>
    /// <returns>红包币表示</returns>
    public string getBonusAmount()
    {   //每日分红接口--入口的金额显示=>
        // Returned as the SDK's string, not parsed into a number.
        string str = androidJavaClass_BusiSdk.CallStatic<string>("getBonusAmount");
        Debug.LogError($"每日分红接口--入口的金额显示=>{str}");
        return str;
    }
    #endregion

    #region 等级上报 order

    /// <summary>
    /// 上报等级
    /// </summary>
    /// <param name="level">等级</param>
    public void reportLevel(int level)
    {
        androidJavaClass_BusiSdk.CallStatic("reportLevel", level);
    }
    #endregion
    #region CD
    public long GetLimitedCd()
    {
        // Reads the native getCDRewardCD value.
        return androidJavaClass_BusiSdk.CallStatic<long>("getCDRewardCD");
    }
    #endregion
    #region 广告
    /// <summary>
    /// 播放视频
    /// </summary>
    /// <param name="actiondo">播放之后回调</param>
    /// <param name="actionUndo">播放失败回调 如果无法播放提示错误回调</param>
    public void PlayAutoSynAds(Action actiondo, Action actionUndo)
    {
        // These wrappers only fix the ad ids 1 to 5, 101 and 102, which showAd sends as both ad_id
        // and ad_source.
        showAd(1, actiondo, actionUndo);
    }
    public void PlayGetSynCointimes(Action actiondo, Action actionUndo)
    {
        showAd(2, actiondo, actionUndo);
    }
    public void PlayGetFirstRawBox(Action actiondo, Action actionUndo)
    {
        showAd(3, actiondo, actionUndo);
    }
    public void PlayGetSecondRawBox(Action actiondo, Action actionUndo)
    {
        showAd(4, actiondo, actionUndo);
    }
    public void PlayGetRevive(Action actiondo, Action actionUndo)
    {
        showAd(5, actiondo, actionUndo);
    }
    public void PlayGetAResecue(Action actiondo, Action actionUndo)
    {
        showAd(101, actiondo, actionUndo);
    }
    public void PlayGetAMad(Action actiondo, Action actionUndo)
    {
        showAd(102, actiondo, actionUndo);
    }


    #endregion
    #region 事件相关


    /// <summary>
    /// 接受toast通知前端
    /// </summary>
    /// <param name="toastDo">toast通知回调事件</param>
    public void InjectToastDo(UnityAction<string> toastDo)
    {
        // += means each call adds a listener; nothing in this class removes one.
        this.toastDo += toastDo;
    }


    public bool IsShowRedPoint()
    {
        // Makes the same native query as isWithdrawRedotShow, but any exception is swallowed and
        // reported as false, where isWithdrawRedotShow would let the exception propagate.
        try
        {
            return androidJavaClass_BusiSdk.CallStatic<bool>("isWithdrawRedotShow");
        }
        catch { return false; }

    }
    /// <summary>
    /// 红点刷新事件
    /// </summary>
    /// <param name="redPointDo"></param>
    public void InjectRedDo(UnityAction<bool> redPointDo)
    {
        this.withdrawRedDo += redPointDo;
    }
    /// <summary>
    /// 视频播on放事件
    /// </summary>
    /// <param name="videoDo"></param>
    public void InjectVideoDo(UnityAction videoDo)
    {
        this.videoDo += videoDo;
    }
    /// <summary>
    /// 红包币变化事件
    /// </summary>
    /// <param name="changeDo"></param>
    public void InjectBeansChangeDo(UnityAction<int, int> changeDo)
    {
        this.beansChangeDo += changeDo;
    }
    /// <summary>
    /// 红包领取成功
    /// </summary>
    /// <param name="Do"></param>
    public void InjectRedEnvDo(UnityAction Do)
    {
        this.redEnvDo += Do;
    }
    /// <summary>
    /// 提现执行
    /// </summary>
    /// <param name="Do"></param>
    public void InjectWithdrawDo(Action Do)
    {
        this.WithDrawDo += Do;
    }
    /// <summary>
    /// Unlike the Inject methods above, this field keeps only the latest handler rather than adding
    /// to a chain.
    /// </summary>
    UnityAction< Withdrawal> withdralResultTempAction;
    public void InjectWitidrawTempDo(UnityAction<Withdrawal> resultAction)
    {
        withdralResultTempAction = null;
        withdralResultTempAction = resultAction;
    }
    #endregion
    #region 临时打点
    /// <summary>
    /// 弹窗打点
    /// </summary>
    /// <param name="sourceId"></param>
    public void PopOpen(string sourceId)
    {
        // The popup events pass sourceId through the two-argument onEvent, so the native side
        // receives it inside a source field.
        onEvent("PopOpen", sourceId);
    }
    /// <summary>
    /// 弹窗关闭打点
    /// </summary>
    /// <param name="sourceId"></param>
    public void PopClose(string sourceId)
    {
        onEvent("PopClose", sourceId);
    }
    /// <summary>
    /// 免费打点
    /// </summary>
    /// <param name="sourceId">来源</param>
    public void PopFree(string sourceId)
    {
        onEvent("PopFree", sourceId);
    }
    /// <summary>
    ///等级打点
    /// </summary>
    /// <param name="level">等级</param>
    public void Level(string level)
    {
        // Takes the level as a string and sends an event; it does not call reportLevel.
        onEvent("Level", level);
    }
    /// <summary>
    /// 提现打开
    /// </summary>
    public void CashPopOpen()
    {
        onEvent("cashPopOpen");
    }
    /// <summary>
    /// 提现关闭
    /// </summary>
    public void CashPopClose()
    {
        onEvent("cashPopClose");
    }
    /// <summary>
    /// 提现失败点
    /// </summary>
    public void CashPopInBtnFailCli()
    {
        // The withdraw case in callback already sends these same event ids, based on the reply
        // code.
        onEvent("cashPopInBtnFailCli");
    }
    /// <summary>
    /// 提现成功打点
    /// </summary>
    public void CashPopInBtnSucCli()
    {
        onEvent("cashPopInBtnSucCli");
    }
    /// <summary>
    /// 微信绑定打点
    /// </summary>
    public void WXBind()
    {
        onEvent("WX_BIND");
    }
    /// <summary>
    /// 复活打点
    /// </summary>
    public void Revive()
    {
    }
    #endregion 
    public struct PlayPoint
    {
        public string action;
        public string source;

        public PlayPoint(string _action, string _source)
        {
            action = _action;
            source = _source;
        }
    }
    public class GameLoadPackage
    {
        public string userId;
        public string wx_uname;
        public string wx_uavatar;
        public string pp_ver;
    }
    public class ADConfig
    {
        public string ad_id;
        public string ad_type;
        public string ad_source;
    }
    /// <summary>
    /// Filled by Newtonsoft, which matches public field names to JSON keys. The SerializeField
    /// attributes only affect Unity's own serializer.
    /// </summary>
    public struct GetRedPacket
    {
        [SerializeField]
        public string configId;
        [SerializeField]
        public int value;
        [SerializeField]
        public int videovalue;
        [SerializeField]
        public int sourceId;
        [SerializeField]
        public int type;
        [SerializeField]
        public int rid;
        [SerializeField]
        public bool closeable;
        [SerializeField]
        public int doublevalue;
        /// <summary>
        /// 默认内部打印
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Lists all eight fields in declaration order for log output.
            return string.Format("configId:{0},Value:{1},videovalue:{2},sourceId:{3},type:{4},rid:{5},closeable:{6},doublevalue:{7}", configId, value, videovalue, sourceId, type, rid, closeable, doublevalue);
        }
    }

    /// <summary>
    /// Marked Serializable so JsonUtility writes the source field; the two-argument onEvent is its
    /// only user in this class.
    /// </summary>
    [Serializable]
    public struct EventSource
    {
        [SerializeField]
        public string source;
    }
}
public class SampleSecret
{
    public static string decode(byte[] _in, int _key)
    {
        // Splits _key into four bytes, lowest first: a _key of 0x01020304 gives key {4, 3, 2, 1}.
        int[] key = new int[4];
        key[0] = _key & 0xFF;
        key[1] = (_key & 0xFF00) >> 8;
        key[2] = (_key & 0xFF0000) >> 16;
        // The long mask keeps the top byte in the range 0 to 255 even when _key is negative,
        // because the int is widened to long before masking.
        key[3] = (int)((_key & 0xFF000000L) >> 24);

        byte[] output = new byte[_in.Length];
        int i = 0;
        bool jj = true;
        while (jj)
        {

            // Byte i is XORed with key[i % 4], so the key repeats every four bytes. With the key
            // above, input {0x05, 0x05} gives {0x01, 0x06}.
            for (int j = 0; j < 4; j++)
            {
                output[i] = (byte)(_in[i] ^ key[j]);
                i++;
                // The flag stops the outer loop once the last byte is written, even partway
                // through a group of four.
                if (i >= _in.Length)
                {
                    jj = false;
                    break;
                }
            }
        }

        // The XORed bytes are read as UTF-8; any sequence that is not valid UTF-8 becomes a
        // replacement character.
        return Encoding.UTF8.GetString(output, 0, output.Length);
    }
}
