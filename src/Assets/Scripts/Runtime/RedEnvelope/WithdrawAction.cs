/*
 * Drives cash-out of red envelope coins. Init loads the withdraw config and coin balance from
 * GartaLioCallback; if no config comes back it uses a built-in config with zero coins, then picks
 * a starting withdraw ID. Configs split into types 1 and 2, each sorted by numeric balance. The
 * coin balance, divided by 10000, is compared against those balances to decide whether any
 * cash-out is possible. Withdraw submits the selected withdrawId.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace RedEnv
{
    /// <summary>
    /// 提现操作
    /// </summary>
    public class WithdrawAction
    {
        /// <summary>
        /// 当前选定的提现ID
        /// </summary>
        public int withdrawId = 1;
        /// <summary>
        /// 当前红包币数量
        /// </summary>
        private int redEnveCount;
        /// <summary>
        /// 获取的常规配置
        /// </summary>
        public NewWithdraw newWithdraw;
        /// <summary>
        /// 提现记录
        /// </summary>
        public WithdrawalCallBack withdrawalCallBack;
        /// <summary>
        /// 数据是否来自SDK
        /// </summary>
        public bool isDataReal;

        /// <summary>
        /// 初始化，如果没有数据就启用初始化数据
        /// </summary>
        public void Init()
        {
            // The config getters and IsCanWithdraw read newWithdraw, so Init must run before them.
            GetInfo();
            // Only a null config triggers the fallback, and the real coin count fetched above is
            // then overwritten with 0.
            if (newWithdraw != null)
            {
                isDataReal = true;
            }
            else
            {
                GetFakeInfo();
                isDataReal = false;
            }

            // Runs after the data source is settled, so the ID comes from whichever config is in
            // use.
            SetNewPlayerWithdrawID();
            MonoSingleton<DebuggerUIManager>.Instance.DebugLog("数据为真实数据：" + isDataReal.ToString()
            + "\n" + string.Format("||红包币数量：{0}->{1}", redEnveCount, GetYuan()) + "\n" + "||" + newWithdraw.ToString());
        }
        /// <summary>
        /// 获取数据
        /// </summary>
        void GetInfo()
        {
            newWithdraw = GartaLioCallback.instance.getNewWithdrawConfig();
            redEnveCount = GartaLioCallback.instance.getBeansAmount();
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        void GetFakeInfo()
        {
            // Fallback data has nine entries: IDs 1 to 6 are type 1 and IDs 7 to 9 are type 2,
            // with balances stored as strings. IDs 2 and 5 have residue 0.
            redEnveCount = 0;
            newWithdraw = new NewWithdraw();
            newWithdraw.withdrawConfigs = new List<WithdrawConfigs>();
            newWithdraw.withdrawConfigs.Add(new WithdrawConfigs() { id = 1, balance = (0.3f).ToString(), type = 1, residue = 1, daysUp = 0 });
            newWithdraw.withdrawConfigs.Add(new WithdrawConfigs() { id = 2, balance = (0.5f).ToString(), type = 1, residue = 0, daysUp = 0 });
            newWithdraw.withdrawConfigs.Add(new WithdrawConfigs() { id = 3, balance = (1f).ToString(), type = 1, residue = 1, daysUp = 0 });
            newWithdraw.withdrawConfigs.Add(new WithdrawConfigs() { id = 4, balance = (1.5f).ToString(), type = 1, residue = 1, daysUp = 0 });
            newWithdraw.withdrawConfigs.Add(new WithdrawConfigs() { id = 5, balance = (3f).ToString(), type = 1, residue = 0, daysUp = 0 });
            newWithdraw.withdrawConfigs.Add(new WithdrawConfigs() { id = 6, balance = (15f).ToString(), type = 1, residue = 1, daysUp = 0 });
            newWithdraw.withdrawConfigs.Add(new WithdrawConfigs() { id = 7, balance = (10f).ToString(), type = 2, residue = 1, daysUp = 0 });
            newWithdraw.withdrawConfigs.Add(new WithdrawConfigs() { id = 8, balance = (20f).ToString(), type = 2, residue = 1, daysUp = 0 });
            newWithdraw.withdrawConfigs.Add(new WithdrawConfigs() { id = 9, balance = (30f).ToString(), type = 2, residue = 1, daysUp = 0 });
        }
        /// <summary>
        /// 获取红包币数量
        /// </summary>
        /// <returns></returns>
        public int GetRedEnveCount()
        {
            return redEnveCount;
        }

        /// <summary>
        /// 获取红包面额
        /// </summary>
        /// <returns></returns>
        public float GetYuan()
        {
            // Example: 3000 coins give 0.3, the smallest fallback type-1 balance.
            return redEnveCount / 10000f;
        }

        public bool IsWxBinded()
        {
            return GartaLioCallback.instance.isWXBind();
        }
        public void WXBind(UnityAction<bool, WXBind> success)
        {
            // Passes an empty first callback, so only the success callback reaches the caller.
            GartaLioCallback.instance.wxBind(() => { }, success);
        }

        /// <summary>
        /// 获取提现记录
        /// </summary>
        /// <param name="recordAction"></param>
        public void GetWithdrawlRecord(UnityAction<WithdrawalCallBack> recordAction)
        {
            // The record is cloned into withdrawalCallBack before the caller's action runs, then
            // logged.
            GartaLioCallback.instance.getWithdrawRecord(0, (x) =>
            {
                withdrawalCallBack = x.Clone() as WithdrawalCallBack;
                recordAction?.Invoke(withdrawalCallBack);
                MonoSingleton<DebuggerUIManager>.Instance.DebugLog("提现记录：" + withdrawalCallBack);
            });
        }
        private List<WithdrawConfigs> GetWithdrawConfigsByTypeWithSorted(int type)
        {
            // FindAll returns a new list, so sorting it leaves withdrawConfigs in its original
            // order.
            var list = newWithdraw.withdrawConfigs.FindAll(x => x.type == type);
            // Balances are compared as numbers: in string order "15" would come before "3", but
            // numerically it comes after.
            list.Sort(new WithdrawConfigsCompare());
            Debug.LogError("输出列表排序:");
            string s = "";
            foreach (var item in list)
            {
                s += item.ToString();
            }
            Debug.LogError(s);
            return list;
        }
        /// <summary>
        /// 01类红包
        /// </summary>
        /// <returns></returns>
        public List<WithdrawConfigs> GetNewPlayerConfigs()
        {
            return GetWithdrawConfigsByTypeWithSorted(1);
        }
        /// <summary>
        /// 获取02类红包
        /// </summary>
        /// <returns></returns>
        public List<WithdrawConfigs> GetUnlimitedConfigs()
        {
            return GetWithdrawConfigsByTypeWithSorted(2);
        }

        public void SetNewPlayerWithdrawID()
        {
            // Stays as the ID when no type-1 config has residue left, so GetCurrenConfig then
            // finds nothing unless some config uses this ID.
            withdrawId = -100000;
            foreach (var item in GetWithdrawConfigsByTypeWithSorted(1))
            {
                // Example with the fallback data: the sorted balances are 0.3, 0.5, 1, 1.5, 3 and
                // 15. The 0.3 entry (ID 1) has residue 1, so withdrawId becomes 1.
                if (item.residue != 0)
                {
                    withdrawId = item.id;
                    return;
                }
            }
        }

        /// <summary>
        /// Sets the ID directly without checking it against the configs.
        /// </summary>
        public void SetNewPlayerWithdrawID(int id)
        {
            withdrawId = id;
        }

        public float GetCurrentIdYuan()
        {
            var currentConfig = newWithdraw.withdrawConfigs.Find(x => x.id == withdrawId);
            if (currentConfig != null)
            {
                return float.Parse(currentConfig.balance);
            }
            // Returned when withdrawId matches no config, for example the -100000 value set above.
            return 0.3f;
        }

        /// <summary>
        /// 是否能进行提现
        /// </summary>
        /// <returns></returns>
        public bool IsCanWithdraw()
        {
            float yuan = GetYuan();
            // Type-1 entries count only while residue is above 0 and the balance is within the
            // GetYuan value.
            foreach (var item in GetNewPlayerConfigs())
            {
                if (item.residue > 0 && float.Parse(item.balance) <= yuan)
                {
                    return true;
                }
            }
            // Type-2 entries ignore residue and need only a balance within reach.
            foreach (var item in GetUnlimitedConfigs())
            {
                if (float.Parse(item.balance) <= yuan)
                {
                    return true;
                }
            }
            // Example: fallback data with 0 coins gives 0, below every balance, so the result is
            // false; 5000 coins give 0.5, and the 0.3 type-1 entry makes it true.
            return false;
        }

        /// <summary>
        /// 获取当前的提现配置
        /// </summary>
        /// <returns></returns>
        public WithdrawConfigs GetCurrenConfig()
        {
            return newWithdraw.withdrawConfigs.Find(x => x.id == withdrawId);
        }

        /// <summary>
        /// 发起提现
        /// </summary>
        /// <param name="resultAction"></param>
        public void Withdraw(UnityAction<Withdrawal> resultAction)
        {
            MonoSingleton<DebuggerUIManager>.Instance.DebugLog(string.Format("提现------数据配置获取成功--SDK提现中，ID{0}", withdrawId));
            // Uses whatever withdrawId is current; the result is passed through unchanged.
            GartaLioCallback.instance.withdraw(withdrawId, x =>
            {
                resultAction?.Invoke(x);
            });
        }
    }

    /// <summary>
    /// 低保和新用户提现栏目的排序
    /// </summary>
    public class WithdrawConfigsCompare : IComparer<WithdrawConfigs>
    {
        /// <summary>
        /// Orders by parsed balance, ascending, so the smallest balance comes first in each list.
        /// </summary>
        public int Compare(WithdrawConfigs x, WithdrawConfigs y)
        {
            var data1 = float.Parse(x.balance);
            var data2 = float.Parse(y.balance);
            if (data1 > data2)
            {
                return 1;
            }
            else if (data1 == data2)
            {
                // Uses exact float equality; equal balances compare as 0, and List.Sort may leave
                // them in either order.
                return 0;
            }
            else
            {
                return -1;
            }
        }
    }
}
