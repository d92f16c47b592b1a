/*
 * An in-game log panel. DebugLog appends a timestamped text line built from strPrefab under
 * contentObj, but only when isDebug is on; Init hides the whole canvas otherwise. The strs list
 * tracks the lines in order, so the oldest can be destroyed to keep the count bounded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DebuggerUIManager : MonoSingleton<DebuggerUIManager>
{
    public bool isDebug;
    public GameObject canvas;
    public GameObject panel;

    public GameObject contentObj;

    public GameObject strPrefab;

    public int maxCount;

    public List<GameObject> strs = new List<GameObject>();

    public void Init()
    {
        canvas.SetActive(isDebug);
    }

    public void Show()
    {
        panel.SetActive(!panel.activeSelf);
    }

    public void Clear()
    {
        foreach (var str in strs)
        {
            if (str)
            {
                Destroy(str);

            }
        }
        strs = new List<GameObject>();
    }

    public void ShowCoints()
    {
        DebugLog("当前红包币数量为：" + MonoSingleton<RedEnvelopeManager>.Instance.GetCoint());
    }
    
    /// <summary>
    /// 打印debug徐
    /// </summary>
    public void DebugLog(string content)
    {
        if (!isDebug)
        {
            return;
        }
        GaranteeCount();
        GameObject go = Instantiate(strPrefab);
        go.SetActive(true);
        go.transform.parent = this.contentObj.transform;
        this.strs.Add(go);
        go.GetComponent<Text>().text = DateTime.Now + "|  " + content;
        contentObj.GetComponent<RectTransform>().ForceUpdateRectTransforms();
        go.GetComponent<RectTransform>().ForceUpdateRectTransforms();
    }

    /// <summary>
    /// Trims from the front before a new line is added. For example, with maxCount 10 and 10 lines,
    /// removeCount is 0 and is raised to 1, so one line is removed and the new line brings the
    /// count back to 10.
    /// </summary>
    private void GaranteeCount()
    {
        if (strs.Count == 0)
        {
            return;
        }
        if (strs.Count < maxCount)
        {
            return;
        }
        int removeCount = strs.Count - maxCount;
        if (removeCount == 0)
        {
            removeCount = 1;
        }
        for (int i = 0; i < removeCount; i++)
        {
            GameObject go = strs[0];
            strs.RemoveAt(0);
            Destroy(go);
        }
    }
}
