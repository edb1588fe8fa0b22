using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// Against the duel server stand-in, started on a free port for each test; Ali's side is played by plain calls to it.
public class DuelTestleri : Oyun, IDisposable
{
	DuelServer sunucu;
	string adres;

	public DuelTestleri()
	{
		// Binding to port 0 lets the system choose a free loopback port. The listener is stopped
		// at once so the DuelServer can take that port.
		TcpListener bos = new TcpListener(IPAddress.Loopback, 0);
		bos.Start();
		int port = ((IPEndPoint)bos.LocalEndpoint).Port;
		bos.Stop();
		sunucu = DuelServer.Baslat(port);
		// Settings.duelServer is static, so every later request from the game and from Ali goes to
		// this test's server.
		Settings.duelServer = adres = "http://localhost:" + port + "/";
	}

	public void Dispose()
	{
		sunucu.Durdur();
	}

	/// <summary>
	/// A WWW has already completed in its constructor in this engine, so text holds the reply as
	/// soon as the call returns.
	/// </summary>
	static string Ali(string sorgu)
	{
		return new WWW(Settings.duelServer + "?" + sorgu + "&user=Ali").text;
	}

	/// <summary>
	/// save_score copies the public flag into listede, so the duel shows in list_duels only after
	/// the score is saved. Ali is left with 1000 - 100 = 900 coins.
	/// </summary>
	static void DuelloAc(string mod)
	{
		Ali("cmd=create_duel&public=1&bet=100&mode=" + mod);
		Ali("cmd=save_score&score=120");
	}

	[Fact]
	public void KatilmaSayfasiAcikDuellolariListeler()
	{
		var log = Oyna("pref PlayerName Veli", "load Duel");
		Assert.Equal(new[] { "scene Duel", "[label] Loading...", "[label] No open duels yet. Create one!" }, log);

		DuelloAc("arcade1");
		log = Oyna("load Duel");
		// Skip(2) passes over the "scene Duel" and "Loading..." lines, which the first load shows
		// come first.
		Assert.Equal(new[] { "[player] Ali", "[mode] 1 Ball", "[bet] 100" }, log.Skip(2));
	}

	[Fact]
	public void ResmeDokununcaOyuncununSayfasiAcilir()
	{
		DuelloAc("arcade10");
		// Ali is the first player the server sees, so his user_id is oyuncular.Count + 1 = 1.
		Assert.Contains("open http://www.facebook.com/1", Oyna("load Duel", "click JoinGame/liste/1/resim"));
	}

	[Fact]
	public void SunucuKapaliysaServerError()
	{
		// Closes the listener, so the scene's request to the server fails.
		Dispose();
		var log = Oyna("load Duel");
		Assert.Contains("[baslik] Server Error", log);
		Assert.False(Loading.aktifmi());
	}

	[Theory]
	[InlineData("arcade1", "[timeLeft] 01", 0, "[labelWinner] YOU LOST!", 900)]
	[InlineData("timeattack10", "[timeLeft] [BBAA00]00:10[-]", 2, "[duelEarnedCoins] +100 coins", 1100)]
	public void DuelloyaKatilipOynar(string mod, string hud, int gol, string sonuc, int coins)
	{
		// Veli pays the bet of 100 to join. A loss leaves him 900 coins, and a win gives him 1000
		// - 100 + 2 × 100 = 1100.
		DuelloAc(mod);
		var log = Oyna("pref PlayerName Veli", "load Duel", "click JoinGame/liste/1/buttonPlay");
		Assert.Contains("[baslik] Duel Starting", log);
		Assert.Contains("[metin] Ali has scored 120. You must score higher to win the duel!", log);

		log = Oyna("click MesajKutusu(Clone)/buton", "send Main introTamamlandi");
		foreach(string hudSatiri in new[] { "scene Freekick", "[score_label] Veli", "[hscore_label] Ali", "[hscore] 120", hud }) Assert.Contains(hudSatiri, log);

		for(int i = 0; i < gol; i++) Sutla(3);
		log = Oyna(Sut.Concat(new[] { "wait 12" }).ToArray());
		Assert.Contains("show duelRoot", log);
		Assert.Contains(sonuc, log);
		Assert.Equal(coins, DuelInfo.coins);
	}

	/// <summary>
	/// When a player joins his own listed duel, the server removes it and refunds the bet. With two
	/// duels made, one remains in the list after the first is cancelled.
	/// </summary>
	[Fact]
	public void KendiDuellosunaKatilinanDuelloIptalEdilir()
	{
		DuelloAc("arcade1");
		DuelloAc("arcade1");
		var log = Oyna("pref PlayerName Ali", "load Duel", "click JoinGame/liste/1/buttonPlay");
		Assert.Contains("[baslik] Game Expired", log);
		Assert.Contains("[evet] Create", log);

		log = Oyna("click OnayKutusu(Clone)/hayir");
		Assert.Single(log, "[player] Ali");

		// The other one, made again after the first was cancelled: made once.
		Assert.Contains("scene Freekick", Oyna("click JoinGame/liste/1/buttonPlay", "click OnayKutusu(Clone)/evet"));
		// Two create_duel requests come from DuelloAc and one from choosing Create.
		Assert.Equal(3, sunucu.gelenler.Count(g => g == "Ali: create_duel"));
	}

