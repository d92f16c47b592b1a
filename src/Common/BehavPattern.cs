public enum BehavPattern
{
    /// <summary>
    /// Each doc comment trails its member, so it describes the member that follows.
    /// </summary>
    None, /// <summary>
    /// РзЛѓ
    /// </summary>
    Idle, /// <summary>
          /// зпЯђЙЬЖЈЮЛжУЕу
          /// </summary>
    ToPausePos, /// <summary>
                /// ГхЙЅ
                /// </summary>
    Fight
}
