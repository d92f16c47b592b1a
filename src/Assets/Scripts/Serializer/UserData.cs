/*
 * Root of the player's saved state: each sub-record field starts as a new empty object, so a
 * freshly constructed instance has every part present, while the counters, flags and timer default
 * to zero or false.
 */
namespace Data
{
    /// <summary>
    /// 玩家存档数据
    /// </summary>
    public class UserData
    {
        public HeroData heroData = new HeroData();
        public CurrencyData currencyData = new CurrencyData();
        public EquipDatas equipDatas = new EquipDatas();
        public SkillDatas skillDatas = new SkillDatas();
        public AudioData audioData = new AudioData();
        public PropsDatas PropsDatas = new PropsDatas();
        public RedEnvelopeData redEnvelopeData = new RedEnvelopeData();
        public AutoSyntheticData autoSyntheticData = new AutoSyntheticData();
        //进入游戏次数
        public int intoGameCount;
        //是否完成引导
        public bool isFinishedGuid;
        //当前关卡索引
        public int levelIndex;
        //伙伴剩余时间
        public float partnerTimer;
    }
}
