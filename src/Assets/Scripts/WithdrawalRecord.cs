/*
 * An amount string and a time string; Clone returns a new record with both copied.
 */
using System;

/// <summary>
/// 一条提现记录
/// </summary>
[Serializable]
public class WithdrawalRecord : ICloneable
{
    //提现金额(元)
    public string balance;
    //提现时间
    public string time;

    public object Clone()
    {
        return new WithdrawalRecord()
        {
            balance = this.balance,
            time = this.time,
        };
    }
}
