using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

/// <summary>
/// UI动画工具
/// </summary>
public class UIDGTools : MonoSingleton<UIDGTools>
{
    /// <summary>
    /// 不受timeScale影响的计时，每次循环结束回调一次，loops为-1时无限循环
    /// </summary>
    public Tween DOTweenToUnScaled(float time, int loops, UnityAction each)
    {
        float value = 0;
        // Tweens a throwaway float from 0 to 1 purely as a timer; SetUpdate(true) ignores
        // timeScale, and each runs at the end of every loop.
        return DOTween.To(() => value, x => value = x, 1, time).SetLoops(loops).SetUpdate(true).OnStepComplete(() =>
        {
            each();
        });
    }

    /// <summary>
    /// 向上移动dy后渐隐，结束后隐藏
    /// </summary>
    public void DoMoveUpAndFade(GameObject go, float dy, float t1, float t2)
    {
        StartCoroutine(IEMoveUpAndFade(go, dy, t1, t2));
    }

    private IEnumerator IEMoveUpAndFade(GameObject go, float dy, float t1, float t2)
    {
        go.SetActive(true);
        // Alpha is reset in case the object was left faded by a previous run; go needs a
        // CanvasGroup.
        go.GetComponent<CanvasGroup>().alpha = 1;
        go.transform.DOLocalMoveY(go.transform.localPosition.y + dy, t1);
        // Scaled waits. With dy 200, t1 0.5, t2 1.5 the object rises 200 in 0.5 s, fades over 1.5
        // s and is hidden at 2 s.
        yield return new WaitForSeconds(t1);
        go.GetComponent<CanvasGroup>().DOFade(0, t2);
        yield return new WaitForSeconds(t2);
        go.SetActive(false);
    }

    /// <summary>
    /// 延时显示或隐藏物体
    /// </summary>
    public void ShowGameObject(bool isShow, float delay, GameObject go)
    {
        if (delay <= 0)
        {
            go.SetActive(isShow);
            return;
        }
        DOTweenToUnScaled(delay, 0, () =>
        {
            go.SetActive(isShow);
        });
    }
}
