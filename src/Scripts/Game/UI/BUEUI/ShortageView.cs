/*
 * Pops the panel's inner content in from zero scale when it is enabled and reveals the give-up
 * button only inside a callback handed to UIDGTools. The panel closes after a successful reward
 * request or when the player gives up.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ShortageView : MonoBehaviour
{
    public Button GetBtn;
    public Button GiveUpBtn;

    private void OnEnable()
    {
        transform.GetChild(0).GetChild(0).transform.localScale = Vector3.zero;
        transform.GetChild(0).GetChild(0).DOScale(1, 0.5f);

        // GiveUpBtn is not hidden here. Both click handlers hide it before closing, so on the next
        // enable it stays hidden until this callback runs.
        MonoSingleton<UIDGTools>.GetSingleton().DOTweenToUnScaled(1.5f, 0, () =>
        {
            GiveUpBtn.gameObject.SetActive(true);
        });
    }

    private void Start()
    {
        GetBtn.onClick.AddListener(() =>
        {
            MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio13);
            MonoSingleton<RedEnvelopeManager>.GetSingleton().PlayGetCoinChanceTimes((x) =>
            {
                if (x)
                {
                    // Runs only when the manager reports true. The spawn count grows by 20 and the
                    // panel closes; on false only a failure tip is shown.
                    MonoSingleton<SyntheticManager>.GetSingleton().AddSpawnCount(20);
                    GiveUpBtn.gameObject.SetActive(false);
                    gameObject.SetActive(false);
                }
                else
                {
                    MonoSingleton<UIManager>.GetSingleton().ShowTip("视频播放失败");
                }
            });
        });

        GiveUpBtn.onClick.AddListener(() =>
        {
            MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio13);
            GiveUpBtn.gameObject.SetActive(false);
            gameObject.SetActive(false);
        }
        );
    }

}
