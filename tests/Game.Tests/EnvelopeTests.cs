// Jobs 13–19, 21–23: red envelopes (kill, airdrop, placed, big level, level pass, merge, props box), the claim view,
// withdrawal, daily dividends and the SDK's callbacks, each driven as the player does it through Play.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Sdk = Android.XsBusiSdk;

public class EnvelopeTests
{
    internal static UIManager Ui => Play.Get<UIManager>();
    internal static GetRedView Claim => Ui.GetRedUI;

    /// <summary>Runs frames until cond holds (at most max seconds); false if it never did.</summary>
    internal static bool Until(Func<bool> cond, float max = 60)
    {
        // This steps Engine.FrameStep at a time. cond is checked once more after the loop, so a
        // condition met on the last frame still counts.
        for (float t = 0; t < max && !cond(); t += Engine.FrameStep) Engine.Step();
        return cond();
    }

    /// <summary>
    /// Names come back in the order the buttons are passed. Expected lists must follow
    /// DirectGetBtn, MultiGetBtn, DirectBtn, CloseBtn.
    /// </summary>
    internal static string[] Active(params Button[] buttons) => buttons.Where(b => b.gameObject.activeInHierarchy).Select(b => b.name).ToArray();

    internal static int Count(string name) => Ui.GetComponentsInChildren<Transform>().Count(t => t.name == name);

