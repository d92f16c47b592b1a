using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 一个对话气泡，跟随目标头顶
/// </summary>
public class DialogItem : MonoBehaviour
{
    public Text ContentText;
    [Header("表情，按DialogExpressionType顺序")]
    public List<GameObject> Expressions = new List<GameObject>();

    private GameObject target;

    public void SetData(GameObject target, string text)
    {
        this.target = target;
        ContentText.text = text;
        // -1 matches no index, so every expression is hidden until SetExpression is called.
        SetExpression(-1);
        // A reused bubble may still have a hide timer from its last use; stopping it keeps that
        // timer from hiding the new text.
        StopAllCoroutines();
        UpdatePos();
    }

    public void SetExpression(DialogExpressionType expression)
    {
        SetExpression((int)expression);
    }

    private void SetExpression(int index)
    {
        for (int i = 0; i < Expressions.Count; i++)
        {
            Expressions[i].SetActive(i == index);
        }
    }

    /// <summary>
    /// 显示time秒后消失
    /// </summary>
    public void Show(float time)
    {
        gameObject.SetActive(true);
        StopAllCoroutines();
        StartCoroutine(IEHide(time));
    }

    public void Show(DialogExpressionType expression, float time)
    {
        SetExpression(expression);
        Show(time);
    }

    private IEnumerator IEHide(float time)
    {
        // Scaled time, so the countdown halts while timeScale is 0.
        yield return new WaitForSeconds(time);
        gameObject.SetActive(false);
    }

    private void LateUpdate()
    {
        UpdatePos();
    }

    //跟随目标
    private void UpdatePos()
    {
        // A destroyed or unset target hides the bubble.
        if (!target)
        {
            gameObject.SetActive(false);
            return;
        }
        // Anchors 4 world units above the target, through the main camera to screen and back out
        // through the UI camera.
        Vector3 screenPos = Camera.main.WorldToScreenPoint(target.transform.position + Vector3.up * 4f);
        transform.position = MonoSingleton<UIManager>.GetSingleton().UICamera.ScreenToWorldPoint(screenPos);
    }
}
