/*
 * Shared base for red envelope actions. Subclasses fill in packet and can turn on a reporting
 * point. The base exposes the packet's amounts and UI flags and forwards open, close and claim
 * events to GartaLioCallback by packet.configId. Claims are asynchronous: the SDK result is cloned
 * into redpacketGotCallBack before the caller's action receives it. The Pop methods send reports
 * only when a subclass set isSetPoint, and they are keyed by setPointID.
 */
using UnityEngine.Events;

namespace RedEnv
{
    /// <summary>
    /// 红包操作基类
    /// </summary>
    public abstract class RedEnveActionBase
    {
        /// <summary>
        /// 红包数据
        /// </summary>
        public GartaLioCallback.GetRedPacket packet;
        /// <summary>
        /// 红包类型
        /// </summary>
        public RedEnvType envType;
        /// <summary>
        /// 可用性默认True，如果为False则表示触发红包界面已不可再用
        /// </summary>
        public bool canUse = true;
        /// <summary>
        /// 设置点位ID
        /// </summary>
        protected string setPointID;
        /// <summary>
        /// 是否上报
        /// </summary>
        protected bool isSetPoint;
        /// <summary>
        /// 获取到的红包信息
        /// </summary>
        public RedpacketGotCallBack redpacketGotCallBack;

        /// <summary>
        /// 获取红包面额
        /// </summary>
        /// <returns></returns>
        public virtual int GetCount()
        {
            // Reads straight from packet, so a constructor must assign packet before any getter or
            // event method is called.
            return packet.value;
        }

        /// <summary>
        /// 获取广告后的面额
        /// </summary>
        /// <returns></returns>
        public virtual int GetMultiedCount()
        {
            return packet.videovalue;
        }

        /// <summary>
        /// 获得倍数
        /// </summary>
        /// <returns></returns>
        public virtual int GetMultiNum()
        {
            // Multiplier given by the config, separate from the two amounts.
            return packet.doublevalue;
        }

        /// <summary>
        /// 获取红包界面类型
        /// </summary>
        /// <returns></returns>
        public int ShoType()
        {
            return packet.type;
        }

        /// <summary>
        /// 是否显示关闭按钮
        /// </summary>
        /// <returns></returns>
        public bool IsShowCloseButton()
        {
            return packet.closeable;
        }

        /// <summary>
        /// 红包被获取
        /// </summary>
        public virtual void OnGet(UnityAction<RedpacketGotCallBack> resultAction)
        {
            // false selects the plain amount; OnAfterAdvertiseGet passes true for the advertised
            // amount.
            GartaLioCallback.instance.getRedPacketReward(packet.configId, false, (x) =>
            {
                // The clone is stored and the same clone is handed to the caller, so later reads
                // of redpacketGotCallBack match what the caller received.
                redpacketGotCallBack = x.Clone() as RedpacketGotCallBack;
                resultAction?.Invoke(redpacketGotCallBack);
            });
        }

        /// <summary>
        /// 红包被获取(广告面额结算)
        /// </summary>
        public virtual void OnAfterAdvertiseGet(UnityAction<RedpacketGotCallBack> resultAction)
        {
            GartaLioCallback.instance.getRedPacketReward(packet.configId, true, (x) =>
            {
                redpacketGotCallBack = x.Clone() as RedpacketGotCallBack;
                resultAction?.Invoke(redpacketGotCallBack);
            });
        }

        /// <summary>
        /// 红包被打开
        /// </summary>
        public virtual void OnOpen()
        {
            // Open and close notifications use the config ID, while the Pop reports below use
            // setPointID.
            GartaLioCallback.instance.onRedPacketOpen(packet.configId);
        }

        /// <summary>
        /// 红包界面关闭
        /// </summary>
        public virtual void OnClose()
        {
            GartaLioCallback.instance.onRedPacketClosed(packet.configId);
        }
        /// <summary>
        /// 上报打开
        /// </summary>
        public void PopOpen()
        {
            // isSetPoint defaults to false, so only actions that opt in send reports.
            if (!isSetPoint)
            {
                return;
            }
            GartaLioCallback.instance.PopOpen(setPointID);
        }
        /// <summary>
        /// 上报关闭
        /// </summary>
        public void PopClose()
        {
            if (!isSetPoint)
            {
                return;
            }
            GartaLioCallback.instance.PopClose(setPointID);
        }
        /// <summary>
        /// 上报免费播放视频
        /// </summary>
        public void PopFree()
        {
            if (!isSetPoint)
            {
                return;
            }
            GartaLioCallback.instance.PopFree(setPointID);
        }
    }
}
