/*
 * Shows the player's currency count against MaxNum and turns a click on BuyBtn into a purchase. A
 * click with a count of zero opens the shortage view; otherwise the text is refreshed and the
 * lattice item's BuyCurrency runs. DoBagAni switches the bag animation and both bag UI objects
 * together.
 */
using DragonBones;
using UnityEngine;
using UnityEngine.UI;

public class BuyItem : MonoBehaviour
{
    public int MaxNum = 20;
    public Button BuyBtn;
    public Slider NumSlider;

    public Text ResidualNumText;
    public Text MaxNumText;
    public GameObject BagPos;

    public UnityArmatureComponent BagAni;
    public GameObject BagUgui1;
    public GameObject BagUgui2;

    void Start()
    {
        // Both bag objects start hidden, which matches the index-0 state of DoBagAni.
        BagUgui1.SetActive(false);
        BagUgui2.SetActive(false);
        SynShowData();
        BuyBtn.onClick.AddListener(() =>
        {
            SynResidualNum();
        });
    }

    public void UpdateSlider(float countTimer)
    {
        NumSlider.value = countTimer;
        // Once the count has reached MaxNum the bar is forced full, whatever timer value was
        // passed in.
        if (MonoSingleton<SyntheticManager>.GetSingleton().GetCurrencyGetCount() == MaxNum)
        {
            NumSlider.value = 1;
        }
    }

    private void SynResidualNum()
    {
        if (MonoSingleton<SyntheticManager>.GetSingleton().GetCurrencyGetCount() == 0)
        {
            MonoSingleton<UIManager>.GetSingleton().ShowShortageView();
            return;
        }

        SynShowData();
        MonoSingleton<UIManager>.GetSingleton().m_LatticeItem.BuyCurrency();
    }

    public void SynShowData()
    {
        ResidualNumText.text = MonoSingleton<SyntheticManager>.GetSingleton().GetCurrencyGetCount().ToString();
        MaxNumText.text = "/" + MaxNum;
        if (MonoSingleton<SyntheticManager>.GetSingleton().GetCurrencyGetCount() == MaxNum)
        {
            UpdateSlider(1);
        }
    }

    public void DoBagAni(int index)
    {
        if (index == 0)
        {
            // The second argument is the DragonBones play count: index 0 loops its animation (0
            // plays), and any other index plays once and shows both bag objects.
            BagAni.animation.Play("newAnimation", 0);
            BagUgui1.SetActive(false);
            BagUgui2.SetActive(false);
        }
        else
        {
            BagAni.animation.Play("dianji", 1);
            BagUgui1.SetActive(true);
            BagUgui2.SetActive(true);
        }
    }
}
