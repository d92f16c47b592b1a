/// <summary>
/// Ме
/// </summary>
public enum DialogExpressionType
{
    /// <summary>
    /// КУЩ­
    /// </summary>
    HaoSe,
    /// <summary>
    ///аЁеХ
    /// </summary>
    XiaoZhang,
    /// <summary>
    /// бабѓ
    /// </summary>
    YanSu,
    /// <summary>
    /// Чѓз§
    /// </summary>
    QiuJiu,
    /// <summary>
    /// И§КЭ
    /// </summary>
    Fuhe,
    /// <summary>
    /// гЂгѓ
    /// </summary>
    YingYong
}
