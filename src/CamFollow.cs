using UnityEngine;

// The camera follows the ball, keeping its distance, while FollowBall is on; then it goes back to its place.
public class CamFollow : MonoBehaviour
{
	public Transform ball;

	private bool takip = false;
	private Vector3 fark;
	private Vector3 yer;

	public void FollowBall(bool follow)
	{
		if(follow && !takip)
		{
			yer = transform.localPosition;
			fark = transform.position - ball.position;
		}
		if(!follow && takip) transform.localPosition = yer;
		takip = follow;
	}

	void Update()
	{
		if(takip) transform.position = ball.position + fark;
	}
}
