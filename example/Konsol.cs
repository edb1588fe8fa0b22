using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

// Plays Unity's part: reads the player's touches and taps, and the engine's events, one command a line,
// and runs a frame after each; the stand-in engine prints what the player sees and hears.
public static class Konsol
{
	const string Yardim = "commands: load SCENE [old] | pref KEY VALUE | touch began|moved|ended X Y | wait SECONDS | click PATH | send OBJECT METHOD [ARG]";

	public static void Main()
	{
		Sahneler.Kaydet();
		Console.WriteLine(Yardim);
		string satir;
		while((satir = Console.ReadLine()) != null) Calistir(satir);
	}

	public static void Calistir(string satir)
	{
		string[] p = satir.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if(p.Length == 0 || p[0].StartsWith("#")) return;
		try
		{
			switch(p[0])
			{
			case "load":
				Sahneler.eski = p.Length > 2 && p[2] == "old";
				Engine.Yukle(p[1]);
				break;
			case "pref":
				string deger = string.Join(" ", p.Skip(2));
				int sayi;
				if(int.TryParse(deger, out sayi)) PlayerPrefs.SetInt(p[1], sayi);
				else PlayerPrefs.SetString(p[1], deger);
				return;
			case "touch":
				Engine.Dokun(Enum.Parse<TouchPhase>(p[1], true), Sayi(p[2]), Sayi(p[3]));
				break;
			case "wait":
				Engine.Bekle(Sayi(p[1]));
				return;
			case "click":
				Bul(p[1]).SendMessage("OnClick");
				break;
			case "send":
				Bul(p[1]).SendMessage(p[2], p.Length > 3 ? string.Join(" ", p.Skip(3)) : null);
				break;
			default:
				Console.WriteLine(Yardim);
				return;
			}
			Engine.Adim(Engine.kareSuresi);
		}
		catch(Exception e)
		{
			Engine.Yaz("! " + (e.InnerException ?? e).Message);
		}
	}

	static float Sayi(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	// A path of active objects' names, where a number picks the n-th child: JoinGame/liste/2/buttonPlay.
	static GameObject Bul(string yol)
	{
		string[] adlar = yol.Split('/');
		GameObject g = GameObject.Find(adlar[0]);
		if(g == null) throw new ArgumentException("no active object " + adlar[0]);
		Transform t = g.transform;
		foreach(string ad in adlar.Skip(1))
		{
			int n;
			t = int.TryParse(ad, out n) ? t.Cast<Transform>().ElementAtOrDefault(n - 1) : t.Find(ad);
			if(t == null || !t.gameObject.activeInHierarchy) throw new ArgumentException("no active object " + yol);
		}
		return t.gameObject;
	}
}
