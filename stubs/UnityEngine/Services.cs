// Stand-in for Unity's static services: Time, Screen, Input, PlayerPrefs, Resources, Application, WWW and Debug.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float time, deltaTime, timeScale = 1;
	}

	public static class Screen
	{
		/// <summary>
		/// This stub uses a fixed size, while Unity reports the size of the actual screen or
		/// window.
		/// </summary>
		public static int width = 800, height = 480;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input
	{
		public static int touchCount { get { return Engine.dokunuslar.Length; } }
		public static Touch GetTouch(int index) { return Engine.dokunuslar[index]; }
	}

	// Kept in memory for the run.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> degerler = new Dictionary<string, object>();
		public static int GetInt(string key, int defaultValue = 0) { object d; return degerler.TryGetValue(key, out d) && d is int ? (int)d : defaultValue; }
		public static void SetInt(string key, int value) { degerler[key] = value; }
		public static string GetString(string key, string defaultValue = "") { object d; return degerler.TryGetValue(key, out d) && d is string ? (string)d : defaultValue; }
		public static void SetString(string key, string value) { degerler[key] = value; }
		public static void DeleteAll() { degerler.Clear(); }
	}

	// A prefab is Resources/NAME.json beside the build: its name, "active" when false, its components with
	// field values (a GameObject field names an object of the prefab, a component field that object's component) and its children.
	public static class Resources
	{
		public static Object Load(string path)
		{
			string dosya = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			if(!File.Exists(dosya)) return null;
			JsonElement j = JsonDocument.Parse(File.ReadAllText(dosya)).RootElement;
			return new GameObject(j.GetProperty("name").GetString(), j);
		}

		internal static GameObject Kur(JsonElement j, Transform ebeveyn, GameObject kok = null)
		{
			GameObject g = new GameObject(j.GetProperty("name").GetString());
			g.transform.parent = ebeveyn;
			kok = kok ?? g;
			JsonElement e;
			if(j.TryGetProperty("active", out e)) g.aktif = e.GetBoolean();
			if(j.TryGetProperty("children", out e))
				foreach(JsonElement c in e.EnumerateArray()) Kur(c, g.transform, kok);
			if(j.TryGetProperty("components", out e))
				foreach(JsonProperty p in e.EnumerateObject())
				{
					Type tur = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(p.Name) ?? a.GetType("UnityEngine." + p.Name)).First(t => t != null);
					Component c = g.AddComponent(tur);
					foreach(JsonProperty alan in p.Value.EnumerateObject()) Ata(c, kok, alan.Name, alan.Value);
				}
			return g;
		}

		static void Ata(Component c, GameObject kok, string ad, JsonElement deger)
		{
			var f = c.GetType().GetField(ad);
			var p = c.GetType().GetProperty(ad);
			Type tur = f != null ? f.FieldType : p.PropertyType;
			object v;
			if(tur == typeof(GameObject) || typeof(Component).IsAssignableFrom(tur))
			{
				GameObject cocuk = kok.Alt().First(g => g.name == deger.GetString());
				v = tur == typeof(GameObject) ? cocuk : (object)cocuk.bilesenler.First(b => tur.IsInstanceOfType(b));
			}
			else v = deger.Deserialize(tur);
			if(f != null) f.SetValue(c, v);
			else p.SetValue(c, v);
		}
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static void LoadLevel(string name) { Engine.SahneIste(name); }
		/// <summary>
		/// Unity's LoadLevelAsync returns an AsyncOperation that tracks progress, but here it
		/// returns nothing and acts just like LoadLevel.
		/// </summary>
		public static void LoadLevelAsync(string name) { Engine.SahneIste(name); }
		/// <summary>
		/// This only passes a line of text to Engine.Yaz and does not hand the URL to the system to
		/// open, as Unity does.
		/// </summary>
		public static void OpenURL(string url) { Engine.Yaz("open " + url); }
	}

	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> alanlar = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { alanlar.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	// Completes in its constructor. Only this machine answers; any other host fails as on a device without network.
	public class WWW
	{
		static HttpClient istemci = new HttpClient(new HttpClientHandler { UseProxy = false });
		public string text = "";
		public string error;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			Uri adres = new Uri(url);
			if(!adres.IsLoopback)
			{
				error = "Could not resolve host: " + adres.Host;
				return;
			}
			try
			{
				HttpRequestMessage istek = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, adres);
				if(form != null) istek.Content = new FormUrlEncodedContent(form.alanlar);
				HttpResponseMessage yanit = istemci.Send(istek);
				text = new StreamReader(yanit.Content.ReadAsStream()).ReadToEnd();
				if(!yanit.IsSuccessStatusCode) error = (int)yanit.StatusCode + " " + yanit.ReasonPhrase;
			}
			catch(Exception e)
			{
				error = e.GetBaseException().Message;
			}
		}

		/// <summary>
		/// This gives a new 8 by 8 texture and ignores the downloaded data, while Unity decodes the
		/// response into an image.
		/// </summary>
		public Texture2D texture { get { return new Texture2D(8, 8); } }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Yaz(message == null ? "Null" : message.ToString()); }
	}
}
