using System;
using Newtonsoft.Json;

/// <summary>
/// SDK回调整包(带类型的数据)
/// </summary>
[Serializable]
public class Packet<T>
{
    /// <summary>
    /// 方法名
    /// </summary>
    public string action;
    /// <summary>
    /// 返回的数据
    /// </summary>
    public T jsonData;

    public override string ToString()
    {
        return JsonConvert.SerializeObject(this);
    }
}
