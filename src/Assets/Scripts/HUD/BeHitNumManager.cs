/*
 * Shows damage numbers as pooled sprite-digit items under this singleton. ShowBeHitNum builds a
 * sprite list: a minus sign, or a crit icon and crit minus, followed by one Resources sprite per
 * decimal digit. It takes the first inactive child item or instantiates a new one, fills its digit
 * slots and places it at the actor. DoNumAni then runs the pop, wobble, fade and drift. The item
 * is deactivated at the end of that coroutine, which is what lets GetBeHitNumItem hand it out
 * again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// 伤害数字的管理逻辑
/// </summary>
public class BeHitNumManager : MonoSingleton<BeHitNumManager>
{
    public void ShowBeHitNum(int num, bool isCrit, Actor actor)
    {
        if (num < 0)
        {
            Debug.LogError("伤害为负");
            return;
        }
        // Hits on actors with a Player component are dropped here, so only other actors or a null
        // actor reach the code below.
        if (actor != null && actor.GetComponent<Player>() != null)
        {
            return;
        }
        // For num 125 without a crit the list becomes the minus sprite, then 1, 2 and 5: four
        // sprites in all.
        char[] Chs = num.ToString().ToCharArray();
        List<Sprite> spriteList = new List<Sprite>();
        if (isCrit == true)
        {
            spriteList.Add(Resources.Load<Sprite>("UISprite/BeHitNum/Crit/Crit_icon"));
            spriteList.Add(Resources.Load<Sprite>("UISprite/BeHitNum/Crit/Crit_-"));
        }
        else
        {
            spriteList.Add(Resources.Load<Sprite>("UISprite/BeHitNum/Normal/-"));
        }
        foreach (var item in Chs)
        {
            spriteList.Add(LoadNumSprite(item, isCrit));
        }

        GameObject _go = GetBeHitNumItem();

        // Child 0 of an item holds the digit images; all of them are hidden first, so slots left
        // over from a longer earlier number stay hidden.
        int childCount = _go.transform.GetChild(0).childCount;
        for (int i = 0; i < childCount; ++i)
        {
            _go.transform.GetChild(0).GetChild(i).gameObject.SetActive(false);
        }

        int childNum = 1;
        _go.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = spriteList[0];
        childNum += 1;
        GameObject firstDigit = _go.transform.GetChild(0).GetChild(0).gameObject;
        // The slot at index childNum - 1 is reused while it exists, and past that, copies of the
        // first slot are appended. With three slots and four sprites, slots 0 to 2 take the first
        // three sprites and one new copy takes the last.
        for (int i = 1; i < spriteList.Count; ++i)
        {
            GameObject go = null;
            if (childCount >= childNum)
            {
                go = _go.transform.GetChild(0).GetChild(childNum - 1).gameObject;
                childNum += 1;
            }
            else
            {
                go = Instantiate(firstDigit, _go.transform.GetChild(0));
            }
            go.GetComponent<Image>().sprite = spriteList[i];
        }

        // A null actor leaves the item at whatever position it had from its previous use.
        if (actor != null)
        {
            if (actor.GetComponent<Player>() != null)
            {
                _go.transform.position = actor.transform.position + Vector3.up * Random.Range(4f, 5f) + Vector3.forward * Random.Range(-4f, -2f);
            }
            else
            {
                _go.transform.position = actor.transform.position;
            }
        }

        _go.SetActive(true);

        // Activates slots 0 through spriteList.Count - 1 and then stops, so any extra slots stay
        // hidden.
        for (int i = 0; i < _go.transform.GetChild(0).childCount; ++i)
        {
            _go.transform.GetChild(0).GetChild(i).gameObject.SetActive(true);
            if (i >= spriteList.Count - 1)
            {
                break;
            }

        }

        StartCoroutine(DoNumAni(_go, actor, isCrit));
    }

    /// <summary>
    /// On Monsters the item first rises 5 units in 0.1 s, and the local position is read again
    /// afterwards so the later drift starts from the raised point. A non-crit number lasts 0.075 s
    /// of wobble, 0.5 s hold and 1 s fade, plus 0.1 s on Monsters; a crit fades for 1.5 s. The
    /// waits use scaled time.
    /// </summary>
    IEnumerator DoNumAni(GameObject go, Actor actor, bool isCrit)
    {
        Vector3 beginPos = go.transform.position;
        Vector3 localPos = go.GetComponent<RectTransform>().anchoredPosition3D;

        go.GetComponent<CanvasGroup>().alpha = 1;

        go.transform.DOScale(0.02f, 0);

        if (actor != null)
        {
            if (actor.GetComponent<Monster>())
            {
                go.transform.DOMove(beginPos + Vector3.up * 5f, .1f);
                yield return new WaitForSeconds(0.1f);
                localPos = go.GetComponent<RectTransform>().anchoredPosition3D;
            }
        }

        float durTime = 1f;
        if (isCrit)
        {
            durTime = 1.5f;
        }
        yield return new WaitForSeconds(0.025f);
        go.transform.DOLocalRotate(new Vector3(30, -45, 10), 0.025f);
        yield return new WaitForSeconds(0.025f);
        go.transform.DOLocalRotate(new Vector3(30, -45, -10), 0.025f);
        yield return new WaitForSeconds(0.025f);
        go.transform.DOLocalRotate(new Vector3(30, -45, 0), 0.025f);
        yield return new WaitForSeconds(0.5f);

        go.GetComponent<CanvasGroup>().DOFade(0, durTime);
        go.transform.DOScale(0.01f, 0.5f);
        if (actor != null)
        {
            if (actor.GetComponent<Player>() != null)
            {
                go.transform.DOLocalMoveX(localPos.x - 1f, durTime);
                go.transform.DOLocalMoveY(localPos.y + 0.5f, durTime);
            }
            else
            {
                go.transform.DOLocalMoveX(localPos.x + 1f, durTime);
                go.transform.DOLocalMoveY(localPos.y + 1f, durTime);
            }
        }

        yield return new WaitForSeconds(durTime);
        go.gameObject.SetActive(false);
    }

    /// <summary>
    /// Digit sprites are named by the character itself, for example Normal/7 or Crit/Crit_7.
    /// </summary>
    Sprite LoadNumSprite(char ch, bool isCrit)
    {
        string loadStr = "UISprite/BeHitNum/Normal/";
        if (isCrit)
        {
            loadStr = "UISprite/BeHitNum/Crit/Crit_";
        }
        return Resources.Load<Sprite>(loadStr + ch.ToString());
    }

    /// <summary>
    /// A child counts as free only while inactive, so an item stays reserved until DoNumAni hides
    /// it.
    /// </summary>
    private GameObject GetBeHitNumItem()
    {
        for (int i = 0; i < transform.childCount; ++i)
        {
            if (transform.GetChild(i).gameObject.activeInHierarchy == false)
            {
                return transform.GetChild(i).gameObject;
            }
        }
        return Instantiate(Resources.Load<GameObject>("BeHitNum/BeHitNumPre"), this.transform);
    }
}
