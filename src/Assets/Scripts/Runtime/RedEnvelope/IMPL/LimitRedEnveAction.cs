/*
 * Limited-time red envelope: loads the REWARD_ID_CD config and reports under point 5. On either
 * claim path it resets the manager's limit timer when the returned code is 0.
 */
using UnityEngine.Events;

namespace RedEnv
{
    public class LimitRedEnveAction : RedEnveActionBase
    {
        public LimitRedEnveAction()
        {
            packet = GartaLioCallback.instance.getRedPacketRewardConfig((int)REWARD_ID.REWARD_ID_CD);
            setPointID = "5";
            isSetPoint = true;
        }

        public override void OnGet(UnityAction<RedpacketGotCallBack> resultAction)
        {
            base.OnGet((x) =>
            {
                // The caller's callback runs before the reset.
                resultAction?.Invoke(x);
                // Any other code leaves the timer alone.
                if (x.code == 0)
                {
                    MonoSingleton<RedEnvelopeManager>.Instance.ResetLimitTimer();
                }
            });
        }
        /// <summary>
        /// 红包被获取(广告面额结算)
        /// </summary>
        public override void OnAfterAdvertiseGet(UnityAction<RedpacketGotCallBack> resultAction)
        {
            // Same wrapping for the advertised-amount claim.
            base.OnAfterAdvertiseGet((x) =>
            {
                resultAction?.Invoke(x);
                if (x.code == 0)
                {
                    MonoSingleton<RedEnvelopeManager>.Instance.ResetLimitTimer();
                }
            });
        }
    }
}
