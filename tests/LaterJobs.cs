/*
 * Drives the game through the shared test host to check achievements, best scores, the pause and
 * dead menus, ads between rounds, sound and small effects. Each test taps screen points, waits
 * game time and asserts on the host's rendered lines, the printed output in m_output, the
 * encrypted prefs and live components. Design puts a hook in Host.BuildLevel, so a test calls it
 * before ToFight for the change to reach level 2, and the hook stays for later loads in that test.
 * Score, KillWolf and DieAndWait move a game to a wanted state, and Achievement, Playing and Count
 * read the result.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Jobs 14 to 19: achievements and high score, the pause menu, death and the dead menu, ads between rounds, sound and
// the small effects
public class LaterJobs : Play
{
	/// <summary>
	/// Eight screen points, one for each 45-degree step clockwise from the top (512,150) with y
	/// growing downward; the index matches the angle TapToward computes from +z toward +x.
	/// </summary>
	private static readonly Vector2[] s_zones = { new Vector2(512, 150), new Vector2(700, 200), new Vector2(800, 384), new Vector2(700, 570), new Vector2(512, 650), new Vector2(320, 570), new Vector2(224, 384), new Vector2(320, 200) };

	// Level 2 as a designer may set it in the scene: the change is made before its objects wake
	private static void Design(Action<Player, SpawnerManager> change)
	{
		// Each level is still built normally first, and the change runs only for level 2, so menus
		// and other levels are untouched.
		Host.BuildLevel = level =>
		{
			Levels.Build(level);
			if (level == 2)
			{
				change(Find<Player>(), Find<SpawnerManager>());
			}
		};
	}

	// A tap in the zone of the screen that points toward a place of the dojo
	private static void TapToward(Vector3 position)
	{
		// Atan2(x, z) measures from +z toward +x, from -180 to 180 degrees; adding 8 before the
		// modulo keeps negative angles in range. Example: (1,0,0) gives 90, round(2) = 2, zone
		// (800,384); (-1,0,-1) gives -135, -3 + 8 = 5, zone (320,570).
		double angle = Math.Atan2(position.x, position.z) * 180.0 / Math.PI;
		Vector2 zone = s_zones[((int)Math.Round(angle / 45.0) + 8) % 8];
		Tap(zone.x, zone.y);
	}

	// Taps toward the first enemy that comes within reach of the staff
	private static void KillWolf()
	{
		EnemySurvive wolf = null;
		// The lambda assigns wolf as it searches, so the enemy found is kept; only tagged enemies
		// within 6 units of the centre count, and the test fails after 30 seconds without one.
		Assert.True(WaitFor(() => (wolf = Array.Find(FindAll<EnemySurvive>(), e => e.tag == "Enemy" && e.transform.position.magnitude < 6.0f)) != null, 30.0f));
		TapToward(wolf.transform.position);
		// Gives the swing time to land before the caller checks its effects.
		Wait(1.0f);
	}

	// A long play's score reached at once: the points as the game counts them (combo × factor × value)
	private static void Score(float points)
	{
		// The frame lets the level's objects start before the Player is read.
		Host.Frame();
		Player player = Find<Player>();
		// A zero combo would divide by zero below, so it is raised to 1 first.
		if (player.GetCombo() == 0)
		{
			player.IncrementCombo();
		}
		// Divides out combo × factor so the game's own multiplication yields exactly points; e.g.
		// with combo 1 and factor 2, 500 is passed as 250 and counted back as 500.
		player.UpdateScore(points / (player.GetCombo() * player.GetComboFactor()));
	}

	// Lets the enemies through until the raccoon dies, then waits for the dead menu
	private static void DieAndWait()
	{
		Player player = Find<Player>();
		// Up to 60 seconds for the enemies to finish the raccoon, then 10.2 seconds for the dead
		// menu to come up.
		Assert.True(WaitFor(player.IsDead, 60.0f));
		Wait(10.2f);
	}

	private static string Achievement()
	{
		Player player = Find<Player>();
		// An empty string stands for no banner, so callers compare with string.Empty.
		return player.m_achievementNotification.active ? player.m_achievementGUIText.text : string.Empty;
	}

	// The achievement's banner is up and heard, then hides
	private static void Achieved(string text)
	{
		Assert.Equal(text, Achievement());
		Assert.True(Playing("achievement"));
		// The banner must be gone within 3 seconds.
		Assert.True(WaitFor(() => Achievement() == string.Empty, 3.0f));
	}

	private int Count(string line)
	{
		// Exact matches only; tests use it to count how often a level was loaded, since m_output
		// is not cleared between loads.
		return m_output.Count(l => l == line);
	}

	private static bool Playing(string clip)
	{
		// Host.Show gives an array of lines, so this is an exact line match: "sound fight" does
		// not match "sound fightHit".
		return Host.Show().Contains("sound " + clip);
	}

	// Job 14

	[Fact]
	public void Job14_AchievementsAndHighScore()
	{
		int games = 0;
		// The chain sets both lives fields; the first game gets 6 so it lasts until the
		// achievement, and each later game gets 1 to die fast.
		Design((player, spawner) => player.m_lives = player.m_maxLives = ++games == 1 ? 6 : 1);
		ToFight();
		Assert.True(WaitFor(() => Screen().Contains("text \"Achieved: Survival of the Ninja \t 5pts\""), 40.0f));
		Assert.Equal("done", EncryptedPlayerPrefs.GetString("a_ToughRaccoon1"));
		Assert.True(WaitFor(() => !Screen().Contains("Achieved"), 4.0f));
		DieAndWait();
		Assert.True(EncryptedPlayerPrefs.HasKey("a_normal_bestScore"));
		// The first game scored nothing, yet a best of 0 is stored.
		Assert.Equal(0.0f, EncryptedPlayerPrefs.GetFloat("a_normal_bestScore"));

		// Play again: one wolf killed beats the stored best
		Tap(100, 700);
		Assert.DoesNotContain("texture newHighScoreNotification", Screen());
		KillWolf();
		Assert.Contains("texture newHighScoreNotification", Screen());
		DieAndWait();
		// A single wolf is worth 10 points here.
		Assert.Equal(10.0f, EncryptedPlayerPrefs.GetFloat("a_normal_bestScore"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AchievementsShownOnceAtTheirThresholds()
	{
		// A spawn every 1000 seconds keeps enemies out while counters are driven by hand.
		Design((player, spawner) => spawner.m_spawnEvery = 1000.0f);
		ToFight();
		Wait(8.0f);
		Player player = Find<Player>();
		// A gorilla killed and a reward used: no fearless achievement
		player.IncrementCounter(EnemySurviveType.RANGED);
		// One ranged plus 98 melee makes 99 kills: no banner yet; the next melee kill, the 100th
		// over both kinds, brings Raccoon Revenue.
		for (int i = 0; i < 98; i++)
		{
			player.IncrementCounter(EnemySurviveType.MELEE);
		}
		Host.Frame();
		Assert.Equal(string.Empty, Achievement());
		player.IncrementCounter(EnemySurviveType.MELEE);
		Host.Frame();
		Achieved("Achieved: Raccoon Revenue \t 15pts.");
		for (int i = 0; i < 10; i++)
		{
			player.IncrementCombo();
		}
		Wait(1.0f);
		Tap(920, 715);
		for (int i = 0; i < 39; i++)
		{
			player.IncrementCombo();
		}
		Host.Frame();
		// a_50Combo is not yet done after these increments, and the single one after it completes
		// it.
		Assert.NotEqual("done", EncryptedPlayerPrefs.GetString("a_50Combo"));
		player.IncrementCombo();
		Host.Frame();
		Achieved("Achieved: Combo Kid \t 10pts");
		for (int i = 0; i < 4; i++)
		{
			player.IncrementCounter(EnemySurviveType.MELEE, false);
		}
		Host.Frame();
		// Four such counts leave a_ToughRaccoon1 undone; the fifth completes it.
		Assert.NotEqual("done", EncryptedPlayerPrefs.GetString("a_ToughRaccoon1"));
		player.IncrementCounter(EnemySurviveType.MELEE, false);
		Host.Frame();
		Achieved("Achieved: Survival of the Ninja \t 5pts");
		// 30000 passes both fearless thresholds, yet neither key is set and no banner shows in
		// this game.
		Score(30000.0f);
		Host.Frame();
		Assert.NotEqual("done", EncryptedPlayerPrefs.GetString("a_GorillaFearLess1"));
		Assert.NotEqual("done", EncryptedPlayerPrefs.GetString("a_NoReward1"));
		Assert.Equal(string.Empty, Achievement());

		// Another game: what is done stays silent; no gorilla, no reward: the fearless ones at 3000 and 25000
		Host.Key(KeyCode.Escape);
		Wait(1.5f);
		Tap(512, 384);
		Wait(1.0f);
		// The restart made a new Player, so the old reference is dropped.
		player = Find<Player>();
		// Raccoon Revenue was done in the last game, so these 100 kills bring no banner.
		for (int i = 0; i < 100; i++)
		{
			player.IncrementCounter(EnemySurviveType.MELEE);
		}
		// Scores add up: 2999 gives nothing, one more reaches 3000 and Primate; 21999 more makes
		// 24999, and one more reaches 25000 and Fearless student.
		Score(2999.0f);
		Host.Frame();
		Assert.Equal(string.Empty, Achievement());
		Score(1.0f);
		Host.Frame();
		Achieved("Achieved: Primate \t 5pts");
		Score(21999.0f);
		Host.Frame();
		Assert.NotEqual("done", EncryptedPlayerPrefs.GetString("a_NoReward1"));
		Score(1.0f);
		Host.Frame();
		Assert.Equal("done", EncryptedPlayerPrefs.GetString("a_GorillaFearLess3"));
		Achieved("Achieved: Fearless student \t 15pts");
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void BestScoreKeptPerDifficulty()
	{
		Design((player, spawner) =>
		{
			// One life and fast enemies make each game end quickly after its score is set.
			player.m_lives = 1.0f;
			spawner.m_initialEnemySpeed = 40.0f;
		});
		ToFight();
		Score(500.0f);
		DieAndWait();
		Assert.Equal(500.0f, EncryptedPlayerPrefs.GetFloat("a_normal_bestScore"));
		Tap(100, 700);
		Score(300.0f);
		Wait(0.6f);
		// 300 is below the stored 500, so no new-high-score texture shows; the 0.6-second wait
		// gives it time to appear if it would.
		Assert.DoesNotContain("newHighScoreNotification", Screen());
		DieAndWait();
		Assert.Equal(500.0f, EncryptedPlayerPrefs.GetFloat("a_normal_bestScore"));
		Tap(100, 700);
		Score(800.0f);
		Wait(0.6f);
		Assert.Contains("texture newHighScoreNotification", Screen());
		DieAndWait();
		Assert.Equal(800.0f, EncryptedPlayerPrefs.GetFloat("a_normal_bestScore"));

		// Hard keeps its own best
		ToFight("Hard");
		Score(100.0f);
		Wait(0.6f);
		Assert.DoesNotContain("newHighScoreNotification", Screen());
		DieAndWait();
		Assert.Equal(100.0f, EncryptedPlayerPrefs.GetFloat("a_hard_bestScore"));
		Tap(100, 700);
		Score(200.0f);
		Wait(0.6f);
		Assert.Contains("texture newHighScoreNotification", Screen());
		DieAndWait();
		Assert.Equal(200.0f, EncryptedPlayerPrefs.GetFloat("a_hard_bestScore"));
		Assert.Equal(800.0f, EncryptedPlayerPrefs.GetFloat("a_normal_bestScore"));
		Assert.Empty(Host.Errors);
	}

	// Job 15

	[Fact]
	public void Job15_PauseMenu()
	{
		ToFight();
		Wait(8.0f);
		// The pause button's rectangle is (0,0,76,76).
		Tap(30, 30);
		Wait(1.5f);
		string menu = Screen();
		Assert.Contains("\"\" resume", menu);
		Assert.Contains("sound deadMenuMusic", menu);
		GUIManager gui = Find<GUIManager>();
		Assert.True(gui.m_menuRaccoon.active);
		Tap(333, 384);
		Assert.Equal("SingleAttack1", gui.m_raccoon.GetActionPhase());
		// Resuming plays out before the pause button is back, within 6 seconds.
		Assert.True(WaitFor(() => Screen().Contains("button (0,0,76,76) \"\" pause"), 6.0f));

		// Escape pauses too; the toggles
		Host.Key(KeyCode.Escape);
		Wait(1.5f);
		// (880,48) toggles sounds and (976,48) music; each tap writes "on" or "off" to the prefs
		// at once.
		Tap(880, 48);
		Tap(976, 48);
		Assert.Equal("off", EncryptedPlayerPrefs.GetString("Sounds"));
		Assert.Equal("off", EncryptedPlayerPrefs.GetString("Music"));
		menu = Screen();
		Assert.Contains("\"\" soundsOff", menu);
		Assert.DoesNotContain("sound deadMenuMusic", menu);
		Tap(880, 48);
		Tap(976, 48);
		Assert.Equal("on", EncryptedPlayerPrefs.GetString("Sounds"));
		Assert.Contains("\"\" musicOn", Screen());

		// Restart, then home
		Tap(512, 384);
		Wait(1.0f);
		// The restart tap loads level 2 a second time; (691,384) then goes home to level 1.
		Assert.Equal(2, Count("level 2"));
		Host.Key(KeyCode.Escape);
		Wait(1.5f);
		Tap(691, 384);
		Assert.Contains("level 1", m_output);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void PauseAndResumeInOrder()
	{
		ToFight();
		Wait(8.0f);
		GUIManager gui = Find<GUIManager>();
		Tap(30, 30);
		// Pausing is immediate, but the resume button and menu raccoon only come about 1.4 seconds
		// later.
		Assert.True(gui.IsPaused());
		Assert.DoesNotContain("resume", Screen());
		Assert.False(gui.m_menuRaccoon.active);
		Wait(1.4f);
		Assert.True(gui.m_menuRaccoon.active);

		// Resume: the raccoon attacks, goes, then the menu fades out and play goes on
		Tap(333, 384);
		Assert.Equal("SingleAttack1", gui.m_raccoon.GetActionPhase());
		Assert.True(WaitFor(() => !gui.m_menuRaccoon.active, 1.0f));
		// The game stays paused through the raccoon's exit and over 3 seconds of fading
		// background, and unpauses within 1.5 seconds more.
		Assert.True(gui.IsPaused());
		Wait(3.0f);
		Assert.True(gui.IsPaused());
		Assert.True(gui.m_menuBackground.active);
		Assert.True(WaitFor(() => !gui.IsPaused(), 1.5f));
		Assert.False(gui.m_menuBackground.active);

		// Restart waits for the raccoon's ranged attack
		Host.Key(KeyCode.Escape);
		Wait(1.5f);
		Tap(512, 384);
		Assert.Equal("LongRangeAttack", gui.m_raccoon.GetActionPhase());
		// Restart loads nothing during the ranged attack; the second load comes within a second.
		Assert.Equal(1, Count("level 2"));
		Assert.True(WaitFor(() => Count("level 2") == 2, 1.0f));

		// Escape on the paused menu, then right after death, loads the menu
		Host.Key(KeyCode.Escape);
		Wait(1.5f);
		Host.Key(KeyCode.Escape);
		Assert.Equal(1, Count("level 1"));
		ToFight();
		Assert.True(WaitFor(Find<Player>().IsDead, 60.0f));
		// Escape right after death, before the dead menu, also loads the menu: the second level 1
		// load.
		Host.Key(KeyCode.Escape);
		Assert.Equal(2, Count("level 1"));
		Assert.Empty(Host.Errors);
	}

	// Job 16

	[Fact]
	public void Job16_DeathAndDeadMenu()
	{
		ToFight();
		DieAndWait();
		string dead = Screen();
		Assert.Contains("texture gameOverNotification", dead);
		Assert.Contains("texture appreciation1", dead);
		// Five stats labels, each "0" after a game with no kills.
		Assert.Equal(5, Host.Show().Count(l => l.StartsWith("label") && l.EndsWith("\"0\" statsText")));
		Assert.Contains("\" \" stamp1", dead);
		Assert.Contains("\"\" tutorial", dead);
		Assert.Contains("sound deadMenuMusic", dead);
		Tap(880, 48);
		Tap(976, 48);
		// The toggles load nothing; the play-again tap at (100,700) loads level 2 again.
		Assert.Equal(1, Count("level 2"));
		Tap(100, 700);
		Assert.Equal(2, Count("level 2"));

		// A high score: the stamp and appreciation for it, no tutorial button
		Score(120000.0f);
		DieAndWait();
		dead = Screen();
		// N0 adds group separators, so the expected text follows the current culture.
		Assert.Contains("\"" + Find<Player>().GetScore().ToString("N0") + "\" statsText", dead);
		// 120000 falls between 100000 and 150000, which gives stamp9 as in the table of the next
		// test.
		Assert.Contains("\" \" stamp9", dead);
		Assert.Contains("texture appreciation3", dead);
		Assert.DoesNotContain("tutorial", dead);
		Tap(920, 700);
		Assert.Contains("level 1", m_output);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void StampAndAppreciationByScore()
	{
		Design((player, spawner) =>
		{
			player.m_lives = 1.0f;
			spawner.m_initialEnemySpeed = 40.0f;
		});
		ToFight();
		// Score i gives stamp i + 1 and appreciation 1 below 50000, 2 below 100000, else 3; e.g.
		// 75000 gives stamp8 and appreciation2. Only the zero score shows the tutorial button.
		float[] scores = { 0, 5000, 10000, 15000, 30000, 50000, 60000, 75000, 100000, 150000, 200000, 250000 };
		for (int i = 0; i < scores.Length; i++)
		{
			Score(scores[i]);
			DieAndWait();
			string[] dead = Host.Show();
			Assert.Contains(dead, l => l.EndsWith(" stamp" + (i + 1)));
			Assert.Contains("texture appreciation" + (scores[i] < 50000 ? 1 : scores[i] < 100000 ? 2 : 3) + " alpha 1.00", dead);
			Assert.Equal(i == 0, dead.Any(l => l.EndsWith("\"\" tutorial")));
			Tap(100, 700);
		}
		Assert.Empty(Host.Errors);
	}

	// Job 17

	// A short first round, quick spawns and a raccoon that lasts
	private static void ShortRounds()
	{
		// 50 lives keep the raccoon alive to the ads; a circle round every 3 and a spawn interval
		// and lower limit of 0.5 reach the first ad soon.
		Design((player, spawner) =>
		{
			player.m_lives = player.m_maxLives = 50.0f;
			spawner.m_circleRoundEvery = 3;
			spawner.m_spawnEvery = 0.5f;
			spawner.m_spawnEveryMinLimit = 0.5f;
		});
	}

	[Fact]
	public void Job17_AdsBetweenRounds()
	{
		ShortRounds();
		ToFight();
		GUIManager gui = Find<GUIManager>();
		Assert.True(WaitFor(gui.IsPaused, 90.0f));
		Wait(1.5f);
		// The screen text holds a backslash and n, not line breaks, hence the doubled backslashes.
		Assert.Contains("The game will resume in: \\n\\n0", Screen());
		Tap(512, 728);
		// The bottom own ad opens a store link; the purchase at (512,610) is cancelled unless a
		// test answers it as paid.
		Assert.Contains(m_output, l => l.StartsWith("open URL market://details?id=com.example.ownad"));
		Tap(512, 610);
		Assert.Contains("Purchase Cancelled: android.test.purchased", m_output);
		Assert.False(EncryptedPlayerPrefs.HasKey("AdsPurchased"));
		Assert.True(WaitFor(() => Screen().Contains("button (0,0,76,76) \"\" pause"), 14.0f));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AdTimerAndPurchase()
	{
		ShortRounds();
		ToFight();
		GUIManager gui = Find<GUIManager>();
		SpawnerManager spawner = Find<SpawnerManager>();
		// After the circle round (3 + 8 wolves), the ninth spawn brings the ad
		Assert.True(WaitFor(gui.IsPaused, 90.0f));
		// 3 wolves, 8 in the circle round, and the ninth spawn after them make 12; the count stays
		// at 12 while the ad is up.
		Assert.Equal(12, spawner.GetEnemiesSpawned());
		Wait(2.0f);
		float first = Countdown();
		Wait(2.0f);
		// Two seconds of waiting lower the countdown by 2, compared to one decimal.
		Assert.Equal(first - 2.0f, Countdown(), 1);
		Assert.Equal(12, spawner.GetEnemiesSpawned());
		// No banner came, so the top own ad shows too
		Tap(512, 40);
		Assert.Single(m_output, l => l.StartsWith("open URL "));
		// The ad must end within the remaining countdown plus 3.5 seconds.
		Assert.True(WaitFor(() => !gui.IsPaused(), first + 3.5f));

		// The next ad; a paid purchase ends it at once and no ad comes in the next game
		Assert.True(WaitFor(gui.IsPaused, 60.0f));
		Wait(1.5f);
		// Makes the next purchase succeed, which writes AdsPurchased and ends the ad within 3
		// seconds.
		IABAndroidManager.AnswerNextPurchasePaid();
		Tap(512, 610);
		Assert.Equal("purchased", EncryptedPlayerPrefs.GetString("AdsPurchased"));
		Assert.True(WaitFor(() => !gui.IsPaused(), 3.0f));
		Host.Key(KeyCode.Escape);
		Wait(1.5f);
		Tap(512, 384);
		Wait(1.0f);
		gui = Find<GUIManager>();
		spawner = Find<SpawnerManager>();
		// Stops at an ad or the 13th spawn, whichever comes first; only the spawn may come.
		Assert.True(WaitFor(() => gui.IsPaused() || spawner.GetEnemiesSpawned() > 12, 90.0f));
		Assert.False(gui.IsPaused());
		Assert.Empty(Host.Errors);
	}

	// The seconds the ad screen says are left
	private static float Countdown()
	{
		// Seconds before the apostrophe, tenths after it: "7'4"" gives 7 + 4 / 10 = 7.4.
		Match match = Regex.Match(Screen(), "resume in: \\\\n\\\\n(\\d+)'(\\d)\"");
		Assert.True(match.Success);
		return int.Parse(match.Groups[1].Value) + int.Parse(match.Groups[2].Value) / 10.0f;
	}

	// Job 18

	[Fact]
	public void Job18_Sound()
	{
		ToFight();
		Wait(8.0f);
		Assert.True(Playing("inGameMusic"));
		// An attack toward the top makes a line starting "sound attackVoice"; after sounds are
		// switched off and play resumes, the same tap makes none.
		Tap(512, 150);
		Assert.Contains(Host.Show(), l => l.StartsWith("sound attackVoice"));
		Wait(1.0f);
		Tap(30, 30);
		Wait(1.5f);
		Assert.True(Playing("deadMenuMusic"));
		Tap(880, 48);
		Tap(333, 384);
		Assert.True(WaitFor(() => !Find<GUIManager>().IsPaused(), 6.0f));
		Assert.True(Playing("inGameMusic"));
		Tap(512, 150);
		Assert.DoesNotContain(Host.Show(), l => l.StartsWith("sound attackVoice"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void SoundsOffSilencesEffects()
	{
		// Sounds on: the fight notification and the pause button sound
		ToFight();
		Assert.True(WaitFor(() => Playing("fight"), 8.0f));
		Wait(3.0f);
		Tap(30, 30);
		Assert.True(Playing("pauseButton"));
		Wait(1.5f);
		Tap(880, 48);
		Tap(512, 384);
		Wait(1.0f);

		// Sounds off: the same and the button, achievement and voice sounds stay silent
		Assert.False(WaitFor(() => Playing("fight"), 8.0f));
		Wait(3.0f);
		Tap(30, 30);
		Assert.False(Playing("pauseButton"));
		Wait(1.5f);
		Tap(333, 384);
		Assert.False(Playing("button"));
		Assert.True(WaitFor(() => !Find<GUIManager>().IsPaused(), 6.0f));
		Player player = Find<Player>();
		for (int i = 0; i < 100; i++)
		{
			player.IncrementCounter(EnemySurviveType.MELEE);
		}
		Host.Frame();
		// The banner still shows; only its sound is gone.
		Assert.NotEqual(string.Empty, Achievement());
		Assert.False(Playing("achievement"));
		Tap(512, 150);
		Assert.DoesNotContain(Host.Show(), l => l.StartsWith("sound attackVoice"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void OneShotSourcesGoAndTheTurtleSoundsInSequence()
	{
		// A stealer enemy on every spawn.
		Design((player, spawner) => spawner.m_stealerEnemyEvery = 1);
		ToFight();
		Wait(8.0f);
		Tap(512, 150);
		OSAudioSource voice = Array.Find(FindAll<OSAudioSource>(), s => s.audio.clip.name.StartsWith("attackVoice"));
		Assert.NotNull(voice);
		Wait(0.5f);
		// Unity objects test false once destroyed: the voice source lives past 0.5 seconds and is
		// gone by 0.7.
		Assert.True(voice);
		Wait(0.2f);
		Assert.False(voice);

		// The turtle's stream: its start, then the loop, on the same source, which stays
		OSAudioSource stream = null;
		Assert.True(WaitFor(() => (stream = Array.Find(FindAll<OSAudioSource>(), s => s.audio.isPlaying && s.audio.clip.name == "streamAttackStart")) != null, 60.0f));
		float start = Time.time;
		Assert.True(WaitFor(() => stream.audio.clip.name == "streamAttack", 2.0f));
		// The loop clip replaces the start clip on the same source about one second later.
		Assert.InRange(Time.time - start, 0.9f, 1.1f);
		Wait(2.0f);
		Assert.True(stream && stream.audio.isPlaying);

		// A paused start is not a finished one: the next turtle's goes on to its loop only after the pause
		OSAudioSource first = stream;
		// A source other than the first, so the second turtle's is found while the first may still
		// play.
		Assert.True(WaitFor(() => (stream = Array.Find(FindAll<OSAudioSource>(), s => s != first && s.audio.isPlaying && s.audio.clip.name == "streamAttackStart")) != null, 60.0f));
		Tap(30, 30);
		Wait(1.5f);
		// Paused for 1.5 seconds, the start clip is still set; the switch happens only after
		// resume.
		Assert.Equal("streamAttackStart", stream.audio.clip.name);
		Tap(333, 384);
		Assert.True(WaitFor(() => stream.audio.clip.name == "streamAttack", 6.0f));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void MusicSwitches()
	{
		ToMenu();
		Assert.True(Playing("menuMusic"));
		ToFight();
		Host.Frame();
		Assert.True(Playing("inGameMusic"));
		Assert.False(Playing("menuMusic"));
		Wait(8.0f);
		Tap(30, 30);
		Assert.True(Playing("deadMenuMusic"));
		Assert.False(Playing("inGameMusic"));
		Wait(1.5f);
		Tap(976, 48);
		// With music off, no line ends in "Music", and none comes back on resume; turned on again,
		// the right track plays.
		Assert.DoesNotContain(Host.Show(), l => l.EndsWith("Music"));
		Tap(333, 384);
		Wait(5.0f);
		Assert.DoesNotContain(Host.Show(), l => l.EndsWith("Music"));
		Tap(30, 30);
		Wait(1.5f);
		Tap(976, 48);
		Assert.True(Playing("deadMenuMusic"));
		Tap(333, 384);
		Assert.True(Playing("inGameMusic"));
		Assert.Empty(Host.Errors);
	}

	// Job 19

	[Fact]
	public void Job19_SmallEffects()
	{
		ToMenu();
		Material water = GameObject.Find("Water").renderer.material;
		// The offset must follow Time.time × 0.1 wrapped to [0,1), at 4 decimals, now and a second
		// later.
		Assert.Equal(Mathf.Repeat(Time.time * 0.1f, 1.0f), water.mainTextureOffset.y, 4);
		Wait(1.0f);
		Assert.Equal(Mathf.Repeat(Time.time * 0.1f, 1.0f), water.mainTextureOffset.y, 4);
		Vector3 camera = Camera.main.transform.position;
		foreach (ObjectLabel label in FindAll<ObjectLabel>())
		{
			Vector3 away = (label.transform.position - camera).normalized;
			// A dot above 0.999 keeps each label's forward within about 2.6 degrees of the line
			// from the camera.
			Assert.True(Vector3.Dot(label.transform.forward, away) > 0.999f, label.name);
		}

		ToFight();
		Host.Frame();
		// After one frame of the fight no SpawnPoint is left.
		Assert.Empty(FindAll<SpawnPoint>());
		KillWolf();
		Assert.NotNull(GameObject.Find("WolfBlood(Clone)"));
		Assert.True(WaitFor(() => GameObject.Find("WolfBlood(Clone)") == null, 1.0f));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void EffectsLastTheirTime()
	{
		ToFight();
		// A wolf hits: the raccoon's blood goes when its particles die
		Assert.True(WaitFor(() => GameObject.Find("RaccoonBlood(Clone)") != null, 20.0f));
		float hit = Time.time;
		Assert.True(WaitFor(() => GameObject.Find("RaccoonBlood(Clone)") == null, 2.0f));
		// The blood goes about one second after it appears.
		Assert.InRange(Time.time - hit, 0.95f, 1.1f);

		// The teleport's particles go after their timer, a wolf's disappearing ones stop and go after theirs
		bool emitting;
		// Both calls write the same out variable, so only the disappearing particles' emit flag is
		// asserted.
		Assert.InRange(Lifetime(Find<Player>().m_teleportParticles, out emitting), 0.95f, 1.1f);
		Assert.InRange(Lifetime(Find<SpawnerManager>().m_meleeEnemy.m_disappearParticles, out emitting), 1.45f, 1.6f);
		Assert.False(emitting);
		Assert.Empty(Host.Errors);
	}

	// Seconds a copy of the prefab stays in the scene; its emitter is seen to stop emitting
	private static float Lifetime(GameObject prefab, out bool emitting)
	{
		// A fresh copy at the origin; the frame lets its emitter state settle before emit is read.
		GameObject copy = (GameObject)UnityEngine.Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
		float made = Time.time;
		Host.Frame();
		emitting = copy.particleEmitter.emit;
		// The wait ends when the destroyed copy tests false, and fails after 3 seconds.
		Assert.True(WaitFor(() => !copy, 3.0f));
		return Time.time - made;
	}

	[Fact]
	public void TakeScreenshotWritesNumberedFiles()
	{
		// A unique temp folder made current, so the relative screenshot names land there; the
		// finally block restores the directory and deletes the folder.
		string folder = Path.Combine(Path.GetTempPath(), "LaterJobs" + Guid.NewGuid().ToString("N"));
		string before = Directory.GetCurrentDirectory();
		Directory.CreateDirectory(folder);
		Directory.SetCurrentDirectory(folder);
		try
		{
			File.WriteAllBytes("screenshot2.png", new byte[0]);
			Host.Start(0);
			new GameObject("Screenshots").AddComponent<TakeScreenshot>();
			Wait(1.0f);
			// screenshot2.png existed beforehand, and the new shots are named 1, 3 and 4 around
			// it.
			Assert.Equal(new[] { "screenshot1.png", "screenshot2.png", "screenshot3.png", "screenshot4.png" }, Directory.GetFiles(".").Select(Path.GetFileName).OrderBy(f => f));
			// It outlives the level
			Application.LoadLevel(1);
			Wait(0.4f);
			// Another shot after the level load shows the component outlives it.
			Assert.True(File.Exists("screenshot5.png"));
			Assert.Empty(Host.Errors);
		}
		finally
		{
			Directory.SetCurrentDirectory(before);
			Directory.Delete(folder, true);
		}
	}

	[Fact]
	public void SmoothRandomChangesSmoothly()
	{
		Host.Start(0);
		Vector3 first = SmoothRandom.GetVector3(10.0f);
		Vector3 previous = first;
		float largestStep = 0.0f;
		float farthest = 0.0f;
		for (int i = 0; i < 600; i++)
		{
			Host.Frame();
			Vector3 value = SmoothRandom.GetVector3(10.0f);
			largestStep = Mathf.Max(largestStep, (value - previous).magnitude);
			farthest = Mathf.Max(farthest, (value - first).magnitude);
			previous = value;
		}
		// Each frame's step stays below 0.05 while the value wanders over 20 times that from its
		// start; e.g. a largest step of 0.04 needs a range above 0.8.
		Assert.True(largestStep < 0.05f, "step " + largestStep);
		Assert.True(farthest > 20.0f * largestStep, "range " + farthest);
	}
}
