/*
 * Opens a yes/no box from the "OnayKutusu" resource and fills its four labels. Each of its two
 * handlers destroys the box first, then raises its own static event, onaylandi or reddedildi,
 * which every listener hears for any box.
 */
using System;
using UnityEngine;

// A yes/no box: its buttons close it and raise onaylandi or reddedildi.
public class OnayKutusu : MonoBehaviour
{
	public static event Action onaylandi;
	public static event Action reddedildi;

	public UILabel baslik;
	public UILabel metin;
	public UILabel evet;
	public UILabel hayir;

	public static void olustur(string baslik, string metin, string evet, string hayir)
	{
		GameObject kutu = (GameObject)Instantiate(Resources.Load("OnayKutusu"));
		// Unlike MesajKutusu, this box takes no anchor and stays at the scene root, so its local
		// place is also its world place.
		kutu.transform.localPosition = new Vector3(0, 0, -150);
		OnayKutusu onay = kutu.GetComponent<OnayKutusu>();
		onay.baslik.text = baslik;
		onay.metin.text = metin;
		onay.evet.text = evet;
		onay.hayir.text = hayir;
	}

	void evetTiklandi()
	{
		Destroy(gameObject);
		if(onaylandi != null) onaylandi();
	}

	void hayirTiklandi()
	{
		Destroy(gameObject);
		if(reddedildi != null) reddedildi();
	}
}
