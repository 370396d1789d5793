using UnityEngine;

/// <summary>
/// Settings kept for the whole run: the active booster pack and the saved objective keys.
/// </summary>
public class GameConfiguration
{
    public static GameConfiguration instance = new GameConfiguration();
    public static string objectivesKey = "Objective";

    public Booster booster;
    public bool ActiveBooster;

    public static void SetIntegerGameKeyValue(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static int GetIntegerGameKeyValue(string key)
    {
        return PlayerPrefs.GetInt(key);
    }
}
