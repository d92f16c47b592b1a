/// <summary>
/// зАБИРраЭ
/// </summary>
public enum EquipType
{
    /// <summary>
    /// ЮфЦї
    /// </summary>
    Weapon,
    /// <summary>
    /// зАМз
    /// </summary>
    Armor,
    /// <summary>
    /// ЬкБ№зАБИ
    /// </summary>
    Horse,
}
