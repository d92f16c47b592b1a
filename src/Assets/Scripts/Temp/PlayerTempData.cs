/*
 * Reapplies level-based hp and attack bonuses to the player. The bonuses added last time are
 * removed by their stored keys, then the hero level's row is looked up and its values added, and
 * the new keys are kept for the next call.
 */
using UnityEngine;

public class PlayerTempData
{

    public long bloodKey;

    public long attackKey = 0;

    public void UpdateDo(Player player)
    {
        player.actorAttribute.RemoveAttr(AttrType.Blood, bloodKey);
        player.actorAttribute.RemoveAttr(AttrType.Attack, attackKey);

        var playerLevel = MonoSingleton<SyntheticManager>.Instance.staticDatas.playerLevelDatas.Find(x => x.level == MonoSingleton<DataManager>.Instance.userData.heroData.level);
        if (playerLevel == null)
        {
            // With no row for the level, the old bonuses stay removed and the keys keep their
            // previous values.
            return;
        }

        bloodKey = player.actorAttribute.AddAttr(AttrType.Blood, playerLevel.hp);
        attackKey = player.actorAttribute.AddAttr(AttrType.Attack, playerLevel.attack);
    }

}
