using UnityEngine;

// The camera follows the ball, keeping its distance, while FollowBall is on.
public class CamFollow : MonoBehaviour
{
	public Transform ball;

	private bool takip = false;
	private Vector3 fark;

	public void FollowBall(bool follow)
	{
		takip = follow;
		fark = transform.position - ball.position;
	}

	void Update()
	{
		if(takip) transform.position = ball.position + fark;
	}
}
