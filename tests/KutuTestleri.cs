/*
 * Drives the message box, the yes/no box and the loading panel through console clicks, then checks
 * event counts, log lines and what stays in the scene.
 */
using UnityEngine;
using Xunit;

public class KutuTestleri : Oyun
{
	[Fact]
	public void MesajKutusuOlayiniBirKezVeripKapanir()
	{
		int kapandi = 0;
		MesajKutusu.mesajKapandi += () => kapandi++;
		MesajKutusu.olustur("Hello", "World");

		// The second click finds no active box, so the first click closed it and the event fired
		// once.
		Assert.Contains("! no active object MesajKutusu(Clone)", Oyna("click MesajKutusu(Clone)/buton", "click MesajKutusu(Clone)/buton"));
		Assert.Equal(1, kapandi);
	}

	[Theory]
	[InlineData("evet", 1, 0)]
	[InlineData("hayir", 0, 1)]
	public void OnayKutusuSecileniVerir(string buton, int evet, int hayir)
	{
		int onay = 0, red = 0;
		OnayKutusu.onaylandi += () => onay++;
		OnayKutusu.reddedildi += () => red++;
		OnayKutusu.olustur("Sure?", "Really?", "Yes", "No");

		Oyna("click OnayKutusu(Clone)/" + buton);

		Assert.Equal(evet, onay);
		Assert.Equal(hayir, red);
		Assert.Null(GameObject.Find("OnayKutusu(Clone)"));
	}

	[Fact]
	public void LoadingIkiKezBirPanelGosterirGizleKaldirir()
	{
		Loading.goster();
		Loading.goster();

		// A second show adds no second label.
		Assert.Single(Engine.log, "[label] Loading...");
		Assert.True(Loading.aktifmi());
		Loading.gizle();
		Assert.False(Loading.aktifmi());
	}
}
