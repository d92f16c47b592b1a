using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 提示条，显示一会后自己隐藏
/// </summary>
public class TipItem : MonoBehaviour
{
    public Text TipText;

    public void ShowTip(string str)
    {
        TipText.text = str;
        // A new tip restarts the timer, so the latest text gets the full 2 seconds.
        StopAllCoroutines();
        StartCoroutine(IEHideTip());
    }

    //暂停时也要消失，所以用真实时间
    private IEnumerator IEHideTip()
    {
        yield return new WaitForSecondsRealtime(2f);
        gameObject.SetActive(false);
    }
}
