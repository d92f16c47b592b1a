/*
 * Syn red envelope: the default constructor loads reward config 6 without reporting; the string
 * constructor parses the given config and reports under point 2.
 */
using UnityEngine.Events;

namespace RedEnv
{
    public class SynRedEnveAction : RedEnveActionBase
    {
        public SynRedEnveAction()
        {
            packet = GartaLioCallback.instance.getRedPacketRewardConfig(6);
        }
        public SynRedEnveAction(string configStr)
        {
            packet = GartaLioCallback.instance.TransConfig(configStr);
            setPointID = "2";
            isSetPoint = true;
        }
    }
}
