using System.Collections.Generic;

namespace Data
{
    /// <summary>
    /// 道具数据 道具id 数量
    /// </summary>
    public class PropsDatas
    {
        public Dictionary<string, int> keyValuePairs = new Dictionary<string, int>();
    }
}
