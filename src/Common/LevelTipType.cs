/// <summary>
/// НјШыЙиПЈЬсЪОРраЭ
/// </summary>
public enum LevelTipType
{
    /// <summary>
    /// boss
    /// </summary>
    Boss,
    /// <summary>
    /// КьАќ
    /// </summary>
    RedPacket,
    /// <summary>
    /// БІЯф
    /// </summary>
    Box,
}
