/*
 * Holds withdrawal records; Clone fills a new list with a Clone of each record, so the copy's list
 * and records are separate objects, and ToString gives JSON.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// 提现记录
/// </summary>
[Serializable]
public class WithdrawalCallBack : ICloneable
{
    public List<WithdrawalRecord> data = new List<WithdrawalRecord>();

    public object Clone()
    {
        WithdrawalCallBack callBack = new WithdrawalCallBack();
        foreach (var item in data)
        {
            callBack.data.Add(item.Clone() as WithdrawalRecord);
        }
        return callBack;
    }

    public override string ToString()
    {
        return JsonConvert.SerializeObject(this);
    }
}
