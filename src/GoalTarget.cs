using UnityEngine;

// The target in the goal: put back for each new ball at size boyut, at a new place when changePos; it moves at speed hiz.
public class GoalTarget : MonoBehaviour
{
	public float hiz = 0.002f;
	public float boyut = 2;
	public bool changePos = false;

	private float yon = 1;

	public void TargetReset()
	{
		transform.localScale = new Vector3(boyut, boyut, boyut);
		if(changePos)
		{
			transform.localPosition = new Vector3(Random.Range(-2.5f, 2.5f), Random.Range(0.5f, 1.8f), transform.localPosition.z);
		}
	}

	void Update()
	{
		Vector3 poz = transform.localPosition;
		if(poz.x > 2.5f) yon = -1;
		if(poz.x < -2.5f) yon = 1;
		transform.localPosition = new Vector3(poz.x + yon * hiz, poz.y, poz.z);
	}
}
