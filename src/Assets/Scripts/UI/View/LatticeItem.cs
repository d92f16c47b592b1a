/*
 * Manages the merge grid of currency items: which grid cell holds which CurrencyItem, pooled reuse
 * of currency, box, equipment and experience icons, and the fly and merge animations. Awake
 * indexes the Frames children as cells and loads the currency sprites, and Start restores saved
 * currencies from SyntheticManager into their cells and shows occupancy hints from
 * RedEnvelopeManager. A bought item is written into its cell's dictionaries at once but animates
 * from the bag opening, and it is reparented under Currencies after 0.5 s. The pools reuse an
 * inactive child of their container before cloning, so deactivating a GameObject makes it
 * available again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LatticeItem : MonoBehaviour
{
    /// <summary>
    /// Cell order defines the index used throughout: SyntheticManager positions, BelongTo and
    /// box.index.
    /// </summary>
    public List<GameObject> m_GridList = new List<GameObject>();
    /// <summary>
    /// Maps each cell to its occupying item; a null value means the cell is empty, which the buy
    /// methods and HasNull test.
    /// </summary>
    public Dictionary<GameObject, CurrencyItem> m_GridDic = new Dictionary<GameObject, CurrencyItem>();
    //记录变化之前的数据
    public Dictionary<GameObject, CurrencyItem> m_GridTempDic = new Dictionary<GameObject, CurrencyItem>();
    //记录哪个格子解锁                       格子位置索引  是否解锁
    public Dictionary<int, bool> m_GridLockDic =new Dictionary<int, bool>();

    /// <summary>
    /// Every item placed by Start or by the buy methods is added here.
    /// </summary>
    public List<CurrencyItem> m_Currencies = new List<CurrencyItem>();

    public Transform Frames;
    public Transform Currencies;
    public Transform RedIcons;
    public GameObject m_OccupancyRedPre;
    public Transform EquipIcons;
    public Transform BoxIcons;
    public Transform Experiences;
    
    public RectTransform InGuideImg1;
    public RectTransform InGuideImg2;
    
    GameObject CurrencyItemPre;
    GameObject EquipIconPre;
    DragonBones.UnityArmatureComponent BoxIconPre;
    GameObject ExperiencePre;

    /// <summary>
    /// The index is the currency level minus one: Currency_1 at 0 through Currency_5 at 4, so only
    /// levels 1 to 5 have a sprite.
    /// </summary>
    List<Sprite> CurrencySprites = new List<Sprite>();
    Dictionary<string, Sprite> EquipIconSpritesDic = new Dictionary<string, Sprite>();

    private void Awake()
    {
        // The three cell lookups are built together, so every cell key exists before SetGridDic
        // indexes them.
        for (int i = 0; i < Frames.transform.childCount; i++)
        {
            m_GridList.Add(Frames.transform.GetChild(i).gameObject);
            m_GridDic.Add(Frames.transform.GetChild(i).gameObject, null);
            m_GridTempDic.Add(Frames.transform.GetChild(i).gameObject, null);
            m_GridLockDic.Add(i, false);
        }

        CurrencyItemPre = Resources.Load<GameObject>("UIPrefab/CurrencyItem");

        for (int i = 1; i < 6; i++)
        {
            CurrencySprites.Add(Resources.Load<Sprite>("UISprite/Currency/" + "Currency_" + i));
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Equipment sprites are keyed by the same strings as the EquipType names, which
        // GetEquipIconPre looks up.
        EquipIconPre = Resources.Load<GameObject>("UIPrefab/EquipIcon");
        EquipIconSpritesDic.Add("Weapon", Resources.Load<Sprite>("UISprite/Equip/" + MonoSingleton<SyntheticManager>.GetSingleton().staticDatas.weapon.icon));
        EquipIconSpritesDic.Add("Armor", Resources.Load<Sprite>("UISprite/Equip/" + MonoSingleton<SyntheticManager>.GetSingleton().staticDatas.armor.icon));
        EquipIconSpritesDic.Add("Horse", Resources.Load<Sprite>("UISprite/Equip/" + MonoSingleton<SyntheticManager>.GetSingleton().staticDatas.horse.icon));

        // Child 0 of BoxIcons serves as the clone template, and GetBoxIconPre skips it when
        // reusing icons.
        BoxIconPre = BoxIcons.transform.GetChild(0).GetComponent<DragonBones.UnityArmatureComponent>();

        ExperiencePre = Resources.Load<GameObject>("UIPrefab/ExpIcon");

        for (int i = 0; i < m_GridList.Count; i++) {
            // A level of 0 means the saved cell is empty.
            int level = MonoSingleton<SyntheticManager>.GetSingleton().GetCurrency(i);
            if (level != 0) {
                CurrencyItem item = GetCurrencyPre(level);
                //位置放置在父物体框里
                item.transform.position = m_GridList[i].transform.position;
                //记录显示格子的物品
                SetGridDic(i, item, true);
                item.BelongTo = i;
                m_Currencies.Add(item);
            }
        }


        // Shows a hint for every saved placed position, if there are any.
        if (MonoSingleton<RedEnvelopeManager>.GetSingleton().GetPlacedPosIndexList().Count == 0) return;
        for (int i = 0; i < MonoSingleton<RedEnvelopeManager>.GetSingleton().GetPlacedPosIndexList().Count; i++)
        {
            MonoSingleton<HintManager>.GetSingleton().ShowOccupancyRedHint(MonoSingleton<RedEnvelopeManager>.GetSingleton().GetPlacedPosIndexList()[i], 2);
        }
    }

    /// <summary>
    /// 更新特效格子等级显示
    /// </summary>
    public void UpdateGridLevel() {
        // Each cell's first child is its level badge: hidden when the cell is empty, otherwise
        // showing the item's CurrencyLevel.
        foreach (var temp in m_GridTempDic) {
            if (temp.Value == null) {
                temp.Key.transform.GetChild(0).gameObject.SetActive(false);
                continue;
            }
            temp.Key.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = temp.Value.CurrencyLevel.ToString();
            temp.Key.transform.GetChild(0).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 记录格子数据
    /// </summary>
    public void SetGridDic(int index, CurrencyItem item, bool isUpdateGrid = true) {
        // Both dictionaries get the same value; passing false defers the badge refresh, as the buy
        // paths do until their item lands.
        m_GridDic[m_GridList[index]] = item;
        m_GridTempDic[m_GridList[index]] = item;
        if (isUpdateGrid) {
            //备注：为什么不能放在这个方法外单独执行
            //注意：放在方法外执行会有 逻辑顺序问题
            UpdateGridLevel();
        }
    }

    public void BuyCurrency() {
        //判断是否超过上限
        if (MonoSingleton<SyntheticManager>.GetSingleton().GetOneCurrency()) {
            //遍历找空格子,格子空位置要小于等于玩家拥有的格子数
            for (int i = 0; i < m_GridList.Count; i++) {
                //必须是空格子  判断格子上没有货币  判断格子是否上锁
                if (m_GridDic[m_GridList[i]] == null && MonoSingleton<SyntheticManager>.GetSingleton().IsPosLocked(i) == false) {
                    //获取新货币
                    MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio02);
                    // The item is registered in its cell immediately, before it visibly arrives,
                    // so a second purchase in the same frame picks the next free cell.
                    CurrencyItem item = GetCurrencyPre(1);
                    // 执行当前化动画协程
                    StartCoroutine(IEDoBagAni(item, m_GridList[i].transform.position));
                    //先显示在打开的背包口
                    item.transform.position = MonoSingleton<UIManager>.GetSingleton().m_BuyItem.BagPos.transform.position;
                    //跳到了背包口物品的子一级下面
                    item.transform.SetParent(MonoSingleton<UIManager>.GetSingleton().m_BuyItem.BagPos.transform);

                    //存储物品数据
                    //记录格子与物品
                    SetGridDic(i, item, false);
                    item.BelongTo = i;
                    //存储这个物品
                    m_Currencies.Add(item);
                    MonoSingleton<UIManager>.GetSingleton().GuideUI.CheckGuide();
                    // Only one item is placed per call: the first empty, unlocked cell in grid
                    // order gets it.
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Order: open the bag, move for 0.5 s, refresh the badges, close the bag, then reparent under
    /// Currencies so the pool scan can find the item again later.
    /// </summary>
    public IEnumerator IEDoBagAni(CurrencyItem item, Vector3 pos)
    {
        MonoSingleton<UIManager>.GetSingleton().m_BuyItem.DoBagAni(1);
        //酒桶飞出去
        item.transform.DOMove(pos, 0.5f);
        yield return new WaitForSeconds(0.5f);
        UpdateGridLevel();
        MonoSingleton<UIManager>.GetSingleton().m_BuyItem.DoBagAni(0);
        item.transform.SetParent(Currencies);
    }

    /// <summary>
    /// 判断是否有空格子
    /// </summary>
    /// <returns></returns>
    public bool HasNull() {
        // Locked cells count as empty too, since only the item slot is checked.
        foreach (var temp in m_GridDic) {
            if (temp.Value == null) {
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// Works like BuyCurrency but for a given level and cell; if that cell is taken or locked, no
    /// item is created, and the guide check is not run. When isRelationSpawnCount is true, the buy
    /// view refreshes its display.
    /// </summary>
    public void BuyCurrencyWithPosAndLevel(int level,int posIndex,bool isRelationSpawnCount)
    {
        //判断是否超过上限
        if (MonoSingleton<SyntheticManager>.GetSingleton().GetOneCurrencyWithPosAndLevel(level,posIndex,true))
        {
            //遍历找空格子,格子空位置要小于等于玩家拥有的格子数
            //必须是空格子  判断格子上没有货币  判断格子是否上锁
            if (MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_GridDic[MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_GridList[posIndex]] == null && 
                MonoSingleton<SyntheticManager>.GetSingleton().IsPosLocked(posIndex) == false)
            {
                //获取新货币
                MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio02);
                CurrencyItem item = GetCurrencyPre(level);
                // 执行当前化动画协程
                StartCoroutine(IEDoBagAni(item, m_GridList[posIndex].transform.position));
                //先显示在打开的背包口
                item.transform.position = MonoSingleton<UIManager>.GetSingleton().m_BuyItem.BagPos.transform.position;
                //跳到了背包口物品的子一级下面
                item.transform.SetParent(MonoSingleton<UIManager>.GetSingleton().m_BuyItem.BagPos.transform);
                //存储物品数据
                //记录格子与物品
                SetGridDic(posIndex, item, false);
                item.BelongTo = posIndex;
                //存储这个物品
                MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_Currencies.Add(item);
                if (isRelationSpawnCount)
                {
                    MonoSingleton<UIManager>.GetSingleton().m_BuyItem.SynShowData();
                }
            }
        }
    }

    /// <summary>
    /// 判断当前物品属于哪个格子
    /// </summary>
    /// <param name="currency"></param>
    /// <returns></returns>
    public GameObject JudgeGridBelongTo(CurrencyItem currency) {
        // Compares by reference and returns the first cell holding the item, or null.
        foreach (var temp in m_GridDic) {
            if (temp.Value == currency) {
                return temp.Key;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns -1 when the item occupies no cell.
    /// </summary>
    public int JudgeGridBelongToIndex(CurrencyItem currency) {
        GameObject target = null;
        foreach (var temp in m_GridDic) {
            if (temp.Value == currency) {
                target = temp.Key;
                break;
            }
        }
        if (target != null) {
            for (int i = 0; i < m_GridList.Count; i++) {
                if (m_GridList[i] == target) {
                    return i;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// 返回货币预制件
    /// </summary>
    /// <returns></returns>
    public CurrencyItem GetCurrencyPre(int level) {
        // A reused item gets its sprite and level reset in GetCurrencyFromPool before it is
        // activated.
        CurrencyItem item = GetCurrencyFromPool(level);
        if (item != null) {
            item.gameObject.SetActive(true);
            return item;
        }
        // New items are created under Currencies so that later pool scans find them.
        GameObject go = Instantiate(CurrencyItemPre, this.Currencies);
        // For example, level 3 uses CurrencySprites[2].
        go.GetComponent<Image>().sprite = CurrencySprites[level - 1];
        go.GetComponent<CurrencyItem>().CurrencyLevel = level;
        return go.GetComponent<CurrencyItem>();
    }
    /// <summary>
    /// 从预制体池获取预制体
    /// </summary>
    /// <returns></returns>
    public CurrencyItem GetCurrencyFromPool(int level) {
        // An inactive child counts as free, whatever its previous level.
        for (int i = 0; i < Currencies.childCount; i++) {
            if (!Currencies.GetChild(i).gameObject.activeInHierarchy) {
                Currencies.GetChild(i).GetComponent<Image>().sprite = CurrencySprites[level - 1];
                Currencies.GetChild(i).GetComponent<CurrencyItem>().CurrencyLevel = level;
                return Currencies.GetChild(i).GetComponent<CurrencyItem>();
            }
        }
        return null;
    }

    /// <summary>
    /// 返回验证预制件
    /// </summary>
    /// <returns></returns>
    public DragonBones.UnityArmatureComponent GetBoxIconPre() {
        if (BoxIcons.childCount != 0) {
            // Starts at 1 so the template child is never handed out.
            for (int i = 1; i < BoxIcons.childCount; i++) {
                if (!BoxIcons.GetChild(i).gameObject.activeInHierarchy) {
                    return BoxIcons.GetChild(i).GetComponent<DragonBones.UnityArmatureComponent>();
                }
            }
        }
        // Clones the template when no inactive copy exists.
        return Instantiate(BoxIconPre.gameObject, this.BoxIcons.transform).GetComponent<DragonBones.UnityArmatureComponent>();
    }

    /// <summary>
    /// 返回装备预制件
    /// </summary>
    /// <param name="equip"></param>
    /// <returns></returns>
    public GameObject GetEquipIconPre(string equip) {
        if (EquipIcons.childCount != 0) {
            for (int i = 0; i < EquipIcons.childCount; i++) {
                if (!EquipIcons.GetChild(i).gameObject.activeInHierarchy) {
                    // The key must be Weapon, Armor or Horse, the only entries added in Start.
                    EquipIcons.GetChild(i).GetComponent<Image>().sprite = EquipIconSpritesDic[equip];
                    return EquipIcons.GetChild(i).gameObject;
                }
            }
        }
        GameObject go = Instantiate(EquipIconPre, this.EquipIcons.transform);
        go.GetComponent<Image>().sprite = EquipIconSpritesDic[equip];
        return go;
    }

    #region 动画
    /// <summary>
    /// 装备图标飞行动画
    /// </summary>
    public void FlyEquipIcon(GameObject go, string str, BoxItem box) {
        StartCoroutine(IEFlyEquip(go, str,box));
    }

    private IEnumerator IEFlyEquip(GameObject go,string str, BoxItem box) {
        // The icon flies over one second to the matching equip slot, slightly above it.
        go.transform.DOMove(MonoSingleton<UIManager>.GetSingleton().m_EquipItemsDic[str].transform.position + Vector3.up * 0.05f, 1f);
        yield return new WaitForSeconds(1f);
        go.SetActive(false);
        box.gameObject.SetActive(false);

        //先把格子设置 最后再添加等级
        SetGridDic(box.index, null, false);
        //解锁这个格子
        MonoSingleton<SyntheticManager>.GetSingleton().UnLock(box.index);
        // The cell is cleared and unlocked before the upgrade, so its badge and lock state already
        // reflect the box leaving.
        m_GridLockDic[box.index] = false;
        //先更新技能以及装备等级
        MonoSingleton<SyntheticManager>.GetSingleton().UpdateEquipmentAndUpgradeSkill(str);
        //装备图标激活
        MonoSingleton<HintManager>.GetSingleton().ShowSkillNameHint(MonoSingleton<SyntheticManager>.GetSingleton().GetSkillInfo(str,MonoSingleton<SyntheticManager>.GetSingleton().GetSkillLevel(str)).Item2, MonoSingleton<PlayerManager>.GetSingleton().currentPlayer);
        // Reactivating restarts the slot's elapsed count; ContinueTime is set afterwards from the
        // saved timer, and the slot's Update reads it on the next frame.
        MonoSingleton<UIManager>.GetSingleton().m_EquipItemsDic[str].SetSkillActive(true);
        //特效
        MonoSingleton<EffectManager>.GetSingleton().GetEffectScale("UI_0002", MonoSingleton<UIManager>.GetSingleton().m_EquipItemsDic[str].transform, Vector3.one * 0.5f, new Vector3(0, 0, 0), Vector3.zero, true, 3);
        //更新武器图标等级
        MonoSingleton<UIManager>.GetSingleton().m_EquipItemsDic[str].InitShowData(MonoSingleton<SyntheticManager>.GetSingleton().GetEquipLevel(str), MonoSingleton<SyntheticManager>.GetSingleton().GetSkillLevel(str));
        //根据存储的值赋值
        MonoSingleton<UIManager>.GetSingleton().m_EquipItemsDic[str].ContinueTime = MonoSingleton<SyntheticManager>.GetSingleton().GetSkillTimer(str);
        MonoSingleton<UIManager>.GetSingleton().GuideUI.CheckGuide();
    }

    /// <summary>
    /// 合成后的货币动画例子
    /// </summary>
    public void DoCollisionAni(CurrencyItem currency_lf, CurrencyItem currency_rg, GameObject posGo, Vector3 pos, UnityEngine.Events.UnityAction finishSynAction) {
        StartCoroutine(IEDoCollisionAni(currency_lf, currency_rg, posGo, pos, finishSynAction));
    }

    /// <summary>
    /// With pos at the target cell, both items spread to 0.6 left and right over 0.2 s, then close
    /// to 0.05 over 0.1 s; only after those 0.3 s do the effect and finishSynAction run.
    /// </summary>
    private IEnumerator IEDoCollisionAni(CurrencyItem currency_lf, CurrencyItem currency_rg, GameObject posGo, Vector3 pos, UnityEngine.Events.UnityAction finishSynAction) {
        currency_lf.transform.DOMove(pos + Vector3.left * 0.6f,0.2f);
        currency_rg.transform.DOMove(pos + Vector3.right * 0.6f, 0.2f);
        yield return new WaitForSeconds(0.2f);
        currency_lf.transform.DOMove(pos + Vector3.left * 0.05f, 0.1f);
        currency_rg.transform.DOMove(pos + Vector3.right * 0.05f, 0.1f);
        yield return new WaitForSeconds(0.1f);
        //特效播放
        MonoSingleton<EffectManager>.GetSingleton().GetEffectScale("UI_0001", posGo.transform, Vector3.one * 0.3f, new Vector3(-90, 0, 0), Vector3.zero, true, 3);
        finishSynAction();
    }
    #endregion

    /// <summary>
    /// 获取经验
    /// </summary>
    public GameObject GetExperience() {
        // Returns the first inactive experience icon, or else a new one under Experiences.
        for (int i = 0; i < Experiences.childCount; i++) {
            if (!Experiences.GetChild(i).gameObject.activeInHierarchy) {
                return Experiences.GetChild(i).gameObject;
            }
        }
        return Instantiate(ExperiencePre, Experiences);
    }
}
