using UnityEngine;

/// <summary>
/// Music and sound switches, saved in PlayerPrefs; both are on until switched off.
/// </summary>
public static class UserSettings {

    public static bool MusicEnabled
    {
        get { return PlayerPrefs.GetInt("Music", 1) == 1; }
        set { PlayerPrefs.SetInt("Music", value ? 1 : 0); }
    }

    public static bool SoundEnabled
    {
        get { return PlayerPrefs.GetInt("Sound", 1) == 1; }
        set { PlayerPrefs.SetInt("Sound", value ? 1 : 0); }
    }
}
