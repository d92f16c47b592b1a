/*
 * Keeps item counts in the saved user data and carries out item effects. Counts live in a
 * dictionary keyed by item id; AddProps creates missing entries at zero and GetPropsCount reads
 * missing ones as zero. ConsumeProps runs the effect through PropsAction and decrements the count
 * only when the effect reports success, so an effect that is refused costs nothing.
 */
using JetBrains.Annotations;
using UnityEngine;

public class PropsManager : MonoSingleton<PropsManager>
{
    /// <summary>
    /// Runs the effect directly, without checking or lowering the item count.
    /// </summary>
    public void PropsActionTest(string id)
    {
        PropsAction(id);
    }

    public int GetPropsCount(string propsId)
    {
        if (!MonoSingleton<DataManager>.Instance.userData.PropsDatas.keyValuePairs.ContainsKey(propsId))
        {
            return 0;
        }
        return MonoSingleton<DataManager>.Instance.userData.PropsDatas.keyValuePairs[propsId];
    }

    public void AddProps(string propsId, int count)
    {
        if (!MonoSingleton<DataManager>.Instance.userData.PropsDatas.keyValuePairs.ContainsKey(propsId))
        {
            MonoSingleton<DataManager>.Instance.userData.PropsDatas.keyValuePairs.Add(propsId, 0);
        }
        // count is added as given; no bound is applied here.
        MonoSingleton<DataManager>.Instance.userData.PropsDatas.keyValuePairs[propsId] += count;
    }

    

    /// <summary>
    /// 消耗一个道具
    /// </summary>
    public bool ConsumeProps(string propsId)
    {
        if(!MonoSingleton<DataManager>.Instance.userData.PropsDatas.keyValuePairs.ContainsKey(propsId))
        {
            return false;
        }
        if (MonoSingleton<DataManager>.Instance.userData.PropsDatas.keyValuePairs[propsId]== 0)
        {
            return false;
        }
        // The effect runs before the count changes; a false result leaves the stock as it was.
        var success = PropsAction(propsId);
        if (success)
        {
            MonoSingleton<DataManager>.Instance.userData.PropsDatas.keyValuePairs[propsId] -= 1;
            return true;
        }
        return false;
    }

    //道具动作
    private bool PropsAction(string id)
    {
        if(id == "00")//00道具：产出机器人伙伴
        {
            // Refused while partners already exist, so the item is not used up.
            if(MonoSingleton<SyntheticManager>.Instance.partnerTempData.Count>0)
            {
                return false;
            }
            MonoSingleton<SyntheticManager>.Instance.partnerTempData.SpawnPartners();
            return true;
        }
        else if(id == "01")//01道具：武器升至5阶
        {
            // The item is used only if at least one equip key is below level 5; then every key is
            // raised to 5, otherwise it is kept.
            var canUpgrade = false;
            foreach(var eKey in DataManager.equipKeys)
            {
                if(MonoSingleton<SyntheticManager>.Instance.GetSkillLevel(eKey)<5)
                {
                    canUpgrade = true;
                    break;
                }
            }
            if(canUpgrade)
            {
                foreach(var eKey in DataManager.equipKeys)
                {
                    MonoSingleton<SyntheticManager>.Instance.UpGradeSkillToLevelWithUpdatePlayer(eKey, 5);
                }
                return true;
            }
        }
        // Unknown ids, and item 01 with nothing left to upgrade, fall through to false.
        return false;
    }
}
