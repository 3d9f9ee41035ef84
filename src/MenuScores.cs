/*
 * Shows the saved best score after a localized caption, reading the same Score key that GameScores
 * writes.
 */
using UnityEngine;

public class MenuScores : MonoBehaviour {
	public UILabel label;
	
	private int MaxScore {
		get {
			return PlayerPrefs.GetInt("Score", 0);
		}

		set {
			PlayerPrefs.SetInt("Score", value);
		}
	}
	
	void Start () {
		label.text = Localizator.GetString("Scores") + ":" + MaxScore;
	}
}
