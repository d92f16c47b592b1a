namespace Data
{
    /// <summary>
    /// 占位红包
    /// </summary>
    public class PlacedRedEnData
    {
        public int placedIndex;
        //大于0表示存在
        public int exist;
    }
}
