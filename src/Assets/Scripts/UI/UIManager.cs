/*
 * Acts as the scene-wide UI hub, reached through MonoSingleton<UIManager>.GetSingleton() by this
 * and other scripts: it holds panels and widgets assigned in the Inspector and exposes Show
 * methods that toggle them, play a sound and pass data in. Start builds the equipment lookup and
 * loads the break prefab, so calls that use them must come after it. Coroutines run the
 * black-screen fade and fly-in effects, while Update runs automatic merging on the LatticeItem
 * grid each unpaused frame, using two temporary lists to keep items and cells that are
 * mid-animation out of new merges.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using RedEnv;
using System;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIManager : MonoSingleton<UIManager>
{
   
    [Header("是否开启作弊")]
    public bool IsCheat;

    #region 预制
    public CheatView CheatView;
    public Canvas UIRoot;
    public Camera UICamera;
    public GameObject TopUI;
    public GameObject Equip;
    /// <summary>
    /// Maps each EquipItem under Equip by its EquipType name; SetEquipItemActive looks items up
    /// here.
    /// </summary>
    public Dictionary<string, EquipItem> m_EquipItemsDic = new Dictionary<string, EquipItem>();
    public GameObject BottomUI;

    //上面的主角信息组件
    public MapView MapUI;
    public BattleView BattleUI;
    public HeadItem HeadItem;
    public MapItem MapItem;
    public LevelItem LevelItem;
    public PropItem PropItem;
    public FundsItem FundsItem;
    public DividendsItem DividendsItem;

    //下面的合成装备组件
    public LatticeItem m_LatticeItem;
    public BuyItem m_BuyItem;
    public AutoItem m_AutoItem;

    //存放HP条的父物体
    public CanvasGroup Black;
    public Transform HPGroup;
    public Transform DialogGroup;
    public Transform RedGroup;
    #endregion


    #region 其他弹窗
    public ShortageView ShortageUI;
    public ResultView VictoryUI;
    public ResultView DefeatUI;

    public LoadView LoadUI;
    public PreView PreUI;

    public EquipView EquipUI;
    public GuideView GuideUI;
    public SelectBoxView SelectBoxUI;

    public GetRedView GetRedUI;

    #endregion

    public TipItem TipItem;
    public Button ClickBtn;

    public GameObject m_DropRedPre;

    private void Start()
    {
        if (IsCheat)
        {
            CheatView.gameObject.SetActive(true);
        }
        else
        {
            CheatView.gameObject.SetActive(false);
        }
        // Dictionary.Add throws on a repeated key, so two children with the same EquipType stop
        // Start here; each child also needs an EquipItem component.
        for (int i = 0; i < Equip.transform.childCount; i++)
        {
            m_EquipItemsDic.Add(Equip.transform.GetChild(i).GetComponent<EquipItem>().EquipType.ToString(), Equip.transform.GetChild(i).GetComponent<EquipItem>());
        }
        MapItem.GetComponent<Button>().onClick.AddListener(() => {
            MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio10);
            MapUI.gameObject.SetActive(true);
        });

        ClickBtn.onClick.AddListener(() => {
        });

        // Loaded here and only read by ShowBreakItem, so that method must not run before Start.
        BreakItemPre = Resources.Load<GameObject>("UIPrefab/BreakItem");
    }

    public void ShowDividendsItem(bool isOpen,bool isGuide)
    {
        DividendsItem.gameObject.SetActive(isOpen);
        DividendsItem.finger.SetActive(isGuide);
    }

    public void ShowRedPacket(int coinNum,int multiplier = 2)
    {
        MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio10);
        // Uses the action registered for RedEnveActionType.Empty, unlike the overloads below that
        // receive a caller's action.
        GetRedUI.ActionBase = RedEnvelopeManager.GetSingleton().GetRedEnveAction(RedEnveActionType.Empty);
        GetRedUI.SetCoinNum(coinNum,multiplier);
        // The first child starts at zero scale before the view is activated.
        GetRedUI.transform.GetChild(0).localScale = Vector3.zero;
        GetRedUI.gameObject.SetActive(true);
    }
    //传入红包行为实例
    public void ShowRedPacketGetActionBase(RedEnveActionBase actionBase)
    {
        GetRedUI.ActionBase = actionBase;
        // This overload always sets IsCloseToContinue and clears BoxRedGo; the two-argument one
        // below leaves BoxRedGo as it was.
        GetRedUI.IsCloseToContinue = true;
        GetRedUI.BoxRedGo = null;
        MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio10);
        GetRedUI.gameObject.SetActive(true);

    }
    //传入红包行为实例并设置是否隐藏后自动关闭
    public void ShowRedPacketGetActionBase(RedEnveActionBase actionBase,bool isCloseToContinue)
    {
        GetRedUI.ActionBase = actionBase;
        GetRedUI.IsCloseToContinue = isCloseToContinue;
        MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio10);
        GetRedUI.gameObject.SetActive(true);
    }

    //显示选择宝箱界面
    public void ShowSelectBoxView()
    {
        SelectBoxUI.gameObject.SetActive(true);
    }

    //显示提示界面
    public void ShowTip(string str)
    {
        TipItem.gameObject.SetActive(true);
        TipItem.ShowTip(str);
    }

    private GameObject BreakItemPre;
    //显示破防UI
    public void ShowBreakItem()
    {
        // The spawned item is parented to this object and destroyed from the completion callback
        // of the UIDGTools tween.
        GameObject go = Instantiate<GameObject>(BreakItemPre, transform);
        MonoSingleton<UIDGTools>.GetSingleton().DOTweenToUnScaled(2, 0, () => {
            Destroy(go);
        });
    }

    //ClickBtn的显示和隐藏
    public void ShowMaskBtn(bool isShow)
    {
        ClickBtn.gameObject.SetActive(isShow);
    }

    //显示关卡数
    public void ShowLevelData(int level)
    {
        LevelItem.ShowLevelText(level);
    }
    /// <summary>
    /// Static events: callbacks are added here and removed after they run, and the coroutines only
    /// invoke a callback while the matching event still has a subscriber.
    /// </summary>
    public static event UnityAction UIBlackEvent;
    public static event UnityAction OnBlackEvent;
    //显示黑屏
    public void ShowBlackScreen(float blackTime, UnityAction onFinishAction,float aniTime = 1)
    {
        UIBlackEvent += onFinishAction;
        StartCoroutine(IEBlackScreen(blackTime, onFinishAction, aniTime));
    }

    private System.Collections.IEnumerator IEBlackScreen(float blackTime, UnityAction onFinishAction, float aniTime = 1)
    {
        Black.transform.SetAsLastSibling();
        Black.DOFade(1, aniTime);

        // Each fade wait is at least one second; e.g. blackTime 2 and aniTime 0.5 give 1 + 2 + 1 =
        // 4 seconds before onFinishAction.
        yield return new WaitForSeconds(Mathf.Max(1, aniTime));
        yield return new WaitForSeconds(blackTime);

        Black.DOFade(0, aniTime);
        yield return new WaitForSeconds(Mathf.Max(1, aniTime));
        Black.transform.SetAsFirstSibling();
        // The callback is invoked directly, not through the event, then removed, so each
        // ShowBlackScreen call runs its own onFinishAction at most once.
        if (UIBlackEvent != null)
        {
            onFinishAction?.Invoke();
            UIBlackEvent -= onFinishAction;
        }
    }

    //事件重载， onBlackAction是当所有ui变黑后要做的事情
    public void ShowBlackScreen(float blackTime, UnityAction onBlackAction, UnityAction onFinishAction, float aniTime = 1)
    {
        UIBlackEvent += onFinishAction;
        OnBlackEvent += onBlackAction;
        StartCoroutine(IEBlackScreen(blackTime, onBlackAction, onFinishAction, aniTime));
    }


    private System.Collections.IEnumerator IEBlackScreen(float blackTime, UnityAction onBlackAction, UnityAction onFinishAction, float aniTime = 1)
    {
        Black.transform.SetAsLastSibling();
        Black.DOFade(1, aniTime);
        yield return new WaitForSeconds(Mathf.Max(1, aniTime));

        // onBlackAction runs once the overlay is fully opaque, before the blackTime wait, so scene
        // changes made there stay hidden.
        if (OnBlackEvent != null)
        {
            onBlackAction?.Invoke();
            OnBlackEvent -= onBlackAction;
        }
        yield return new WaitForSeconds(blackTime);

        Black.DOFade(0, aniTime);
        yield return new WaitForSeconds(Mathf.Max(1, aniTime));
        Black.transform.SetAsFirstSibling();
        if (UIBlackEvent != null)
        {
            onFinishAction?.Invoke();
            UIBlackEvent -= onFinishAction;
        }
        
    }

    //添加跟随角色的血量条
    public HPItem AddBloodUI(Actor actor)
    {
        string str = "";
        // A Player component selects the HP_Player prefab and also binds the head widget to this
        // actor; any other actor gets HP_Monster.
        if (actor.GetComponent<Player>() != null)
        {
            str = "Player";
            HeadItem.m_Actor = actor;
        }
        else
        {
            str = "Monster";
        }

        // The bar is parented under HPGroup and given the actor only if the prefab carries an
        // HPItem; otherwise the returned value is null.
        HPItem hpItem = Instantiate(Resources.Load<GameObject>("UIPrefab/HP_" + str), MonoSingleton<UIManager>.GetSingleton().HPGroup).GetComponent<HPItem>();

        if (hpItem != null)
        {
            hpItem.SetActor(actor);
        }

        return hpItem;
    }

    public void ShowResultView(bool isVictory,float time, UnityAction onFinishAction)
    {
        if (isVictory)
        {
            MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio06);
            // Victory keeps the music but caps it at 0.2 volume; defeat stops it outright.
            if (MonoSingleton<AudioManager>.GetSingleton().musicVolume > 0.2f)
            {
                MonoSingleton<AudioManager>.GetSingleton().SetVolume(MonoSingleton<AudioManager>.GetSingleton().curBgType, 0.2f);
            }
            VictoryUI.gameObject.SetActive(true);
            VictoryUI.ShowTime(time, onFinishAction);
        }
        else
        {
            MonoSingleton<AudioManager>.GetSingleton().StopBg();
            MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio07);
            DefeatUI.gameObject.SetActive(true);
            DefeatUI.ShowTime(time, onFinishAction);
        }
    }

    public void ShowShortageView()
    {
        MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio10);
        ShortageUI.gameObject.SetActive(true);
    }

    //设置道具的等级显示
    public void SetEquipItemActive(string str)
    {
        // The key must be an EquipType name present in m_EquipItemsDic, or the indexer throws
        // KeyNotFoundException.
        m_EquipItemsDic[str].SetAllData();
    }

    //飞到道具栏上的飞入效果
    public void ShowFlyProp(GameObject go, int id, int Num)
    {
        go.transform.SetParent(transform);
        StartCoroutine(IEFlyProp(go, id, Num));
    }

    private System.Collections.IEnumerator IEFlyProp(GameObject go, int id, int Num)
    {
        // id 0 is the red-packet case: the object flies to FundsItem.Red only if
        // SelectBoxUI.GetRedDic marks it true, otherwise it is destroyed at once; any other id
        // flies to PropItem.
        if (id == 0)
        {
            if (SelectBoxUI.GetRedDic.ContainsKey(go))
            {
                if (SelectBoxUI.GetRedDic[go])
                {
                    go.transform.DOMove(MonoSingleton<UIManager>.GetSingleton().FundsItem.Red.transform.position, 1);
                }
                else
                {
                    Destroy(go);
                }
            }
            else
            {
                Destroy(go);
            }
        }
        else
        {
            go.transform.DOMove(MonoSingleton<UIManager>.GetSingleton().PropItem.transform.position, 1);
        }
        // The object is destroyed at 0.8 s, before the 1 s move ends, and the target then pulses:
        // Red scales to 1.6 and settles at 1.3, PropItem to 1.2 and back to 1.
        yield return new WaitForSeconds(0.8f);
        Destroy(go);
        if (id == 0)
        {
            FundsItem.Red.transform.DOScale(1.6f, 0.2f);
            yield return new WaitForSeconds(0.2f);

            FundsItem.Red.transform.DOScale(1.3f, 0.2f);
        }
        else
        {
            PropItem.transform.DOScale(1.2f, 0.2f);
            yield return new WaitForSeconds(0.2f);
            PropItem.transform.DOScale(1f, 0.2f);
        }
    }

    //显示对话
    public DialogItem ShowDialog(Actor actor, string text)
    {
        return DialogGroup.GetComponent<DialogController>().ShowDialogItem(actor, text);
    }
    //定时显示对话
    public DialogItem ShowDialog(Actor actor, string text,float duration)
    {
        DialogItem dInfo = DialogGroup.GetComponent<DialogController>().ShowDialogItem(actor, text);
        dInfo.Show(duration);
        return dInfo;
    }

    public DialogItem ShowBossLevelDialog(GameObject actorGo, DialogExpressionType expression, string text, float duration)
    {
        DialogItem dInfo = DialogGroup.GetComponent<DialogController>().ShowDialogItem(actorGo, expression, text);
        dInfo.Show(expression, duration);
        return dInfo;
    }

    //显示对话
    public DialogItem ShowDialog(GameObject actorGo, DialogExpressionType expression,string text, float duration)
    {
        return DialogGroup.GetComponent<DialogController>().ShowDialogItem(actorGo,expression,  text, duration);
    }

    private void Update()
    {
        // Merging pauses while Time.timeScale is zero.
        if (Time.timeScale == 0)
            return;
        AutoSynthetic(IsAuto);
    }

    public bool IsAuto;

    /// <summary>
    /// Currencies currently being tested or animating in a merge.
    /// </summary>
    List<CurrencyItem> tempCurrencyItems = new List<CurrencyItem>();

    /// <summary>
    /// Grid indices claimed by a merge in progress; other currencies skip these cells.
    /// </summary>
    List<int> tempIndexs = new List<int>();

    //自动获取经验
    public void AutoSynthetic(bool isAutoSynthetic)
	{
		if (!isAutoSynthetic)
			return;

        //引导状态就不自动合成了
        if (GuideUI.IsOpen && GuideUI.IsInGuide)
            return;

        if (m_LatticeItem.m_Currencies.Count == 0)
            return;
        // At most one pair starts merging per frame: the first match found starts its animation
        // and returns.
        for(int j = 0;j < m_LatticeItem.m_Currencies.Count;j++)
        {
            var currency = m_LatticeItem.m_Currencies[j];
            //如果当前的方块正在执行动画，就不接着执行了
            if (tempCurrencyItems.Contains(currency))
                return;

            // A currency already held by an unfinished merge ends the whole pass for this frame;
            // otherwise it is claimed for this scan.
            tempCurrencyItems.Add(currency);
            for (int i = 0; i < m_LatticeItem.m_GridList.Count; i++)
            {
                if (tempIndexs.Contains(i))
                    continue;
                tempIndexs.Add(i);
            
                CurrencyItem currency1 = m_LatticeItem.m_GridDic[m_LatticeItem.m_GridList[i]];
                // A pair needs a different cell, an occupied target and equal CurrencyLevel;
                // SyntheticManager then decides whether the merge is valid.
                if (currency.BelongTo != i && currency1 != null && currency.CurrencyLevel == currency1.CurrencyLevel)
                {
                    var info = SyntheticManager.GetSingleton().SynthticCurrencyWithInfo(currency.BelongTo, i);
                    if (info.isValid)
                    {
                        // Both items leave the list and the source cell is emptied right away, so
                        // later frames cannot pick them again while the animation plays.
                        m_LatticeItem.m_Currencies.Remove(currency);
                        m_LatticeItem.m_Currencies.Remove(currency1);

                        m_LatticeItem.SetGridDic(currency.BelongTo, null);

                        // A merge that yields a box locks the target cell in both LatticeItem and
                        // SyntheticManager.
                        if (info.getBox)
                        {
                            m_LatticeItem.m_GridLockDic[i] = true;
                            SyntheticManager.GetSingleton().Lock(i);
                        }
                        m_LatticeItem.DoCollisionAni(currency, currency1, m_LatticeItem.m_GridList[i], m_LatticeItem.m_GridList[i].transform.position, () => {

                            MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio01);
                            GameObject go = m_LatticeItem.GetExperience();
                            go.GetComponent<RectTransform>().anchoredPosition = m_LatticeItem.m_GridList[i].GetComponent<RectTransform>().anchoredPosition;
                            MonoSingleton<UIDGTools>.GetSingleton().DoMoveUpAndFade(go, 200, 0.5f, 1.5f);
                            currency1.gameObject.SetActive(false);
                            currency.gameObject.SetActive(false);
                            // A box result puts a box icon 50 units below the cell and clears its
                            // temp entry; otherwise a currency one level higher fills the target
                            // cell, e.g. two level 3 items at cells 0 and 5 leave cell 0 empty and
                            // a level 4 item in cell 5.
                            if (info.getBox)
                            {
                                RectTransform tr = m_LatticeItem.GetBoxIconPre().GetComponent<RectTransform>();
                                tr.anchoredPosition = m_LatticeItem.m_GridList[i].GetComponent<RectTransform>().anchoredPosition - new Vector2(0, 50);
                                m_LatticeItem.m_GridTempDic[m_LatticeItem.m_GridList[i]] = null;
                                m_LatticeItem.UpdateGridLevel();
                                tr.gameObject.SetActive(true);
                                tr.GetComponent<BoxItem>().equipStr = info.equipStr;
                                tr.GetComponent<BoxItem>().index = i;

                                tr.GetComponent<BoxItem>().isSet = true;
                            }
                            else
                            {
                                CurrencyItem currencyPre = m_LatticeItem.GetCurrencyPre(currency.CurrencyLevel + 1);
                                currencyPre.transform.position = m_LatticeItem.m_GridList[i].transform.position;
                                currencyPre.BelongTo = i;
                                m_LatticeItem.m_Currencies.Add(currencyPre);
                                m_LatticeItem.SetGridDic(i, currencyPre);
                            }
                            // Releasing the currency and cell here lets later frames use them
                            // again.
                            tempCurrencyItems.Remove(currency);
                            tempIndexs.Remove(i);
                        });

                        return;
                    }
                }
                // A non-matching cell is released immediately.
                tempIndexs.Remove(i);
            }
            tempCurrencyItems.Remove(currency);

        }
    }

    //显示引导界面
    public void ShowGuideView(bool isShow,bool isShowMask)
    {
        // Hiding only sets the mask's visibility from isShowMask; showing calls OpenGuide and
        // leaves the mask alone.
        GuideUI.IsOpen = isShow;
        if (!isShow)
        {
            GuideUI.Mask.SetActive(isShowMask);
        }
        else
        {
            GuideUI.OpenGuide();
        }
    }

    public List<GameObject> AllUIList = new List<GameObject>();

    //显示隐藏所有UI
    public void ShowAllUI(bool isShow)
    {
        // Toggles every object registered in AllUIList; objects not listed keep their state.
        for(int i = 0; i < AllUIList.Count; i++)
        {
            AllUIList[i].SetActive(isShow);
        }
    }

    //清理其他未被清理的文字
    public void ClearGabage()
    {
        DialogGroup.GetComponent<DialogController>().ClearDialog();
    }
}
