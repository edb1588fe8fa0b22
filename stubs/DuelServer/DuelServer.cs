// Stand-in for the game's duel server: a small HTTP server on this machine that keeps players and duels in memory
// and answers the commands the game sends (?cmd=...&user=NAME), in JSON whose values are strings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;

public class DuelServer
{
	class Oyuncu { public int id; public string ad; public int coins = 1000; public Duello acilan, katilinan; }
	class Duello { public int id, bet, skor; public Oyuncu sahip; public string mode, data; public bool herkeseAcik, listede; }

	HttpListener dinleyici = new HttpListener();
	Dictionary<string, Oyuncu> oyuncular = new Dictionary<string, Oyuncu>();
	Dictionary<int, Duello> duellolar = new Dictionary<int, Duello>();
	int sonId;

	// What was asked, a line each: who, the command and the goals' data it carries.
	public readonly List<string> gelenler = new List<string>();

	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
		Baslat(port);
		Console.WriteLine("duel server on http://localhost:" + port + "/");
		Thread.Sleep(Timeout.Infinite);
	}

	public static DuelServer Baslat(int port)
	{
		DuelServer sunucu = new DuelServer();
		sunucu.dinleyici.Prefixes.Add("http://localhost:" + port + "/");
		sunucu.dinleyici.Prefixes.Add("http://127.0.0.1:" + port + "/");
		sunucu.dinleyici.Start();
		new Thread(sunucu.Dinle) { IsBackground = true }.Start();
		return sunucu;
	}

	public void Durdur()
	{
		dinleyici.Close();
	}

	void Dinle()
	{
		while(dinleyici.IsListening)
		{
			HttpListenerContext istek;
			try { istek = dinleyici.GetContext(); }
			catch(Exception) { return; }
			string govde = new StreamReader(istek.Request.InputStream).ReadToEnd();
			string yanit;
			lock(this) yanit = Yanitla(istek.Request.QueryString, HttpUtility.ParseQueryString(govde)["data"]);
			byte[] veri = Encoding.UTF8.GetBytes(yanit);
			istek.Response.ContentType = "application/json";
			istek.Response.OutputStream.Write(veri, 0, veri.Length);
			istek.Response.Close();
		}
	}

	static string Json(params object[] ciftler)
	{
		Dictionary<string, string> d = new Dictionary<string, string>();
		for(int i = 0; i < ciftler.Length; i += 2) d[(string)ciftler[i]] = ciftler[i + 1].ToString();
		return JsonSerializer.Serialize(d);
	}

	string Yanitla(System.Collections.Specialized.NameValueCollection q, string data)
	{
		string ad = q["user"] ?? "";
		gelenler.Add(ad + ": " + q["cmd"] + (string.IsNullOrEmpty(data) ? "" : " " + data));
		Console.WriteLine(gelenler[gelenler.Count - 1]);
		Oyuncu o;
		if(!oyuncular.TryGetValue(ad, out o)) oyuncular[ad] = o = new Oyuncu { id = oyuncular.Count + 1, ad = ad };
		Duello d;
		switch(q["cmd"])
		{
		case "create_duel":
			int bet = (int)double.Parse(q["bet"]);
			if(o.coins < bet) return Json("error", "You don't have enough coins for a bet of " + bet);
			o.coins -= bet;
			d = new Duello { id = ++sonId, sahip = o, bet = bet, mode = q["mode"], herkeseAcik = q["public"] == "1" };
			duellolar[d.id] = d;
			o.acilan = d;
			return Json("game_id", d.id);
		case "save_score":
			d = o.acilan;
			if(d == null) return Json("error", "You have no duel to save a score for");
			d.skor = int.Parse(q["score"]);
			d.data = data;
			d.listede = d.herkeseAcik;
			o.acilan = null;
			return Json("success", "Your score of " + d.skor + " is saved. Your duel is open to other players now.", "new_coins", o.coins);
		case "list_duels":
			return JsonSerializer.Serialize(duellolar.Values.Where(x => x.listede).Select(x => new Dictionary<string, string>
			{
				{ "id", x.id.ToString() }, { "name", x.sahip.ad }, { "user_id", x.sahip.id.ToString() }, { "mode", x.mode }, { "bet", x.bet.ToString() }
			}));
		case "join_duel":
			if(!duellolar.TryGetValue((int)double.Parse(q["duel_id"]), out d) || !d.listede) return Json("error", "This duel is not open any more");
			if(d.sahip == o)
			{
				duellolar.Remove(d.id);
				o.coins += d.bet;
				return Json("error", "Nobody has played your duel yet, so it is withdrawn and your bet is given back.", "extra", "self", "bet", d.bet, "mode", d.mode);
			}
			if(o.coins < d.bet) return Json("error", "You don't have enough coins for a bet of " + d.bet);
			o.coins -= d.bet;
			d.listede = false;
			o.katilinan = d;
			return Json("game_id", d.id, "opponent_score", d.skor, "bet", d.bet, "opponent_name", d.sahip.ad, "mode", d.mode);
		case "save_join_score":
			d = o.katilinan;
			if(d == null) return Json("error", "You have no duel to save a score for");
			bool kazandi = int.Parse(q["score"]) > d.skor;
			(kazandi ? o : d.sahip).coins += 2 * d.bet;
			duellolar.Remove(d.id);
			o.katilinan = null;
			return Json("success", kazandi ? "You won " + d.bet + " coins!" : "You lost the duel.", "new_coins", o.coins);
		case "share_win":
			return Json("success", "Shared");
		default:
			return Json("error", "Unknown command");
		}
	}
}
