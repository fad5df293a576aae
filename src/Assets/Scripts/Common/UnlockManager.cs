/*
 * Keeps level progress in PlayerPrefs through one shared instance: the unlocked map level (default
 * 1), the current level, a count of finished levels and whether the player rated the game. Each
 * setter saves PlayerPrefs at once. currentLv is read once, when the class is first used, so
 * SaveCurrentlv writes back whatever has been assigned to it since then.
 */
using UnityEngine;

public class UnlockManager
{
    public static UnlockManager instance = new UnlockManager();

    public static readonly string[] LEVEL_NAME_LIST = { "Level_Dressup", "Level_MakeCake", "Level_Shopping", "Level_Makeup", "Level_Party" };
    public const int LEVEL_MAKECAKE = 1;

    public static int currentLv = PlayerPrefs.GetInt("currentLv", 1);

    public int GetUnlockMapLevel()
    {
        return PlayerPrefs.GetInt("mapLevel", 1);
    }

    public void SetMapLevel(int level)
    {
        PlayerPrefs.SetInt("mapLevel", level);
        PlayerPrefs.Save();
    }

    public void SaveCurrentlv()
    {
        PlayerPrefs.SetInt("currentLv", currentLv);
        PlayerPrefs.Save();
    }

    public int GetLvCompleteCount()
    {
        return PlayerPrefs.GetInt("lvCompleteCount", 0);
    }

    public void SaveLvCompleteCount()
    {
        PlayerPrefs.SetInt("lvCompleteCount", GetLvCompleteCount() + 1);
        PlayerPrefs.Save();
    }

    public bool GetRateused()
    {
        return PlayerPrefs.GetInt("rateused", 0) == 1;
    }

    public void SetRateused()
    {
        PlayerPrefs.SetInt("rateused", 1);
        PlayerPrefs.Save();
    }
}
