/*
 * Shows a loading screen whose slider fills over two seconds, then hides it. Next it either plays
 * the one-time intro PreView or calls the finish callback directly, chosen by a PlayerPrefs flag
 * created in Start.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class LoadView : MonoBehaviour
{
    public Slider LoadSlider;

    private void Start()
    {
        if (!PlayerPrefs.HasKey("IsShowPreView")) PlayerPrefs.SetInt("IsShowPreView", 0);

        LoadSlider.value = 0;
    }


    public void DoLoading(UnityAction onFinishAction)
    {
        // Re-shows every child and the background Image, which DoLoad hides again at the end.
        for (var i = 0; i < transform.childCount; i++)
            transform.GetChild(i).gameObject.SetActive(true);
        GetComponent<Image>().enabled = true;


        StartCoroutine(DoLoad(onFinishAction));
    }

    private IEnumerator DoLoad(UnityAction onFinishAction)
    {
        DOTween.To(() => { return LoadSlider.value; }, x => LoadSlider.value = x, 1, 2);
        // The slider tweens to 1 over 2 seconds; waiting 2.5 seconds leaves it full for half a
        // second before hiding.
        yield return new WaitForSeconds(2.5f);

        //隐藏界面Loadview
        for (var i = 0; i < transform.childCount; i++)
            transform.GetChild(i).gameObject.SetActive(false);
        GetComponent<Image>().enabled = false;

        // The flag is set before the preview runs, and PreView receives the callback to call once
        // its texts finish.
        if (PlayerPrefs.GetInt("IsShowPreView") == 0)
        {
            //显示Preview
            PlayerPrefs.SetInt("IsShowPreView", 1);
            MonoSingleton<UIManager>.GetSingleton().PreUI.gameObject.SetActive(true);
            MonoSingleton<UIManager>.GetSingleton().PreUI.DoPreView(onFinishAction);
        }
        else
        {
            onFinishAction();
        }
    }
}
