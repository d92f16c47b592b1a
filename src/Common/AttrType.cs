/// <summary>
/// 属性类型
/// </summary>
public enum AttrType
{
    /// <summary>
    /// 血量
    /// </summary>
    Blood,
    /// <summary>
    /// 攻击力
    /// </summary>
    Attack,
    /// <summary>
    /// 暴击率
    /// </summary>
    Crit,
    /// <summary>
    /// 闪避率
    /// </summary>
    Dodge,
    /// <summary>
    /// 攻速
    /// </summary>
    AttackSpeed,
}
