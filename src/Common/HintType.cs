/// <summary>
/// ЬсЪОРраЭ
/// </summary>
public enum HintType
{
    /// <summary>
    /// ЪмЛї
    /// </summary>
    BeHitHint,
    /// <summary>
    /// ММФмУћГЦ
    /// </summary>
    SkillNameHint,
    /// <summary>
    /// З­Ыэ
    /// </summary>
    LevelUpHint,
    /// <summary>
    /// ЩШГіКьАќЕФЬсЪО
    /// </summary>
    FlyRedHint,
    /// <summary>
    /// МгбЊ
    /// </summary>
    AddBloodHint,
}
