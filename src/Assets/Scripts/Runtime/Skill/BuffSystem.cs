/*
 * Holds an actor's buffs by key, updates them each tick, and removes them either deferred or at
 * once. Deferred removal exits the buff immediately but deletes it only after the update loop.
 * This lets a buff remove itself or another buff during an update without the dictionary changing
 * mid-enumeration.
 */
using System.Collections.Generic;

public class BuffSystem
{
    private Dictionary<long, BuffBase> buffs = new Dictionary<long, BuffBase>();

    private List<long> removedBuffPool = new List<long>();
    /// <summary>
    /// 所属角色
    /// </summary>
    public Actor actor;

    public void OnUpdate()
    {
        foreach (var buff in buffs.Values)
        {
            // Skips buffs queued for removal during this tick.
            if (removedBuffPool.Exists(x => x == buff.key))   // 如果移除池中存在则跳过
            {
                continue;
            }
            buff.Update();
        }

        UpdateBuffRemovedPool();
    }

    /// <summary>
    /// 添加Buff
    /// </summary>
    /// <param name="buff">Buff缓冲</param>
    public long AddBuff(BuffBase buff)
    {
        // The key set by the buff's constructor is replaced, so the key returned here is the one
        // to remove with.
        buff.key = MathTools.GuidToLongID();
        buff.buffSystem = this;

        if (!buff.DealBuffSystem())
        {
            // 0 means the buff vetoed its own addition and was never entered.
            return 0;
        }
        buffs.Add(buff.key, buff);
        buff.Enter();

        return buff.key;
    }

    /// <summary>
    /// 移除Buff
    /// </summary>
    /// <param name="key">唯一键</param>
    public void RemoveBuff(long key)
    {
        if (!buffs.ContainsKey(key))
        {
            return;
        }
        buffs[key].Exit();
        // Calling this twice before the next update is harmless: Exit does nothing once the buff
        // is inactive, and removing an already-removed key does nothing.
        removedBuffPool.Add(key);
    }

    /// <summary>
    /// 立即移除Buff
    /// </summary>
    /// <param name="key">唯一键</param>
    public void RemoveBuffImmediately(long key)
    {
        if (!buffs.ContainsKey(key))
        {
            return;
        }
        buffs[key].Exit();
        // Changes the dictionary directly, so call it outside the OnUpdate loop.
        buffs.Remove(key);
    }

    /// <summary>
    /// 更新Buff移除列表
    /// </summary>
    private void UpdateBuffRemovedPool()
    {
        if (removedBuffPool.Count == 0)
        {
            return;
        }

        foreach (var key in removedBuffPool)
        {
            buffs.Remove(key);
        }
        removedBuffPool = new List<long>();
    }

    public delegate bool DealBuff(BuffBase buff);

    /// <summary>
    /// 查找符合委托的Buff，并以List返回
    /// </summary>
    /// <param name="dealBuff">方法委托</param>
    public List<BuffBase> FindBuffs(DealBuff dealBuff)
    {
        var list = new List<BuffBase>();
        // Buffs pending removal are still in the dictionary and can match until the next update.
        foreach (var buff in buffs.Values)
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
        foreach (var buff in buffs.Values)
        {
            if (dealBuff(buff))
            {
                return buff;
            }
        }
        return null;
    }
}
