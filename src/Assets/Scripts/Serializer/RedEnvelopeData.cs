/*
 * Coin count, placed red-packet list and a guide-click flag, kept in UserData; the list starts
 * empty rather than null.
 */
using System.Collections.Generic;

namespace Data
{
    /// <summary>
    /// 红包数据
    /// </summary>
    public class RedEnvelopeData
    {
        public int redEnvelopeCoins;
        //占位红包
        public List<PlacedRedEnData> redEnvelopeDatas = new List<PlacedRedEnData>();
        //是否点击过每日分红
        public bool clickedDailyDivideGuide;
    }
}
