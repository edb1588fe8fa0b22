/*
 * Keeps at most one loading panel, found by its name "LoadingPanel", so repeated goster calls
 * don't stack; gizle destroys the stored panel.
 */
using UnityEngine;

public class Loading : MonoBehaviour
{
	public static GameObject panel;

	public static void goster(GameObject anchor = null) {
		if(GameObject.Find("LoadingPanel") != null) return;
		panel=  (GameObject)GameObject.Instantiate(Resources.Load("Loading"));
		panel.name = "LoadingPanel";
		panel.transform.localPosition = new Vector3(0,0,-100);
		panel.transform.localScale = new Vector3(1,1,1);
	}

	public static bool aktifmi() {
		if(GameObject.Find("LoadingPanel") != null) return true;
		return false;
	}

	public static void gizle() {
		Destroy (panel);
	}
}
