/// <summary>
/// Which fighters SimpleAI drives: player 1, player 2 or both.
/// </summary>
public enum Players {
	Player1,
	Player2,
	Both
}
