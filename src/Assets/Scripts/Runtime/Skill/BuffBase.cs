/*
 * Base for buffs run by BuffSystem. Enter marks the buff active and runs OnEnter. Update and Exit
 * run their hooks only while the buff is active, and Exit clears the flag, so OnExit runs at most
 * once per Enter. DealBuffSystem can veto the addition.
 */
using UnityEngine;

public abstract class BuffBase
{
    /// <summary>
    /// 唯一键
    /// </summary>
    public long key;
    /// <summary>
    /// BuffSystem所在的buffsystem
    /// </summary>
    public BuffSystem buffSystem;

    /// <summary>
    /// 是否只进入一次，当下次进入时，由下次进入处理，避免出现Buff重复进入的问题
    /// 如果当前没有进入，但被移除，必须取消进入
    /// </summary>
    private bool isUse;

    public string buffID;

    /// <summary>
    /// 生成唯一键
    /// </summary>
    public BuffBase()
    {
        // BuffSystem.AddBuff replaces this key with a fresh one.
        key = MathTools.GuidToLongID();
    }

    /// <summary>
    /// Buff被添加后执行(能执行Enter)
    /// </summary>
    protected bool isEnabled = true;

    public void Enter()
    {
        // There is no guard here, so a second Enter runs OnEnter again.
        isUse = true;
        OnEnter();
    }

    public void Update()
    {
        if (!isUse)
        {
            return;
        }
        OnUpdate();
    }

    /// <summary>
    /// Buff周期退出
    /// </summary>
    public void Exit()
    {
        if (!isUse)
        {
            return;
        }

        isUse = false;
        OnExit();
    }

    /// <summary>
    /// 在进入Buff系统里自我修改，通常情况可表示互斥操作
    /// return：是否进行添加
    /// </summary>
    public virtual bool DealBuffSystem()
    {
        return true;
    }

    public virtual void SetEnebale(bool eneble)
    {
        isEnabled = eneble;
    }

    public abstract void OnEnter();
    public abstract void OnUpdate();
    public abstract void OnExit();
}
