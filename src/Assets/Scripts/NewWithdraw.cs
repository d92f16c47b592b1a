/*
 * Holds the list of withdrawal tiers; ToString renders the whole object as JSON via Json.NET.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// 提现配置
/// </summary>
[Serializable]
public class NewWithdraw
{
    public List<WithdrawConfigs> withdrawConfigs;

    public override string ToString()
    {
        return JsonConvert.SerializeObject(this);
    }
}
