/*
 * Box red envelope: loads the REWARD_ID_BOX reward config and writes debug lines before and after;
 * reporting stays off and envType keeps its default.
 */
using UnityEngine;
using UnityEngine.Events;

namespace RedEnv
{
    public class BoxRedEnveAction : RedEnveActionBase
    {
        public BoxRedEnveAction()
        {
            MonoSingleton<DebuggerUIManager>.Instance.DebugLog("01.打开宝箱红包界面,获取配置使用数字5");
            packet = GartaLioCallback.instance.getRedPacketRewardConfig((int)REWARD_ID.REWARD_ID_BOX);
            MonoSingleton<DebuggerUIManager>.Instance.DebugLog("02.获得宝箱红包配置数据：" + packet.ToString());
        }
    }
}
