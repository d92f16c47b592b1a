/// <summary>
/// The ad identifiers, with explicit int values from 1 to 5.
/// </summary>
public enum AD_ID :int
{
    TongTuan = 1,
    HeChen = 2,
    MeiRiLiBao = 3,
    JinPinGuo = 4,
    BaoXiang =5 ,
}
