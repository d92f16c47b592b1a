using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ActorAttribute
{
    public Actor actor;
    public AttrData baseAttribute = new AttrData();
    public AttrData calculateAttribute = new AttrData();

    public Dictionary<AttrType, DataAddtion> attrDataAddtions = new Dictionary<AttrType, DataAddtion>();

    public bool UseDodge { get; set; } = true;
    public bool UseCrit { get; set; } = true;

    /// <summary>
    /// Recomputes every attribute from base plus additions, then copies the computed blood to
    /// actor.blood, so current blood is reset to the computed maximum.
    /// </summary>
    public void UpdateAttributes()
    {
        UpdateAttribute(AttrType.Blood);
        UpdateAttribute(AttrType.Attack);
        UpdateAttribute(AttrType.Crit);
        UpdateAttribute(AttrType.Dodge);
        UpdateAttribute(AttrType.AttackSpeed);


        
        //更新血量-用于直接改变场景中显示的血量
        actor.blood = calculateAttribute.blood;
    }

    /// <summary>
    /// 增加属性
    /// </summary>
    /// <param name="type"></param>
    /// <param name="value"></param>
    public long AddAttr(AttrType type,float value)
    {
        if (!attrDataAddtions.ContainsKey(type))
        {
            attrDataAddtions.Add(type, new DataAddtion());
        }
        

        long re = attrDataAddtions[type].AddData(value);
        // Read before UpdateAttribute so it still holds the old value; OnAttrAddtion works from
        // the difference against it.
        float originalData = calculateAttribute.GetData(type);
        UpdateAttribute(type);
        OnAttrAddtion(type, originalData);
        // RemoveAttr takes a long key for the same type's DataAddtion; a caller keeps this value
        // to undo the addition.
        return re;
    }

    /// <summary>
    /// 移除属性
    /// </summary>
    /// <param name="type"></param>
    /// <param name="key"></param>
    public void RemoveAttr(AttrType type, long key)
    {
        if (!attrDataAddtions.ContainsKey(type))
        {
            return;
        }

        // Unlike AddAttr, OnAttrAddtion is not called here, so removing a blood addition lowers
        // calculateAttribute.blood without touching the actor's blood.
        attrDataAddtions[type].RemoveData(key);
        UpdateAttribute(type);
    }

    /// <summary>
    /// 计算收到的攻击
    /// 闪避、暴击---是否暴击---是否闪避
    /// </summary>
    public (int,bool,bool) CalculateBeAttack(int otherAttack,float otherCrit)
    {
        // Dodge is rolled first and beats crit: dodge 0 never dodges, 0.25 dodges about a quarter
        // of hits. otherCrit is the attacker's chance; a crit doubles damage, 40 becomes 80.
        int re = otherAttack;
        bool isCrit = false;
        //闪避判定
        if (UseDodge&&UnityEngine.Random.Range(0f,1f)< calculateAttribute.dodge)
        {
            //闪避
            return (0,false,true);
        }

        //暴击判定
        if (UnityEngine.Random.Range(0f, 1f) < otherCrit)
        {
            re=re*2;
            isCrit = true;
            //暴击
        }

        return (re, isCrit,false);
    }

    /// <summary>
    /// 更新属性值---用于生成角色，生成结束刷新所有属性值
    /// </summary>
    /// <param name="type"></param>
    private void UpdateAttribute(AttrType type)
    {

        // Creates an empty addition on first use so GetTotal below always has an entry.
        if (!attrDataAddtions.ContainsKey(type))
        {
            attrDataAddtions.Add(type, new DataAddtion());
        }

        switch (type)
        {
            case AttrType.Blood:
                calculateAttribute.blood = baseAttribute.blood;
                // The cast truncates: blood 100 with additions totalling 12.9 becomes 112. Crit,
                // dodge and attack speed keep the fraction.
                calculateAttribute.blood += (int)attrDataAddtions[type].GetTotal();
                break;
            case AttrType.Attack:
                calculateAttribute.attack = baseAttribute.attack;
                calculateAttribute.attack += (int)attrDataAddtions[type].GetTotal();
                break;
            case AttrType.Crit:
                calculateAttribute.crit = baseAttribute.crit;
                calculateAttribute.crit += attrDataAddtions[type].GetTotal();
                break;
            case AttrType.Dodge:
                calculateAttribute.dodge = baseAttribute.dodge;
                calculateAttribute.dodge += attrDataAddtions[type].GetTotal();
                break;
            case AttrType.AttackSpeed:
                calculateAttribute.attackSpeed = baseAttribute.attackSpeed;
                calculateAttribute.attackSpeed += attrDataAddtions[type].GetTotal();
                break;
        }

        OnAttrUpdate(type);
    }

    protected virtual void OnAttrUpdate(AttrType type)
    {
        //攻速加法
        if (type == AttrType.AttackSpeed)
        {
            if (actor && actor.animator)
            {
                // attackSpace is the interval in seconds: attack speed 2 gives 0.5. Speed 0 or
                // below is clamped to 0.00001, an interval of 100000 seconds, so there is no
                // division by zero.
                actor.attackSpace = 1f / (calculateAttribute.attackSpeed<=0? 0.00001f:calculateAttribute.attackSpeed);
                float newSpeed = 1f;
                // The animation is sped up only when the interval is shorter than the clip: a 1 s
                // clip with a 0.5 s interval plays at speed 2.
                if (actor.attackSpace >= actor.attackClipTime)
                {
                    newSpeed = 1f;
                }
                else
                {
                    newSpeed = actor.attackClipTime / actor.attackSpace;
                }
                actor.animator.SetFloat("AttackSpeed", newSpeed);
            }
        }
    }

    protected virtual void OnAttrAddtion(AttrType type,float originalData)
    {

        if(type == AttrType.Blood)
        {
            // New blood minus old blood is added to the actor, so raising max blood by 20 also
            // heals 20.
            int addtion = calculateAttribute.blood - (int)originalData;
            actor.AddBlood(addtion);
        }
    }
}
