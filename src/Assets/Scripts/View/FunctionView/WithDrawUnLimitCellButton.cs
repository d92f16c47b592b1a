/*
 * Shows one unlimited-tab option. BindIdWithNum stores its config id and amount, and a click
 * records the id as the view's curNoItemIndex, then asks the view to highlight it and make it the
 * withdraw id.
 */
using UnityEngine;
using UnityEngine.UI;
public class WithDrawUnLimitCellButton : MonoBehaviour
{
    public WithdrawalView withdrawalView;
    public int bindId;
    public Text mainText;

    public void Init(WithdrawalView withdrawalView)
    {
        this.withdrawalView = withdrawalView;
        this.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            Click();
        });
    }
    /// <summary>
    /// 设置绑定的ID 以及 显示的数字；
    /// </summary>
    /// <param name="id"></param>
    public void BindIdWithNum(int id, float number)
    {
        bindId = id;
        mainText.text = number.ToString();
    }

    public void Click()
    {
        withdrawalView.curNoItemIndex = bindId;
        withdrawalView.SwitchCurrentUnlimitButtonID(bindId);
    }
}
