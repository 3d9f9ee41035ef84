/*
 * Tracks round wins for each player and shows them on two sprites per player. Player1Win or
 * Player2Win adds a win, and UpdateRoundSprites marks the first sprite after one win and the
 * second after two.
 */
using UnityEngine;

public class RoundCounter : MonoBehaviour {
	public static RoundCounter Instance;
	
	public UISprite p1Round1;
	public UISprite p1Round2;
	
	public UISprite p2Round1;
	public UISprite p2Round2;
	
	public string winSpriteName;
	public string emptySpriteName;
	
	private int currentP1Wins;
	private int currentP2Wins;
	
	void Awake() {
		Instance = this;
	}
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	public void Player1Win() {
		SetPlayerWin(Players.Player1);
	}
	
	public void Player2Win() {
		SetPlayerWin(Players.Player2);
	}
	
	private void SetPlayerWin(Players player) {
		if(player == Players.Player1) {
			currentP1Wins++;
		} else {
			currentP2Wins++;
		}
		
		UpdateRoundSprites();
	}
	
	private void UpdateRoundSprites() {
		// Only counts of 1 and 2 change a sprite. At 2 the first sprite was already marked by the
		// earlier win, and a third win changes nothing.
		if(currentP1Wins == 1) {
			p1Round1.spriteName = winSpriteName;
		} else if(currentP1Wins == 2) {
			p1Round2.spriteName = winSpriteName;
		}
		
		if(currentP2Wins == 1) {
			p2Round1.spriteName = winSpriteName;
		} else if(currentP2Wins == 2) {
			p2Round2.spriteName = winSpriteName;
		}
	}
	
	/// <summary>
	/// Nothing calls this private Reset at run time; Unity calls Reset only in the editor.
	/// </summary>
	private void Reset() {
		currentP1Wins = currentP2Wins = 0;
		// The counts are cleared even when a sprite is missing; only the sprite reset is skipped.
		if(!p1Round1 || !p1Round2 || !p2Round1 || !p2Round2) return;
		
		p1Round1.spriteName = emptySpriteName;
		p1Round2.spriteName = emptySpriteName;
		
		p2Round1.spriteName = emptySpriteName;
		p2Round2.spriteName = emptySpriteName;
	}
}
