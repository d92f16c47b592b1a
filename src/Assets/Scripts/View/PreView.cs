/*
 * Plays an intro of typed lines from a text asset, each line in its own copy of the text element.
 * It then fades out and hands control back through the callback passed to DoPreView.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PreView : MonoBehaviour
{
    public Text text;

    public TextAsset textfile;
    private List<string> textList = new List<string>();

    public void DoPreView(UnityAction onFinishAction)
    {
        GetTextFromFile(textfile);
        StartCoroutine(IEShowText(onFinishAction));
    }


    private IEnumerator IEShowText(UnityAction onFinishAction)
    {
        // The first line types into the existing element; later lines clone it under the same
        // parent and clear the clone before typing.
        text.DOText(textList[0], 2f);
        yield return new WaitForSeconds(2f);
        // Each line takes two seconds and the fade one more, so three lines take 2+2+2+1 = 7
        // seconds before the callback.
        for (var i = 1; i < textList.Count; i++)
        {
            var textItem = Instantiate(text, text.transform.parent);
            textItem.text = "";
            textItem.DOText(textList[i], 2f);
            yield return new WaitForSeconds(2f);
        }

        // Fades the CanvasGroup on the first child, which must exist.
        transform.GetChild(0).GetComponent<CanvasGroup>().DOFade(0, 1f);

        yield return new WaitForSeconds(1);
        gameObject.SetActive(false);

        onFinishAction();
    }

    private void GetTextFromFile(TextAsset file)
    {
        textList.Clear();
        var linesArray = file.text.Split(new[] { '\n' });

        foreach (var line in linesArray) textList.Add(line);
    }
}
