/*
 * Activates each non-null SelectBoxUI.FirstList object and the FirstTextList entry at the same
 * index, which must exist, then destroys its own GameObject.
 */
using UnityEngine;

public class UIPrefabEvent : MonoBehaviour
{ 
    //显示宝箱
    public void ShowPropBox()
    {
        for (int i = 0; i < MonoSingleton<UIManager>.GetSingleton().SelectBoxUI.FirstList.Count; i++)
        {
            if(MonoSingleton<UIManager>.GetSingleton().SelectBoxUI.FirstList[i] != null)
                MonoSingleton<UIManager>.GetSingleton().SelectBoxUI.FirstList[i].SetActive(true);
            MonoSingleton<UIManager>.GetSingleton().SelectBoxUI.FirstTextList[i].SetActive(true);
        }
        Destroy(gameObject);
    }
}
