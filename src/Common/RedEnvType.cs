/// <summary>
/// None is listed first, so it is the enum's default value, 0.
/// </summary>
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
