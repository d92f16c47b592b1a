/*
 * Shows the red-envelope coin total and opens the withdrawal view from its button, which also
 * plays two sounds and notifies GartaLioCallback; UpdateCoin re-reads the total and plays a sound.
 */
using UnityEngine;
using UnityEngine.UI;


public class FundsItem : MonoBehaviour
{
    public Text CoinText;
    public Button WithdrawalBtn;
    public WithdrawalView WithdrawalUI;

    public Image Red;

    public Image RedIcon;
    // Start is called before the first frame update
    void Start() {
        CoinText.text = MonoSingleton<RedEnvelopeManager>.GetSingleton().GetCoint().ToString();
        WithdrawalBtn.onClick.AddListener(() => {
            MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio13);
            MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio10);
            WithdrawalUI.gameObject.SetActive(true);
            GartaLioCallback.instance.CashPopOpen();
        });
    }

    /// <summary>
    /// Call this after the coin total changes; the text is set only here and in Start.
    /// </summary>
    public void UpdateCoin() {
        MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio24);
        CoinText.text = MonoSingleton<RedEnvelopeManager>.GetSingleton().GetCoint().ToString();
    }


    public void ShowRedDot(bool isShow) {
        RedIcon.gameObject.SetActive(isShow);
    }

}