	// MainScript_old plays the joined duel: each goal's entry in the score data is closed by '-'.
	[Fact]
	public void DuelSkoruGolVerisiyleKaydedilir()
	{
		DuelloAc("arcade1");
		Oyna("pref PlayerName Veli", "load Duel", "click JoinGame/liste/1/buttonPlay", "click MesajKutusu(Clone)/buton", "load Freekick old", "send Main introTamamlandi");
		Sutla(3);
		Sutla(3);
		Oyna(Sut.Concat(new[] { "wait 12" }).ToArray());
		// The server logs the posted data after the command, so the last line carries the goals'
		// entries.
		Assert.Equal("Veli: save_join_score 1:90-1:180-", sunucu.gelenler.Last());
	}

	/// <summary>
	/// The coins go 1000 → 900 from DuelloAc, → 1000 after the refund on joining his own duel, →
	/// 900 again when Create makes the new duel.
	/// </summary>
	[Fact]
	public void KendiDuellosunuYenidenKurarOynarSkoruKaydedilir()
	{
		DuelloAc("arcade1");
		Oyna("pref PlayerName Ali", "load Duel", "click JoinGame/liste/1/buttonPlay");

		var log = Oyna("click OnayKutusu(Clone)/evet", "send Main introTamamlandi");
		Assert.Contains("scene Freekick", log);
		Assert.Contains("[timeLeft] 01", log);
		Assert.Equal(DuelInfo.Player_Type.firstPlayer, DuelInfo.player_type);

		Sutla(3);
		log = Sutla();
		Assert.Contains("[labelDuelScore] 90", log);
		Assert.Contains("[labelduelSuccess] Your score of 90 is saved. Your duel is open to other players now.", log);
		Assert.Equal(900, DuelInfo.coins);

		log = Oyna("send Main duel_ok_clicked");
		Assert.Contains("scene Duel", log);
		Assert.Contains("[player] Ali", log);
	}

	[Fact]
	public void GidenDuelloyaKatilinamaz()
	{
		DuelloAc("arcade1");
		Oyna("pref PlayerName Veli", "load Duel");
		// Ali owns duel 1, so this join withdraws it, and Veli's click then finds no such duel.
		Ali("cmd=join_duel&duel_id=1");

		var log = Oyna("click JoinGame/liste/1/buttonPlay");
		Assert.Contains("[baslik] Error", log);
		Assert.Contains("[metin] This duel is not open any more", log);
	}

	[Fact]
	public void KaydedilemeyenSkorTekrarDenenir()
	{
		DuelloAc("arcade1");
		Oyna("pref PlayerName Veli", "load Duel", "click JoinGame/liste/1/buttonPlay", "click MesajKutusu(Clone)/buton", "send Main introTamamlandi");

		// Nothing listens on port 1, so saving the score fails until the address is restored.
		Settings.duelServer = "http://localhost:1/";
		var log = Sutla();
		Assert.Contains("[baslik] Connection Error", log);
		Assert.Contains("[buton] TRY AGAIN", log);

		Assert.Contains("[baslik] Connection Error", Oyna("click duelRoot/duelAnchor/MesajKutusu(Clone)/buton"));
		Settings.duelServer = adres;
		log = Oyna("click duelRoot/duelAnchor/MesajKutusu(Clone)/buton");
		Assert.DoesNotContain("[baslik] Connection Error", log);
		// Veli paid 100 to join and scored nothing against 120, so he keeps 900.
		Assert.Equal(900, DuelInfo.coins);
	}

	[Theory]
	[InlineData("true", new[] { "Veli: save_join_score", "Veli: share_win", "Veli: list_duels" })]
	[InlineData("false", new[] { "Veli: save_join_score", "Veli: list_duels" })]
	public void SunucuHatasindaDuelSahnesineDoner(string paylas, string[] istekler)
	{
		// The duel is set up only on the client. The server has no katilinan for Veli, so
		// save_join_score answers with an error.
		DuelInfo.game_id = 7;
		DuelInfo.player_type = DuelInfo.Player_Type.secondPlayer;
		DuelInfo.game_mode = "arcade1";
		Oyna("pref PlayerName Veli", "pref CurrentBoard ARCADE", "load Freekick", "send Main introTamamlandi", "send Main ShareFacebookChanged " + paylas);

		var log = Sutla();
		Assert.Contains("[metin] You have no duel to save a score for", log);

		log = Oyna("click duelRoot/duelAnchor/MesajKutusu(Clone)/buton");
		Assert.Contains("scene Duel", log);
		// share_win is sent only when sharing is on. Veli has no goal data, so no line carries
		// any.
		Assert.Equal(istekler, sunucu.gelenler);
	}
}
