using System.Collections.Generic;

namespace Data
{
    /// <summary>
    /// 货币包数据
    /// </summary>
    public class CurrencyData
    {
        //剩余生成次数
        public int spawnCount;
        //格子索引 货币包等级
        public Dictionary<int, int> currencyDic = new Dictionary<int, int>();
    }
}
