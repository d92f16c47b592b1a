/*
 * Three holders each reapply one piece of equipment's stat bonuses to the player. Each removes the
 * bonuses it added last time by their stored keys, reads the currently equipped item from
 * SyntheticManager by its equipKeys slot, adds that item's stats and stores the new keys. Calling
 * UpdateDo after an equipment change therefore swaps old stats for new ones instead of stacking
 * them.
 */
using UnityEngine;

[System.Serializable]
public class ArmorAttrTempData
{

    public long bloodKey;

    public void UpdateDo(Player player)
    {
        player.actorAttribute.RemoveAttr(AttrType.Blood, bloodKey);

        // Slot 1 of equipKeys is read as Armor, matching the slot ArmorSkillTempData uses.
        SyntheticData.Armor armor = MonoSingleton<SyntheticManager>.Instance.GetCurrentEquip(DataManager.equipKeys[1]) as SyntheticData.Armor;

        bloodKey = player.actorAttribute.AddAttr(AttrType.Blood, armor.hp);
    }
}
[System.Serializable]
public class HorseAttrTempData
{

    public long critKey;

    public long dodgeKey;

    public long hpKey;

    public void UpdateDo(Player player)
    {

        player.actorAttribute.RemoveAttr(AttrType.Crit, critKey);
        player.actorAttribute.RemoveAttr(AttrType.Dodge, dodgeKey);
        player.actorAttribute.RemoveAttr(AttrType.Blood, hpKey);

        // Slot 2 is read as Horse, and all three of its stats are replaced together.
        SyntheticData.Horse horseAttr = MonoSingleton<SyntheticManager>.Instance.GetCurrentEquip(DataManager.equipKeys[2]) as SyntheticData.Horse;

        critKey = player.actorAttribute.AddAttr(AttrType.Crit, horseAttr.crit);
        dodgeKey = player.actorAttribute.AddAttr(AttrType.Dodge, horseAttr.dodge);
        hpKey = player.actorAttribute.AddAttr(AttrType.Blood, horseAttr.hp);
    }
}
[System.Serializable]
public class WeaponAttrTempData
{

    public long attackKey;

    public void UpdateDo(Player player)
    {
        player.actorAttribute.RemoveAttr(AttrType.Attack, attackKey);

        // Slot 0 is read as Weapon, and its atk value becomes the attack bonus.
        SyntheticData.Weapon weapon = MonoSingleton<SyntheticManager>.Instance.GetCurrentEquip(DataManager.equipKeys[0]) as SyntheticData.Weapon;

        attackKey = player.actorAttribute.AddAttr(AttrType.Attack, weapon.atk);
    }
}
