/// <summary>
/// ЙЅЛсЕФЮяЦЗРДдД
/// </summary>
public enum Source
{
    /// <summary>
    /// вЛДЮадЬиЪтЮяЦЗ
    /// </summary>
    NoWater = 1,
    /// <summary>
    /// ДѓCD
    /// </summary>
    BigT =2,
    /// <summary>
    /// УПШезюfirstЕФКьЦЗ
    /// </summary>
    EveryDay =3,
    /// <summary>
    /// аЁЯЩЯЩ
    /// </summary>
    JinApple = 4,
    /// <summary>
    /// БІЯф
    /// </summary>
    BaoXiang =5,
    /// <summary>
    /// НЛЫЎ
    /// </summary>
    JiaoWater = 101,
    #region декаМФП
    /// <summary>
    /// Members from 101 up form a second range that is kept apart from the 1 to 5 values. The two
    /// regions split that range between them.
    /// </summary>
    CloseBigT=102,
    Backhome = 103,

    #endregion
    #region ЕъЦЬ
    Apple = 104,
    MaiApple = 105,
    CloseShop=106,
    #endregion
}
