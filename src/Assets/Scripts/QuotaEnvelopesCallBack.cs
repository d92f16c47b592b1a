using System;

/// <summary>
/// 红包币数量同步
/// </summary>
[Serializable]
public class QuotaEnvelopesCallBack
{
    //当前红包币
    public int userAmount;
    //本次增加
    public int addAmount;
}
