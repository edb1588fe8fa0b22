using UnityEngine;

// The TARGET board's targets: its children, placed in the goal for a new game and for each new ball.
public class TargetManager : MonoBehaviour
{
	static TargetManager aktif;

	void Awake()
	{
		aktif = this;
	}

	public static void init()
	{
		aktif.gameObject.SetActiveRecursively(true);
		yeniTop();
	}

	public static void yeniTop()
	{
		foreach(Transform hedef in aktif.transform)
		{
			hedef.localPosition = new Vector3(Random.Range(-3f, 3f), Random.Range(0.3f, 2.1f), 0);
		}
	}
}
