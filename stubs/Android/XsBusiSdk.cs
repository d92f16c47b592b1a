// Stand-in for the Android ad, reward and payout SDK com.dorbero.android.xsbusi.{GartaLio,Storage,XSAdSdk,XSBusiSdk}
// (an Android library, cannot be had here). A plain in-memory service: it keeps a bean (red-envelope coin) balance,
// the red-packet configs it has handed out, the withdrawal amounts with their residues, the withdrawal records and
// the WeChat binding, and answers from that state. Asynchronous answers go one frame later, as
// SendMessage("callback", json) to the GameObject named "GartaLioCallback", in the envelope
// {"action": "...", "jsonData": {...}}. Engine.Reset clears everything (tests).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Android
{
    public static class XsBusiSdk
    {
        public const int BeansPerYuan = 10000;

        // settings for tests (all reset by Engine.Reset)
        public static bool NextAdFails;          // the next ad (showAd, or a video claim) answers ad_error
        public static long AirdropRewardCD = 30; // seconds
        public static long FloatRewardCD = 20;
        public static long CDRewardCD = 60;
        public static bool BonusShow = true;     // isBonusShow
        public static int BonusBeans = 1888;     // getBonusAmount
        public static int MergePacketEvery = 1;  // source 3 has a config on every Nth request, else "null"

        // state
        public static int Beans;                 // the user's bean balance (settable by tests)
        public static bool WxBound;
        public static int AdsShown { get; private set; }
        public static int LastReportedLevel { get; private set; }
        public static string LastLocalPage { get; private set; }
        public static bool BannerShowing { get; private set; }
        public static readonly List<string> Calls = new List<string>();    // "method arg1 arg2", one per logged call
        public static readonly List<string> Events = new List<string>();   // onEvent ids
        public static readonly List<string> Sent = new List<string>();     // callback JSONs, in sending order

        class Packet { public string configId; public int value, videovalue, sourceId, type, rid, doublevalue; public bool closeable; }
        class Amount { public int id; public decimal balance; public int type, residue, daysUp; }
        class Record { public int id, configId, type, beans; public string balance, time; }

        static readonly Dictionary<string, Packet> packets = new Dictionary<string, Packet>();
        static readonly List<Amount> amounts = new List<Amount>();
        static readonly List<Record> records = new List<Record>();
        static readonly Dictionary<int, int> issuedBySource = new Dictionary<int, int>();
        static int packetCounter, killCount;
        static bool redotSent;

        static XsBusiSdk()
        {
            ResetState();
            Engine.OnReset += ResetState;
        }

        public static void ResetState()
        {
            NextAdFails = false;
            AirdropRewardCD = 30; FloatRewardCD = 20; CDRewardCD = 60;
            BonusShow = true; BonusBeans = 1888; MergePacketEvery = 1;
            Beans = 0; WxBound = false; AdsShown = 0; LastReportedLevel = 0; LastLocalPage = null; BannerShowing = false;
            Calls.Clear(); Events.Clear(); Sent.Clear();
            packets.Clear(); records.Clear(); issuedBySource.Clear();
            packetCounter = 0; killCount = 0; redotSent = false;
            amounts.Clear();
            decimal[] newPlayer = { 0.3m, 0.5m, 1m, 1.5m, 3m, 15m };
            decimal[] unlimited = { 10m, 20m, 30m };
            foreach (var b in newPlayer) amounts.Add(new Amount { id = amounts.Count + 1, balance = b, type = 1, residue = 1 });
            foreach (var b in unlimited) amounts.Add(new Amount { id = amounts.Count + 1, balance = b, type = 2, residue = 99 });
        }

        public static void Open(string className)
        {
            Log("open " + className);
        }

        /// <summary>Every AndroidJavaClass.CallStatic lands here; the answer of a getter is returned.</summary>
        public static object CallStatic(string className, string method, object[] args)
        {
            args = args ?? new object[0];
            switch (method)
            {
                // polled every frame by the game: answered silently
                case "getAirdropRewardCD": return AirdropRewardCD;
                case "getFloatRewardCD": return FloatRewardCD;
                case "getCDRewardCD": return CDRewardCD;
            }
            Log(method + (args.Length > 0 ? " " + string.Join(" ", args.Select(a => Convert.ToString(a, CultureInfo.InvariantCulture))) : ""));
            switch (method)
            {
                case "onEvent": Events.Add(Str(args, 0)); return null;
                case "startLocalPage": LastLocalPage = Str(args, 0); return null;
                case "reportLevel": LastReportedLevel = Int(args, 0); return null;
                case "onGameWindowShow": BannerShowing = true; return null;
                case "onGameWindowClose": BannerShowing = false; return null;
                case "onRedPacketOpen": case "onRedPacketClosed": return null;
                case "showAd": ShowAd(Str(args, 0)); return null;
                case "getBeansAmount": return Beans;
                case "getKillReward": return KillReward();
                case "getRedPacketRewardConfig": return RedPacketConfig(Int(args, 0));
                case "getRedPacketReward": RedPacketReward(Str(args, 0), args.Length > 1 && Convert.ToBoolean(args[1])); return null;
                case "getNewWithdrawConfig": return WithdrawConfig();
                case "isWithdrawRedotShow": return RedotShow();
                case "withdraw": Withdraw(Int(args, 0)); return null;
                case "getWithdrawRecord": WithdrawRecord(Int(args, 0)); return null;
                case "isWXBind": return WxBound;
                case "wxBind": WxBound = true; Send("wxbind", new JObject { ["code"] = 0, ["msg"] = "微信绑定成功" }); return null;
                case "isBonusShow": return BonusShow;
                case "getBonusAmount": return BonusBeans.ToString(CultureInfo.InvariantCulture);
                default: return null;   // logged and recorded, nothing else to do
            }
        }

        /// <summary>Sends a "toast" callback (the SDK's own notices), e.g. from a test.</summary>
        public static void SendToast(string msg)
        {
            Send("toast", new JObject { ["msg"] = msg });
        }

        // ---- ads ----
        static void ShowAd(string configJson)
        {
            JObject config = string.IsNullOrEmpty(configJson) ? new JObject() : JObject.Parse(configJson);
            if (NextAdFails)
            {
                NextAdFails = false;
                Send("ad_error", new JObject { ["ad_id"] = config["ad_id"], ["msg"] = "广告加载失败" });
                SendToast("广告加载失败，请稍后再试");
                return;
            }
            AdsShown++;
            Send("ad_play", config, () => Send("ad_over", config));
        }

        // ---- beans and red packets ----
        static int KillReward()
        {
            int value = 20 + 10 * (killCount++ % 3);
            AddBeans(value);
            return value;
        }

        static readonly Dictionary<int, int[]> sourceTable = new Dictionary<int, int[]>
        {   // source: base value, multiplier (doublevalue), type (1 ad only, 2 direct only, 3 both), closeable
            { 1, new[] { 3000, 3, 3, 1 } },   // big level
            { 3, new[] { 500, 5, 1, 1 } },    // merge
            { 4, new[] { 800, 3, 3, 1 } },    // placed
            { 5, new[] { 1500, 3, 2, 0 } },   // box
            { 6, new[] { 2000, 5, 3, 0 } },   // level pass
            { 7, new[] { 1000, 3, 1, 1 } },   // airdrop
            { 8, new[] { 1000, 10, 1, 1 } },  // limited 10x
        };

        static string RedPacketConfig(int source)
        {
            if (!sourceTable.TryGetValue(source, out var row)) return "null";
            issuedBySource.TryGetValue(source, out int n);
            issuedBySource[source] = n + 1;
            if (source == 3 && MergePacketEvery > 1 && (n + 1) % MergePacketEvery != 0) return "null";
            packetCounter++;
            int value = row[0] + 100 * (n % 5);
            var p = new Packet
            {
                configId = source + "-" + packetCounter, value = value, doublevalue = row[1], videovalue = value * row[1],
                sourceId = source, type = row[2], closeable = row[3] == 1, rid = packetCounter
            };
            packets[p.configId] = p;
            return JsonConvert.SerializeObject(p);
        }

        static void RedPacketReward(string configId, bool playvideo)
        {
            if (configId == null || !packets.TryGetValue(configId, out var p))
            {
                Send("redpacket_got", new JObject { ["code"] = 1, ["msg"] = "红包不存在或已领取" });
                return;
            }
            if (playvideo && NextAdFails)
            {
                NextAdFails = false;
                Send("redpacket_got", new JObject { ["code"] = 1, ["msg"] = "视频播放失败，请稍后再试" });
                return;
            }
            packets.Remove(configId);
            int add = playvideo ? p.videovalue : p.value;
            Send("redpacket_got", new JObject { ["code"] = 0, ["msg"] = "领取成功 +" + add });
            AddBeans(add);
        }

        static void AddBeans(int add)
        {
            Beans += add;
            Send("beans_add_sync", new JObject { ["userAmount"] = Beans, ["addAmount"] = add });
            bool redot = RedotShow();
            if (redot != redotSent)
            {
                redotSent = redot;
                Send("withdraw_redot", new JObject { ["show"] = redot });
            }
        }

        // ---- withdrawal ----
        static int Cost(Amount a) { return (int)Math.Round(a.balance * BeansPerYuan); }
        static string Yuan(decimal d) { return d.ToString(CultureInfo.InvariantCulture); }

        static bool RedotShow()
        {
            return amounts.Any(a => a.residue > 0 && Beans >= Cost(a));
        }

        static string WithdrawConfig()
        {
            var list = new JArray();
            foreach (var a in amounts)
                list.Add(new JObject { ["id"] = a.id, ["balance"] = Yuan(a.balance), ["type"] = a.type, ["residue"] = a.residue, ["daysUp"] = a.daysUp });
            return new JObject { ["withdrawConfigs"] = list }.ToString(Formatting.None);
        }

        static void Withdraw(int id)
        {
            var a = amounts.Find(x => x.id == id);
            string refusal = a == null ? "提现档位不存在"
                : a.residue <= 0 ? "该档位提现次数已用完"
                : Beans < Cost(a) ? "红包币不足，还差" + (Cost(a) - Beans)
                : null;
            if (refusal != null)
            {
                Send("withdraw", new JObject { ["code"] = 1, ["msg"] = refusal });
                return;
            }
            a.residue--;
            if (a.type == 1 && a.residue == 0) a.daysUp = 1;
            records.Add(new Record
            {
                id = records.Count + 1, configId = a.id, type = a.type, beans = Cost(a), balance = Yuan(a.balance),
                time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)
            });
            Send("withdraw", new JObject { ["code"] = 0, ["msg"] = "提现成功，" + Yuan(a.balance) + "元" });
            AddBeans(-Cost(a));
        }

        const int RecordPage = 10;

        static void WithdrawRecord(int page)
        {
            var list = new JArray();
            foreach (var r in Enumerable.Reverse(records).Skip(Math.Max(0, page) * RecordPage).Take(RecordPage))
                list.Add(JObject.FromObject(r));
            Send("withdraw_record", new JObject { ["data"] = list });
        }

        // ---- plumbing ----
        // delivered at the start of the next frame; `then` runs right after the delivery (so what it sends comes a frame later)
        static void Send(string action, JObject jsonData, Action then = null)
        {
            string json = new JObject { ["action"] = action, ["jsonData"] = jsonData }.ToString(Formatting.None);
            Engine.NextFrame(() =>
            {
                Sent.Add(json);
                try
                {
                    GameObject target = GameObject.Find("GartaLioCallback");
                    if (target != null) target.SendMessage("callback", json);
                }
                finally { then?.Invoke(); }
            });
        }

        static void Log(string line)
        {
            Calls.Add(line);
            Console.WriteLine("[SDK] " + line);
        }

        static string Str(object[] args, int i) { return i < args.Length ? Convert.ToString(args[i], CultureInfo.InvariantCulture) : null; }
        static int Int(object[] args, int i) { return i < args.Length ? Convert.ToInt32(args[i], CultureInfo.InvariantCulture) : 0; }
    }
}
