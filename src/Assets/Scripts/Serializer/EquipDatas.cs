/*
 * Maps string keys to EquipData entries, starting as an empty dictionary, not null.
 */
using System.Collections.Generic;

namespace Data
{
    /// <summary>
    /// 装备数据
    /// </summary>
    public class EquipDatas
    {
        public Dictionary<string, EquipData> equipDic = new Dictionary<string, EquipData>();
    }
}
