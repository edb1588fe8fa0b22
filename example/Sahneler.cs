/*
 * Builds in code the scenes that the console host loads by name. Kaydet registers each builder
 * with Engine, and Engine.Yukle runs it inside Engine.Insa, so the new objects wake only after all
 * their wiring is done. Freekick adds the main script, then gives each public field a new object
 * named after that field. It adds components and parents from the two tables by field name, then
 * builds named children, the camera and the targets, and hides the panels. Duel links a JoinGame
 * to a DuelMainScript and to a child list.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

// The scenes that Unity would load, built in code: Freekick and Duel.
public static class Sahneler
{
	// Freekick hosts MainScript_old in MainScript's place.
	public static bool eski;

	/// <summary>
	/// Kaydet must run before any load: Yukle looks the name up in Engine's dictionary, so a name
	/// that was never registered throws, and Konsol prints that as an error line.
	/// </summary>
	public static void Kaydet()
	{
		Engine.SahneEkle("Freekick", Freekick);
		Engine.SahneEkle("Duel", Duel);
	}

	// What the main script reaches on the objects made from its fields.
	static Dictionary<string, Type[]> bilesenler = new Dictionary<string, Type[]>
	{
		{ "ball", new[] { typeof(Rigidbody), typeof(TrailRenderer), typeof(PhysicFix) } },
		{ "goalKeeper", new[] { typeof(Animation) } },
		{ "target", new[] { typeof(MeshRenderer), typeof(GoalTarget) } },
		{ "x2", new[] { typeof(x2Script) } },
		{ "saniye", new[] { typeof(saniyeScript) } },
		{ "goalPost", new[] { typeof(GoalPostScript) } },
		{ "messageText", new[] { typeof(TextMesh), typeof(MeshRenderer), typeof(Animation) } },
		{ "introPanel", new[] { typeof(Animation) } },
		{ "levelUp", new[] { typeof(Animation) } },
		{ "upgraded", new[] { typeof(Animation) } },
		{ "iconPlus", new[] { typeof(MeshRenderer) } },
		{ "iconCross", new[] { typeof(MeshRenderer) } },
		{ "labelDuelScore", new[] { typeof(UILabel) } },
		{ "labelduelSuccess", new[] { typeof(UILabel) } },
		{ "duelEarnedCoins", new[] { typeof(UILabel) } },
		{ "labelFirstScore", new[] { typeof(UILabel) } },
		{ "labelSecondScore", new[] { typeof(UILabel) } },
		{ "labelWinner", new[] { typeof(UILabel) } },
		{ "facebookShareButton", new[] { typeof(UIButtonMessage) } },
	};

	// Child: parent.
	static Dictionary<string, string> ebeveynler = new Dictionary<string, string>
	{
		{ "container", "mainContainer" }, { "ballStart", "container" }, { "camContainer", "container" }, { "camTarget", "camContainer" },
		{ "leftPanel", "HUD" }, { "rightPanel", "HUD" }, { "timeLeft", "rightPanel" },
		{ "labelDuelScore", "duelRoot" }, { "duelSaving", "duelRoot" }, { "duelSuccess", "duelRoot" }, { "labelduelSuccess", "duelSuccess" },
		{ "duelAnchor", "duelRoot" }, { "duelFirstPlayer", "duelRoot" }, { "duelSecondPlayer", "duelRoot" }, { "duelSecondPlayerSaving", "duelSecondPlayer" },
		{ "duelSecondPlayerSaved", "duelSecondPlayer" }, { "duelEarnedCoins", "duelSecondPlayer" }, { "labelFirstScore", "duelSecondPlayer" },
		{ "labelSecondScore", "duelSecondPlayer" }, { "labelWinner", "duelSecondPlayer" },
	};

	static void Freekick()
	{
		// eski is read only while the scene is built, and Konsol sets it on every load line, so a
		// plain "load Freekick" brings back MainScript.
		Type tur = eski ? typeof(MainScript_old) : typeof(MainScript);
		GameObject main = new GameObject("Main");
		main.AddComponent<AudioSource>();
		Component script = main.AddComponent(tur);
		// HUD is made in advance because ebeveynler puts leftPanel and rightPanel under it; if the
		// script has a field named HUD, that field's object replaces this one.
		Dictionary<string, GameObject> n = new Dictionary<string, GameObject> { { "HUD", new GameObject("HUD") } };

		// DeclaredOnly skips inherited fields, so only the public instance fields of this script
		// type get objects.
		foreach(FieldInfo f in tur.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
		{
			Type t = f.FieldType;
			object deger;
			if(t == typeof(GameObject) || t.IsSubclassOf(typeof(Component)))
			{
				n[f.Name] = new GameObject(f.Name);
				// A Transform field takes the new object's own transform rather than adding a
				// second one. Other component types are added to the object, so a Camera field
				// named screenshotCamera gets an object "screenshotCamera" that carries a Camera.
				deger = t == typeof(GameObject) ? n[f.Name] : t == typeof(Transform) ? n[f.Name].transform : (object)n[f.Name].AddComponent(t);
			}
			else if(t == typeof(RenderTexture)) deger = new RenderTexture(480, 320, 24) { name = f.Name };
			else if(t.IsSubclassOf(typeof(Object))) { deger = Activator.CreateInstance(t); ((Object)deger).name = f.Name; }
			else if(t == typeof(List<GameObject>)) deger = new List<GameObject>();
			else continue;
			f.SetValue(script, deger);
		}
		// A table entry whose name is not a field of this script is skipped.
		foreach(var b in bilesenler)
			if(n.ContainsKey(b.Key))
				foreach(Type t in b.Value) n[b.Key].AddComponent(t);
		// This loop has no such check: every child and parent named in ebeveynler must exist in n,
		// or the build stops with a missing-key error.
		foreach(var e in ebeveynler) n[e.Key].transform.parent = n[e.Value].transform;

		Cocuk(n["ball"], "ball");
		Cocuk(n["goalKeeper"], "goalkeeper_b").AddComponent<MeshRenderer>();
		foreach(string ad in new[] { "score_label", "hscore_label", "hscore", "score" }) Cocuk(n["leftPanel"], ad).AddComponent<UILabel>();
		foreach(string ad in new[] { "time_label", "level" }) Cocuk(n["rightPanel"], ad).AddComponent<UILabel>();
		foreach(string ad in new[] { "player_score", "high_score" }) Cocuk(n["gameOverObj"], ad).AddComponent<UILabel>();
		// The tournamentScreen field must be a TournamentScreen, because GetComponent returns the
		// component that was added for it. Its labels and its main object are set here, so that
		// devam can send its message back to the main script.
		TournamentScreen turnuva = n["tournamentScreen"].GetComponent<TournamentScreen>();
		turnuva.baslik = Cocuk(n["tournamentScreen"], "baslik").AddComponent<UILabel>();
		turnuva.bilgi = Cocuk(n["tournamentScreen"], "bilgi").AddComponent<UILabel>();
		turnuva.main = main;
		UIButtonMessage devam = Cocuk(n["tournamentScreen"], "devam").AddComponent<UIButtonMessage>();
		devam.target = n["tournamentScreen"];
		// The button calls TournamentScreen's devam by name, through its target object.
		devam.functionName = "devam";

		// The stub's Camera.mainCamera finds this camera by the name "Main Camera".
		GameObject kamera = Cocuk(n["camContainer"], "Main Camera");
		kamera.AddComponent<Camera>();
		kamera.AddComponent<CamFollow>().ball = n["ball"].transform;
		// The camera sits 1.5 up and 4 back inside camContainer. CamFollow records that local
		// place and puts the camera back there when following stops.
		kamera.transform.localPosition = new Vector3(0, 1.5f, -4);
		n["ballStart"].transform.localPosition = new Vector3(0, 0.11f, 0);
		// ballStart is placed in local terms inside container, while ballTarget and the three
		// targets below are placed in world terms.
		n["ballTarget"].transform.position = new Vector3(0, 0.11f, 0);
		foreach(string ad in new[] { "hedef", "hedef2", "target" }) n[ad].transform.position = new Vector3(0, 1, 0);

		// This root is not a field. TargetManager's Awake stores it as the active instance once
		// the build ends.
		GameObject hedefler = new GameObject("targets");
		hedefler.AddComponent<TargetManager>();
		for(int i = 1; i <= 3; i++) Cocuk(hedefler, "target" + i).AddComponent<MeshRenderer>();
		// The three targets start hidden; TargetManager.init turns the whole board on again.
		foreach(Transform t in hedefler.transform) t.gameObject.active = false;

		// saniyeScript sends addTime to this object, so it must be the object that holds the main
		// script.
		n["saniye"].GetComponent<saniyeScript>().main = main;
		// This branch runs only for a script that has a facebookShareButton field, and it then
		// also needs a screenshotCamera field.
		if(n.ContainsKey("facebookShareButton"))
		{
			UIButtonMessage paylas = n["facebookShareButton"].GetComponent<UIButtonMessage>();
			paylas.target = main;
			paylas.functionName = "ShareScreenshot";
			n["facebookShareButton"].active = false;
			n["screenshotCamera"].GetComponent<Camera>().enabled = false;
		}
		// These panels start hidden; TournamentScreen.showWin and showLose turn tournamentScreen
		// back on.
		foreach(string ad in new[] { "gameOverObj", "gamePauseObj", "duelRoot", "tournamentScreen", "x2", "saniye" }) n[ad].SetActiveRecursively(false);
	}

	/// <summary>
	/// Returns a new object parented under ebeveyn, so callers can chain AddComponent onto it.
	/// </summary>
	static GameObject Cocuk(GameObject ebeveyn, string ad)
	{
		GameObject g = new GameObject(ad);
		g.transform.parent = ebeveyn.transform;
		return g;
	}

	static void Duel()
	{
		GameObject duelMain = new GameObject("DuelMain");
		GameObject join = new GameObject("JoinGame");
		JoinGame joinGame = join.AddComponent<JoinGame>();
		joinGame.DuelScript = duelMain.AddComponent<DuelMainScript>();
		joinGame.duelMainObject = duelMain;
		// The child "liste" gets a UIGrid. Konsol paths such as JoinGame/liste/2/buttonPlay reach
		// into this list by child number.
		joinGame.joinListe = Cocuk(join, "liste");
		joinGame.joinListe.AddComponent<UIGrid>();
	}
}
