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
}
