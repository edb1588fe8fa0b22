using System;
using UnityEngine;

// The Duel scene's main script.
public class DuelMainScript : MonoBehaviour
{
	public enum PageTypes
	{
		joingame
	}

	public PageTypes currentPage;

	// The duel server's address with the command, and the player's name so the server knows who asks.
	public static string generateDuelURL(string query)
	{
		// The name is escaped so a space or '&' in it cannot split the query.
		return Settings.duelServer + "?" + query + "&user=" + Uri.EscapeDataString(DuelInfo.user_name);
	}
}
