public enum RedEnvType
{
    /// <summary>
    /// ЖМЪЧ
    /// </summary>
    None,
    /// <summary>
    /// Ще
    /// </summary>
    BigLevel,
}
public enum RedEnveActionType
{
    /// <summary>
    /// ПеЕФ
    /// </summary>
    Empty,
    /// <summary>
    /// ЪЧЕєТфКьАќ
    /// </summary>
    Drop,
}
