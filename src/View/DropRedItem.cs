/*
 * Drifts a red-envelope button around four positions. When clicked, it records its GameObject on
 * the red-envelope UI, then opens the drop action from RedEnvelopeManager. RandomPos needs at
 * least four entries.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DropRedItem : MonoBehaviour
{ 
    public int CoinNum;

    public Button clickBtn;
    public List<Vector2> RandomPos=new List<Vector2>();
    RedEnv.RedEnveActionBase actionBase;

    void Start()
    {
        GetComponent<RectTransform>().anchoredPosition = RandomPos[0];
        StartCoroutine(IEShowAni());
        clickBtn.onClick.AddListener(() =>
        {
            MonoSingleton<UIManager>.GetSingleton().GetRedUI.DropRedGo = gameObject;
            MonoSingleton<UIManager>.GetSingleton().ShowRedPacketGetActionBase(MonoSingleton<RedEnvelopeManager>.GetSingleton().GetDropRedEnveAction());
        });
    }

    /// <summary>
    /// Each leg is a 3-second move plus a 3-second wait. Back at RandomPos[0], the coroutine starts
    /// a fresh copy of itself, so the loop never ends on its own.
    /// </summary>
    IEnumerator IEShowAni()
    {
        transform.DOLocalMove(RandomPos[1], 3);
        yield return new WaitForSeconds(3);
        transform.DOLocalMove(RandomPos[2], 3);
        yield return new WaitForSeconds(3);
        transform.DOLocalMove(RandomPos[3], 3);
        yield return new WaitForSeconds(3);
        transform.DOLocalMove(RandomPos[0], 3);
         yield return new WaitForSeconds(3);
        StartCoroutine(IEShowAni());
    }
    
}
