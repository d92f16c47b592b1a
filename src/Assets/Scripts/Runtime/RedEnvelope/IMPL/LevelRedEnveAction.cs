/*
 * Level red envelope: with no arguments it loads the REWARD_ID_LEVEL config without reporting;
 * from a config string it parses that string and reports under point 1.
 */
using UnityEngine.Events;

namespace RedEnv
{
    public class LevelRedEnveAction : RedEnveActionBase
    {
        public LevelRedEnveAction()
        {
            packet = GartaLioCallback.instance.getRedPacketRewardConfig((int)REWARD_ID.REWARD_ID_LEVEL);
        }

        public LevelRedEnveAction(string configStr)
        {
            packet = GartaLioCallback.instance.TransConfig(configStr);
            setPointID = "1";
            isSetPoint = true;
        }
    }
}
