using UnityEngine;

// The tournament's result panel.
public class TournamentScreen : MonoBehaviour
{
	public UILabel baslik;
	public UILabel bilgi;

	public void showWin(int level, int score, int nextTarget)
	{
		gameObject.SetActiveRecursively(true);
		baslik.text = "LEVEL " + level + " COMPLETE";
		bilgi.text = "Score: " + score + "  Next target: " + nextTarget;
	}

	public void showLose(int level, int score, int bestScore, bool newRecord)
	{
		gameObject.SetActiveRecursively(true);
		baslik.text = newRecord ? "NEW RECORD!" : "LEVEL " + level + " FAILED";
		bilgi.text = "Score: " + score + "  Best: " + bestScore;
	}
}
