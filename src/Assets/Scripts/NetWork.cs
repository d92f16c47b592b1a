/*
 * Deserializes JSON from a delegate into T with Json.NET; any exception, including one thrown by
 * the delegate itself, is logged and yields default(T).
 */
using System;
using Newtonsoft.Json;

/// <summary>
/// SDK数据解析
/// </summary>
public static class NetWork
{
    /// <summary>
    /// Json转成对象 解析不了返回空
    /// </summary>
    public static T NetWorks<T>(Func<string> getJson)
    {
        try
        {
            return JsonConvert.DeserializeObject<T>(getJson());
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError(e.Message);
            return default(T);
        }
    }
}
