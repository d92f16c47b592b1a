/*
 * A ScriptableObject asset with the static synthesis configuration: equipment definitions, exp per
 * synthesis, the auto-synthesis interval, per-level tables for weapon, armor, horse and their
 * skills, player levels, props and currencies. The lookup methods scan a level table in order and
 * return the first entry whose level matches.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "StaticDatas", menuName = "StaticConfigData/StaticDatas")]
public class StaticDatas : ScriptableObject
{
    #region 装备配置数据
    [Header("装备配置数据"), Space]
    public SyntheticData.Equipment weapon;
    public SyntheticData.Equipment armor;
    public SyntheticData.Equipment horse;
    #endregion

    #region 每合成一次增加的Exp值
    [Header("每合成一次增加的Exp值"), Space]
    public int synExpAddtion = 30;
    #endregion

    #region 自动合成的时间值
    [Header("自动合成的时间值"), Space]
    public float autoSyntheticTime = 100f;
    #endregion

    #region 装备等级数据
    [Header("装备等级数据"), Space]
    //武器数据
    public List<SyntheticData.Weapon> weaponLevels = new List<SyntheticData.Weapon>();

    //护甲数据
    public List<SyntheticData.Armor> armorLevels = new List<SyntheticData.Armor>();

    //战马数据
    public List<SyntheticData.Horse> horseLevels = new List<SyntheticData.Horse>();

    public SyntheticData.Weapon GetWeapon(int level)
    {
        return weaponLevels.Find(x => x.level == level);
    }

    public SyntheticData.Armor GetArmor(int level)
    {
        return armorLevels.Find(x => x.level == level);
    }

    public SyntheticData.Horse GetHorse(int level)
    {
        return horseLevels.Find(x => x.level == level);
    }
    #endregion

    #region 技能等级数据
    [Header("技能等级数据"), Space]
    public List<SyntheticData.Skill> weaponSkillLevels = new List<SyntheticData.Skill>();
    public List<SyntheticData.Skill> armorSkillLevels = new List<SyntheticData.Skill>();
    public List<SyntheticData.Skill> horseSkillLevels = new List<SyntheticData.Skill>();
    /// <summary>
    /// Chooses the skill table by comparing key with DataManager.equipKeys. Index 0 selects the
    /// weapon table and index 1 the armor table. Any other key, including an unknown one, falls
    /// through to the horse table.
    /// </summary>
    public SyntheticData.Skill GetSkill(string key, int Level)
    {
        List<SyntheticData.Skill> skills = new List<SyntheticData.Skill>();
        if (key == DataManager.equipKeys[0])
        {
            skills = weaponSkillLevels;
        }
        else if (key == DataManager.equipKeys[1])
        {
            skills = armorSkillLevels;
        }
        else
        {
            skills = horseSkillLevels;
        }

        // List.Find returns null when no entry has that level, so callers must handle a missing
        // level.
        return skills.Find(x => x.level == Level);
    }

    #endregion

    #region 玩家等级数据
    [Header("玩家等级数据"), Space]
    public List<SyntheticData.PlayerLevelData> playerLevelDatas = new List<SyntheticData.PlayerLevelData>();
    #endregion

    #region 道具静态数据
    [Header("道具静态数据"), Space]
    public List<SyntheticData.PropsData> propsDatas = new List<SyntheticData.PropsData>();
    #endregion

    #region 货币静态数据
    public List<SyntheticData.Currency> currencies = new List<SyntheticData.Currency>();
    #endregion
}
