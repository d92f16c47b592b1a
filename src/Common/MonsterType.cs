/// <summary>
/// avcЮяРэРраЭ
/// </summary>
public enum MonsterType
{
    /// <summary>
    /// ЦеЭЈ
    /// </summary>
    Ordinary,
    /// <summary>
    /// Boss
    /// </summary>
    Boss,
}
