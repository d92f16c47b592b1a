/*
 * Success popup whose root Button resumes the game and hides it, locked for the first 2 seconds.
 * OnEnable disables the button, hides Tip and scales in. After an unscaled 2-second delay from
 * UIDGTools it shows Tip, re-enables the button and starts two timers at 0.3 and 0.6 seconds.
 * These timers set Tip's children to alternating alpha 1 and 0.8 in opposite patterns. OnDisable
 * kills both timers.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GetSuccessView : MonoBehaviour
{
    public Text CoinText;
    public int Coin;
    public GameObject Tip;
    Tween tipTween1, tipTween2;
    private void OnEnable()
    {
        this.GetComponent<Button>().enabled = false;
        Tip.SetActive(false);
        transform.GetChild(0).transform.localScale = Vector3.zero;
        transform.GetChild(0).DOScale(1, 0.5f).SetUpdate(true);
        MonoSingleton<UIDGTools>.GetSingleton().DOTweenToUnScaled(2f, 0, delegate ()
        {
            Tip.SetActive(true);
            GetComponent<Button>().enabled = true;
            tipTween1 = MonoSingleton<UIDGTools>.GetSingleton().DOTweenToUnScaled(0.3f, -1, delegate ()
            {
                for (int i = 0; i < Tip.transform.childCount; i++)
                {
                    // The i == 0 check is already covered by i % 2 == 0: even children get full
                    // alpha and odd children 0.8, and the second timer reverses this.
                    if (i == 0 || i%2==0)
                    {
                        Tip.transform.GetChild(i).GetComponent<Text>().color = new Color(1, 1, 1, 1);
                    }
                    else
                    {
                        Tip.transform.GetChild(i).GetComponent<Text>().color = new Color(1, 1, 1, 0.8f);
                    }
                }
            });
            tipTween2 = MonoSingleton<UIDGTools>.GetSingleton().DOTweenToUnScaled(0.6f, -1, delegate ()
            {
                for (int i = 0; i < Tip.transform.childCount; i++)
                {
                    if (i == 0 || i % 2 == 0)
                    {
                        Tip.transform.GetChild(i).GetComponent<Text>().color = new Color(1, 1, 1, 0.8f);
                    }
                    else
                    {
                        Tip.transform.GetChild(i).GetComponent<Text>().color = new Color(1, 1, 1, 1f);
                    }
                }
            });
        });
    }

    /// <summary>
    /// The null-conditional handles a disable before the 2-second delay ends, when the timers may
    /// not have been created yet.
    /// </summary>
    private void OnDisable()
    {
        tipTween1?.Kill();
        tipTween2?.Kill();
    }

    void Start()
    {     
        GetComponent<Button>().onClick.AddListener(delegate
         {
             MonoSingleton<Game>.Instance.ContinueGame();
             this.gameObject.SetActive(false);
         });
    }

    /// <summary>
    /// Shows the amount with an "x" prefix, so 50 displays as "x50".
    /// </summary>
    public void SetCoinNum(int num)
    {
        Coin = num;
        CoinText.text = "x" + num.ToString();
    }
}
