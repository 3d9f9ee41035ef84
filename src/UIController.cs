/*
 * Shows both fighters' health and the round timer, driven by UFE events. OnGameBegins records each
 * player's starting life. Every frame the shown life falls by 5 toward the current life, or jumps
 * straight up when current life is higher, and each bar shows shown life divided by starting life.
 * At round end the winner is passed to RoundCounter.
 */
using UnityEngine;

public class UIController : MonoBehaviour {
	public static UIController Instance;
	
	public UISlider p1HealthBar;
	public UISlider p2HealthBar;
	public UILabel roundTimer;
	
	private float p1Life;
	private float p2Life;
	
	private float p1StartLife;
	private float p2StartLife;
	
	
	void Awake() {
		Instance = this;
	}
	
	void Start () {
		UFE.OnGameBegin += OnGameBegins;
		UFE.OnRoundEnds += OnRoundEnds;
		UFE.OnTimer += OnTimer;
	}
	
	void OnDestroy() {
		UFE.OnGameBegin -= OnGameBegins;
		UFE.OnRoundEnds -= OnRoundEnds;
		UFE.OnTimer -= OnTimer;
	}
	
	void Update () {
		LifeBarsUpdate();
	}
	
	private void LifeBarsUpdate() {
		if(p1Life > UFE.config.player1Character.currentLifePoints) {
			// Example: a shown life of 800 and a current life of 700 meet after 20 frames, and at
			// 700 of 1000 the bar reads 0.7.
			p1Life -= 5f;
		}
		
		// This runs after the decrement, so an overshoot is pulled back: 702 minus 5 gives 697,
		// which is then set to 700.
		if(p1Life < UFE.config.player1Character.currentLifePoints) {
			p1Life = UFE.config.player1Character.currentLifePoints;
		}
		
		
		if(p2Life > UFE.config.player2Character.currentLifePoints) {
			p2Life -= 5f;
		}
		
		if(p2Life < UFE.config.player2Character.currentLifePoints) {
			p2Life = UFE.config.player2Character.currentLifePoints;
		}
		
		// Divides by start life, which is 0 until OnGameBegins; the bars keep their values till then.
		if(p1StartLife == 0 || p2StartLife == 0) return;
		p1HealthBar.value = p1Life / p1StartLife;
		p2HealthBar.value = p2Life / p2StartLife;
	}
	
	private void RoundTimerUpdate(float value) {
		// The cast truncates, so 9.8 seconds shows as 9.
		roundTimer.text = ((int) value).ToString();
	}
	
	#region Events
	private void OnGameBegins(CharacterInfoUFE player1, CharacterInfoUFE player2, StageOptions stage) {
		p1Life = p1StartLife = player1.lifePoints;
		p2Life = p2StartLife = player2.lifePoints;
	}

	private void OnRoundEnds(CharacterInfoUFE winner, CharacterInfoUFE loser) {
		// A reference compare with UFE's player 1 entry; anything else counts as a player 2 win.
		if(winner == UFE.config.player1Character) {
			RoundCounter.Instance.Player1Win();
		} else {
			RoundCounter.Instance.Player2Win();
		}
	}
	
	private void OnTimer(float timer) {
		RoundTimerUpdate(timer);
	}
	#endregion
}
