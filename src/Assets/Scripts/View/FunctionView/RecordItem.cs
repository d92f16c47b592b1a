/*
 * One row of a withdrawal list: assigning Record at once writes its balance, with a 元 suffix, and
 * its time into the two Text fields.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 一条提现记录
/// </summary>
public class RecordItem : MonoBehaviour
{
    public Text MoneyText;
    public Text TimeText;

    private WithdrawalRecord record;

    public WithdrawalRecord Record
    {
        get
        {
            return record;
        }
        set
        {
            record = value;
            MoneyText.text = record.balance + "元";
            TimeText.text = record.time;
        }
    }
}
