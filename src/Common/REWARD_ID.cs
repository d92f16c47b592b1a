/// <summary>
/// Values are explicit from 1 to 8, so 0 matches no member.
/// </summary>
public enum REWARD_ID
{
    REWARD_ID_BONUS = 1,//КьАќ
    REWARD_ID_KILL = 2,//МЖ
    REWARD_ID_RANDOM = 3,//ЫцЛњ
    REWARD_ID_FLOAT = 4,//ИЁЖЏ
    REWARD_ID_BOX = 5,//БІЯф
    REWARD_ID_LEVEL = 6,//Нј
    REWARD_ID_AIRDROP = 7,//ПеЭЈ
    REWARD_ID_CD = 8,//РфШДЪБМф
}
