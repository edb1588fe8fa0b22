using UnityEngine;

// The goal post: hit when the ball strikes it, cleared for each new ball.
public class GoalPostScript : MonoBehaviour
{
	public bool hit = false;

	public void Reset()
	{
		hit = false;
	}

	void OnCollisionEnter()
	{
		hit = true;
	}
}
