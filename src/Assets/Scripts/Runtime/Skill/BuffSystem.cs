using System.Collections.Generic;

public class BuffSystem
{
    private Dictionary<long, BuffBase> keyValues = new Dictionary<long, BuffBase>();

    private List<long> removedBuffPool = new List<long>();
    /// <unity_summary>
    /// 所属角色
    /// </unity_summary>
    public Actor actor;

    public void OnUpdate()
    {
        foreach (var buff in keyValues.Values)
        {
            if (removedBuffPool.Exists(x => x == buff.key))   // 如果移除池中存在则跳过
            {
                continue;
            }
            buff.Update();
        }

        UpdateBuffRemovedPool();
    }

    /// <unity_summary>
    /// 添加Buff
    /// </unity_summary>
    /// <param name="buff">Buff缓冲</param>
    public long AddBuff(BuffBase buff)
    {
        buff.key = MathTools.GuidToLongID();
        buff.buffSystem = this;

        if (!buff.DealBuffSystem())
        {
            return 0;
        }
        keyValues.Add(buff.key, buff);
        buff.Enter();

        return buff.key;
    }

    /// <unity_summary>
    /// 移除Buff
    /// </unity_summary>
    /// <param name="key">唯一键</param>
    public void RemoveBuff(long key)
    {
        if (!keyValues.ContainsKey(key))
        {
            return;
        }
        keyValues[key].Exit();
        removedBuffPool.Add(key);
    }

    /// <unity_summary>
    /// 立即移除Buff
    /// </unity_summary>
    /// <param name="key">唯一键</param>
    public void RemoveBuffImmediately(long key)
    {
        if (!keyValues.ContainsKey(key))
        {
            return;
        }
        keyValues[key].Exit();
        keyValues.Remove(key);
    }

    /// <unity_summary>
    /// 更新Buff移除列表
    /// </unity_summary>
    private void UpdateBuffRemovedPool()
    {
        if (removedBuffPool.Count == 0)
        {
            return;
        }

        foreach (var guid in removedBuffPool)
        {
            keyValues.Remove(guid);
        }
        removedBuffPool = new List<long>();
    }

    public delegate bool DealBuff(BuffBase buff);

    /// <unity_summary>
    /// 查找符合委托的Buff，并以List返回
    /// </unity_summary>
    /// <param name="dealBuff">方法委托</param>
    public List<BuffBase> FindBuffs(DealBuff dealBuff)
    {
        var list = new List<BuffBase>();
        foreach (var buff in keyValues.Values)
        {
            if (dealBuff(buff))
            {
                list.Add(buff);
            }
        }
        return list;
    }

    public BuffBase Find(DealBuff dealBuff)
    {
        foreach (var buff in keyValues.Values)
        {
            if (dealBuff(buff))
            {
                return buff;
            }
        }
        return null;
    }
}
