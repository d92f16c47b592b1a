/*
 * Turns a click on this object's Button into claiming the daily dividend: it plays a sound,
 * notifies RedEnvelopeManager and hides the finger hint.
 */
using UnityEngine;
using UnityEngine.UI;

public class DividendsItem : MonoBehaviour
{
    public DividendsView dividendsView;
    public GameObject finger;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio10, false); //播放领取分红音效
            MonoSingleton<RedEnvelopeManager>.GetSingleton().ClickedDailyDivide();
            finger.SetActive(false);
        });
    }
}
