/*
 * Holds a code and a message; Clone copies both fields into a new instance.
 */
using System;

/// <summary>
/// 红包领取结果
/// </summary>
[Serializable]
public class RedpacketGotCallBack : ICloneable
{
    public int code;
    public string msg;

    public object Clone()
    {
        return new RedpacketGotCallBack()
        {
            code = this.code,
            msg = this.msg,
        };
    }
}
