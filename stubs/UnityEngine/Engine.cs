// Stand-in for the Unity player itself: the loop a host drives (register and load scenes, step frames,
// feed touches), and the line it prints for each thing a player would see or hear. No rendering, no collisions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Cagri { public MonoBehaviour davranis; public string metod; public float zaman; }

		internal static List<GameObject> nesneler = new List<GameObject>();
		internal static List<Cagri> cagrilar = new List<Cagri>();
		internal static Touch[] dokunuslar = new Touch[0];
		static List<KeyValuePair<MonoBehaviour, IEnumerator>> rutinler = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
		static Dictionary<string, Action> sahneler = new Dictionary<string, Action>();
		static string bekleyenSahne;
		static int insaEdiliyor;
		static float sabitZaman;

		public static readonly List<string> log = new List<string>();
		public static float kareSuresi = 1 / 30f;

		// Each frame, after the scripts: the plug-ins that run on the engine's frames (HOTween).
		public static event Action Kare;

		public static void Yaz(string satir)
		{
			log.Add(satir);
			Console.WriteLine(satir);
		}

		public static void SahneEkle(string ad, Action kur) { sahneler[ad] = kur; }

		internal static void SahneIste(string ad) { bekleyenSahne = ad; }

		// Leaves the current scene (its objects are destroyed) and builds the one registered under that name.
		public static void Yukle(string ad)
		{
			bekleyenSahne = null;
			foreach(GameObject g in nesneler.Where(g => g.transform.parent == null).ToArray()) g.YokEt();
			cagrilar.Clear();
			rutinler.Clear();
			Yaz("scene " + ad);
			Insa(() => { sahneler[ad](); return 0; });
		}

		// The objects made while loading start their life only once all their fields are set.
		internal static T Insa<T>(Func<T> kur)
		{
			int bas = nesneler.Count;
			insaEdiliyor++;
			T sonuc;
			try { sonuc = kur(); }
			finally { insaEdiliyor--; }
			foreach(GameObject g in nesneler.Skip(bas).ToArray()) Uyandir(g, false);
			return sonuc;
		}

		// Awake and OnEnable for the components that have not woken yet; OnEnable again too when the object becomes active.
		internal static void Uyandir(GameObject g, bool yeniAktif)
		{
			if(insaEdiliyor > 0 || g.yokEdildi || !g.activeInHierarchy) return;
			foreach(MonoBehaviour m in g.bilesenler.OfType<MonoBehaviour>().ToArray())
			{
				if(!m.uyandi)
				{
					m.uyandi = true;
					m.Cagir("Awake");
					if(m.enabled && g.activeInHierarchy) m.Cagir("OnEnable");
				}
				else if(yeniAktif && m.enabled) m.Cagir("OnEnable");
			}
		}

		internal static void Degistir(GameObject kok, Action degisim, string yazi = null)
		{
			if(yazi != null && insaEdiliyor == 0) Yaz(yazi);
			List<GameObject> alt = kok.Alt();
			bool[] once = alt.Select(g => g.activeInHierarchy).ToArray();
			degisim();
			for(int i = 0; i < alt.Count; i++)
			{
				GameObject g = alt[i];
				if(g.yokEdildi || g.activeInHierarchy == once[i]) continue;
				if(g.activeInHierarchy) Uyandir(g, true);
				else if(insaEdiliyor == 0)
					foreach(MonoBehaviour m in g.bilesenler.OfType<MonoBehaviour>().ToArray())
						if(m.uyandi && m.enabled) m.Cagir("OnDisable");
			}
		}

		internal static void Surdur(MonoBehaviour m, IEnumerator rutin)
		{
			while(rutin.MoveNext())
			{
				if(rutin.Current is WWW) continue; // a WWW has completed in its constructor
				rutinler.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(m, rutin));
				return;
			}
		}

		static bool Canli(MonoBehaviour m)
		{
			return !m.gameObject.yokEdildi && m.gameObject.activeInHierarchy && m.enabled && m.uyandi;
		}

		static void Hepsine(string metod, Func<MonoBehaviour, bool> kosul)
		{
			foreach(MonoBehaviour m in nesneler.ToArray().SelectMany(g => g.bilesenler.OfType<MonoBehaviour>()).ToArray())
				if(Canli(m) && kosul(m)) m.Cagir(metod);
		}

		public static void Dokun(TouchPhase faz, float x, float y)
		{
			dokunuslar = new[] { new Touch { phase = faz, position = new Vector2(x, y) } };
		}

		// One frame: Start, FixedUpdate and physics every 0.02 s of game time, Update, Invoke, coroutines, plug-ins.
		public static void Adim(float sure)
		{
			if(bekleyenSahne != null) Yukle(bekleyenSahne);
			Time.deltaTime = sure * Time.timeScale;
			Time.time += Time.deltaTime;
			Hepsine("Start", m => !m.basladi && (m.basladi = true));
			while(sabitZaman + 0.02f <= Time.time)
			{
				sabitZaman += 0.02f;
				Hepsine("FixedUpdate", m => m.basladi);
				foreach(Rigidbody r in nesneler.Where(g => g.activeInHierarchy).Select(g => g.rigidbody).Where(r => r != null && !r.isKinematic).ToArray())
				{
					r.velocity = r.velocity + Physics.gravity * 0.02f;
					r.position = r.position + r.velocity * 0.02f;
				}
			}
			Hepsine("Update", m => m.basladi);
			foreach(Cagri c in cagrilar.Where(c => c.zaman <= Time.time).OrderBy(c => c.zaman).ToArray())
			{
				if(!cagrilar.Remove(c)) continue;
				if(Canli(c.davranis)) c.davranis.Cagir(c.metod);
			}
			foreach(var r in rutinler.ToArray())
			{
				rutinler.Remove(r);
				if(Canli(r.Key)) Surdur(r.Key, r.Value);
			}
			if(Kare != null) Kare();
			dokunuslar = new Touch[0];
			if(bekleyenSahne != null) Yukle(bekleyenSahne);
		}

		public static void Bekle(float saniye)
		{
			for(float t = 0; t < saniye - 0.0001f; t += kareSuresi) Adim(kareSuresi);
		}
	}
}
