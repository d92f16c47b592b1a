using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Manages 12 currency-pack slots, merging, spawn-count regeneration, equipment upgrades and timed
/// skills. All state lives in DataManager's userData.
/// </summary>
public class SyntheticManager : MonoSingleton<SyntheticManager>
{
    public int backPackCount = 12;
    /// <summary>
    /// One lock flag per slot, 0 to 11. Init must run first, because every accessor indexes this
    /// list directly and throws on a shorter list.
    /// </summary>
    [SerializeField] List<bool> currencyPosLocks = new List<bool>();
    public StaticDatas staticDatas;

    [Header("Test--交换测试--按下X键")]
    public int from;
    public int to;

    [Header("Test--合成测试--按下S键")]
    public int synFrom;
    public int synTo;

    public WeaponAttrTempData weaponAttrTempData = new WeaponAttrTempData();
    public ArmorAttrTempData armorAttrTempData = new ArmorAttrTempData();
    public HorseAttrTempData horseAttrTempData = new HorseAttrTempData();
    public WeaponSkillTempData weaponSkillTempData = new WeaponSkillTempData();
    public ArmorSkillTempData armorSkillTempData = new ArmorSkillTempData();
    public HorseSkillTempData horseSkillTempData = new HorseSkillTempData();
    public AutoSyntheticTempData autoSyntheticTempData = new AutoSyntheticTempData();
    public PartnerTempData partnerTempData = new PartnerTempData();

