/*
 * Creates buffs by class name through reflection and adds them to an actor's buff system.
 */
using System;
using UnityEngine;

/// <summary>
/// 技能管理器
/// </summary>
public static class SkillManager
{
    public static long AddBuff(string buffClassName, Actor actor)
    {
        // A name N resolves to type Buffs.N; 0 is returned if that type is missing or is not a
        // BuffBase.
        BuffBase buff = CreateObj<BuffBase>("Buffs." + buffClassName);
        if (buff != null)
        {
            buff.buffID = buffClassName;
            return actor.buffSystem.AddBuff(buff);
        }
        return 0;
    }

    /// <summary>
    /// 创建对象
    /// </summary>
    public static T CreateObj<T>(string className) where T : class
    {
        // With a bare type name, Type.GetType searches only the calling assembly and mscorlib.
        Type type = Type.GetType(className);
        if (type == null)
        {
            Debug.LogError("不存在的类型：" + className);
            return default(T);
        }
        return Activator.CreateInstance(type) as T;
    }
}
