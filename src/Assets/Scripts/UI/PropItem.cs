using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 道具按钮，打开道具界面
/// </summary>
public class PropItem : MonoBehaviour
{
    public PropView PropUI;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio10);
            // Only activates PropUI; nothing here hides it again.
            PropUI.gameObject.SetActive(true);
        });
    }
}
