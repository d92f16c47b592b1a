/*
 * Applies equipment skills to a player as buffs. Each subclass's Init chooses a skill level table
 * and a key into the saved skill data: weapon uses equipKeys[0], armor [1], horse [2]. buffKeys
 * maps each applied level to the handle returned by SkillManager.AddBuff, so UnDo can remove
 * exactly those buffs. UpdateDo applies levels 1 through the saved level. UpGradeDo adds only the
 * saved level. UpdateDoWithCurrentLevel adds the levels above the highest one already found among
 * the player's buffs. The weapon variant also drops its level-1 buff when level 4 is added.
 */
using System.Collections.Generic;
using UnityEngine;

public class ArmorSkillTempData : SkillTempData
{

    public override void Init()
    {
        skillLevels = MonoSingleton<SyntheticManager>.Instance.staticDatas.armorSkillLevels;
        key = DataManager.equipKeys[1];
    }
}
public class HorseSkillTempData : SkillTempData
{

    public override void Init()
    {
        skillLevels = MonoSingleton<SyntheticManager>.Instance.staticDatas.horseSkillLevels;
        key = DataManager.equipKeys[2];
    }
}
public class SkillTempData
{
    protected Dictionary<int, long> buffKeys = new Dictionary<int, long>();

    public List<SyntheticData.Skill> skillLevels = new List<SyntheticData.Skill>();

    protected string key;

    public virtual void Init()
    {

    }

    public void UpdateDo(Player player)
    {
        // Replacing the map does not remove buffs; any handles held before this call are dropped,
        // so UnDo can only remove buffs added from here on.
        buffKeys = new Dictionary<int, long>();

        var skillData = MonoSingleton<DataManager>.Instance.userData.skillDatas.skillDic[key];

        if (skillData.level <= 0)
        {
            return;
        }

        // A saved level of 3 adds levels 1, 2 and 3, one buff each.
        for (int i = 1; i <= skillData.level; i++)
        {
            AddSkill(player, i);
        }
    }

    public void UpGradeDo(Player player)
    {
        // Nothing is added if the player already carries the level-5 buff or if the skill is not
        // unlocked (level 0).
        if (IsActorSkillArrivedMaxLevel(player) || MonoSingleton<DataManager>.Instance.userData.skillDatas.skillDic[key].level == 0)
        {
            return;
        }

        Data.SkillData skillData = MonoSingleton<DataManager>.Instance.userData.skillDatas.skillDic[key];
        // Only the saved level's buff is added, on the assumption that lower levels were applied
        // earlier.
        AddSkill(player, skillData.level);
    }

    public void UpdateDoWithCurrentLevel(Player player)
    {

        int currentLevel = 0;
        // currentLevel becomes the highest level whose buff the player carries; for example, buffs
        // for levels 1 and 2 give 2.
        foreach (var skill in skillLevels)
        {
            var buff = player.buffSystem.Find((x) =>
            {
                return x.buffID == skill.buffId;
            });

            if (buff != null && skill.level > currentLevel)
            {
                currentLevel = skill.level;
            }
        }

        int index = currentLevel;

        // With current 2 and saved 4, index becomes 3 and levels 3 and 4 are added; if the saved
        // level is not higher, nothing is added.
        if (MonoSingleton<DataManager>.Instance.userData.skillDatas.skillDic[key].level > currentLevel)
        {
            index++;
        }
        else
        {
            return;
        }

        for (int i = index; i <= MonoSingleton<DataManager>.Instance.userData.skillDatas.skillDic[key].level; i++)
        {
            AddSkill(player, i);
        }
    }

    public void UnDo(Player player)
    {
        if (player == false)
        {
            return;
        }

        foreach (var id in buffKeys.Values)
        {
            player.buffSystem.RemoveBuff(id);
        }
        buffKeys = new Dictionary<int, long>();
    }

    protected virtual void AddSkill(Player player, int level)
    {
        SyntheticData.Skill skill = skillLevels.Find(x => x.level == level);
        long buffKey = SkillManager.AddBuff(skill.buffId, player);
        // Dictionary.Add throws if the same level is added twice before buffKeys is reset.
        buffKeys.Add(skill.level, buffKey);
    }

    protected bool IsActorSkillArrivedMaxLevel(Actor actor)
    {
        // Level 5 is treated as the top level; owning its buff counts as maxed.
        var skill = skillLevels.Find(x => x.level == 5);

        var buff = actor.buffSystem.Find((x) =>
        {
            return x.buffID == skill.buffId;
        });

        return buff != null;
    }

    protected bool IsActorSkillLevelActive(Actor actor)
    {
        var buff = actor.buffSystem.Find((x) =>
        {
            // This is true for any of the player's buffs that belongs to this skill table, so the
            // method reports whether any level is active.
            var skill = skillLevels.Find(y => y.buffId == x.buffID);

            return skill != null;
        });

        return buff != null;
    }

    private int GetCurrentLevel(Player player)
    {
        int currentLevel = 0;
        foreach (var skill in skillLevels)
        {
            var buff = player.buffSystem.Find((x) =>
            {
                return x.buffID == skill.buffId;
            });

            if (buff != null && skill.level > currentLevel)
            {
                currentLevel = skill.level;
            }
        }

        return currentLevel;
    }

}
public class WeaponSkillTempData : SkillTempData
{

    public override void Init()
    {
        skillLevels = MonoSingleton<SyntheticManager>.Instance.staticDatas.weaponSkillLevels;
        key = DataManager.equipKeys[0];
    }

    protected override void AddSkill(Player player, int level)
    {
        base.AddSkill(player, level);

        // The base buff is added first, so the level-1 removal below sees a complete buffKeys.
        RemoveLevel01BuffAtLevel04(level, player);
    }

    private void RemoveLevel01BuffAtLevel04(int level, Player player)
    {

        if (level != 4)
        {
            return;
        }

        // The level-1 handle comes from buffKeys, so level 1 must have been added through this
        // object since the last reset, as the 1..N loop in UpdateDo ensures.
        long level01BuffKey = buffKeys[1];

        buffKeys.Remove(1);

        player.buffSystem.RemoveBuff(level01BuffKey);
    }

}
