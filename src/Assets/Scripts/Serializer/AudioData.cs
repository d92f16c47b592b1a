/*
 * Plain fields for music and effect toggles and volumes, kept in UserData.
 */
namespace Data
{
    /// <summary>
    /// 声音设置
    /// </summary>
    public class AudioData
    {
        public bool isMusic;
        public bool isSfx;
        public float musicVolume;
        public float sfxVolume;
    }
}
