using UnityEngine;

// The +3 s bonus: shown for one ball; when the ball passes through it, its seconds go to the main script's addTime.
public class saniyeScript : MonoBehaviour
{
	public int saniye = 3;
	public bool hit = false;
	public GameObject main;

	public void Baslat()
	{
		hit = false;
		transform.localPosition = new Vector3(Random.Range(-2.5f, 2.5f), Random.Range(0.5f, 1.8f), transform.localPosition.z);
	}

	public void Sifirla()
	{
		hit = false;
	}

	void OnTriggerEnter()
	{
		hit = true;
		main.SendMessage("addTime", saniye);
	}
}
