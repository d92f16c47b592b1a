/*
 * Red envelope action that sets nothing and keeps every base default.
 */
namespace RedEnv
{
    /// <summary>
    /// 空红包动作
    /// </summary>
    public class EmptyRedEnveAction : RedEnveActionBase
    {
        public EmptyRedEnveAction()
        {
        }
    }
}
