/*
 * Airdrop red envelope: loads the REWARD_ID_AIRDROP config and turns on Pop reporting under point
 * ID 4.
 */
namespace RedEnv
{
    /// <summary>
    /// 掉落红包
    /// </summary>
    public class DropRedEnveAction : RedEnveActionBase
    {
        public DropRedEnveAction()
        {
            packet = GartaLioCallback.instance.getRedPacketRewardConfig((int)REWARD_ID.REWARD_ID_AIRDROP);
            setPointID = "4";
            isSetPoint = true;
        }
    }
}
