/*
 * Two plain floats, time and timer, kept in UserData; nothing here updates them.
 */
namespace Data
{
    /// <summary>
    /// 自动合成倒计时
    /// </summary>
    public class AutoSyntheticData
    {
        public float time;
        public float timer;
    }
}
