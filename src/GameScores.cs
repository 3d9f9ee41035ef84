/*
 * Keeps the best score under the PlayerPrefs key Score, which MenuScores also reads, and handles
 * the end-screen buttons.
 */
using UnityEngine;

public class GameScores : MonoBehaviour
{
	public static GameScores Instance;

    public int nextlevelnumber = 0;
    private int _score = 0;
    public UILabel label;

    public int MaxScore
    {
        get
        {
            return PlayerPrefs.GetInt("Score", 0);
        }

        set
        {

            PlayerPrefs.SetInt("Score", value);
        }
    }

    void Start()
    {
        // Instance is set in Start, so other components can use it only after this Start has run.
        Instance = this;
    }

    public void NextLevelButton()
    {
        // Loads by build index directly, unlike LevelLoader, which adds one.
        Application.LoadLevel(nextlevelnumber);
    }

    public void ForGoToChoiceMenu()
    {
        PlayerPrefs.SetInt("FromGame", 1);
    }

}
