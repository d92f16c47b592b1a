namespace Data
{
    /// <summary>
    /// 主角等级经验
    /// </summary>
    public class HeroData
    {
        public int level;
        public int exp;
    }
}
