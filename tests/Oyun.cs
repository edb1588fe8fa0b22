using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The stand-in engine is one world per process: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty scene and plays the example's commands, as a player types them.
public abstract class Oyun
{
	/// <summary>
	/// A swipe up the screen that bends 10 pixels right at its end; every shot in the tests is this
	/// one.
	/// </summary>
	protected static readonly string[] Sut = { "touch began 400 100", "touch moved 400 150", "touch moved 410 200", "touch ended 410 200" };

	protected Oyun()
	{
		Sahneler.Kaydet();
		Engine.SahneEkle("Bos", () => { });
		Engine.Yukle("Bos");
		// Each test's clock starts at 0: a clock run on by the tests before would round the timers' seconds.
		Time.time = 0;
		typeof(Engine).GetField("sabitZaman", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0f);
		// Handlers left by earlier tests would fire again and spoil counts like those in
		// KutuTestleri.
		typeof(MesajKutusu).GetField("mesajKapandi", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		typeof(OnayKutusu).GetField("onaylandi", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		typeof(OnayKutusu).GetField("reddedildi", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		PlayerPrefs.DeleteAll();
		DuelInfo.game_id = 0;
		DuelInfo.coins = 0;
		Engine.log.Clear();
	}

	protected static List<string> Oyna(params string[] komutlar)
	{
		int bas = Engine.log.Count;
		foreach(string k in komutlar) Konsol.Calistir(k);
		return Engine.log.Skip(bas).ToList();
	}

	protected static List<string> Baslat(string tahta)
	{
		return Oyna("pref CurrentBoard " + tahta, "load Freekick", "send Main introTamamlandi");
	}

	// A shot; with a ring, the ball goes in through it.
	protected static List<string> Sutla(int halka = -1)
	{
		// Without a ring no ShootEnd is sent, so the shot misses; the 2-second wait lets it play
		// out.
		return Oyna(Sut.Concat(halka < 0 ? new[] { "wait 2" } : new[] { "send Main ShootEnd " + halka, "wait 2" }).ToArray());
	}

	protected static MainScript Main { get { return GameObject.Find("Main").GetComponent<MainScript>(); } }
}
