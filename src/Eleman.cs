using UnityEngine;

// A row of the duel list.
public class Eleman : MonoBehaviour
{
	public GameObject buttonPlay;
	public GameObject resim;
	public GameObject player;
	public GameObject mode;
	public GameObject bet;
	public double id;
	public double player_id;

	// The profile picture's material and texture are made for this row alone: they go with it.
	void OnDestroy()
	{
		// Rows with no picture object, or whose texture has no material yet, have nothing to free.
		if(resim == null || resim.GetComponent<UITexture>().material == null) return;
		Destroy(resim.GetComponent<UITexture>().material.mainTexture);
		Destroy(resim.GetComponent<UITexture>().material);
	}
}
