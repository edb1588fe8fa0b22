using UnityEngine;

// The duel being played, and the player's name as MainScript.EnterPlayerName stores it.
public static class DuelInfo
{
	public enum Player_Type
	{
		firstPlayer,
		secondPlayer
	}

	public static double game_id = 0;
	public static string game_mode = string.Empty;
	public static Player_Type player_type = Player_Type.firstPlayer;
	public static double opponent_score = 0;
	public static string opponent_name = string.Empty;
	public static double last_bet = 0;
	public static double coins = 0;

	public static string user_name
	{
		get { return PlayerPrefs.GetString("PlayerName", "Player"); }
	}
}
