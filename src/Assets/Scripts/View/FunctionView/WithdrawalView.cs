/*
 * Drives the withdrawal panel, which has two option tabs (new-player exchange cells under
 * NewItems, unlimited cells under NoItems) and a history page. Awake collects the cell buttons
 * from the hierarchy. OnEnable pauses the game, animates the panel in and calls Refrefresh, which
 * takes the WithdrawAction from RedEnvelopeManager and redraws the balance, the WeChat state and
 * both tabs from its configs. Every selection writes withdrawAction.withdrawId. Withdrawal replies
 * come back through the handler registered with GartaLioCallback in Start, which shows the message
 * and refreshes.
 */
using DG.Tweening;
using RedEnv;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class WithdrawalView : MonoBehaviour
{
    /// <summary>
    ///积分兑换按钮
    /// </summary> ///
    public List<Button> NewWithdrawalList = new List<Button>();
    //积分剩余次数提示物体
    public List<GameObject> NewOptionTipList = new List<GameObject>();
    /// <summary>
    /// Filled in Awake from NoItems' children in hierarchy order.
    /// </summary>
    public List<Button> NoWithdrawalList = new List<Button>();

    //下拉框收起
    public Button CloseBtn;
    //充值余额
    public Text Balance;
    //充值余额显示
    public Text BalanceCalText;
    //提现记录按钮
    public Button RecordBtn;
    //微信按钮
    public Button WeChatBtn;
    //积分兑换按钮
    public Button NewPoint;

    public GameObject NewItems;

    public Button NoPoint;

    public GameObject NoItems;

    //小箭头
    public Image ArrowTog;
    //扶郎的余额
    public Text FuBalance;
    //扶郎兑换何玉额显示
    public Text WithdrawalFu;
    //提现按钮
    public Button WithdrawalBtn;

    /// <summary>
    /// 提现界面
    /// </summary>
    public GameObject Withdrawal;
    /// <summary>
    /// 记录界面
    /// </summary>
    public GameObject Record;
    /// <summary>
    /// 记录内容
    /// </summary>
    public GameObject RecordContent;
    /// <summary>
    /// 记录关闭按钮
    /// </summary>
    public Button RecordCloseBtn;

    //当前物品上IDindex
    public int curNewItemIndex = -1;
    /// <summary>
    /// curNewItemIndex is a position in NewWithdrawalList, while curNoItemIndex holds a config id;
    /// -1 means nothing is chosen yet.
    /// </summary>
    public int curNoItemIndex = -1;

    //记录预制体
    private GameObject RecordPre;

    //提现数据来源
    public WithdrawAction withdrawAction;
    //当前金额
    int BalanceNum;

    //当前打开的是哪个界面
    private bool IsUnlimitedPage;

    //当前一个选项都木有选中
    bool isNoSelect = false;
    int unLimitedId = -1;

    private Dictionary<Button, int> List01Dic = new Dictionary<Button, int>();

    private void Awake()
    {
        // Each NewItems child needs a Button on itself and its tip object as second child. This
        // order is the index that cells pass to SelectNewButton and that matches the config list.
        for (int i = 0; i < NewItems.transform.childCount; i++)
        {
            NewWithdrawalList.Add(NewItems.transform.GetChild(i).GetComponent<Button>());
            NewOptionTipList.Add(NewItems.transform.GetChild(i).GetChild(1).gameObject);
        }

        for (int i = 0; i < NoItems.transform.childCount; i++)
        {
            NoWithdrawalList.Add(NoItems.transform.GetChild(i).GetComponent<Button>());
        }
        RecordPre = Resources.Load<GameObject>("UIPrefab/RecordPre");
    }
    private void Start()
    {
        // Undoes OnEnable: ContinueGame pairs with the PauseGame there, and deactivating lets the
        // next open run OnEnable again.
        CloseBtn.onClick.AddListener(delegate ()
        {
            MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio13);

            //恢复游戏相关内容
            MonoSingleton<Game>.Instance.ContinueGame();
            //恢复广告相关内容
            GartaLioCallback.instance.CashPopClose();
            gameObject.SetActive(false);
        });
        RecordBtn.onClick.AddListener(delegate ()
        {
            MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio13);
            //请求提现历史记录
            withdrawAction.GetWithdrawlRecord((x) => {
                InitRecordData();
                Record.SetActive(true);
                Withdrawal.SetActive(false);
            });
        });
        WeChatBtn.onClick.AddListener(delegate ()
        {
            MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio13);
            //绑定微信
            withdrawAction.WXBind((isSuccess, wxBind) =>
            {
                //请求绑定成功，则刷新按钮显示；
                if (wxBind != null && wxBind.code == 0)
                {
                    // Only a non-null reply with code 0 counts as bound. The button is then
                    // relabelled, disabled and greyed, as InitData does for an account that is
                    // already bound.
                    WeChatBtn.transform.GetChild(0).GetComponent<Text>().text = "已绑定";
                    WeChatBtn.enabled = false;
                    WeChatBtn.GetComponent<Image>().material = Resources.Load<Material>("Materials/GreyImage");
                    MonoSingleton<UIManager>.GetSingleton().ShowTip("微信绑定成功");
                    MonoSingleton<DebuggerUIManager>.Instance.DebugLog("微信绑定成功");
                    return;
                }
                // A failed reply shows the server's msg, while a null reply shows no tip and is
                // only logged.
                if (wxBind != null)
                {
                    MonoSingleton<UIManager>.GetSingleton().ShowTip(wxBind.msg);
                }

                MonoSingleton<DebuggerUIManager>.Instance.DebugLog(string.Format("微信绑定失败,回调消息：{0}", wxBind));
            });
        });

        NewPoint.onClick.AddListener(InitNewPoint);
        NoPoint.onClick.AddListener(UnLimitPanel);
        // Whether this button is clickable is decided by RefreshButtons, RefreshUnlimitButtons and
        // SetNewButtonsHide.
        WithdrawalBtn.onClick.AddListener(delegate ()
        {
            MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio13);
            withdrawAction.Withdraw(null);
        });
        RecordCloseBtn.onClick.AddListener(delegate ()
        {
            MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio13);
            Record.SetActive(false);
            Withdrawal.SetActive(true);
        });

        // Registered once here; replies are handled only while the panel is active.
        GartaLioCallback.instance.InjectWitidrawTempDo(x => {
            if (this.gameObject.activeSelf)
            {
                ResultActionFullInfo(x);
            }
        });
    }
    /// <summary>
    /// On first activation Unity calls OnEnable before Start, so the first refresh runs before the
    /// button listeners and the reply handler are registered.
    /// </summary>
    private void OnEnable()
    {
        //暂停游戏
        MonoSingleton<Game>.Instance.PauseGame();
        transform.GetChild(0).transform.localScale = Vector3.zero;
        // Scales child 0 from zero to full size over 0.5 s; SetUpdate(true) makes DOTween use
        // unscaled time, so Time.timeScale does not affect it.
        transform.GetChild(0).transform.DOScale(1, 0.5f).SetUpdate(true);

        //初始化按钮
        InitButtons();
        InitUnlimitedButtons();

        //刷新
        Refrefresh();

    }

    //刷新
    private void Refrefresh()
    {
        // withdrawAction must be fetched first, because InitData and both refresh methods read it.
        // Both tabs are redrawn whichever one is showing.
        withdrawAction = MonoSingleton<RedEnvelopeManager>.GetSingleton().GetWithdrawAction();
        InitData();
        RefreshButtons();
        RefreshUnlimitButtons();
    }
    //更新数据
    private void InitData()
    {

        BalanceNum = withdrawAction.GetRedEnveCount();
        Balance.text = BalanceNum.ToString();
        // Two decimals, so 1.5 yuan shows as 约：1.50元.
        BalanceCalText.text = "约：" + withdrawAction.GetYuan().ToString("F2") + "元";
        MonoSingleton<UIManager>.GetSingleton().FundsItem.UpdateCoin();

        //微信按钮是否显示
        if (withdrawAction.IsWxBinded())
        {
            WeChatBtn.transform.GetChild(0).GetComponent<Text>().text = "已绑定";
            WeChatBtn.enabled = false;
            WeChatBtn.GetComponent<Image>().material = Resources.Load<Material>("Materials/GreyImage");
        }
        else
        {
            WeChatBtn.transform.GetChild(0).GetComponent<Text>().text = "绑微信";
            WeChatBtn.enabled = true;
        }

    }

    //切换到积分兑换的界面
    private void InitNewPoint()
    {
        // Cleared first so that SwitchCurrentUnlimitButtonID ignores clicks and
        // RefreshUnlimitButtons leaves the withdraw button to RefreshButtons.
        IsUnlimitedPage = false;

        MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio13);
        this.withdrawAction.SetNewPlayerWithdrawID();

        NewItems.SetActive(true);
        NoItems.SetActive(false);
        // x -275 puts the arrow under this tab; UnLimitPanel moves it to -50.
        ArrowTog.GetComponent<RectTransform>().anchoredPosition = new Vector2(-275, 116);

        NewPoint.GetComponent<Image>().sprite = Resources.Load<Sprite>("UISprite/Withdrawal/Opt_true");
        NoPoint.GetComponent<Image>().sprite = Resources.Load<Sprite>("UISprite/Withdrawal/Opt_none");


        NoPoint.transform.GetChild(0).GetComponent<Text>().color = new Color(0.97f, 0.85f, 0.6f, 1);
        NewPoint.transform.GetChild(0).GetComponent<Text>().color = new Color(1, 1, 1, 1);

        SetWithdrawalFuShow(true);

        RefreshButtons();
    }

    //切换到无限瓜分的界面
    private void UnLimitPanel()
    {
        // Set before RefreshUnlimitButtons, which highlights a cell and updates the withdraw
        // button only while this is true.
        IsUnlimitedPage = true;
        MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio13);
        ArrowTog.GetComponent<RectTransform>().anchoredPosition = new Vector2(-50, 116);
        NewItems.SetActive(false);
        NoItems.SetActive(true);

        NewPoint.GetComponent<Image>().sprite = Resources.Load<Sprite>("UISprite/Withdrawal/Opt_none");
        NewPoint.transform.GetChild(0).GetComponent<Text>().color = new Color(0.97f, 0.85f, 0.6f, 1);


        NoPoint.GetComponent<Image>().sprite = Resources.Load<Sprite>("UISprite/Withdrawal/Opt_true");
        NoPoint.transform.GetChild(0).GetComponent<Text>().color = new Color(1, 1, 1, 1);
        //返利示意文字是显示还是隐藏
        SetWithdrawalFuShow(false);

        RefreshUnlimitButtons();

    }
    //刷新提现记录
    public void InitRecordData()
    {
        //清除记录
        for (int i = 0; i < RecordContent.transform.childCount; i++)
        {
            // Unity defers Destroy to the end of the frame, so childCount does not shrink during
            // this loop, and new items sit beside the old ones until then.
            Destroy(RecordContent.transform.GetChild(i).gameObject);
        }
        //重新生成记录
        int count = withdrawAction.withdrawalCallBack.data.Count;
        for (int i = 0; i < count; i++)
        {
            GameObject recorditem = Instantiate(RecordPre, RecordContent.transform);
            // A null clone skips all remaining records.
            if (recorditem == null)
                return;
            recorditem.GetComponent<RecordItem>().Record = withdrawAction.withdrawalCallBack.data[i];
            recorditem.SetActive(true);
        }
    }

    //提现返回结果
    private void ResultActionFullInfo(Withdrawal withdrawal)
    {
        // The server msg is always shown, and code 0 counts as success. Refrefresh runs either
        // way, so the balance and remaining counts are current.
        MonoSingleton<UIManager>.GetSingleton().ShowTip(withdrawal.msg);
        if (withdrawal.code == 0)
        {
            MonoSingleton<UIManager>.GetSingleton().FundsItem.ShowRedDot(false);
            //提现成功
            GartaLioCallback.instance.CashPopInBtnSucCli();

        }
        else
        {
            //提现失败
            GartaLioCallback.instance.CashPopInBtnFailCli();
        }
        Refrefresh();
    }

    //提现返回结果
    private void ResultAction(int resultCode)
    {
        // Code to tip: 0–2 cannot withdraw, 3 WeChat not bound, 4 success, 5 check network, 6
        // balance too low. Only 4 refreshes and reports success; other values do nothing.
        switch (resultCode)
        {
            case 0:
            case 1:
            case 2:
                MonoSingleton<UIManager>.GetSingleton().ShowTip("无法提现");
                GartaLioCallback.instance.CashPopInBtnFailCli();
                break;
            case 3:
                MonoSingleton<UIManager>.GetSingleton().ShowTip("微信没有绑定");
                GartaLioCallback.instance.CashPopInBtnFailCli();
                break;
            case 4:
                MonoSingleton<UIManager>.GetSingleton().ShowTip("提现成功");
                Refrefresh();
                MonoSingleton<UIManager>.GetSingleton().FundsItem.ShowRedDot(false);
                //提现成功
                GartaLioCallback.instance.CashPopInBtnSucCli();
                break;
            case 5:
                MonoSingleton<UIManager>.GetSingleton().ShowTip("请检查网络连接");
                GartaLioCallback.instance.CashPopInBtnFailCli();
                break;
            case 6:
                MonoSingleton<UIManager>.GetSingleton().ShowTip("余额不足，无法提现");
                GartaLioCallback.instance.CashPopInBtnFailCli();
                break;
        }
    }
    //切换界面显示文字显示
    private void SetWithdrawalFuShow(bool isShow)
    {
        // WithdrawalFu is shown only on the new-player tab, and showing it also calls
        // SetNewPlayerWithdrawID.
        WithdrawalFu.gameObject.SetActive(isShow);
        if (isShow)
            this.withdrawAction.SetNewPlayerWithdrawID();
    }

    #region 积分兑换部分

    //初始化按钮
    private void InitButtons()
    {
        foreach (var b in NewWithdrawalList)
            b.GetComponent<WithDrawNewPlayerCellButton>().Init(this);
    }
    //刷新按钮
    private void RefreshButtons()
    {
        List<WithdrawConfigs> configs = this.withdrawAction.GetNewPlayerConfigs();
        this.withdrawAction.SetNewPlayerWithdrawID();
        // Everything is hidden first so that slots beyond configs.Count stay hidden.
        for (int i = 0; i < NewWithdrawalList.Count; i++)
        {
            NewWithdrawalList[i].gameObject.SetActive(false);
        }
        // Without real data, the tab shows no cells and a greyed, disabled withdraw button.
        if (!withdrawAction.isDataReal)
        {
            SetNewButtonsHide();
            return;
        }
        //此时按钮长度已经是充值配置槽的长度。
        for (int i = 0; i < configs.Count; i++)
        {
            // Requires configs.Count <= NewWithdrawalList.Count; otherwise indexing throws
            // ArgumentOutOfRangeException.
            NewWithdrawalList[i].gameObject.SetActive(true);
        }

        for (int i = 0; i < configs.Count; i++)
        {
            NewWithdrawalList[i].GetComponent<WithDrawNewPlayerCellButton>().BindID(configs[i].id);
            NewWithdrawalList[i].GetComponent<WithDrawNewPlayerCellButton>().SetShow(configs[i].balance, configs[i].residue);
        }
        List<int> indexOfNoZero = new List<int>();
        // Residue above zero gives state 2. Zero or less gives state 0, with the
        // come-back-tomorrow tip only when daysUp is 1.
        for (int i = 0; i < configs.Count; i++)
        {
            if (configs[i].residue > 0)
            {
                indexOfNoZero.Add(i);
            }
            if (configs[i].residue <= 0)
            {
                if (configs[i].daysUp == 1)
                {
                    NewWithdrawalList[i].GetComponent<WithDrawNewPlayerCellButton>().SetView(0, true);
                }
                else
                    NewWithdrawalList[i].GetComponent<WithDrawNewPlayerCellButton>().SetView(0, false);
            }
            else
            {
                NewWithdrawalList[i].GetComponent<WithDrawNewPlayerCellButton>().SetView(2, true);
            }
        }
        //数据初始化？如果数据不符合情况或没有符合条件的选项。则直接显示第一项。
        if (curNewItemIndex < 0)
        {
            // Keeps the earlier choice while it is still usable, otherwise takes the first config
            // with residue above zero. Residues [0,3,2] from -1 give 1; later [0,0,2] turns 1 into
            // 2; [0,0,0] gives -1.
            curNewItemIndex = configs.FindIndex(x => x.residue > 0);
        }

        if (curNewItemIndex < 0 || curNewItemIndex >= configs.Count || configs[curNewItemIndex].residue <= 0)
            curNewItemIndex = configs.FindIndex(x => x.residue > 0);

        // A valid choice is highlighted and enables withdrawing; no choice leaves the button
        // greyed and disabled.
        if (curNewItemIndex >= 0)
        {
            withdrawAction.withdrawId = configs[curNewItemIndex].id;
            SelectNewButton(curNewItemIndex);
            WithdrawalBtn.enabled = true;
            WithdrawalBtn.GetComponent<Image>().material = null;
        }
        else
        {
            WithdrawalBtn.GetComponent<Image>().material = Resources.Load<Material>("Materials/GreyImage");
            WithdrawalBtn.enabled = false;
        }
    }
    //切换选中效果
    public void SelectNewButton(int index)
    {
        // Redraws every cell by the same residue rules as RefreshButtons, then marks the chosen
        // index as state 1 and copies its bound id into withdrawId. Exhausted cells cannot reach
        // this by click, since SetView(0) disables their Button.
        List<WithdrawConfigs> configs = withdrawAction.GetNewPlayerConfigs();
        curNewItemIndex = index;
        for (int i = 0; i < configs.Count; i++)
        {
            if (configs[i].residue <= 0)
            {
                if (configs[i].daysUp == 1)
                    NewWithdrawalList[i].GetComponent<WithDrawNewPlayerCellButton>().SetView(0, true);
                else
                    NewWithdrawalList[i].GetComponent<WithDrawNewPlayerCellButton>().SetView(0, false);
            }
            else
            {
                NewWithdrawalList[i].GetComponent<WithDrawNewPlayerCellButton>().SetView(2, true);
            }
        }
        NewWithdrawalList[index].GetComponent<WithDrawNewPlayerCellButton>().SetView(1, true);
        this.withdrawAction.withdrawId = NewWithdrawalList[index].GetComponent<WithDrawNewPlayerCellButton>().bindID;
        UnityEngine.Debug.Log(this.withdrawAction.withdrawId);
    }

    public void PleaseGetRightReward(int bindID)
    {
        // Calls SetNewPlayerWithdrawID, then compares the resulting withdrawId with bindID. A
        // match returns silently; otherwise a tip asks the player to withdraw GetCurrentIdYuan's
        // amount first.
        this.withdrawAction.SetNewPlayerWithdrawID();
        if(this.withdrawAction.withdrawId== bindID)
        {
            return ;
        }
        MonoSingleton<UIManager>.GetSingleton().ShowTip(string.Format("请先提现{0}元", this.withdrawAction.GetCurrentIdYuan()));
    }
    #endregion

    #region 无限瓜分部分
    //初始化按钮
    private void InitUnlimitedButtons()
    {
        foreach (var b in NoWithdrawalList)
            b.GetComponent<WithDrawUnLimitCellButton>().Init(this);
    }
    //刷新按钮
    private void RefreshUnlimitButtons()
    {

        // Uses the same hide-then-show pattern, so configs.Count must not exceed
        // NoWithdrawalList.Count.
        List<WithdrawConfigs> configs = withdrawAction.GetUnlimitedConfigs();
        for (int i = 0; i < NoWithdrawalList.Count; i++)
        {
            NoWithdrawalList[i].gameObject.SetActive(false);
        }
        if (!withdrawAction.isDataReal)
        {
            for (int i = 0; i < NoWithdrawalList.Count; i++)
            {
                NoWithdrawalList[i].gameObject.SetActive(false);
            }
            return;
        }
        //此时按钮长度已经是充值配置槽的长度。
        for (int i = 0; i < configs.Count; i++)
        {
            NoWithdrawalList[i].gameObject.SetActive(true);
        }

        for (int i = 0; i < configs.Count; i++)
        {
            // float.Parse throws FormatException on a non-numeric balance and reads it with the
            // current culture's decimal separator.
            NoWithdrawalList[i].GetComponent<WithDrawUnLimitCellButton>().BindIdWithNum(configs[i].id, float.Parse(configs[i].balance));
        }
        // The first refresh selects the first config's id (ids [5,6,7] give 5). Later refreshes
        // reapply the stored id, and if it matches no cell, every cell shows the unselected
        // sprite.
        if (curNoItemIndex == -1 && configs.Count > 0)
        {
            curNoItemIndex = configs[0].id;
            SwitchCurrentUnlimitButtonID(curNoItemIndex);
        }
        else
        {
            SwitchCurrentUnlimitButtonID(curNoItemIndex);
        }
        // On the new-player tab, RefreshButtons owns the withdraw button. isDataReal is already
        // true here, so only an empty config list greys it.
        if (!IsUnlimitedPage)
            return;
        if (withdrawAction.isDataReal && configs.Count > 0)
        {
            WithdrawalBtn.GetComponent<Button>().enabled = true;
            WithdrawalBtn.GetComponent<Image>().material = null;
        }
        else
        {
            WithdrawalBtn.GetComponent<Image>().material = Resources.Load<Material>("Materials/GreyImage");
            WithdrawalBtn.enabled = false;
        }

    }
    //切换本界面当前选择ID
    public void SwitchCurrentUnlimitButtonID(int bindID)
    {
        // On the new-player tab this returns before touching curNoItemIndex or withdrawId, so the
        // new-player selection is kept.
        if (!IsUnlimitedPage)
            return;
        curNoItemIndex = bindID;
        withdrawAction.withdrawId = bindID;
        foreach (var b in NoWithdrawalList)
        {
            if (b.GetComponent<WithDrawUnLimitCellButton>().bindId != bindID)
                b.GetComponent<Image>().sprite = Resources.Load<Sprite>("UISprite/Withdrawal/Tog_none");
            else
                b.GetComponent<Image>().sprite = Resources.Load<Sprite>("UISprite/Withdrawal/Tog_true");
        }
    }
    #endregion


    /// <summary>
    /// 初始化没有数据的积分兑换界面。
    /// </summary>
    private void SetNewButtonsHide()
    {
        // Used when withdrawAction has no real data.
        for (int i = 0; i < NewWithdrawalList.Count; i++)
        {
            NewWithdrawalList[i].gameObject.SetActive(false);
        }
        WithdrawalBtn.GetComponent<Image>().material = Resources.Load<Material>("Materials/GreyImage");
        WithdrawalBtn.enabled = false;
    }
}
