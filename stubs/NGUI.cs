// Stand-in for the NGUI widgets the scripts use: UILabel, UIButtonMessage, UIGrid, UITexture and UICheckbox.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	string yazi = "";
	public Color color = new Color(1, 1, 1);

	public string text
	{
		get { return yazi; }
		// Setting the text only writes it to the engine's log; NGUI's label draws it.
		set { yazi = value; Engine.Yaz("[" + name + "] " + value); }
	}
}

// A tap (OnClick, as NGUI's camera sends it) sends functionName, with the button's GameObject, to target.
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		if(string.IsNullOrEmpty(functionName)) return;
		(target ?? gameObject).SendMessage(functionName, gameObject);
	}
}

// Lays its children out in a column on the frame after repositionNow is set.
public class UIGrid : MonoBehaviour
{
	public float cellHeight = 100;
	public bool repositionNow;

	void Update()
	{
		if(!repositionNow) return;
		repositionNow = false;
		int i = 0;
		foreach(Transform t in transform) t.localPosition = new Vector3(0, -cellHeight * i++, t.localPosition.z);
	}
}

public class UITexture : MonoBehaviour
{
	public Material material;
}

public class UICheckbox : MonoBehaviour
{
	public bool isChecked;
}
