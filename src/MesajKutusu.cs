/*
 * Opens a one-button message box from the "MesajKutusu" resource. olustur fills its three labels,
 * and kapat destroys the box before raising the static mesajKapandi, so every listener hears the
 * close of every box.
 */
using System;
using UnityEngine;

// A message box with one button: the button closes it and raises mesajKapandi.
public class MesajKutusu : MonoBehaviour
{
	public static event Action mesajKapandi;

	public UILabel baslik;
	public UILabel metin;
	public UILabel buton;

	public static void olustur(string baslik, string metin, GameObject anchor = null, string buton = null)
	{
		GameObject kutu = (GameObject)Instantiate(Resources.Load("MesajKutusu"));
		if(anchor != null) kutu.transform.parent = anchor.transform;
		kutu.transform.localPosition = new Vector3(0, 0, -150);
		MesajKutusu mesaj = kutu.GetComponent<MesajKutusu>();
		mesaj.baslik.text = baslik;
		mesaj.metin.text = metin;
		// When buton is null the button reads "OK".
		mesaj.buton.text = buton ?? "OK";
	}

	void kapat()
	{
		Destroy(gameObject);
		if(mesajKapandi != null) mesajKapandi();
	}
}
