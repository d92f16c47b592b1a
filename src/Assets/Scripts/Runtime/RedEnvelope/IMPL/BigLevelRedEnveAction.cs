/*
 * Big-level red envelope: loads reward config 1, marks the type BigLevel and leaves reporting off.
 */
using UnityEngine;
using UnityEngine.Events;

namespace RedEnv
{
    /// <summary>
    /// 大关卡红包
    /// </summary>
    public class BigLevelRedEnveAction : RedEnveActionBase
    {
        public BigLevelRedEnveAction()
        {
            packet = GartaLioCallback.instance.getRedPacketRewardConfig(1);
            envType = RedEnvType.BigLevel;
        }
    }
}