    float timer;
    float getCounTimer;

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // Rebuilt rather than reused, so any serialized values are discarded and all 12 slots
        // start unlocked.
        currencyPosLocks = new List<bool>();
        for (int i = 0; i < 12; i++)
        {
            currencyPosLocks.Add(false);
        }
        weaponSkillTempData.Init();
        armorSkillTempData.Init();
        horseSkillTempData.Init();
        autoSyntheticTempData.Init();
        partnerTempData.Init();
    }

    private void Update()
    {
        //时间操持为0
        if (Time.timeScale == 0f)
        {
            return;
        }

        //测试生成小弟
        if (Input.GetKeyDown(KeyCode.Space))
        {
            partnerTempData.SpawnPartners();
        }

        UpdateSkills();
        UpdateGetCurrencyCount();

        autoSyntheticTempData.Update();
        partnerTempData.Update();

        // Periodic save every 0.3 s of scaled time. Methods that skip Save, such as
        // GetOneCurrencyWithPosAndLevel, rely on it.
        timer += Time.deltaTime;
        if (timer>=0.3f)
        {
            timer = 0;
            DataManager.Instance.Save();
        }

    }

    //锁定某个位置
    public void Lock(int posIndex)
    {
        currencyPosLocks[posIndex] = true;
    }

    //解锁某个位置
    public void UnLock(int posIndex)
    {
        currencyPosLocks[posIndex] = false;
    }

    /// <summary>
    /// 获取可以生成货币包位置
    /// </summary>
    /// <returns></returns>
    public int GetUnLockedPosIndex()
    {
        // Returns the lowest slot that is both unlocked and empty, or -1 when every slot is full
        // or locked.
        for (int i = 0; i < 12; i++)
        {
            if (!currencyPosLocks[i] && !DataManager.Instance.userData.currencyData.currencyDic.ContainsKey(i))
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// 判断位置是否被锁定
    /// </summary>
    /// <param name="posIndex"></param>
    /// <returns></returns>
    public bool IsPosLocked(int posIndex)
    {
        return currencyPosLocks[posIndex];
    }

    /// <summary>
    /// 产生一个新的货币包
    /// </summary>
    /// <returns>是否产生</returns>
    public bool GetOneCurrency()
    {
        return GetOneCurrencyWithLevel(1);
    }

    /// <summary>
    /// 获取一个货币包并设置等级
    /// </summary>
    /// <param name="level"></param>
    /// <returns>是否成功</returns>
    public bool GetOneCurrencyWithLevel(int level)
    {
        // A spawn is consumed only once a free slot is found, so a full board returns false and
        // keeps the count.
        if (DataManager.Instance.userData.currencyData.spawnCount <= 0)
        {
            return false;
        }

        for (int i = 0; i < 12; i++)
        {
            if (!currencyPosLocks[i] && !DataManager.Instance.userData.currencyData.currencyDic.ContainsKey(i))
            {
                DataManager.Instance.userData.currencyData.spawnCount--;
                DataManager.Instance.userData.currencyData.currencyDic.Add(i, level);
                DataManager.Instance.Save();
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 获取一个货币包到指定位置
    /// </summary>
    /// <param name="level"></param>
    /// <param name="posIndex"></param>
    /// <param name="isRelationSpawnCount">是否关联次数</param>
    /// <returns></returns>
    public bool GetOneCurrencyWithPosAndLevel(int level,int posIndex,bool isRelationSpawnCount)
    {
        // posIndex must be 0 to 11, or the list index throws.
        if (currencyPosLocks[posIndex])
        {
            return false;
        }

        if (DataManager.Instance.userData.currencyData.currencyDic.ContainsKey(posIndex))
        {
            return false;
        }

        // The count is decremented only while it is positive; the pack is placed even when the
        // count is 0. No Save here.
        if (isRelationSpawnCount && DataManager.Instance.userData.currencyData.spawnCount > 0)
        {
            DataManager.Instance.userData.currencyData.spawnCount--;
        }

        DataManager.Instance.userData.currencyData.currencyDic.Add(posIndex, level);
        return true;
    }

    /// <summary>
    /// 合成两个货币包
    /// </summary>
    /// <param name="currencyPackIndex00"></param>
    /// <param name="currencyPackIndex01"></param>
    /// <returns>是否合成</returns>
    public bool SynthticCurrency(int currencyPackIndex00,int currencyPackIndex01)
    {
        return SynthticCurrencyWithInfo(currencyPackIndex00, currencyPackIndex01).Item1;
    }

    /// <summary>
    /// 合成两个货币包--返回合成处升级否信息
    /// </summary>
    /// <param name="currencyPackIndex00"></param>
    /// <param name="currencyPackIndex01"></param>
    /// <returns></returns>
    public (bool isValid,bool getBox, string equipStr,int) SynthticCurrencyWithInfo(int currencyPackIndex00, int currencyPackIndex01)
    {
        bool isValid = false;
        bool getBox = false;
        string equipStr = "";
        // Merging a slot with itself, with an empty slot or with a different level is refused, and
        // nothing changes.
        if (currencyPackIndex00 == currencyPackIndex01)
        {
            return (isValid, getBox, equipStr, 0);
        }

        if (!DataManager.Instance.userData.currencyData.currencyDic.ContainsKey(currencyPackIndex00))
        {
            return (isValid, getBox, equipStr, 0);
        }
        if (!DataManager.Instance.userData.currencyData.currencyDic.ContainsKey(currencyPackIndex01))
        {
            return (isValid, getBox, equipStr, 0);
        }

        if (DataManager.Instance.userData.currencyData.currencyDic[currencyPackIndex00]!= DataManager.Instance.userData.currencyData.currencyDic[currencyPackIndex01])
        {
            return (isValid, getBox, equipStr, 0);
        }

        // Below level 5, index01 gains one level and index00 empties; for example, two level-3
        // packs become one level-4 pack in index01. At level 5 or higher, both packs vanish and a
        // random equipment levels up instead.
        if (DataManager.Instance.userData.currencyData.currencyDic[currencyPackIndex01] < 5)
        {
            isValid = true;
            DataManager.Instance.userData.currencyData.currencyDic[currencyPackIndex01] += 1;
            DataManager.Instance.userData.currencyData.currencyDic.Remove(currencyPackIndex00);
        }
        else
        {
            isValid = true;
            DataManager.Instance.userData.currencyData.currencyDic.Remove(currencyPackIndex00);
            DataManager.Instance.userData.currencyData.currencyDic.Remove(currencyPackIndex01);

            equipStr = UpgradRandomEquip();
            getBox = true;
        }

        // Experience is granted on every successful merge, in either branch.
        PlayerManager.Instance.AddExp(staticDatas.synExpAddtion);

        DataManager.Instance.Save();


        isValid = true;
        return (isValid,getBox, equipStr,staticDatas.synExpAddtion);
    }


    /// <summary>
    /// 交换两个位置的货币包数据--用于AI自动合成
    /// </summary>
    /// <param name="currencyPackIndex00"></param>
    /// <param name="currencyPackIndex01"></param>
    public bool ExchangeCurrencyPos(int currencyPackIndex00,int currencyPackIndex01)
    {
        // A locked slot on either side refuses the move. Two filled slots swap values; one filled
        // slot moves into the other. Two empty slots return false without saving.
        if(currencyPackIndex00==currencyPackIndex01 || currencyPosLocks[currencyPackIndex00] || currencyPosLocks[currencyPackIndex01])
        {
            return false;
        }

        bool re = false;

        if (DataManager.Instance.userData.currencyData.currencyDic.ContainsKey(currencyPackIndex00))
        {
            if (DataManager.Instance.userData.currencyData.currencyDic.ContainsKey(currencyPackIndex01))
            {
                int tempValue = DataManager.Instance.userData.currencyData.currencyDic[currencyPackIndex00];

                DataManager.Instance.userData.currencyData.currencyDic[currencyPackIndex00] = DataManager.Instance.userData.currencyData.currencyDic[currencyPackIndex01];
                DataManager.Instance.userData.currencyData.currencyDic[currencyPackIndex01] = tempValue;
            }
            else
            {
                int tempValue = DataManager.Instance.userData.currencyData.currencyDic[currencyPackIndex00];

                DataManager.Instance.userData.currencyData.currencyDic.Remove(currencyPackIndex00);
                DataManager.Instance.userData.currencyData.currencyDic.Add(currencyPackIndex01, tempValue);
            }

            re = true;
        }
        else if(DataManager.Instance.userData.currencyData.currencyDic.ContainsKey(currencyPackIndex01))
        {
            int tempValue = DataManager.Instance.userData.currencyData.currencyDic[currencyPackIndex01];

            DataManager.Instance.userData.currencyData.currencyDic.Remove(currencyPackIndex01);
            DataManager.Instance.userData.currencyData.currencyDic.Add(currencyPackIndex00, tempValue);

            re = true;
        }

        if (re)
        {
            DataManager.Instance.Save();
        }
        return re;
    }

    /// <summary>
    /// 获取某个位置货币包等级
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public int GetCurrency(int index)
    {
        // 0 stands for an empty slot; packs placed through GetOneCurrency start at level 1.
        if (!DataManager.Instance.userData.currencyData.currencyDic.ContainsKey(index))
        {
            return 0;
        }
        return DataManager.Instance.userData.currencyData.currencyDic[index];
    }


    //获取面板可获得生成次数
    public int GetCurrencyGetCount()
    {
        return DataManager.Instance.userData.currencyData.spawnCount;
    }

    //0~8秒自动加一次--重置的时候重置8秒
    //0~8秒——每次次数是否超出20----是——不生成--无变化    ——超出20——无变化--无变化/生成--无变化
    //UI更新
    private void UpdateGetCurrencyCount()
    {
        //大于20直接返回
        if (DataManager.Instance.userData.currencyData.spawnCount >= 20)
        {
            return;
        }

        getCounTimer += Time.deltaTime;
        float addTime = 8f;
        // Adds one spawn per 8 s of scaled time. The slider shows progress; for example, 4 s gives
        // 0.5.
        if (getCounTimer>=addTime)
        {
            getCounTimer = 0;
            DataManager.Instance.userData.currencyData.spawnCount++;
        }
        MonoSingleton<UIManager>.GetSingleton().m_BuyItem.SynShowData();
        MonoSingleton<UIManager>.GetSingleton().m_BuyItem.UpdateSlider(getCounTimer / addTime);
    }

    public void AddSpawnCount(int countAddtion)
    {
        int temp = DataManager.Instance.userData.currencyData.spawnCount;
        temp += countAddtion;
        // A negative countAddtion subtracts. The result stays within 0 to 20, and the regeneration
        // timer is not reset.
        temp = Mathf.Clamp(temp, 0, 20);

        DataManager.Instance.userData.currencyData.spawnCount = temp;

        MonoSingleton<UIManager>.GetSingleton().m_BuyItem.SynShowData();
        MonoSingleton<UIManager>.GetSingleton().m_BuyItem.UpdateSlider(1);
    }

    /// <summary>
    /// 随机升级一个装备
    /// </summary>
    public string UpgradRandomEquip()
    {
        // The equipment key is also the skill key, so the matching skill is raised and its timer
        // restarted. Both equipDic and skillDic must contain the key.
        string re = GetRandomKey();
        DataManager.Instance.userData.equipDatas.equipDic[re].level++;
        GradeUpdateSkill(re);
        return re;
    }

    /// <summary>
    /// 获取升级的key
    /// </summary>
    /// <returns></returns>
    private string GetRandomKey()
    {
        //随机升级3中装备的任意一个--但是如果满足条件--升最低
        //将数见确定显示出来------一直朝着数据骚动至少3个等级的情况下----升级最低的
        int index = 0;
        string upKey = DataManager.equipKeys[index];
        int min = 0;
        int max = 0;
        // Scans only the first three equipKeys. On equal levels the earliest key stays min or max.
        for (index = 0; index < 3; index++)
        {
            if (DataManager.Instance.userData.equipDatas.equipDic[DataManager.equipKeys[index]].level < DataManager.Instance.userData.equipDatas.equipDic[DataManager.equipKeys[min]].level)
            {
                min = index;
            }

            if (DataManager.Instance.userData.equipDatas.equipDic[DataManager.equipKeys[index]].level > DataManager.Instance.userData.equipDatas.equipDic[DataManager.equipKeys[max]].level)
            {
                max = index;
            }
        }

        // A gap of 3 or more upgrades the lowest; for example, levels 5, 2, 4 give index 1.
        // Otherwise one of the three is picked uniformly, since Range's int maximum is exclusive.
        if (DataManager.Instance.userData.equipDatas.equipDic[DataManager.equipKeys[max]].level - DataManager.Instance.userData.equipDatas.equipDic[DataManager.equipKeys[min]].level >= 3)
        {
            upKey = DataManager.equipKeys[min];
        }
        else
        {
            index = UnityEngine.Random.Range(0, 3);
            upKey = DataManager.equipKeys[index];
        }

        return upKey;
    }

    /// <summary>
    /// 获取装备等级
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public int GetEquipLevel(string key)
    {
        return DataManager.Instance.userData.equipDatas.equipDic[key].level;
    }

    /// <summary>
    /// 获取当前的装备
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public object GetCurrentEquip(string key)
    {
        int level = DataManager.Instance.userData.equipDatas.equipDic[key].level;
        // Returns the row for the current level from the matching table. The result is null for
        // any other key, or when no row has that level.
        if (key == DataManager.equipKeys[0])
        {
            //武器
            return staticDatas.weaponLevels.Find(x => x.level == level);
        }
        else if (key == DataManager.equipKeys[1])
        {
            //盔甲
            return staticDatas.armorLevels.Find(x => x.level == level);
        }
        else if (key == DataManager.equipKeys[2])
        {
            //坐骑
            return staticDatas.horseLevels.Find(x => x.level == level);
        }
        return null;
    }

    /// <summary>
    /// 升级技能
    /// </summary>
    /// <param name="key"></param>
    public void GradeUpdateSkill(string key)
    {
        // The level is capped at 5. The timer is still reset at the cap, so a maxed skill gets its
        // duration refreshed.
        if (DataManager.Instance.userData.skillDatas.skillDic[key].level < 5)
        {
            DataManager.Instance.userData.skillDatas.skillDic[key].level++;
        }
        ResetSkillTimer(key);
    }

    private void UpdateSkills()
    {
        // Level 0 means inactive. Nothing called in this loop may add or remove skillDic keys, or
        // the enumerator throws.
        foreach (string key in DataManager.Instance.userData.skillDatas.skillDic.Keys)
        {
            var skillData = DataManager.Instance.userData.skillDatas.skillDic[key];
            if (skillData.level == 0)
            {
                continue;
            }

            skillData.timer -= Time.deltaTime;
            if (skillData.timer <= 0)
            {
                // On expiry the level drops straight to 0, not one step down.
                skillData.timer = 0;
                skillData.level = 0;

                //失效时候的处理
                SkillUnDo(key);
            }
        }
    }

    public int GetSkillLevel(string key)
    {
        return DataManager.Instance.userData.skillDatas.skillDic[key].level;
    }
    public float GetSkillTimer(string key)
    {
        return DataManager.Instance.userData.skillDatas.skillDic[key].timer;
    }

    public (string,string) GetSkillInfo(string key, int level)
    {
        List<SyntheticData.Skill> skilldatas = new List<SyntheticData.Skill>();
        if (key == DataManager.equipKeys[0])
        {
            skilldatas = staticDatas.weaponSkillLevels;
        }
        else if (key == DataManager.equipKeys[1])
        {
            skilldatas = staticDatas.armorSkillLevels;
        }
        else if (key == DataManager.equipKeys[2])
        {
            skilldatas = staticDatas.horseSkillLevels;
        }

        // Returns (null, null) for an unknown key or a level missing from the table.
        var skillData = skilldatas.Find(x => x.level == level);
        if (skillData != null)
        {
            return (skillData.buffId, skillData.name);
        }
        return (null, null);
    }

    /// <summary>
    /// 重置技能时间
    /// </summary>
    /// <param name="key"></param>
    public void ResetSkillTimer(string key)
    {
        // The timer restarts at the table's timeLeft for the current level; it is not added to the
        // time remaining.
        DataManager.Instance.userData.skillDatas.skillDic[key].timer =
            staticDatas.GetSkill(key, DataManager.Instance.userData.skillDatas.skillDic[key].level).timeLeft;
    }

    /// <summary>
    /// 暴力升级技能
    /// </summary>
    /// <param name="key"></param>
    /// <param name="level"></param>
    public void UpGradeSkillToLevel(string key, int level)
    {
        int levelOrigin = DataManager.Instance.userData.skillDatas.skillDic[key].level;

        // Only raises the level, never lowers it. Targets above 5 are ignored, yet the timer is
        // reset either way.
        if (levelOrigin < 5 && levelOrigin < level && level <= 5)
        {
            DataManager.Instance.userData.skillDatas.skillDic[key].level = level;
        }

        ResetSkillTimer(key);
    }


    /// <summary>
    /// 修改角色数据
    /// </summary>
    public void UpdateDealPlayer(Player player)
    {

        weaponAttrTempData.UpdateDo(player);
        armorAttrTempData.UpdateDo(player);
        horseAttrTempData.UpdateDo(player);
        weaponSkillTempData.UpdateDo(player);
        armorSkillTempData.UpdateDo(player);
        horseSkillTempData.UpdateDo(player);

    }

    /// <summary>
    /// 升级技能并且更新角色数据
    /// </summary>
    /// <param name="key"></param>
    public void UpdateEquipmentAndUpgradeSkill(string key)
    {
        // Equipment attributes are applied before the skill for the same key.
        UpdateEquipAction(key);
        UpdateSkillsWithCurrenLevel(key);
    }
    /// <summary>
    /// 在角色身上升级技能
    /// </summary>
    /// <param name="key"></param>
    public void UpGradeSkillToLevelWithUpdatePlayer(string key, int level)
    {
        UpGradeSkillToLevel(key, level);
        UpdateSkillsWithCurrenLevel(key);
    }

    private void UpdateEquipAction(string key)
    {
        // Without a current player this does nothing, and so do the three methods below. Keys
        // outside the first three equipKeys are ignored.
        if (!PlayerManager.Instance.currentPlayer)
        {
            return;
        }
        if (key == DataManager.equipKeys[0])
        {
            weaponAttrTempData.UpdateDo(PlayerManager.Instance.currentPlayer);
        }
        else if (key == DataManager.equipKeys[1])
        {
            armorAttrTempData.UpdateDo(PlayerManager.Instance.currentPlayer);
        }
        else if (key == DataManager.equipKeys[2])
        {
            horseAttrTempData.UpdateDo(PlayerManager.Instance.currentPlayer);
        }
    }
    private void UpdateSkillsWithCurrenLevel(string key)
    {
        if (!PlayerManager.Instance.currentPlayer)
        {
            return;
        }
        if (key == DataManager.equipKeys[0])
        {
            weaponSkillTempData.UpdateDoWithCurrentLevel(PlayerManager.Instance.currentPlayer);
        }
        else if (key == DataManager.equipKeys[1])
        {
            armorSkillTempData.UpdateDoWithCurrentLevel(PlayerManager.Instance.currentPlayer);
        }
        else if (key == DataManager.equipKeys[2])
        {
            horseSkillTempData.UpdateDoWithCurrentLevel(PlayerManager.Instance.currentPlayer);
        }
    }

    private void UpgradeSkill(string key)
    {
        if (!PlayerManager.Instance.currentPlayer)
        {
            return;
        }
        if (key == DataManager.equipKeys[0])
        {
            weaponSkillTempData.UpGradeDo(PlayerManager.Instance.currentPlayer);
        }
        else if (key == DataManager.equipKeys[1])
        {
            armorSkillTempData.UpGradeDo(PlayerManager.Instance.currentPlayer);
        }
        else if (key == DataManager.equipKeys[2])
        {
            horseSkillTempData.UpGradeDo(PlayerManager.Instance.currentPlayer);
        }
    }


    private void SkillUnDo(string key)
    {
        if (!PlayerManager.Instance.currentPlayer)
        {
            return;
        }
        if (key == DataManager.equipKeys[0])
        {
            weaponSkillTempData.UnDo(PlayerManager.Instance.currentPlayer);
        }
        else if (key == DataManager.equipKeys[1])
        {
            armorSkillTempData.UnDo(PlayerManager.Instance.currentPlayer);
        }
        else if (key == DataManager.equipKeys[2])
        {
            horseSkillTempData.UnDo(PlayerManager.Instance.currentPlayer);
        }
    }

}
