/*
 * A ScriptableObject asset holding dialogue lines as ItemData rows. Callers pass a
 * GetItemCondition predicate and get back either the first matching row or a random row among all
 * matches.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "DialogueItemDatas", menuName = "StaticConfigData/DialogueItemDatas")]
public class DialogueItemDatas : ScriptableObject
{
    public List<ItemData> itemDatas = new List<ItemData>();

    /// <summary>
    /// 获取item
    /// </summary>
    public ItemData GetItemData(GetItemCondition getItemDeal)
    {
        ItemData data = itemDatas.Find(x =>
        {
            return getItemDeal(x);
        });

        return data;
    }

    public ItemData GetRandomItemData(GetItemCondition getItemDeal)
    {
        List<ItemData> datas = itemDatas.FindAll(x =>
        {
            return getItemDeal(x);
        });

        if (datas.Count == 0)
        {
            return null;
        }

        // Random.Range with int arguments excludes the upper bound, so any index from 0 to Count-1
        // can be picked; the check above returns null when nothing matches.
        return datas[Random.Range(0, datas.Count)];
    }

    [System.Serializable]
    public class ItemData
    {
        public int id;
        public int type;
        public int role;
        public int emotion;
        public string content;
    }


    public delegate bool GetItemCondition(ItemData item);

}
