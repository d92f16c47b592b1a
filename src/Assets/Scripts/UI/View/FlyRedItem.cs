/*
 * Label showing a coin gain, as a plus sign and the amount.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FlyRedItem : MonoBehaviour
{
    public Text Coin;

    public void SetCoin(int coinNum) {
        Coin.text = "+" + coinNum.ToString();
    }

}
