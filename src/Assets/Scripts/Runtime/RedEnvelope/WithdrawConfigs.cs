/*
 * One withdrawal tier of five fields; ToString lists all five in a fixed labelled format.
 */
using System;

/// <summary>
/// 一档提现配置
/// </summary>
[Serializable]
public class WithdrawConfigs
{
    public int id;
    //面额(元)
    public string balance;
    //1新人提现 2无限提现
    public int type;
    //剩余次数
    public int residue;
    public int daysUp;

    public override string ToString()
    {
        return string.Format("id:{0},balance:{1},type:{2},residue:{3},daysUp:{4}", id, balance, type, residue, daysUp);
    }
}
