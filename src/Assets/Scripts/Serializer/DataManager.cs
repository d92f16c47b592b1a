/*
 * Holds the persisted UserData and stores it as JSON under a single PlayerPrefs key. On
 * initialisation, GuaranteeData writes default data if the key is absent, and Load then reads the
 * key, so the first launch loads those defaults.
 */
using UnityEngine;
using Newtonsoft.Json;
using Data;
public class DataManager : MonoSingleton<DataManager>
{
    /// <summary>
    /// Order matters: indexes 0, 1 and 2 name weapon, armor and horse, and StaticDatas.GetSkill
    /// relies on this order.
    /// </summary>
    public static string[] equipKeys = new string[] { "Weapon", "Armor", "Horse" };

    public UserData userData = new UserData();

    public const string dataKey = "UserData";

    protected override void OnInitial()
    {
        //保证数据
        GuaranteeData();

        Load();

        DebugLogDatas();
    }
    private void Update()
    {

    }
    public void Load()
    {
        string jsons = PlayerPrefs.GetString(dataKey);
        userData = JsonConvert.DeserializeObject<UserData>(jsons);
    }

    public void Save()
    {
        string jsons = JsonConvert.SerializeObject(userData);
        PlayerPrefs.SetString(dataKey, jsons);
    }

    private void GuaranteeData()
    {
        if (PlayerPrefs.HasKey(dataKey))
        {
            return;
        }
        userData = new UserData();
        // Defaults for a new player: hero level 1, 20 synthesis spawns, all three equipment pieces
        // at level 1, their skills at level 0 with timers at 0, and music and effects on at full
        // volume.
        userData.heroData.level = 1;
        //初始化金币或者初始合成次数
        userData.currencyData.spawnCount = 20;

        userData.equipDatas.equipDic.Add(equipKeys[0], new EquipData() { level = 1 });
        userData.equipDatas.equipDic.Add(equipKeys[1], new EquipData() { level = 1 });
        userData.equipDatas.equipDic.Add(equipKeys[2], new EquipData() { level = 1 });
        userData.skillDatas.skillDic.Add(equipKeys[0], new SkillData()
        {
            level = 0,
            timer = 0
        });
        userData.skillDatas.skillDic.Add(equipKeys[1], new SkillData()
        {
            level = 0,
            timer = 0
        });
        userData.skillDatas.skillDic.Add(equipKeys[2], new SkillData()
        {
            level = 0,
            timer = 0
        });
        userData.audioData = new Data.AudioData()
        {
            isMusic = true,
            isSfx = true,
            musicVolume = 1,
            sfxVolume = 1
        };
        string jsons = JsonConvert.SerializeObject(userData);
        PlayerPrefs.SetString(dataKey, jsons);

        Save();
    }

    public void DebugLogDatas()
    {
        Debug.Log(JsonConvert.SerializeObject(userData));
    }
}
