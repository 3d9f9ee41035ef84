/*
 * Loads the scene that follows index i in build order, asynchronously when a Pro license is
 * present.
 */
using UnityEngine;

public class LevelLoader {
    public static void LoadLevel(int i)
    {
        if (Application.HasProLicense())
        {
            Application.LoadLevelAsync(i + 1);
        }
        else
        {
            Application.LoadLevel(i + 1);
        }
    }
}
