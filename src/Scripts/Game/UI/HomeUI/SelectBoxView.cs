/*
 * Runs a two-stage treasure-box panel that pauses the game while it is shown. Each stage asks
 * RedEnvelopeManager for approval through a bool callback. On success it opens three boxes
 * (indices 0–2, then 3–5) and deals prop ids 0, 1 and 2 into them in random order through
 * ShowProps. ShowProps grants ids 1 and 2 to PropsManager at once, turns id 0 into a clickable
 * reward icon, and records every created icon with its id and count. Closing or giving up resumes
 * the game and flies each recorded icon that still exists; OnEnable resets this state for the next
 * showing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class SelectBoxView : MonoBehaviour
{
    /// <summary>
    /// Each child of Boxs needs an Image whose child 0 is a Text and whose child 1 is the marker
    /// shown for id 0 rewards. Awake, OnEnable and ShowProps reach these by index.
    /// </summary>
    public Transform Boxs;//宝箱集合的父物体

    public Button OpenBtn;//开启宝箱按钮

    public Text OpenBoxText;//开启宝箱文本 

    int OpenTimes = 0;//开启次数

    public GameObject Mask;

    List<Image> BoxList = new List<Image>();//宝箱集合
    /// <summary>
    /// Index 0 is the closed sprite that OnEnable applies; index 1 is the opened sprite.
    /// </summary>
    List<Sprite> BoxSprList = new List<Sprite>();//宝箱显示
    /// <summary>
    /// Indexed by prop id in ShowProps, so ids 0, 1 and 2 map to the three sprites loaded in Awake.
    /// </summary>
    List<Sprite> PropSprList = new List<Sprite>();//宝箱道具显示

    public GameObject RewardsIconPre;//获得奖励提示预制体
    public GameObject PropBoxPre;//道具宝箱预制体

    public Button GiveUpBtn;//放弃按钮
    public Button CloseBtn;//关闭按钮

    public List<Text> PropText = new List<Text>();//道具文本

    /// <summary>
    /// Holds only id 0 reward icons, each mapped to false when created, and is cleared on every
    /// enable.
    /// </summary>
    public Dictionary<GameObject, bool> GetRedDic = new Dictionary<GameObject, bool>();
    /// <summary>
    /// FirstList, FirstIdList and FirstNumList are parallel lists appended together in ShowProps.
    /// They follow the order in which rewards are dealt, not box order.
    /// </summary>
    public List<GameObject> FirstList = new List<GameObject>();//暂存道具
    public List<GameObject> FirstTextList = new List<GameObject>();//暂存道具文本
    List<int> FirstIdList = new List<int>();//暂存道具id
    List<int> FirstNumList = new List<int>();//暂存道具数量

    private void Awake()
    {
        for (int i = 0; i < Boxs.transform.childCount; i++)
        {
            BoxList.Add(Boxs.transform.GetChild(i).GetComponent<Image>());
            PropText.Add(BoxList[i].transform.GetChild(0).GetComponent<Text>());
        }
        BoxSprList.Add(Resources.Load<Sprite>("UISprite/Box/box_fold"));
        BoxSprList.Add(Resources.Load<Sprite>("UISprite/Box/box_open"));


        PropSprList.Add(Resources.Load<Sprite>("UISprite/Box/red"));
        PropSprList.Add(Resources.Load<Sprite>("UISprite/Box/prop_help"));
        PropSprList.Add(Resources.Load<Sprite>("UISprite/Box/prop_anger"));


        // These loads replace any prefabs assigned in the Inspector.
        RewardsIconPre = Resources.Load<GameObject>("UIPrefab/RewardsIcon");
        PropBoxPre = Resources.Load<GameObject>("UIPrefab/PropBoxIcon");

        OpenBtn.onClick.AddListener(() =>
        {
            MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio13);

            OpenTimes++;

            // The button label doubles as the stage state. OnEnable sets the first text, and a
            // successful first opening switches it to the second. Any other text makes a click do
            // nothing beyond the sound and the counter, so both literals must match where they are
            // assigned.
            if (OpenBoxText.text == "开启三个宝箱")
            {
                OpenFirstTime();
            }
            else if (OpenBoxText.text == "再次领取")
            {
                OpenNextTime();
            }
        });

        CloseBtn.onClick.AddListener(() =>
        {
            MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio13);
            MonoSingleton<Game>.Instance.ContinueGame();

            // Destroyed icons compare equal to null under Unity's overloaded ==, so they are
            // skipped, but box i still gets the open sprite. FirstList.Count (3 or 6) must not
            // exceed the number of boxes.
            if (FirstList.Count != 0)
            {
                for (int i = 0; i < FirstList.Count; i++)
                {
                    if (FirstList[i] != null)
                    {
                        MonoSingleton<UIManager>.GetSingleton().ShowFlyProp(FirstList[i], FirstIdList[i], FirstNumList[i]);
                    }

                    BoxList[i].sprite = BoxSprList[1];
                }
            }

            MonoSingleton<UIDGTools>.GetSingleton().ShowGameObject(false, 0, gameObject);
        });

        GiveUpBtn.onClick.AddListener(() =>
        {
            MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio13);
            // Same steps as CloseBtn, which lets the player leave before a second opening.
            MonoSingleton<Game>.Instance.ContinueGame();
            //从0开始
            if (FirstList.Count != 0)
            {
                for (int i = 0; i < FirstList.Count; i++)
                {
                    if (FirstList[i] != null)
                    {
                        MonoSingleton<UIManager>.GetSingleton().ShowFlyProp(FirstList[i], FirstIdList[i], FirstNumList[i]);
                    }

                    BoxList[i].sprite = BoxSprList[1];
                }
            }

            MonoSingleton<UIDGTools>.GetSingleton().ShowGameObject(false, 0, gameObject);
        });
    }

    private void OnEnable()
    {
        // Clears the records from a previous showing, so closing only flies rewards dealt in this
        // session.
        FirstList.Clear();
        FirstIdList.Clear();
        FirstNumList.Clear();
        GetRedDic.Clear();

        Mask.SetActive(false);

        OpenBtn.gameObject.SetActive(true);

        GiveUpBtn.gameObject.SetActive(true);

        OpenTimes = 0;
        OpenBoxText.text = "开启三个宝箱";

        for (int i = 0; i < BoxList.Count; i++)
        {
            BoxList[i].sprite = BoxSprList[0];
            BoxList[i].enabled = true;

            PropText[i].gameObject.SetActive(false);
            // Hides the id 0 marker that ShowProps turns on.
            BoxList[i].transform.GetChild(1).gameObject.SetActive(false);
        }

        // The game stays paused until CloseBtn or GiveUpBtn calls ContinueGame.
        MonoSingleton<Game>.Instance.PauseGame();

        transform.GetChild(0).transform.localScale = Vector3.zero;
        // SetUpdate(true) makes the tween ignore Time.timeScale, so the pop-in still plays if
        // pausing has stopped time.
        transform.GetChild(0).DOScale(1, 0.5f).SetUpdate(true);
    }
    /// <summary>
    /// 第一次开启
    /// </summary>
    void OpenFirstTime()
    {
        MonoSingleton<RedEnvelopeManager>.GetSingleton().BoxFirstRawReward((bool x) =>
        {
            if (x)
            {
                OpenBoxText.text = "再次领取";

                for (int i = 0; i < 3; i++)
                {
                    BoxList[i].sprite = BoxSprList[1];

                    // The box's own Image is turned off, and a PropBoxPre instance is parented
                    // under it instead.
                    BoxList[i].enabled = false;

                    Instantiate(PropBoxPre, BoxList[i].transform);
                }

                // Deals ids 0, 1 and 2 to a random permutation of boxes 0–2, since Random.Range's
                // int upper bound is exclusive. With rolls 2 then 0, id 0 goes to box 2 and the
                // list becomes {0, 1}. Id 1 then goes to box 0, and id 2 takes the remaining box
                // 1.
                List<int> boxIndexList = new List<int>() { 0, 1, 2 };
                int boxIndex1 = Random.Range(0, 3);
                ShowProps(0, boxIndexList[boxIndex1], 1);
                boxIndexList.Remove(boxIndexList[boxIndex1]);
                int boxIndex2 = Random.Range(0, 2);
                ShowProps(1, boxIndexList[boxIndex2], 1);
                boxIndexList.Remove(boxIndexList[boxIndex2]);
                ShowProps(2, boxIndexList[0], 1);
            }
            else
            {
                // On failure the label is unchanged, so the next click retries the first stage.
                MonoSingleton<UIManager>.GetSingleton().ShowTip("开启失败");
            }

        });


    }
    /// <summary>
    /// 再次开启
    /// </summary>
    void OpenNextTime()
    {
        MonoSingleton<RedEnvelopeManager>.GetSingleton().BoxSecondRawReward((bool x) =>
        {
            if (x)
            {
                // After the second stage, CloseBtn is the only way out.
                CloseBtn.gameObject.SetActive(true);
                OpenBtn.gameObject.SetActive(false);
                GiveUpBtn.gameObject.SetActive(false);

                // Covers every box from index 3 up, while the draw below uses only 3, 4 and 5, so
                // at least six boxes are required.
                for (int i = 3; i < BoxList.Count; i++)
                {
                    BoxList[i].sprite = BoxSprList[1];

                    BoxList[i].enabled = false;

                    Instantiate(PropBoxPre, BoxList[i].transform);
                }

                List<int> boxIndexList = new List<int>() { 3, 4, 5 };
                int boxIndex1 = Random.Range(0, 3);
                ShowProps(0, boxIndexList[boxIndex1], 1);
                boxIndexList.Remove(boxIndexList[boxIndex1]);
                int boxIndex2 = Random.Range(0, 2);
                ShowProps(1, boxIndexList[boxIndex2], 1);
                boxIndexList.Remove(boxIndexList[boxIndex2]);
                ShowProps(2, boxIndexList[0], 1);
            }
            else
            {
                MonoSingleton<UIManager>.GetSingleton().ShowTip("领取失败");

            }
        });

    }


    void ShowProps(int id, int boxIndex, int Num)
    {
        // PropSprList[id] needs id to be 0, 1 or 2, which are the only values the two openers
        // pass.
        BoxList[boxIndex].sprite = PropSprList[id];

        FirstTextList.Add(PropText[boxIndex].gameObject);

        if (id == 0)
        {
            PropText[boxIndex].text = "红包币";
            BoxList[boxIndex].transform.GetChild(1).gameObject.SetActive(true);
        }
        else if (id == 1)
        {
            PropText[boxIndex].text = "援兵x" + Num;
        }
        else
        {
            PropText[boxIndex].text = "激怒x" + Num;
        }

        MonoSingleton<EffectManager>.GetSingleton().GetEffectScale("UI_0004", BoxList[boxIndex].transform, Vector3.one * 0.3f, new Vector3(-90, 0, 0), Vector3.zero, true, 3);

        MonoSingleton<AudioManager>.GetSingleton().Play(AudioType.Audio03);

        var reward = Instantiate(RewardsIconPre, BoxList[boxIndex].transform);

        // If no instance comes back, the reward is not recorded and will not be flown on close.
        // The label, effect and sound above have already happened.
        if (reward == null)
        {
            return;
        }

        reward.SetActive(false);

        reward.GetComponent<Image>().sprite = PropSprList[id];

        // Ids 1 and 2 go to PropsManager immediately with Num; id 0 is not granted here.
        if (id == 1)
        {
            MonoSingleton<PropsManager>.GetSingleton().AddProps("00", Num);
        }
        else if (id == 2)
        {
            MonoSingleton<PropsManager>.GetSingleton().AddProps("01", Num);
        }
        else//id 是0 红包币数
        {
            GetRedDic.Add(reward, false);
            reward.GetComponent<Button>().enabled = true;
            // The lambda captures this call's boxIndex and reward, so each id 0 icon acts on its
            // own box. A click hides that box's marker, hands the icon and index to GetRedUI, and
            // opens the red-packet UI with the action from GetBoxEnveAction.
            reward.GetComponent<Button>().onClick.AddListener(() =>
            {
                BoxList[boxIndex].transform.GetChild(1).gameObject.SetActive(false);

                MonoSingleton<UIManager>.GetSingleton().GetRedUI.BoxRedGo= reward;
                MonoSingleton<UIManager>.GetSingleton().GetRedUI.BoxIndex = boxIndex;
                MonoSingleton<UIManager>.GetSingleton().ShowRedPacketGetActionBase(MonoSingleton<RedEnvelopeManager>.GetSingleton().GetBoxEnveAction(), false);
            });

        }

        // Every created icon is recorded here, including id 0 ones, and Close and GiveUp later
        // pass them to ShowFlyProp.
        FirstList.Add(reward);
        FirstIdList.Add(id);
        FirstNumList.Add(Num);
    }
}
