/*
 * Shows the tournament result panel: showWin or showLose turns it on and fills its labels. devam
 * hides it again and sends a message to main.
 */
using UnityEngine;

// The tournament's result panel.
public class TournamentScreen : MonoBehaviour
{
	public UILabel baslik;
	public UILabel bilgi;
	public GameObject main;
	private bool kazandi;

	public void showWin(int level, int score, int nextTarget)
	{
		gameObject.SetActiveRecursively(true);
		kazandi = true;
		baslik.text = "LEVEL " + level + " COMPLETE";
		bilgi.text = "Score: " + score + "  Next target: " + nextTarget;
	}

	public void showLose(int level, int score, int bestScore, bool newRecord)
	{
		gameObject.SetActiveRecursively(true);
		kazandi = false;
		baslik.text = newRecord ? "NEW RECORD!" : "LEVEL " + level + " FAILED";
		bilgi.text = "Score: " + score + "  Best: " + bestScore;
	}

	void devam()
	{
		gameObject.SetActiveRecursively(false);
		// kazandi decides the message: after showWin, main gets IncreaseTournamentLevel, and after
		// showLose it gets Replay.
		main.SendMessage(kazandi ? "IncreaseTournamentLevel" : "Replay");
	}
}
