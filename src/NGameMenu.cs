using UnityEngine;

/// <summary>
/// The fight menu: pause, win and lose panels.
/// </summary>
public class NGameMenu : MonoBehaviour {
	public static NGameMenu Instance;

	public GameObject pausePanel;
	public GameObject winPanel;
	public GameObject losePanel;

	void Awake() {
		Instance = this;
	}

	public void OnPauseButton_Click() {
		pausePanel.SetActive(true);
		Time.timeScale = 0;
	}

	public void OnWon() {
		winPanel.SetActive(true);
	}

	public void OnLost() {
		losePanel.SetActive(true);
	}
}
