using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 合成出的装备宝箱，点击后装备飞向装备栏
/// </summary>
public class BoxItem : MonoBehaviour
{
    public string equipStr;
    public int index;
    public bool isSet;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            // isSet is cleared before the flight, so clicks mid-flight do nothing until UIManager
            // sets it for a new box.
            if (!isSet)
            {
                return;
            }
            isSet = false;
            GameObject go = MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.GetEquipIconPre(equipStr);
            go.transform.position = transform.position;
            go.SetActive(true);
            MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.FlyEquipIcon(go, equipStr, this);
        });
    }
}
