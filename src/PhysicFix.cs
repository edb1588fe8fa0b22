using UnityEngine;

// On the ball: status is true while the ball is in play.
public class PhysicFix : MonoBehaviour
{
	/// <summary>
	/// Starts false: a ball is not in play until something sets this.
	/// </summary>
	public bool status = false;
}
