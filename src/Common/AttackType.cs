/// <summary>
/// 攻击类型
/// </summary>
public enum AttackType
{
    /// <summary>
    /// 近战
    /// </summary>
    Melee,
    /// <summary>
    /// 远程
    /// </summary>
    Remote,
}
