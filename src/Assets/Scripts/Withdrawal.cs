using System;

/// <summary>
/// 提现结果
/// </summary>
[Serializable]
public class Withdrawal
{
    //0成功
    public int code;
    public string msg;
}
