/*
 * A single level value, stored under a string key in EquipDatas.
 */
namespace Data
{
    public class EquipData
    {
        public int level;
    }
}
