/*
 * Placed-item red envelope: reports under point 3 but loads no reward config here.
 */
namespace RedEnv
{
    /// <summary>
    /// 置物处红包操作
    /// </summary>
    public class PlacedRedEnveAction : RedEnveActionBase
    {
        public PlacedRedEnveAction()
        {
            setPointID = "3";
            isSetPoint = true;
        }
    }
}
