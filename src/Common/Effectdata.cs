/*
 * A serializable record that ties an effect type string to a GameObject, a text string and a
 * parenting flag.
 */
using UnityEngine;

[System.Serializable]
public struct Effectdata
{
    public string m_EffectType;
    public GameObject m_EffectPorject;
    public string m_Content;

    /// <summary>
    ///  ЪЧЗёХфжУетИіЬиаЇИњЫцСЊЯЕЭГЕФЗНЪН
    /// </summary>
    public bool m_IsSetParent;
}
