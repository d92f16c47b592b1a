namespace RedEnv
{
    /// <summary>
    /// 掉落红包
    /// </summary>
    public class DropRedEnveAction : RedEnveActionBase
    {
        public DropRedEnveAction()
        {
            packet = GartaLioCallback.instance.getRedPacketRewardConfig(7);
            setPointID = "4";
            isSetPoint = true;
        }
    }
}