    // the claim view as it is open now: value text and the claim buttons shown
    static void AssertClaim(int source, string value, params string[] buttons)
    {
        Assert.True(Claim.gameObject.activeSelf);
        // The last config request names the source of the view now open.
        Assert.Equal("getRedPacketRewardConfig " + source, Sdk.Calls.Last(c => c.StartsWith("getRedPacketRewardConfig")));
        Assert.Equal(value, Claim.CoinText.text);
        Assert.Equal(buttons, Active(Claim.DirectGetBtn, Claim.MultiGetBtn, Claim.DirectBtn, Claim.CloseBtn));
        // An open claim view keeps the game paused at timeScale 0.
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void KillEnvelope_MonsterDeathFliesPlusKillRewardToCoins()
    {
        Play.Start();
        Assert.True(Until(() => GameObject.Find("FlyRedItem(Clone)") != null));
        var fly = GameObject.Find("FlyRedItem(Clone)");
        Assert.Equal("+20", fly.GetComponentInChildren<Text>().text);
        // The beans are credited before the flying +20 finishes.
        Assert.Equal(20, Sdk.Beans);
        Assert.True(Until(() => fly == null, 3));
        // The coin text is only compared after the fly item is gone, within 3 s.
        Assert.Equal(Sdk.Beans.ToString(), Ui.FundsItem.CoinText.text);
    }

    [Fact]
    public void AirdropEnvelope_FloatsEveryCdClickOpensClaimGoneAfter20s()
    {
        Play.Start();
        Sdk.AirdropRewardCD = 5;
        Play.Do("wait 12");
        // With AirdropRewardCD 5, no airdrop exists at 12 s, but one appears within the next 6 s.
        Assert.Null(GameObject.Find("DropRedItem(Clone)"));
        Assert.True(Until(() => GameObject.Find("DropRedItem(Clone)") != null, 6));
        Play.Do("wait 0.1", "click DropRedItem(Clone)", "wait 0.1");
        // An airdrop claim offers no direct button, only the multiplied one and close.
        AssertClaim(7, "1000", "MultiGetBtn", "CloseBtn");
        Play.Do("click CloseBtn", "wait 19");
        // Closing unclaimed keeps the airdrop on screen. It is gone between 19 and 20.1 s after
        // the close.
        Assert.NotNull(GameObject.Find("DropRedItem(Clone)"));
        Play.Do("wait 1.1");
        Assert.Null(GameObject.Find("DropRedItem(Clone)"));
    }

    [Fact]
    public void PlacedEnvelopes_LockUpToThreeSlotsSavedClaimFreesSlot()
    {
        Play.Start();
        Sdk.FloatRewardCD = 2;
        Play.Do("wait 25");
        // A record counts as placed while exist > 0.
        var placed = Play.Save.redEnvelopeData.redEnvelopeDatas.Where(d => d.exist > 0).Select(d => d.placedIndex).ToArray();
        // With FloatRewardCD 2, after 25 s the placed envelopes stop at three, each locking its
        // slot.
        Assert.Equal(3, placed.Length);
        Assert.Equal(3, Count("OccupancyRedItem(Clone)"));
        Assert.All(placed, i => Assert.True(SyntheticManager.Instance.IsPosLocked(i)));
        Play.Do("quit");
        // On restart with the same save, the three envelopes and their locks come back.
        Play.Start(keepSave: true);
        Play.Do("wait 12");
        Assert.Equal(3, Count("OccupancyRedItem(Clone)"));
        Assert.All(placed, i => Assert.True(SyntheticManager.Instance.IsPosLocked(i)));
        Play.Do("click OccupancyRedItem(Clone)", "wait 0.1");
        AssertClaim(4, "800", "DirectGetBtn", "MultiGetBtn", "CloseBtn");
        Play.Do("click DirectGetBtn", "wait 0.1");
        Assert.False(Claim.gameObject.activeSelf);
        Assert.Equal(2, Count("OccupancyRedItem(Clone)"));
        Assert.Equal(2, Play.Save.redEnvelopeData.redEnvelopeDatas.Count(d => d.exist > 0));
        // Claiming frees exactly one of the three slots.
        Assert.Single(placed, i => !SyntheticManager.Instance.IsPosLocked(i));
        // its view closed unclaimed: a later claim of another envelope leaves it in place
        var free = Enumerable.Range(0, 12).Where(i => !SyntheticManager.Instance.IsPosLocked(i)).ToArray();
        // Buying twice and merging into two free slots (indexes from 0 to 11) raises a merge
        // envelope. Claiming it must not remove the second placed envelope.
        Play.Do("click OccupancyRedItem(Clone)", "wait 0.1", "click CloseBtn", "click BuyBtn", "wait 1", "click BuyBtn", "wait 1", $"drag Cell{free[0]} Cell{free[1]}");
        Assert.True(Until(() => Claim.gameObject.activeSelf, 3));
        Play.Do("click MultiGetBtn");
        Assert.True(Until(() => !Claim.gameObject.activeSelf, 3));
        Assert.Equal(2, Count("OccupancyRedItem(Clone)"));
    }

    [Fact]
    public void BigLevelEnvelope_AtLevel4PausePointReachingItOpensClaim()
    {
        Play.Start();
        Play.Save.levelIndex = 2;
        Assert.True(Until(() => GameObject.Find("ReEnve(Clone)") != null));
        // levelIndex 2 starts the run on level 4, whose envelope sits at the block's pause anchor.
        Assert.Equal(4, LevelManager.Instance.GetCurrentLevel());
        Assert.Equal(LevelManager.Instance.GetCurrenBlock().pauseAnchor.position, GameObject.Find("ReEnve(Clone)").transform.position);
        Assert.True(Until(() => Claim.gameObject.activeSelf, 30));
        Play.Do("wait 0.1");
        AssertClaim(1, "3000", "DirectGetBtn", "MultiGetBtn", "CloseBtn");
        Play.Do("wait 0.1");
        // Once the claim view opens, the big-level envelope is removed.
        Assert.Null(GameObject.Find("ReEnve(Clone)"));
    }

    [Fact]
    public void LevelPassAndMergeEnvelopes_ClaimViewWithTheirSdkConfigs()
    {
        Play.Start();
        Play.Save.levelIndex = 4;
        Play.Do("wait 11", "click BuyBtn", "wait 1", "click BuyBtn", "wait 1", "drag Cell0 Cell1");
        Assert.True(Until(() => Claim.gameObject.activeSelf, 3));
        // The first merge gives a source 3 envelope worth 500, with no direct claim.
        AssertClaim(3, "500", "MultiGetBtn", "CloseBtn");
        Play.Do("click CloseBtn"); // the view opened in the last frame: its Start runs before the click
        Assert.False(Claim.gameObject.activeSelf);
        Assert.True(Until(() => Ui.SelectBoxUI.gameObject.activeSelf));
        // Giving up the props box opens the source 6 level-pass claim, which has no close button.
        Play.Do("wait 0.1", "click GiveUpBtn");
        Assert.True(Until(() => Claim.gameObject.activeSelf, 5));
        Play.Do("wait 0.1");
        AssertClaim(6, "2000", "DirectGetBtn", "MultiGetBtn");
    }

    [Fact]
    public void ClaimView_AdClaimCreditsMultipliedBeansRefusalTipsCloseResumes()
    {
        Play.Start();
        Play.Do("wait 11", "click BuyBtn", "wait 1", "click BuyBtn", "wait 1", "drag Cell0 Cell1");
        Assert.True(Until(() => Claim.gameObject.activeSelf, 3));
        Play.Do("wait 0.1");
        // The config id is read after a short wait, once the view holds its packet.
        var id = Claim.ActionBase.packet.configId;
        Play.Do("click MultiGetBtn", "wait 0.05");
        // The multiplied claim reports the config id with True, and the SDK sends addAmount 2500.
        Assert.Contains("getRedPacketReward " + id + " True", Sdk.Calls);
        Assert.Contains(Sdk.Sent, s => s.Contains("\"addAmount\":2500"));
        Assert.False(Claim.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(Sdk.Beans.ToString(), Ui.FundsItem.CoinText.text);

        Play.Do("click BuyBtn", "wait 1", "click BuyBtn", "wait 1", "drag Cell0 Cell2");
        Assert.True(Until(() => Claim.gameObject.activeSelf, 3));
        Play.Do("wait 0.1");
        // The second merge, into Cell2, is worth 600.
        Assert.Equal("600", Claim.CoinText.text);
        Sdk.NextAdFails = true;
        Play.Do("click MultiGetBtn", "wait 0.1");
        // A failed ad keeps the view open and shows a tip. Only closing resumes time and reports
        // onRedPacketClosed.
        Assert.True(Claim.gameObject.activeSelf);
        Assert.Equal("视频播放失败，请稍后再试", Ui.TipItem.TipText.text);
        Play.Do("click CloseBtn");
        Assert.False(Claim.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("onRedPacketClosed " + Claim.ActionBase.packet.configId, Sdk.Calls.Last());
    }

    [Fact]
    public void PropsBox_AdsOpenThreeBoxesTwicePropsSavedRedEnvelopeClaims()
    {
        Play.Start();
        Play.Save.levelIndex = 4;
        var box = Ui.SelectBoxUI;
        Assert.True(Until(() => box.gameObject.activeSelf));
        Play.Do("wait 0.1");
        Assert.Equal(6, LevelManager.Instance.GetCurrentLevel());
        Assert.Null(GameObject.Find("ReBox(Clone)"));
        Play.Do("click OpenBtn", "wait 0.1");
        // The first open credits one of each prop, "00" and "01", and relabels the button. The
        // second open takes both to 2.
        Assert.Equal("再次领取", box.OpenBoxText.text);
        Assert.Equal(1, Play.Save.PropsDatas.keyValuePairs["00"]);
        Assert.Equal(1, Play.Save.PropsDatas.keyValuePairs["01"]);
        Play.Do("click OpenBtn", "wait 2");
        Assert.Equal(2, Play.Save.PropsDatas.keyValuePairs["00"]);
        Assert.Equal(2, Play.Save.PropsDatas.keyValuePairs["01"]);
        // This reads one character at a fixed offset of the recorded showAd call, so it depends on
        // that call's layout. The two opens differ: 3, then 4.
        Assert.Equal(new[] { "3", "4" }, Sdk.Calls.Where(c => c.StartsWith("showAd")).Select(c => c.Substring(17, 1)));
        Play.Do("click RewardsIcon(Clone)", "wait 0.1");
        AssertClaim(5, "1500", "DirectBtn");
        int beans = Sdk.Beans;
        Play.Do("click DirectBtn", "wait 0.1");
        // The props-box envelope (source 5) only has a direct claim, and it adds exactly 1500.
        Assert.Equal(beans + 1500, Sdk.Beans);
        Assert.False(Claim.gameObject.activeSelf);
        // After the claim, exactly one GetRedDic entry is true.
        Assert.Single(box.GetRedDic.Values, true);
        Play.Do("click CloseBtn", "wait 1", "quit");
        Play.Start(keepSave: true);
        // Both prop counts survive the restart.
        Assert.Equal(2, Play.Save.PropsDatas.keyValuePairs["00"]);
        Assert.Equal(2, Play.Save.PropsDatas.keyValuePairs["01"]);
    }

    [Fact]
    public void Withdrawal_BalanceAmountsWithdrawRefusalRecordsWeChatAndRedDot()
    {
        Play.Start();
        Sdk.Beans = 5000;
        Play.Do("wait 11");
        var funds = Ui.FundsItem;
        var view = funds.WithdrawalUI;
        Assert.True(funds.RedIcon.gameObject.activeSelf);
        Sdk.Beans = 5000;
        Play.Do("click FundsItem/WithdrawalBtn", "wait 0.1");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("5000", view.Balance.text);
        // 10000 beans make 1 yuan, so 5000 beans show as 0.50.
        Assert.Equal("约：0.50元", view.BalanceCalText.text);
        Assert.Equal(new[] { "0.3 元", "0.5 元", "1 元", "1.5 元", "3 元", "15 元" }, view.NewWithdrawalList.Select(b => b.GetComponent<WithDrawNewPlayerCellButton>().mainText.text));
        Assert.Equal("剩余1次", view.NewWithdrawalList[0].GetComponent<WithDrawNewPlayerCellButton>().tipText.text);
        Assert.Equal("绑微信", view.WeChatBtn.GetComponentInChildren<Text>().text);

        Play.Do("click Withdrawal/WithdrawalBtn", "wait 0.1");
        Assert.Equal("提现成功，0.3元", Ui.TipItem.TipText.text);
        // The 0.3 yuan tier costs 3000 beans: 5000 - 3000 = 2000. The red dot goes off.
        Assert.Equal(2000, Sdk.Beans);
        Assert.Equal("2000", view.Balance.text);
        Assert.Equal("2000", funds.CoinText.text);
        Assert.False(funds.RedIcon.gameObject.activeSelf);
        Assert.Equal("明日再来", view.NewWithdrawalList[0].GetComponent<WithDrawNewPlayerCellButton>().tipText.text);
        Play.Do("click Withdrawal/WithdrawalBtn", "wait 0.1");
        Assert.Equal("withdraw 2", Sdk.Calls.Last(c => c.StartsWith("withdraw ")));
        // The next tier (id 2, 0.5 yuan) needs 5000, so 2000 beans are 3000 short.
        Assert.Equal("红包币不足，还差3000", Ui.TipItem.TipText.text);

        Play.Do("click NoPoint");
        Assert.Equal(new[] { "10", "20", "30" }, view.NoWithdrawalList.Where(b => b.gameObject.activeInHierarchy).Select(b => b.GetComponentInChildren<Text>().text));
        Play.Do("click RecordBtn", "wait 0.1");
        Assert.True(view.Record.activeSelf);
        // The record lists only the one withdrawal that succeeded.
        Assert.Equal(new[] { "0.3元" }, view.RecordContent.GetComponentsInChildren<RecordItem>().Select(r => r.MoneyText.text));
        Play.Do("click RecordCloseBtn", "click WeChatBtn", "wait 0.1");
        Assert.True(Sdk.WxBound);
        Assert.Equal("已绑定", view.WeChatBtn.GetComponentInChildren<Text>().text);
        Assert.Equal("微信绑定成功", Ui.TipItem.TipText.text);
        Play.Do("click Withdrawal/CloseBtn");
        Assert.False(view.gameObject.activeSelf);
        // Closing the withdrawal view resumes time.
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void DailyDividends_ShownWhenSdkSaysFingerOnceClickOpensSdkPageSaved()
    {
        Play.Start();
        Play.Do("wait 11");
        var item = Ui.DividendsItem;
        Assert.True(item.gameObject.activeSelf);
        // The guide finger shows until the first click. That click opens the SDK page and is
        // saved.
        Assert.True(item.finger.activeSelf);
        Play.Do("click DividendsItem");
        Assert.Equal("com.xstone.android.sdk.DailyBonusActivity", Sdk.LastLocalPage);
        Assert.False(item.finger.activeSelf);
        Play.Do("quit");
        Play.Start(keepSave: true);
        Play.Do("wait 11");
        Assert.True(Play.Save.redEnvelopeData.clickedDailyDivideGuide);
        Assert.True(Ui.DividendsItem.gameObject.activeSelf);
        Assert.False(Ui.DividendsItem.finger.activeSelf);
        // This start skips the wait, so BonusShow = false is set before the SDK is asked, which
        // hides the item.
        Play.Start(keepSave: true);
        Sdk.BonusShow = false;
        Play.Do("wait 11");
        Assert.False(Ui.DividendsItem.gameObject.activeSelf);
    }

    [Fact]
    public void SdkCallbacks_ToastBeansRedDotAndAdReachTheirHandlers()
    {
        Play.Start();
        Play.Do("wait 11");
        Sdk.Beans = 2990;
        Sdk.SendToast("网络异常");
        Play.Do("wait 0.1");
        Assert.True(Ui.TipItem.gameObject.activeSelf);
        Assert.Equal("网络异常", Ui.TipItem.TipText.text);
        // The red dot follows the SDK's withdraw_redot message, not the balance. Here it turns on
        // at 2990 beans.
        Assert.False(Ui.FundsItem.RedIcon.gameObject.activeSelf);
        Assert.True(Until(() => Sdk.Sent.Any(s => s.Contains("withdraw_redot"))));
        Assert.True(Ui.FundsItem.RedIcon.gameObject.activeSelf);
        Assert.Equal(Sdk.Beans.ToString(), Ui.FundsItem.CoinText.text);
        Play.Do("click AutoItem", "wait 0.1");
        // "{\"action\":\"" is 11 characters, so Substring(11, 7) reads the action name, e.g.
        // "ad_play".
        Assert.Equal(new[] { "ad_play", "ad_over" }, Sdk.Sent.Where(s => s.Contains("\"ad_")).Select(s => s.Substring(11, 7)));
        Assert.True(Ui.IsAuto);
    }
}
