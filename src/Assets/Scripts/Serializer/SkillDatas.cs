/*
 * Maps string keys to SkillData entries, starting as an empty dictionary, not null.
 */
using System.Collections.Generic;

namespace Data
{
    /// <summary>
    /// 技能数据
    /// </summary>
    public class SkillDatas
    {
        public Dictionary<string, SkillData> skillDic = new Dictionary<string, SkillData>();
    }
}
