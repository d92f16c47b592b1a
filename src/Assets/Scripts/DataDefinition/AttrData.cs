/// <summary>
/// Holds an actor's five stats and reads one back by AttrType, so callers can query any stat
/// through one method; integer stats come back widened to float.
/// </summary>
[System.Serializable]
public class AttrData
{
    public int blood;
    public int attack;
    public float crit;
    public float dodge;
    public float attackSpeed;

    /// <summary>
    /// 取属性值
    /// attrType对应取的属性
    /// </summary>
    /// <param name="attrType">属性类型</param>
    /// <returns></returns>
    public float GetData(AttrType attrType)
    {
        switch (attrType)
        {
            case AttrType.Blood:
                return blood;
            case AttrType.Attack:
                return attack;
            case AttrType.Crit:
                return crit;
            case AttrType.Dodge:
                return dodge;
            case AttrType.AttackSpeed:
                return attackSpeed;
            default:
                // Unlisted enum values fall through to 0 instead of throwing.
                return 0f;
        }
    }
}
