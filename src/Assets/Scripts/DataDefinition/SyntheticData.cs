using System;

/// <summary>
/// 合成相关的静态配置数据
/// </summary>
public class SyntheticData
{
    /// <summary>
    /// 装备
    /// </summary>
    [Serializable]
    public class Equipment
    {
        //图标名 UISprite/Equip/下
        public string icon;
        public string name;
    }

    /// <summary>
    /// 武器等级数据
    /// </summary>
    [Serializable]
    public class Weapon
    {
        public int level;
        public int atk;
    }

    /// <summary>
    /// 护甲等级数据
    /// </summary>
    [Serializable]
    public class Armor
    {
        public int level;
        public int hp;
    }

    /// <summary>
    /// 战马等级数据
    /// </summary>
    [Serializable]
    public class Horse
    {
        public int level;
        public int hp;
        public float crit;
        public float dodge;
    }

    /// <summary>
    /// 技能等级数据
    /// </summary>
    [Serializable]
    public class Skill
    {
        public int level;
        //Buffs下的类名
        public string buffId;
        public string name;
        public string describe;
        //技能持续时间
        public float timeLeft;
    }

    /// <summary>
    /// 玩家等级数据
    /// </summary>
    [Serializable]
    public class PlayerLevelData
    {
        public int level;
        public int needexp;
        public int hp;
        public int attack;
    }

    /// <summary>
    /// 道具数据
    /// </summary>
    [Serializable]
    public class PropsData
    {
    }

    /// <summary>
    /// 货币数据
    /// </summary>
    [Serializable]
    public class Currency
    {
    }
}
