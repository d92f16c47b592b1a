using UnityEngine.Events;

namespace RedEnv
{
    public class LevelRedEnveAction : RedEnveActionBase
    {
        public LevelRedEnveAction()
        {
            packet = GartaLioCallback.instance.getRedPacketRewardConfig(6);
        }

        public LevelRedEnveAction(string configStr)
        {
            packet = GartaLioCallback.instance.TransConfig(configStr);
            setPointID = "1";
            isSetPoint = true;
        }
    }
}
