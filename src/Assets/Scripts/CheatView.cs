/*
 * Debug panel whose buttons spawn currency items of a chosen level onto the grid, either once per
 * click or in a repeating auto-buy loop. One-shot buttons stop at the shortage view when
 * GetCurrencyGetCount is zero, call m_BuyItem.SynShowData, then call BuyByLevel. Auto-buy buttons
 * set IsAutoBuy and UIManager.IsAuto, swap the visible button groups and start IEAutoBuy.
 * IEAutoBuy adds 20 spawns when the count is empty and tries to place one item every 0.2 seconds.
 * CheatAutoBuyBtn starts the loop at level 5 or stops it with StopAllCoroutines, restoring the
 * groups and the mask. Both placement paths put the new item in the first empty, unlocked grid
 * slot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CheatView : MonoBehaviour
{
    public Button CheatFiveBtn;
    public Button CheatBuyBtn;
    public Button CheatAutoBtn;
    public Button CheatAutoBuyBtn;
    /// <summary>
    /// True while the IEAutoBuy chain is meant to run; CheatAutoBuyBtn reads it to choose between
    /// starting and stopping the loop.
    /// </summary>
    public bool IsAutoBuy;
    /// <summary>
    /// Hidden by IEAutoBuy on every tick and shown again only when auto-buy is stopped.
    /// </summary>
    public GameObject BuyGroups;

    public Button BuyFive;
    public Button BuyFour;
    public Button BuyThree;
    public Button BuyTwo;
    /// <summary>
    /// Level picker for auto-buy; hidden once a level is chosen and shown again when the loop is
    /// stopped.
    /// </summary>
    public GameObject AutoBuyGroups;
    public Button   AutoBuyFive;
    public Button   AutoBuyFour;
    public Button   AutoBuyThree;
    public Button   AutoBuyTwo;
    public Button   AutoBuyOne;
    /// <summary>
    /// Shown on every IEAutoBuy tick and hidden only in the stop branch of CheatAutoBuyBtn.
    /// </summary>
    public GameObject Mask;
    
    
    
    
    /// <summary>
    /// Registers every button listener once, so no button does anything until this component has
    /// started.
    /// </summary>
    private void Start()
    {
        CheatFiveBtn.onClick.AddListener(delegate
        {
            // A zero count shows the shortage view and skips both the display refresh and the
            // purchase.
            if (MonoSingleton<SyntheticManager>.GetSingleton().GetCurrencyGetCount() == 0)
            {
                MonoSingleton<UIManager>.GetSingleton().ShowShortageView();
                return;
            }
            MonoSingleton<UIManager>.GetSingleton().m_BuyItem.SynShowData();
            BuyByLevel(5);
        });
        

        // Same check, refresh and purchase as CheatFiveBtn; BuyFive through BuyTwo differ only in
        // the level passed to BuyByLevel (5 down to 2).
        BuyFive.onClick.AddListener(delegate
        {
            if (MonoSingleton<SyntheticManager>.GetSingleton().GetCurrencyGetCount() == 0)
            {
                MonoSingleton<UIManager>.GetSingleton().ShowShortageView();
                return;
            }
            MonoSingleton<UIManager>.GetSingleton().m_BuyItem.SynShowData();
            BuyByLevel(5);
        });
        BuyFour.onClick.AddListener(delegate
        {
            if (MonoSingleton<SyntheticManager>.GetSingleton().GetCurrencyGetCount() == 0)
            {
                MonoSingleton<UIManager>.GetSingleton().ShowShortageView();
                return;
            }
            MonoSingleton<UIManager>.GetSingleton().m_BuyItem.SynShowData();
            BuyByLevel(4);
        });
        BuyThree.onClick.AddListener(delegate
        {
            if (MonoSingleton<SyntheticManager>.GetSingleton().GetCurrencyGetCount() == 0)
            {
                MonoSingleton<UIManager>.GetSingleton().ShowShortageView();
                return;
            }
            MonoSingleton<UIManager>.GetSingleton().m_BuyItem.SynShowData();
            BuyByLevel(3);
        });
        BuyTwo.onClick.AddListener(delegate
        {
            if (MonoSingleton<SyntheticManager>.GetSingleton().GetCurrencyGetCount() == 0)
            {
                MonoSingleton<UIManager>.GetSingleton().ShowShortageView();
                return;
            }
            MonoSingleton<UIManager>.GetSingleton().m_BuyItem.SynShowData();
            BuyByLevel(2);
        });
     

        // The five auto-buy handlers differ only in the level given to IEAutoBuy (5 down to 1).
        // Hiding AutoBuyGroups keeps the picker from starting a second loop while one runs, and
        // showing CheatAutoBuyBtn gives the way to stop it.
        AutoBuyFive.onClick.AddListener(delegate
        {
            IsAutoBuy = true;
            CheatAutoBuyBtn.transform.GetChild(0).GetComponent<Text>().text = "关闭自动购买";
            CheatAutoBuyBtn.gameObject.SetActive(true);
            AutoBuyGroups.SetActive(false);
            MonoSingleton<UIManager>.GetSingleton().IsAuto = true;
            StartCoroutine(IEAutoBuy(5));
        });
        AutoBuyFour.onClick.AddListener(delegate
        {
            IsAutoBuy = true;
            CheatAutoBuyBtn.transform.GetChild(0).GetComponent<Text>().text = "关闭自动购买";
            CheatAutoBuyBtn.gameObject.SetActive(true);
            AutoBuyGroups.SetActive(false);
            MonoSingleton<UIManager>.GetSingleton().IsAuto = true;
            StartCoroutine(IEAutoBuy(4));
        });
        AutoBuyThree.onClick.AddListener(delegate
        {
            IsAutoBuy = true;
            CheatAutoBuyBtn.transform.GetChild(0).GetComponent<Text>().text = "关闭自动购买";
            CheatAutoBuyBtn.gameObject.SetActive(true);
            AutoBuyGroups.SetActive(false);
            MonoSingleton<UIManager>.GetSingleton().IsAuto = true;
            StartCoroutine(IEAutoBuy(3));
        });
        AutoBuyTwo.onClick.AddListener(delegate
        {
            IsAutoBuy = true;
            CheatAutoBuyBtn.transform.GetChild(0).GetComponent<Text>().text = "关闭自动购买";
            CheatAutoBuyBtn.gameObject.SetActive(true);
            AutoBuyGroups.SetActive(false);
            MonoSingleton<UIManager>.GetSingleton().IsAuto = true;
            StartCoroutine(IEAutoBuy(2));
        });
        AutoBuyOne.onClick.AddListener(delegate
        {
            IsAutoBuy = true;
            CheatAutoBuyBtn.transform.GetChild(0).GetComponent<Text>().text = "关闭自动购买";
            CheatAutoBuyBtn.gameObject.SetActive(true);
            AutoBuyGroups.SetActive(false);
            MonoSingleton<UIManager>.GetSingleton().IsAuto = true;
            StartCoroutine(IEAutoBuy(1));
        });

        CheatBuyBtn.onClick.AddListener(delegate
        {
            // Overwrites spawnCount with exactly 20 rather than adding to it, then refreshes the
            // buy display so the new count shows.
            MonoSingleton<DataManager>.Instance.userData.currencyData.spawnCount = 20;
            MonoSingleton<UIManager>.GetSingleton().m_BuyItem.SynShowData();
        });

        // Flips UIManager.IsAuto and relabels CheatAutoBtn to match the new state; the early
        // return keeps the two branches exclusive.
        CheatAutoBtn.onClick.AddListener(delegate
        {
            if (MonoSingleton<UIManager>.GetSingleton().IsAuto)
            {
                MonoSingleton<UIManager>.GetSingleton().IsAuto = false;
                CheatAutoBtn.transform.GetChild(0).GetComponent<Text>().text = "开启自动合成";
                return;
            }
            MonoSingleton<UIManager>.GetSingleton().IsAuto = true;
            CheatAutoBtn.transform.GetChild(0).GetComponent<Text>().text = "关闭自动合成";
        });
        CheatAutoBuyBtn.onClick.AddListener(delegate
        {
            // Starting from this button always uses level 5. The button is already visible here,
            // and IEAutoBuy hides BuyGroups itself on its first tick.
            if (!IsAutoBuy)
            {
                IsAutoBuy = true;
                CheatAutoBuyBtn.transform.GetChild(0).GetComponent<Text>().text = "关闭自动购买";
                MonoSingleton<UIManager>.GetSingleton().IsAuto = true;
                StartCoroutine(IEAutoBuy(5));
            }
            else
            {
                // Each IEAutoBuy tick starts the next one on this component, so StopAllCoroutines
                // ends the chain. It also ends any IEDoBagAni animations started from this
                // component.
                StopAllCoroutines();
                Mask.SetActive(false);
                BuyGroups.SetActive(true);
                IsAutoBuy = false;
                // IsAuto is cleared only when m_AutoItem.m_Time's object is not active in the
                // hierarchy, so that other auto mode keeps IsAuto on.
                if (!MonoSingleton<UIManager>.GetSingleton().m_AutoItem.m_Time.gameObject.activeInHierarchy)
                    MonoSingleton<UIManager>.GetSingleton().IsAuto = false;
                CheatAutoBuyBtn.transform.GetChild(0).GetComponent<Text>().text = "自动挂机购买";
                // Hides the stop button and restores the picker, returning the panel to its state
                // before auto-buy.
                CheatAutoBuyBtn.gameObject.SetActive(false);
                AutoBuyGroups.SetActive(true);
            }
        });
    }

    /// <summary>
    /// Runs one tick, waits 0.2 seconds, then starts a fresh coroutine of itself instead of
    /// looping. A run at level 3 therefore ticks at 0, 0.2, 0.4 seconds and so on until
    /// StopAllCoroutines is called.
    /// </summary>
    IEnumerator IEAutoBuy(int level)
    {
        BuyGroups.SetActive(false);
        Mask.SetActive(true);
        // Unlike the one-shot handlers, an empty count here is topped up by 20 instead of showing
        // the shortage view, so the loop keeps going.
        if (MonoSingleton<SyntheticManager>.GetSingleton().GetCurrencyGetCount() == 0)
        {
            MonoSingleton<SyntheticManager>.GetSingleton().AddSpawnCount(20);
        }

        MonoSingleton<UIManager>.GetSingleton().m_BuyItem.SynShowData();

        // When GetOneCurrencyWithLevel returns false, nothing is placed this tick but the wait and
        // restart below still run.
        if (MonoSingleton<SyntheticManager>.GetSingleton().GetOneCurrencyWithLevel(level))
            for (int i = 0; i < MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_GridList.Count; i++)
            {
                // A slot qualifies when its m_GridDic entry (keyed by the grid object
                // m_GridList[i]) is null and index i is not locked. The break after the first
                // match places at most one item per tick.
                if (MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_GridDic[
                        MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_GridList[i]] == null &&
                    !MonoSingleton<SyntheticManager>.GetSingleton().IsPosLocked(i))
                {
                    MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio02, false);
                    CurrencyItem currencyItem =
                        MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.GetCurrencyPre(level);
                    // The bag animation gets the target slot's world position. The item itself
                    // starts at BagPos and is parented under it.
                    StartCoroutine(MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.IEDoBagAni(currencyItem,
                        MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_GridList[i].transform.position));
                    currencyItem.transform.position = MonoSingleton<UIManager>.GetSingleton().m_BuyItem.BagPos
                        .transform.position;
                    currencyItem.transform.SetParent(MonoSingleton<UIManager>.GetSingleton().m_BuyItem.BagPos.transform);
                    // The grid map, the item's BelongTo and the lattice's m_Currencies list are
                    // all updated with the same index i, so the three records stay in step.
                    MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.SetGridDic(i, currencyItem, false);
                    currencyItem.BelongTo = i;
                    MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_Currencies.Add(currencyItem);
                    break;
                }
            }

        yield return new WaitForSeconds(0.2f);
        StartCoroutine(IEAutoBuy(level));
    }

    /// <summary>
    /// Same placement as one IEAutoBuy tick, but with no spawn-count top-up and no repeat. Callers
    /// do the zero-count check before calling it.
    /// </summary>
    private void BuyByLevel(int level)
    {
        if (MonoSingleton<SyntheticManager>.GetSingleton().GetOneCurrencyWithLevel(level))
            for (int i = 0; i < MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_GridList.Count; i++)
            {
                if (MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_GridDic[
                        MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_GridList[i]] == null &&
                    !MonoSingleton<SyntheticManager>.GetSingleton().IsPosLocked(i))
                {
                    MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio02, false);
                    CurrencyItem currencyItem =
                        MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.GetCurrencyPre(level);
                    StartCoroutine(MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.IEDoBagAni(currencyItem,
                        MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_GridList[i].transform.position));
                    currencyItem.transform.position = MonoSingleton<UIManager>.GetSingleton().m_BuyItem.BagPos
                        .transform.position;
                    currencyItem.transform.SetParent(MonoSingleton<UIManager>.GetSingleton().m_BuyItem.BagPos.transform);
                    MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.SetGridDic(i, currencyItem, false);
                    currencyItem.BelongTo = i;
                    MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_Currencies.Add(currencyItem);
                    break;
                }
            }
    }
}
