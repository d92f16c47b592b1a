using System;

/// <summary>
/// 微信绑定结果
/// </summary>
[Serializable]
public class WXBind
{
    //0成功
    public int code;
    public string msg;
}
