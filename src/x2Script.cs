using UnityEngine;

// The x2 bonus: shown for one ball; hit when the ball passes through it.
public class x2Script : MonoBehaviour
{
	public int carpan = 2;
	public bool hit = false;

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
	}
}
