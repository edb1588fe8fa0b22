/*
 * Plays the Freekick scene for each board through the inherited Baslat, Oyna and Sutla helpers,
 * and checks the printed log: the HUD each board sets up, the shot and keeper dive, points per
 * board and bonus, level-ups, game over, the tournament screen, pause and replay. Two tests call
 * MainScript members directly on a bare instance: the private calculateKeeperAnimation, by
 * reflection, and levelTarget.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class FreekickTestleri : Oyun
{
	[Theory]
	[InlineData("TARGET", "[timeLeft] 03", "hide goalKeeper")]
	[InlineData("TIME ATTACK", "[time_label] Time Left", "[timeLeft] [22FF00]01:00[-]")]
	[InlineData("TOURNAMENT", "[hscore_label] Target", "[hscore] 400")]
	[InlineData("ONE BALL", "[timeLeft] 01", "[hscore] 00000")]
	[InlineData("ARCADE", "[timeLeft] 12", "[hscore] 00000")]
	[InlineData("WALL KICK", "[timeLeft] 12", "[time_label] Ball Left")]
	[InlineData("GOAL POST", "[timeLeft] 12", "[time_label] Ball Left")]
	public void TahtaBaslar(string tahta, string hud, string hud2)
	{
		var log = Baslat(tahta);

		Assert.Contains(hud, log);
		Assert.Contains(hud2, log);
		Assert.Contains("[level] 01", log);
		Assert.Contains("analytics: " + tahta + " (timed)", log);
		Assert.Contains("ad: banner shown", log);
		Assert.Contains("introPanel plays intro", log);
		// Only the WALL KICK board places a footballer, for the wall.
		Assert.Equal(tahta == "WALL KICK" ? 1 : 0, Main.footballers.Count);
	}

	[Fact]
	public void SutKaleyeGiderFalsoAlirKaleciUzanirGolYoksaMiss()
	{
		Baslat("ARCADE");
		float z = Main.ball.transform.position.z;
		var log = Oyna(Sut);
		Assert.Contains("sound shotSound", log);
		Assert.True(Main.ball.transform.position.z > z);

		float x = Main.hedef.transform.position.x;
		// A touch moved to the right after the shot moves hedef to the right.
		Oyna("touch began 400 300", "touch moved 500 400");
		Assert.True(Main.hedef.transform.position.x > x);

		log = Oyna("wait 2");
		Assert.Contains(log, l => l.StartsWith("goalKeeper plays ") && l != "goalKeeper plays hazir");
		Assert.Equal(new[] { "sound missSound", "[messageText] MISS!!" }, log.Where(l => l.Contains("MISS") || l.Contains("missSound")));
		// The miss costs a ball, so the count goes from 12 to 11.
		Assert.Contains("[timeLeft] 11", log);
	}

	/// <summary>
	/// Each pair is the x, y point where the ball crosses the goal line, and the value is the
	/// keeper animation it maps to.
	/// </summary>
	[Theory]
	[InlineData(new[] { 0.2f, 2f }, "yukari")]
	[InlineData(new[] { 0f, 1f }, "one")]
	[InlineData(new[] { 0.3f, 0.2f }, "asagi")]
	[InlineData(new[] { -1f, 0.5f }, "yakin_sag")]
	[InlineData(new[] { 1f, 1.2f }, "yakin_90_sol")]
	[InlineData(new[] { -2f, 2f }, "uzak_90_sag")]
	[InlineData(new[] { -2f, 0.3f }, "orta_sag")]
	[InlineData(new[] { -3f, 0.3f }, "uzak_sag")]
	[InlineData(new[] { 2f, 0.3f }, "orta_sol")]
	[InlineData(new[] { 20f, 0f }, "bakis_sol")]
	public void KaleciTopunCizgiyiGececegiYereUzanir(float[] nokta, string uzanis)
	{
		// The method is a private instance method, so it is reached by reflection with NonPublic.
		MethodInfo hesapla = typeof(MainScript).GetMethod("calculateKeeperAnimation", BindingFlags.Instance | BindingFlags.NonPublic);
		Assert.Equal(uzanis, hesapla.Invoke(new MainScript(), new object[] { new Vector2(nokta[0], nokta[1]) }));
	}

	/// <summary>
	/// The ring passed to Sutla sets the points. On ARCADE, ring 2 gives 60 and ring 0 gives 10.
	/// TIME ATTACK shows the seconds gained but still scores 60.
	/// </summary>
	[Theory]
	[InlineData("ARCADE", 2, "60x1", 60)]
	[InlineData("ARCADE", 0, "10", 10)]
	[InlineData("TIME ATTACK", 2, "+2 SECS", 60)]
	[InlineData("TOURNAMENT", 2, "60", 60)]
	[InlineData("TARGET", 50, "50", 50)]
	public void GolTahtayaGorePuanVerir(string tahta, int halka, string mesaj, int puan)
	{
		Baslat(tahta);
		var log = Sutla(halka);

		Assert.Contains("[messageText] " + mesaj, log);
		Assert.Contains(string.Format("[score] {0:00000}", puan), log);
		// On TOURNAMENT the <board>_HighScore key stays 0, while every other board stores the
		// score.
		Assert.Equal(tahta == "TOURNAMENT" ? 0 : puan, PlayerPrefs.GetInt(tahta + "_HighScore"));
	}

	[Fact]
	public void X2BonusuPuaniIkiyeKatlar()
	{
		// The fixed seed makes the random draw show the x2 bonus on this start.
		UnityEngine.Random.seed = 3;
		Assert.Contains("show x2", Baslat("ARCADE"));

		var log = Oyna(Sut.Concat(new[] { "send x2 OnTriggerEnter", "send Main ShootEnd 2" }).ToArray());

		Assert.Contains("[messageText] 60x1x2", log);
		// A ring-2 goal worth 60, doubled by the bonus, gives 120.
		Assert.Contains("[score] 00120", log);
	}

	[Fact]
	public void SaniyeBonusuUcSaniyeKazandirir()
	{
		UnityEngine.Random.seed = 2;
		Assert.Contains("show saniye", Baslat("TIME ATTACK"));

		var log = Oyna(Sut.Concat(new[] { "send saniye OnTriggerEnter", "send Main ShootEnd 1", "wait 2" }).ToArray());

		// The 3 seconds that saniyeScript sends to addTime are added to the goal's own seconds.
		Assert.Contains("[messageText] +4 SECS", log);
		Assert.StartsWith("[timeLeft] [22FF00]01:0", log.Last(l => l.StartsWith("[timeLeft]")));
	}

	[Fact]
	public void GolTopHarcamazTopBitinceOyunBiter()
	{
		Baslat("ONE BALL");
		// A goal on ONE BALL spends no ball, so no timeLeft line appears. The miss that follows
		// ends the game.
		Assert.DoesNotContain(Sutla(1), l => l.StartsWith("[timeLeft]"));

		var log = Sutla();

		Assert.Contains("[timeLeft] 00", log);
		Assert.Contains("show gameOverObj", log);
		Assert.Contains("[player_score] 30", log);
		Assert.Contains("[high_score] 30", log);
		Assert.Contains("ad: interstitial shown", log);
		// After game over a shot plays no sound.
		Assert.DoesNotContain("sound shotSound", Oyna(Sut));
	}

	[Fact]
	public void SureBitinceOyunBiter()
	{
		Baslat("TIME ATTACK");
		// The timer comes from Settings.time_attack_timer, which is 60 s. The game is not over
		// after 59 s, and it is over by 61 s.
		Assert.DoesNotContain("show gameOverObj", Oyna("wait 59"));
		Assert.Contains("show gameOverObj", Oyna("wait 2"));
	}

	[Fact]
	public void OnGoldeSeviyeAtlarKaleciKirmiziVeSiyahGiyer()
	{
		Baslat("ARCADE");
		var log = Enumerable.Range(0, 10).SelectMany(i => Sutla(1)).ToList();
		Assert.Contains("[level] 02", log);
		Assert.Contains("levelUp plays levelUp", log);
		// After ten goals the target's hiz rises from 0.002 to 0.003, and boyut falls from 2 to
		// 1.88.
		Assert.Equal(0.003f, Main.target.GetComponent<GoalTarget>().hiz, 4);
		Assert.Equal(1.88f, Main.target.GetComponent<GoalTarget>().boyut, 4);

		log = Enumerable.Range(0, 50).SelectMany(i => Sutla(1)).ToList();
		// Fifty more goals take the level to 7. The keeper changes kit twice along the way, first
		// red and then black.
		Assert.Equal(new[] { "goalkeeper_b wears goalkeeperRed", "goalkeeper_b wears goalkeeperBlack" }, log.Where(l => l.Contains(" wears ")));
		Assert.Equal(2, log.Count(l => l == "upgraded plays upgraded"));
		Assert.Equal(7, Main.level);
	}

	[Theory]
	[InlineData(0, 0, 400)]
	[InlineData(1, 400, 850)]
	[InlineData(10, 6200, 7000)]
	public void SeviyeHedefi(int seviye, int hedef, int sonraki)
	{
		Assert.Equal(hedef, new MainScript().levelTarget(seviye));
		Assert.Equal(sonraki, new MainScript().levelTarget(seviye + 1));
	}

	[Theory]
	[InlineData(0, "[baslik] LEVEL 1 FAILED", "[bilgi] Score: 0  Best: 0")]
	[InlineData(5, "[baslik] LEVEL 1 COMPLETE", "[bilgi] Score: 450  Next target: 850")]
	public void TurnuvaSureBitinceKazanirVeyaKaybeder(int gol, string sonuc, string bilgi)
	{
		Baslat("TOURNAMENT");
		for(int i = 0; i < gol; i++) Sutla(3);

		var log = Oyna("wait 61");
		Assert.Contains("show tournamentScreen", log);
		Assert.Contains(sonuc, log);
		// Five ring-3 goals give 450, 90 each, which passes the level-1 target of 400. The next
		// target, 850, equals levelTarget(2).
		Assert.Contains(bilgi, log);

		log = Oyna("click tournamentScreen/devam");
		Assert.Contains("hide tournamentScreen", log);
		if(gol == 0)
		{
			Assert.Contains("[score] 00000", log);
			Assert.Contains("[level] 01", log);
			return;
		}
		Assert.Contains("[level] 02", log);
		Assert.Contains("[hscore] 850", log);
		Assert.Contains("sound shotSound", Oyna(new[] { "send Main introTamamlandi" }.Concat(Sut).ToArray()));
	}

	[Fact]
	public void DuraklatTekrarOynaVeOyuncuAdi()
	{
		Baslat("ARCADE");
		Sutla(2);

		Assert.Equal(new[] { "show gamePauseObj", "hide gameBoardObj" }, Oyna("send Main Pause"));
		// While paused, a shot and an application pause print nothing.
		Assert.Empty(Oyna(Sut.Concat(new[] { "send Main OnApplicationPause true" }).ToArray()));
		Assert.Equal(new[] { "hide gamePauseObj", "show gameBoardObj" }, Oyna("send Main Pause"));
		Assert.Equal(new[] { "show gamePauseObj", "hide gameBoardObj" }, Oyna("send Main OnApplicationPause true"));

		var log = Oyna("send Main Replay");
		Assert.Contains("[score] 00000", log);
		// Replay clears the score but keeps the high score of 60 from the ring-2 goal.
		Assert.Contains("[hscore] 00060", log);
		Assert.Contains("[timeLeft] 12", log);
		Assert.Contains("hide gamePauseObj", log);

		Main.EnterPlayerName("");
		// An empty name reads back as the default, Player.
		Assert.Equal("Player", DuelInfo.user_name);
		Oyna("send Main EnterPlayerName Bob");
		Assert.Equal("Bob", DuelInfo.user_name);
	}
}
