/*
 * A level and remaining time, stored under a string key in SkillDatas.
 */
namespace Data
{
    public class SkillData
    {
        public int level;
        //技能剩余时间
        public float timer;
    }
}
