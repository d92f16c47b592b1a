// Rules under jobs 15–23: the red-envelope source gates, the withdrawal gates and the SDK callback router.
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Sdk = Android.XsBusiSdk;

public class EnvelopeRuleTests
{
    /// <summary>
    /// The message is built by hand, and jsonData goes in raw, so it must already be valid JSON.
    /// The default is an empty object.
    /// </summary>
    static void Callback(string action, string jsonData = "{}") =>
        GameObject.Find("GartaLioCallback").SendMessage("callback", "{\"action\":\"" + action + "\",\"jsonData\":" + jsonData + "}");

    [Fact]
    public void SourceGates_BigLevel4Mod5_PropsLevel6Mod5_PassLevel5Mod5_NullConfigShowsNothing()
    {
        Play.Start();
        Play.Do("wait 11");
        var m = RedEnvelopeManager.Instance;
        var levels = Enumerable.Range(1, 16).ToArray();
        // Over levels 1 to 16, big-level envelopes fall on 4, 9 and 14, and props levels on 6, 11
        // and 16. Level 1 is not a props level even though 1 % 5 == 1.
        Assert.Equal(new[] { 4, 9, 14 }, levels.Where(m.IsRedEnvelopeBigLevel));
        Assert.Equal(new[] { 6, 11, 16 }, levels.Where(m.IsPropsLevel));
        // Passing a level that is not a multiple of 5 neither asks for the source 6 config nor
        // opens the claim view.
        foreach (var l in levels.Where(l => l % 5 != 0)) m.CheckPassLevel(l);
        Assert.DoesNotContain("getRedPacketRewardConfig 6", Sdk.Calls);
        Assert.False(EnvelopeTests.Claim.gameObject.activeSelf);
        // Level 10 is the first multiple of 5 in the run, so its pass is the first to open a
        // source 6 claim.
        m.CheckPassLevel(10);
        Assert.True(EnvelopeTests.Claim.gameObject.activeSelf);
        Assert.Equal("getRedPacketRewardConfig 6", Sdk.Calls.Last(c => c.StartsWith("getRedPacketRewardConfig")));
        // The level-pass claim is taken directly, so the view is closed before the merge check
        // runs.
        Play.Do("wait 0.1", "click DirectGetBtn", "wait 0.1");
        Sdk.MergePacketEvery = 2;
        // The merge check asks for the source 3 config, yet the view stays closed.
        m.CheckGetSynRedEnvlope();
        Assert.Equal("getRedPacketRewardConfig 3", Sdk.Calls.Last());
        Assert.False(EnvelopeTests.Claim.gameObject.activeSelf);
    }

    [Fact]
    public void WithdrawGates_ResidueAndBalanceDecideRedDotAmountAndRefusal_WeChatBindLocksButton()
    {
        Play.Start();
        Play.Do("wait 11");
        RedEnv.WithdrawAction Action(int beans) { Sdk.Beans = beans; return RedEnvelopeManager.Instance.GetWithdrawAction(); }
        Assert.False(Action(2999).IsCanWithdraw());
        Assert.True(Action(5000).IsCanWithdraw());
        Assert.Equal(1, Action(5000).withdrawId);
        Sdk.Beans = 1000000;
        // With ample beans, tiers 1 to 6 each answer with code 0. After them, the next tier
        // offered is 7.
        for (int id = 1; id <= 6; id++) GartaLioCallback.instance.withdraw(id);
        Play.Do("wait 0.1");
        Assert.Equal(6, Sdk.Sent.Count(s => s.Contains("\"withdraw\"") && s.Contains("\"code\":0")));
        // After those six, 50000 beans is refused with withdrawId -100000, and 150000 is accepted.
        Assert.False(Action(50000).IsCanWithdraw());
        Assert.Equal(-100000, Action(50000).withdrawId);
        Assert.True(Action(150000).IsCanWithdraw());

        var view = Play.Get<UIManager>().FundsItem.WithdrawalUI;
        Play.Do("click FundsItem/WithdrawalBtn", "wait 0.1");
        // The withdraw button stays disabled until NoPoint picks an amount.
        Assert.False(view.WithdrawalBtn.enabled);
        Play.Do("click NoPoint", "click Withdrawal/WithdrawalBtn", "wait 0.1");
        Assert.Equal("withdraw 7", Sdk.Calls.Last(c => c.StartsWith("withdraw ")));
        Assert.Equal("提现成功，10元", Play.Get<UIManager>().TipItem.TipText.text);
        Play.Do("click Withdrawal/WithdrawalBtn", "wait 0.1");
        Assert.Equal("红包币不足，还差50000", Play.Get<UIManager>().TipItem.TipText.text);
        Assert.True(view.WeChatBtn.enabled);
        // Once WeChat is bound, reopening the view leaves WeChatBtn disabled.
        Play.Do("click WeChatBtn", "wait 0.1", "click Withdrawal/CloseBtn", "click FundsItem/WithdrawalBtn", "wait 0.1");
        Assert.False(view.WeChatBtn.enabled);
    }

    [Fact]
    public void CallbackRouter_UnknownActionIgnored_AdErrorRunsFailureOnceOnly()
    {
        Play.Start();
        Play.Do("wait 11");
        int ok = 0, fail = 0;
        Sdk.NextAdFails = true;
        GartaLioCallback.instance.showAd(5, () => ok++, () => fail++);
        Play.Do("wait 0.1");
        // A failing ad runs the failure callback once, right away.
        Assert.Equal((0, 1), (ok, fail));
        Callback("ad_error");
        Callback("no_such_action");
        Callback("ad_cd");
        // The later ad_error, the unknown action and ad_cd must run neither callback again.
        Assert.Equal((0, 1), (ok, fail));
        GartaLioCallback.instance.showAd(5, () => ok++, () => fail++);
        Play.Do("wait 0.1");
        Callback("ad_over");
        // ad_over runs only the success callback of the second request.
        Assert.Equal((1, 1), (ok, fail));
    }
}
