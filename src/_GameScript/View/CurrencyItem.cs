/*
 * Lets a merge-board currency item be dragged between the lattice cells held by UIManager's
 * m_LatticeItem. OnDrag keeps the item under the pointer inside fixed local bounds, with tighter
 * bounds during the guide. On release, OnEndDrag walks the cells in order and acts on the cell the
 * item lands on: an unlocked empty cell takes it, a cell holding another item with the same sprite
 * name merges both into a box or a next-level item, and a cell holding a different item swaps
 * places. SyntheticManager approves each step first, and an item that lands nowhere snaps back to
 * its cell.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CurrencyItem : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    /// <summary>
    /// Level of this item; a successful merge without a box creates an item of CurrencyLevel + 1.
    /// </summary>
    public int CurrencyLevel;
    /// <summary>
    /// Index into m_GridList of the cell this item sits in. Moves and swaps update it together with
    /// SetGridDic, while snap-back and the guide limits in OnDrag read it.
    /// </summary>
    [Header("归属索引")] public int BelongTo;

    /// <summary>
    /// Cached once in Awake because OnDrag reads and writes it on every pointer move.
    /// </summary>
    private RectTransform curRecTran;
    private bool isDrag;

    private void Awake()
    {
        curRecTran = transform.GetComponent<RectTransform>();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // The outline marks the dragged item, and moving it to last sibling draws it above the
        // other items while it is dragged.
        GetComponent<Outline>().enabled = true;
        transform.SetAsLastSibling();
    }


    public void OnEndDrag(PointerEventData eventData)
    {
        GetComponent<Outline>().enabled = false;
        // Set by whichever branch places the item; if it stays false, the item returns to its old
        // cell at the end.
        bool isInGrid = false;
        // Cells are tested in list order, and the move and swap branches return on success, so the
        // first such cell wins. A cell is hit when the item's local position lies strictly within
        // 80 units of the cell's local position on both axes. For a cell at (100, 50), an item at
        // (170, -20) hits, but one at (180, 50) does not.
        for (var i = 0; i < MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_GridList.Count; i++)
        {
            // An empty cell is only a move target, and only when SyntheticManager reports it
            // unlocked; the else-if chain never tries it for a merge or swap.
            if (MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_GridDic[
                                MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_GridList[i]] ==
                            null)
            {
                if (!MonoSingleton<SyntheticManager>.GetSingleton().IsPosLocked(i))
                {
                    if (transform.localPosition.x >
                        MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_GridList[i].transform.localPosition.x -
                        80f &&
                        transform.localPosition.x <
                        MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_GridList[i].transform.localPosition.x +
                        80f &&
                        transform.localPosition.y <
                        MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_GridList[i].transform.localPosition.y +
                        80f &&
                        transform.localPosition.y >
                        MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_GridList[i].transform.localPosition.y -
                        80f)
                    {
                        // SyntheticManager must accept the move; if it refuses, the loop goes on
                        // to later cells.
                        if (MonoSingleton<SyntheticManager>.GetSingleton().ExchangeCurrencyPos(BelongTo, i))
                        {
                            transform.position =
                                MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_GridList[i].transform.position;
                            // The old slot is cleared before BelongTo is overwritten, since
                            // SetGridDic(BelongTo, null) needs the old index.
                            MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.SetGridDic(BelongTo, null);
                            MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.SetGridDic(i, this);
                            BelongTo = i;
                            isInGrid = true;
                            return;
                        }
                    }
                }
            }
            else if (MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_GridDic[
                                 MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_GridList[i]].GetComponent<Image>()
                             .sprite.name == GetComponent<Image>().sprite.name)
            {
                // The item's own cell always reaches this branch because its sprite name matches
                // its own, and this test then skips it, so an item never merges or swaps with
                // itself. Another item with the same sprite that cannot merge is neither merged
                // nor swapped.
                if (MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_GridDic[
                                    MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_GridList[i]] != this)
                {
                    // The loop variable is copied because the animation callback runs later and
                    // must see this cell's index, not the value the shared loop variable holds by
                    // then.
                    var index = i;
                    //合成两个后放置新物品。。。。
                    if (transform.localPosition.x >
                        MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_GridList[index].transform.localPosition.x -
                        80f &&
                        transform.localPosition.x <
                        MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_GridList[index].transform.localPosition.x +
                        80f &&
                        transform.localPosition.y <
                        MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_GridList[index].transform.localPosition.y +
                        80f &&
                        transform.localPosition.y >
                        MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_GridList[index].transform.localPosition.y -
                        80f)
                    {
                        // The result decides the merge: isValid allows it, getBox chooses a box
                        // over a next-level item, and equipStr goes to the box and the guide.
                        var info = MonoSingleton<SyntheticManager>.GetSingleton().SynthticCurrencyWithInfo(BelongTo, i);
                        if (info.isValid)
                        {
                            // Unlike the move and swap paths, this one does not return, so the
                            // loop keeps testing later cells; isInGrid keeps the item from
                            // snapping back.
                            isInGrid = true;
                            // Both merged items leave m_Currencies and this item's slot is cleared
                            // at once. The target slot still holds the other item; only the
                            // callback's non-box path puts a new item there.
                            MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_Currencies.Remove(this);
                            MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_Currencies.Remove(
                                MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_GridDic[
                                    MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_GridList[index]]);
                            MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.SetGridDic(BelongTo, null);
                            // Captured now so the callback can hide the item that was in the
                            // target cell.
                            var curCurrencyItem = MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_GridDic[
                                MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_GridList[index]];
                            if (info.getBox)
                            {
                                // The target cell is locked right away, before the animation ends,
                                // both in the lattice's lock table and in SyntheticManager.
                                MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_GridLockDic[index] = true;
                                MonoSingleton<SyntheticManager>.GetSingleton().Lock(index);

                                if (MonoSingleton<UIManager>.GetSingleton().GuideUI.IsInGuide)
                                {
                                    // During the guide, the cell index is saved under
                                    // GuideFrameIndex and the equipment string is handed to
                                    // GuideUI.
                                    PlayerPrefs.SetInt("GuideFrameIndex", index);
                                    MonoSingleton<UIManager>.GetSingleton().GuideUI.EquipType = info.equipStr;
                                }
                            }

                            // Everything in the delegate runs only after the collision animation
                            // finishes.
                            MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.DoCollisionAni(this, curCurrencyItem,
                                MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_GridList[index],
                                MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_GridList[index].transform.position,
                                delegate
                                {
                                    MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio01,
                                        false); //播放合成音效
                                    //添加货币经验
                                    var expGo = MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.GetExperience();
                                    // The experience popup starts on the merged cell's anchored
                                    // position and then rises and fades.
                                    expGo.GetComponent<RectTransform>().anchoredPosition =
                                        MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_GridList[index]
                                            .GetComponent<RectTransform>().anchoredPosition;
                                    MonoSingleton<UIDGTools>.GetSingleton().DoMoveUpAndFade(expGo, 200f, 0.5f, 1.5f);
                                    // Both merged items are only deactivated here, not destroyed.
                                    curCurrencyItem.gameObject.SetActive(false);
                                    gameObject.SetActive(false);
                                    if (info.getBox)
                                    {
                                        //添加开箱子图标
                                        var boxGo = MonoSingleton<UIManager>.GetSingleton().m_LatticeItem
                                            .GetBoxIconPre();
                                        // The box icon sits 50 units below the cell's anchored
                                        // position.
                                        boxGo.GetComponent<RectTransform>().anchoredPosition =
                                            MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_GridList[index]
                                                .GetComponent<RectTransform>().anchoredPosition -
                                            new Vector2(0f, 50f);
                                        MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_GridTempDic[
                                            MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_GridList[index]] =
                                            null;
                                        MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.UpdateGridLevel();
                                        boxGo.gameObject.SetActive(true);
                                        boxGo.GetComponent<BoxItem>().equipStr = info.equipStr;
                                        boxGo.GetComponent<BoxItem>().index = index;
                                        boxGo.GetComponent<BoxItem>().isSet = true;
                                        // The merge red-envelope check runs only outside the
                                        // guide, while CheckGuide runs in both cases on this path.
                                        if (!MonoSingleton<UIManager>.GetSingleton().GuideUI.IsInGuide)
                                            MonoSingleton<RedEnvelopeManager>.GetSingleton().CheckGetSynRedEnvlope();
                                        MonoSingleton<UIManager>.GetSingleton().GuideUI.CheckGuide();
                                    }
                                    else
                                    {
                                        //添加新货币
                                        var item = MonoSingleton<UIManager>.GetSingleton().m_LatticeItem
                                            .GetCurrencyPre(CurrencyLevel + 1);
                                        // The new next-level item takes the target cell's world
                                        // position and slot, and joins m_Currencies so later drags
                                        // and merges find it.
                                        item.transform.position =
                                            MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_GridList[index]
                                                .transform
                                                .position;
                                        item.BelongTo = index;
                                        MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_Currencies.Add(item);
                                        MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.SetGridDic(index, item);
                                        // On this path, only the red-envelope check runs outside
                                        // the guide, and only CheckGuide runs inside it.
                                        if (!MonoSingleton<UIManager>.GetSingleton().GuideUI.IsInGuide)
                                            MonoSingleton<RedEnvelopeManager>.GetSingleton().CheckGetSynRedEnvlope();
                                        if (!MonoSingleton<UIManager>.GetSingleton().GuideUI.IsInGuide) return;
                                        MonoSingleton<UIManager>.GetSingleton().GuideUI.CheckGuide();
                                    }
                                });
                        }
                    }
                }
            }
            else if (transform.localPosition.x >
                     MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_GridList[i].transform.localPosition.x -
                     80f &&
                     transform.localPosition.x <
                     MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_GridList[i].transform.localPosition.x +
                     80f &&
                     transform.localPosition.y <
                     MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_GridList[i].transform.localPosition.y +
                     80f &&
                     transform.localPosition.y >
                     MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_GridList[i].transform.localPosition.y -
                     80f)
            {
                //交换位置
                if (MonoSingleton<SyntheticManager>.GetSingleton().ExchangeCurrencyPos(BelongTo, i))
                {
                    // The other item moves to this item's old cell before BelongTo changes.
                    MonoSingleton<UIManager>.GetSingleton().m_LatticeItem
                        .m_GridDic[MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_GridList[i]].transform
                        .position =
                        MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_GridList[BelongTo].transform
                            .position;
                    transform.position =
                        MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_GridList[i].transform.position;
                    // Read before SetGridDic(i, this) overwrites the slot; BelongTo is set last
                    // because the lines above need the old index.
                    var temp = MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_GridDic[
                        MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_GridList[i]];
                    //设置网格数据
                    MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.SetGridDic(i, this);
                    MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.SetGridDic(BelongTo, temp);
                    temp.BelongTo = BelongTo;
                    BelongTo = i;
                    isInGrid = true;
                    return;
                }
            }
        }

        // No cell accepted the item, so it snaps back to the cell at BelongTo.
        if (!isInGrid
        ) transform.position = MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.m_GridList[BelongTo].transform
            .position;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Moves the item to the world point under the pointer on its own plane; if the conversion
        // fails, the item stays where it is.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(curRecTran, eventData.position,
                eventData.pressEventCamera, out var pos))
        {
            curRecTran.position = pos;
            if (!MonoSingleton<UIManager>.GetSingleton().GuideUI.IsInGuide)
            {
                // Outside the guide, the local position is clamped to x in [-478, 393] and y in
                // [-281, 298]; a drag to x = 500 ends at x = 393.
                if (curRecTran.localPosition.x > 393)
                    curRecTran.localPosition =
                        new Vector3(393, curRecTran.localPosition.y, curRecTran.localPosition.z);
                if (curRecTran.localPosition.x < -478)
                    curRecTran.localPosition =
                        new Vector3(-478, curRecTran.localPosition.y, curRecTran.localPosition.z);
                if (curRecTran.localPosition.y > 298)
                    curRecTran.localPosition =
                        new Vector3(curRecTran.localPosition.x, 298, curRecTran.localPosition.z);
                if (curRecTran.localPosition.y < -281)
                    curRecTran.localPosition =
                        new Vector3(curRecTran.localPosition.x, -281, curRecTran.localPosition.z);
            }
            else
            {
                // During the guide, x is clamped to [-398, -161], and y depends on the item's
                // cell.
                if (curRecTran.localPosition.x > -161)
                    curRecTran.localPosition =
                        new Vector3(-161, curRecTran.localPosition.y, curRecTran.localPosition.z);
                if (curRecTran.localPosition.x < -398)
                    curRecTran.localPosition =
                        new Vector3(-398, curRecTran.localPosition.y, curRecTran.localPosition.z);

                switch (BelongTo)
                {
                    // Items in cells 0 or 1 slide only along y = 218, and items in cells 4 or 5
                    // only along y = 8; for other cells, y is left free.
                    case 0:
                    case 1:
                        if (curRecTran.localPosition.y != 218)
                            curRecTran.localPosition = new Vector3(curRecTran.localPosition.x, 218,
                                curRecTran.localPosition.z);
                        break;
                    case 4:
                    case 5:
                        if (curRecTran.localPosition.y != 8)
                            curRecTran.localPosition =
                                new Vector3(curRecTran.localPosition.x, 8, curRecTran.localPosition.z);
                        break;
                    default:
                        return;
                }
            }
        }
    }
}
