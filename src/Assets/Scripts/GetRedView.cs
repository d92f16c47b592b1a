/*
 * Popup for a reward envelope driven by a RedEnveActionBase, which supplies the amount, button
 * layout, close-button visibility and claim calls. Opening pauses the game; SetUpdate(true) lets
 * the scale-in run while time is paused. Both claim paths send their callback to ResultDeal: code
 * 0 closes through CloseAction, and any other code shows the message and leaves the popup open.
 * Both close paths run the one-shot clickAction and ActionBase.OnClose. Only CloseAction runs
 * OccupancyClickAction; the close button discards it.
 */
using UnityEngine.Events;
using DG.Tweening;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using RedEnv;

public class GetRedView : MonoBehaviour
{
    private int Coin;
    private int Multi;
    public Text CoinText;
    public Button MultiGetBtn;
    public Text MultiBtnText;
    public Button DirectBtn;
    public Button DirectGetBtn;
    public GetSuccessView GetSuccessUI;
    public Button CloseBtn;
    public RedEnveActionBase ActionBase;
    public GameObject BoxRedGo;
    public int BoxIndex;
    public GameObject DropRedGo;
    public UnityAction clickAction;
    public UnityAction OccupancyClickAction;
    /// <summary>
    /// When true, closing resumes the game. When false, a successful claim marks and destroys
    /// BoxRedGo instead.
    /// </summary>
    public bool IsCloseToContinue = true;
    // Start is called before the first frame update
    void Start()
    {
        MultiGetBtn.onClick.AddListener(AdvertiseGet);
        DirectGetBtn.onClick.AddListener(DirectGet);
        DirectBtn.onClick.AddListener(DirectGet);
        CloseBtn.onClick.AddListener(delegate        
        {
            MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio13, false);
            ActionBase.PopClose();
            // Resumes only when allowed, then hides the popup, fires clickAction once and notifies
            // ActionBase.
            if (IsCloseToContinue)
            {
                MonoSingleton<Game>.Instance.ContinueGame();          
            }
            this.gameObject.SetActive(false);
            Clicked();
            // Here DropRedGo is only cleared, whereas a successful claim destroys it.
            DropRedGo = null;
            OccupancyClickAction = null;
            OnClose();
        });
    }

    private void OnEnable()
    {
        MonoSingleton<Game>.Instance.PauseGame();
        transform.GetChild(0).transform.localScale = Vector3.zero;
        transform.GetChild(0).DOScale(1, 0.5f).SetUpdate(true);
        ActionBase.PopOpen();
        ActionBase.OnOpen();
        SetCoinNum(ActionBase.GetCount(),ActionBase.GetMultiNum());
        SetDirectGet(ActionBase.ShoType());
        CloseBtn.gameObject.SetActive(ActionBase.IsShowCloseButton());
        // BigLevel envelopes always get a close button, overriding IsShowCloseButton.
        if (ActionBase.envType == RedEnvType.BigLevel)
        {
            CloseBtn.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 1 shows only the ad claim button, 2 shows only DirectBtn, and 3 shows DirectGetBtn together
    /// with the ad button. Any other value leaves the buttons as the previous opening set them.
    /// </summary>
    public void SetDirectGet(int showType)
    {
        if (showType==1)
        {
            DirectGetBtn.gameObject.SetActive(false);
            MultiGetBtn.gameObject.SetActive(true);
            DirectBtn.gameObject.SetActive(false);
        }
        if (showType == 2)
        {
            DirectGetBtn.gameObject.SetActive(false);
            MultiGetBtn.gameObject.SetActive(false);  
            DirectBtn.gameObject.SetActive(true);
        }
        if (showType == 3)
        {
            DirectGetBtn.gameObject.SetActive(true);
            MultiGetBtn.gameObject.SetActive(true);
            DirectBtn.gameObject.SetActive(false);
        }
    }

    public void SetCoinNum(int coinNum, int multi)
    {
        Coin = coinNum;
        Multi = multi;
        CoinText.text = Coin.ToString();
        // The button gets a fixed label; Multi is stored but not displayed here.
        MultiBtnText.text = "领取";
    }

    private void DirectGet()
    {
        MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio13, false);
        // PopFree is called before OnGet, and the result arrives through the callback.
        ActionBase.PopFree();
        ActionBase.OnGet(delegate (RedpacketGotCallBack x)
        {
            ResultDeal(x);
        });
    }

    private void AdvertiseGet()
    {
        MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio13, false);
        ActionBase.OnAfterAdvertiseGet(delegate (RedpacketGotCallBack x)
        {
            ResultDeal(x);
        });
    }

    private void ResultDeal(RedpacketGotCallBack x)
    {
        // Code 0 means success; any other code leaves the popup open so the player can try again
        // or close it.
        if (x.code == 0)
        {
            CloseAction();
        }
        else
        {
            MonoSingleton<UIManager>.GetSingleton().ShowTip(x.msg);
        }
    }

    private void CloseAction()
    {
        MonoSingleton<UIManager>.GetSingleton().FundsItem.UpdateCoin();
        if (IsCloseToContinue)
        {
            MonoSingleton<Game>.Instance.ContinueGame();
        }
        else if (BoxRedGo != null)
        {
            MonoSingleton<UIManager>.GetSingleton().SelectBoxUI.GetRedDic[BoxRedGo] = true;
            BoxRedGo.GetComponent<Button>().enabled = false;        
            Destroy(BoxRedGo);
        }
        if (DropRedGo != null)
        {
            Destroy(DropRedGo);
        }  
        Clicked();
        OccupancyClicked();
        this.gameObject.SetActive(false);
        OnClose();
    }

    /// <summary>
    /// Invokes the action at most once; nulling it makes later calls do nothing until a new action
    /// is assigned.
    /// </summary>
    public void Clicked()
    {
        if (clickAction == null)
        {
            return;
        }
        clickAction.Invoke();
        this.clickAction = null;
    }

    public void OnClose()
    {
        ActionBase.OnClose();
    }

    public void OccupancyClicked()
    {
        if (OccupancyClickAction == null)
        {
            return;
        }
        OccupancyClickAction.Invoke();
        this.OccupancyClickAction = null;
    }
}
