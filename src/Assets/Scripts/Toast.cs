using System;

/// <summary>
/// 通用消息提示
/// </summary>
[Serializable]
public class Toast
{
    public string msg;
}
