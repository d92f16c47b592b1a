/*
 * Keeps float modifiers keyed by generated long IDs, so each addition can later be removed or read
 * on its own while GetTotal sums what remains.
 */
using System.Collections.Generic;

public class DataAddtion
{
    /// <summary>
    /// 数据字典，key为Guid唯一键,float为增加数值
    /// <!-- Key为Guid转换成的长整型 -->
    /// </summary>
    private Dictionary<long, float> dataDic = new Dictionary<long, float>();
    public long AddData(float data)
    {
        long key = MathTools.GuidToLongID();
        // Dictionary.Add throws if a generated key repeats.
        dataDic.Add(key, data);
        return key;
    }

    /// <summary>
    /// 移除相应数据
    /// </summary>
    /// <param name="key">键</param>
    /// <returns></returns>
    public bool RemoveData(long key)
    {
        if (!dataDic.ContainsKey(key))
        {
            return false;
        }
        else
        {
            dataDic.Remove(key);
            return true;
        }
    }

    /// <summary>
    /// 取得数据总和
    /// </summary>
    /// <returns></returns>
    public float GetTotal()
    {
        // Example: adding 1, 2 and 5 gives 8, and removing the key returned for 5 gives 3; an
        // empty set gives 0.
        float total = 0;
        foreach (var item in dataDic.Values)
        {
            total += item;
        }
        return total;
    }
    /// <summary>
    /// 取得对应数据值
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public (float,bool) GetValue(long key)
    {
        if (!dataDic.ContainsKey(key))
        {
            // The flag tells a missing key apart from a stored 0.
            return (0,false);
        }
        return (dataDic[key],true);
    }
}
