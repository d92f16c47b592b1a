/*
 * Drives one new-player exchange cell through the states chosen in SetView. State 0 is exhausted:
 * first sprite, Button disabled, grey material and an optional "明日再来" tip. State 1 is selected
 * (second sprite) and state 2 is available (third sprite); both re-enable the Button, show the tip
 * and clear the material. WithdrawalView gives the cell its config id and texts, and a click sends
 * the serialized index to its SelectNewButton.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WithDrawNewPlayerCellButton : MonoBehaviour
{
    public WithdrawalView withdrawalView;

    public Text mainText;
    public GameObject tipObj;
    public Text tipText;

    public List<Sprite> sprites = new List<Sprite>();
    //0 为第一张图
    //1 为第二张图
    //2 为剩
    public int id;
    //绑定ID
    public int bindID;
    /// <summary>
    /// Must equal this cell's position in NewWithdrawalList, because SelectNewButton uses it to
    /// index both that list and the config list.
    /// </summary>
    [SerializeField]
    int index;
    public void Init(WithdrawalView withdrawalView)
    {
        this.withdrawalView = withdrawalView;
        GetComponent<Button>().onClick.AddListener(delegate ()
        {
            withdrawalView.SelectNewButton(index);
        });
        // The cell starts without a material; SetView(0) later applies the grey one.
        this.GetComponent<Image>().material = null;
    }

    public void BindID(int bID)
    {
        bindID = bID;
    }

    public void SetShow(string mainView, int getCount)
    {
        mainText.text = mainView + " 元";
        // SetView(0) with a visible tip replaces this remaining-count text with the
        // come-back-tomorrow text.
        tipText.text = string.Format("剩余{0}次", getCount);
    }

    /// <summary>
    /// sprites needs at least three entries; any sId other than 0, 1 or 2 only changes id.
    /// </summary>
    public void SetView(int sId, bool isTipShow)
    {
        this.id = sId;
        if (sId == 0)
        {
            GetComponent<Image>().sprite = sprites[0];
            GetComponent<Button>().enabled = false;
            GetComponent<Image>().material = Resources.Load<Material>("Materials/GreyImage");
            if (isTipShow)
            {
                tipObj.gameObject.SetActive(true);
                tipText.text = "明日再来";
            }
            else
                tipObj.gameObject.SetActive(false);
        }
        else if (sId == 1)
        {
            GetComponent<Image>().sprite = sprites[1];
            GetComponent<Button>().enabled = true;
            tipObj.gameObject.SetActive(true);
            GetComponent<Image>().material = null;

        }
        else if (sId == 2)
        {
            GetComponent<Image>().sprite = sprites[2];
            GetComponent<Button>().enabled = true;
            tipObj.gameObject.SetActive(true);
            GetComponent<Image>().material = null;
        }
    }

    private void NewPlayerClick(int index)
    {

    }

    /// <summary>
    /// The loop reads each cell's current state, so exhausted cells (id 0) stay greyed while every
    /// other cell drops to state 2. After that, this cell becomes state 1.
    /// </summary>
    public void Click(int index)
    {
        withdrawalView.withdrawAction.SetNewPlayerWithdrawID(bindID);
        for (int i = 0; i < withdrawalView.NewWithdrawalList.Count; i++)
        {
            if (withdrawalView.NewWithdrawalList[i].GetComponent<WithDrawNewPlayerCellButton>().id != 0)
            {
                withdrawalView.NewWithdrawalList[i].GetComponent<WithDrawNewPlayerCellButton>().SetView(2, true);
            }
        }
        this.SetView(1, true);
    }
}
