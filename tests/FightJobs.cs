/*
 * Scripted fights are played through the Play harness and their outcomes checked against expected
 * numbers. Fight seeds UnityEngine.Random with 1 and hooks Host.BuildLevel, so a design callback
 * can change the player and spawner of level 2 before ToFight enters it; it then caches both
 * objects for the helpers. The helpers turn a position in the level into a tap 250 px from the
 * screen centre (512, 384), wait for the nearest enemy tagged Enemy, kill wolves one at a time up
 * to a combo, stop spawning, and read the rendered screen as text. Fight has to run first in each
 * test, because m_player and m_spawner stay null until it does. Reseeding Random just before the
 * last kill of a combo fixes which reward is drawn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 8 to 13: the fight intro, enemy waves, attacks, enemies hurting the raccoon, score and combo, rewards; then the
// rules they rest on
public class FightJobs : Play
{
	/// <summary>
	/// Set by Fight and replaced on every later call, so a test that calls Fight twice works on the
	/// second fight's objects.
	/// </summary>
	private Player m_player;
	private SpawnerManager m_spawner;

	// The fight as a returning player starts it, Random as on a fresh start; level 2 may be set as a designer would
	// set it in the scene
	private void Fight(string difficulty = "Normal", Action<Player, SpawnerManager> design = null)
	{
		// Setting the seed restarts the stub's generator, so every Random draw in the fight
		// repeats from run to run as long as the calls happen in the same order.
		UnityEngine.Random.seed = 1;
		// The hook runs for each level that is built, but only level 2 gets the design. It runs
		// after Levels.Build, so Find sees the new level's Player and SpawnerManager.
		Host.BuildLevel = level =>
		{
			Levels.Build(level);
			if (level == 2 && design != null)
			{
				design(Find<Player>(), Find<SpawnerManager>());
			}
		};
		ToFight(difficulty);
		m_player = Find<Player>();
		m_spawner = Find<SpawnerManager>();
	}

	// Fast wolves (30 units a second on Normal), one at a time once the fight has started, and no circle round: a
	// player can keep a combo going
	private static void OneWolfAtATime(Player player, SpawnerManager spawner)
	{
		spawner.m_spawnEvery = 4.0f;
		spawner.m_initialEnemySpeed = 20.0f;
		spawner.m_percentOne = 1.0f;
		spawner.m_increasePercentEvery = 1000;
		// 1000 is far above the roughly forty wolves any test here kills, so these thresholds
		// never come up.
		spawner.m_rangedEnemyEvery = 1000;
		spawner.m_stealerEnemyEvery = 1000;
		spawner.m_circleRoundEvery = 1000;
	}

	// The screen point 250 px from the centre toward a place of the dojo (north, +z, is up)
	private static Vector2 Toward(Vector3 position, float turn = 0.0f)
	{
		// The position is flattened onto the ground before normalizing, so height never changes
		// the aim. A turn rotates the direction about y, clockwise seen from above. For example, a
		// wolf at (0, 0, 20) gives (512, 134), and a turn of 45 moves that to about (689, 207). A
		// position at the centre normalizes to zero and gives (512, 384).
		Vector3 direction = Quaternion.Euler(0.0f, turn, 0.0f) * new Vector3(position.x, 0.0f, position.z).normalized;
		// Screen y grows downward, so north (+z) is subtracted.
		return new Vector2(512.0f + 250.0f * direction.x, 384.0f - 250.0f * direction.z);
	}

	private static void TapToward(Vector3 position, float turn = 0.0f)
	{
		Vector2 point = Toward(position, turn);
		Tap(point.x, point.y);
	}

	// The nearest enemy still fighting, once it comes within the distance
	private static EnemySurvive Incoming(float distance)
	{
		EnemySurvive enemy = null;
		// The assignment inside the lambda keeps the nearest Enemy-tagged enemy from the last
		// poll. The assert fails the test if none comes within the distance in 30 s.
		Assert.True(WaitFor(() => (enemy = FindAll<EnemySurvive>().Where(e => e.tag == "Enemy").OrderBy(e => e.transform.position.magnitude).FirstOrDefault()) != null && enemy.transform.position.magnitude < distance, 30.0f));
		return enemy;
	}

	// A tap toward the next wolf once it is within reach of the staff, then the swing; with a seed, Random starts
	// again just before the tap
	private void KillNext(int seed = 0)
	{
		// 8 is the reach the tests treat as within the staff. The position is read only once, so
		// the tap aims where the wolf was at that moment.
		Vector3 position = Incoming(8.0f).transform.position;
		// 0 means no reseed, so 0 can never serve as a reward seed.
		if (seed != 0)
		{
			UnityEngine.Random.seed = seed;
		}
		TapToward(position);
		// The result is not asserted: a swing still running after 1 s doesn't fail the test here.
		WaitFor(() => !m_player.IsAttacking(), 1.0f);
	}

	// Once the first wolf has come, wolves every half second, killed up to the combo. With a seed for the last kill,
	// the reward drawn comes from the seed's second number (of 100): 1: 11.1 energy, 25: 15.3 double points,
	// 29: 32.7 health, 9: 45.8 longer staff, 30: 62.0 slow motion, 10: 75.2 invincible, 24: 85.9 kill everyone
	private void ComboTo(int combo, int seed = 0)
	{
		Assert.True(WaitFor(() => m_spawner.GetEnemiesSpawned() > 0, 10.0f));
		// The interval is shortened only after the first spawn, which leaves the intro timing as
		// the level sets it.
		m_spawner.m_spawnEvery = 0.5f;
		while (m_player.GetCombo() < combo)
		{
			// Only the kill that reaches the target combo gets the seed. For example, ComboTo(10,
			// 25) reseeds with 25 at combo 9. If a kill misses and the combo drops, the loop
			// simply goes on from the lower count.
			KillNext(m_player.GetCombo() == combo - 1 ? seed : 0);
		}
	}

	// No more wolves: the ones on their way are killed
	private void Calm()
	{
		// 1000 s between spawns stops new enemies for the length of any test. The loop then kills
		// each Enemy-tagged enemy still coming, one KillNext at a time.
		m_spawner.m_spawnEvery = 1000.0f;
		while (FindAll<EnemySurvive>().Any(e => e.tag == "Enemy"))
		{
			KillNext();
		}
	}

	// One more wolf, then no more
	private void SendOne()
	{
		int spawned = m_spawner.GetEnemiesSpawned();
		// An interval of 0 spawns at the next chance, and 1000 stops spawning again once the count
		// has risen. Only the count is checked, not the kind of enemy.
		m_spawner.m_spawnEvery = 0.0f;
		Assert.True(WaitFor(() => m_spawner.GetEnemiesSpawned() > spawned, 1.0f));
		m_spawner.m_spawnEvery = 1000.0f;
	}

	// A line of the compass on which no enemy stands
	private static Vector3 EmptyLine()
	{
		// The eight lines lie 45° apart, north first. The first line with no enemy within 10° of
		// it is taken.
		for (int i = 0; i < 8; i++)
		{
			Vector3 line = Quaternion.Euler(0.0f, 45.0f * i, 0.0f) * Vector3.forward;
			if (!FindAll<EnemySurvive>().Any(e => Vector3.Angle(e.transform.position, line) < 10.0f))
			{
				return line;
			}
		}
		// When every line is taken, the result is zero, which Toward turns into a tap at the
		// screen centre, the same place a block is tapped.
		return Vector3.zero;
	}

	// Taps the reward button once it has slid in
	private void UseReward()
	{
		// The printed button rectangle runs from (820, 666) with size 204 × 102, reaching (1024,
		// 768). The point (920, 715) lies inside it.
		Assert.True(WaitFor(() => Shows("button (820,666,204,102)"), 1.0f));
		Tap(920, 715);
	}

	private static bool Shows(string item)
	{
		return Screen().Contains(item);
	}

	// Job 8

	[Fact]
	public void Job8_FightIntro()
	{
		Fight();
		Wait(0.1f);
		Vector3 from = Camera.main.transform.position;
		Assert.DoesNotContain("Score:", Screen());
		Assert.True(WaitFor(() => Shows("texture fightNotification"), 8.0f));
		string screen = Screen();
		Assert.Contains("sound fight", screen);
		Assert.Contains("\"\" healthBar", screen);
		Assert.Contains("\"\" energyBar", screen);
		Assert.Contains("\"\" pause", screen);
		// Waits until Time.time reaches 8, so the checks land at the same moment of the intro
		// however long the notification took to show.
		Wait(8.0f - Time.time);
		screen = Screen();
		Assert.Contains("Score: 0", screen);
		Assert.Contains("Enemies killed: 0", screen);
		Assert.Contains("sound inGameMusic", screen);
		Assert.DoesNotContain("fightNotification", screen);
		Assert.True(Vector3.Distance(from, Camera.main.transform.position) > 10.0f);
		Assert.Empty(Host.Errors);
	}

	// Job 9

	[Fact]
	public void Job9_EnemyWaves()
	{
		Fight("Normal", (player, spawner) =>
		{
			player.m_maxLives = player.m_lives = 100.0f;
			spawner.m_spawnEvery = 0.5f;
			spawner.m_circleRoundEvery = 26;
		});
		EnemySurvive first = Incoming(100.0f);
		Vector3 from = first.transform.position;
		// The first enemy appears 35 to 45 units out and covers 7 to 8 units in 1 s, which matches
		// the Normal speed of 7.5 checked in HardIsFasterThanNormal.
		Assert.InRange(from.magnitude, 35.0f, 45.0f);
		Wait(1.0f);
		Assert.InRange(Vector3.Distance(from, first.transform.position), 7.0f, 8.0f);
		HashSet<string> kinds = new HashSet<string>();
		Assert.True(WaitFor(() =>
		{
			// Names are collected on every poll, because an enemy seen once may be gone by the
			// time the count reaches 26. Sorting makes the comparison independent of spawn order.
			kinds.UnionWith(FindAll<EnemySurvive>().Select(e => e.name));
			return m_spawner.GetEnemiesSpawned() == 26;
		}, 30.0f));
		Assert.Equal(new[] { "Gorilla(Clone)", "Turtle(Clone)", "Wolf(Clone)" }, kinds.OrderBy(k => k));
		// With circleRoundEvery at 26, the notification must be absent once 26 enemies have
		// spawned and must show within 0.5 s after the 34th.
		Assert.DoesNotContain("circleRoundNotification", Screen());
		Assert.True(WaitFor(() => m_spawner.GetEnemiesSpawned() == 34, 5.0f));
		Assert.True(WaitFor(() => Shows("texture circleRoundNotification"), 0.5f));
		Assert.Empty(Host.Errors);
	}

	// Job 10

	[Fact]
	public void Job10_Attacks()
	{
		Fight();
		Wait(4.0f);
		Host.Touch(3, 512, 150);
		Assert.Contains("texture aoeAttackBanner", Screen());
		CameraManager cameras = Find<CameraManager>();
		Assert.True(WaitFor(() => cameras.m_cameraAOE.enabled, 2.0f));
		Assert.Equal(0.5f, Time.timeScale);
		// An xUnit precision of 1 compares the two values after rounding to one decimal place.
		Assert.Equal(0.0f, m_player.m_energy, 1);
		Assert.True(WaitFor(() => FindAll<PlayerEnergyBall>().Length == 8, 6.0f));
		// Giving the same touch again closes the banner and clears WillAOEAttack.
		Host.Touch(3, 512, 150);
		Wait(0.5f);
		Assert.DoesNotContain("aoeAttackBanner", Screen());
		Assert.False(m_player.WillAOEAttack());

		EnemySurvive wolf = Incoming(8.0f);
		TapToward(wolf.transform.position);
		Wait(0.5f);
		Assert.True(wolf.IsDead());
		Assert.Contains("Enemies killed: 1", Screen());
		// A tap at the centre blocks instead of swinging.
		Tap(512, 384);
		Assert.True(m_player.IsBlocking());
		Wait(0.5f);

		Assert.True(WaitFor(() => m_player.m_energy > 1.5f, 10.0f));
		float energy = m_player.m_energy;
		// (320, 570) points south-west. The double tap fires one ball, which costs 1.0 of the
		// energy saved just before.
		Tap(320, 570);
		Tap(320, 570);
		Assert.True(WaitFor(() => FindAll<PlayerEnergyBall>().Length == 1, 1.0f));
		Assert.Equal(energy - 1.0f, m_player.m_energy, 1);
		Assert.Empty(Host.Errors);
	}

	// Job 11

	[Fact]
	public void Job11_EnemiesHurtThePlayer()
	{
		Fight("Normal", (player, spawner) =>
		{
			spawner.m_spawnEvery = 2.0f;
			spawner.m_percentOne = 1.0f;
			spawner.m_stealerEnemyEvery = 2;
			spawner.m_rangedEnemyEvery = 3;
		});
		KillNext();
		Assert.Equal(1, m_player.GetCombo());
		Vector3 camera = Camera.main.transform.position;
		Assert.True(WaitFor(() => m_player.m_lives < 3.0f, 5.0f));
		// An unblocked wolf hit takes exactly one life, from 3 to 2, and resets the combo to 0.
		Assert.Equal(2.0f, m_player.m_lives);
		Assert.Equal("Wolf(Clone)", FindAll<EnemySurvive>().OrderBy(e => e.transform.position.magnitude).First().name);
		Assert.Equal(0, m_player.GetCombo());
		// One frame gives the camera time to react to the hit before its position is compared.
		Host.Frame();
		Assert.NotEqual(camera, Camera.main.transform.position);

		EnemyEnergyBall ball = null;
		Assert.True(WaitFor(() => (ball = Find<EnemyEnergyBall>()) != null, 5.0f));
		// After waiting for the ball to be gone, the test expects it to have cost one more life.
		Assert.True(WaitFor(() => ball == null, 5.0f));
		Assert.Equal(1.0f, m_player.m_lives);
		Assert.True(WaitFor(() => m_player.m_energy < 4.0f, 10.0f));
		Assert.Contains("Turtle(Clone)", FindAll<LightningBolt>().Select(b => b.transform.parent.name));
		Assert.True(WaitFor(m_player.IsDead, 20.0f));
		Assert.Empty(Host.Errors);
	}

	// Job 12

	[Fact]
	public void Job12_ScoreAndCombo()
	{
		Fight("Normal", OneWolfAtATime);
		ComboTo(1);
		// Each kill scores 10 × the combo it reaches: 10 at combo 1, 20 at combo 2, 30 in all.
		Assert.Equal(10.0f, m_player.GetScore());
		string screen = Screen();
		Assert.Contains("mesh \"+10\"", screen);
		Assert.DoesNotContain("comboBackground", screen);
		ComboTo(2);
		screen = Screen();
		Assert.Contains("Score: 30", screen);
		Assert.Contains("mesh \"+20\"", screen);
		Assert.Contains("texture comboBackground", screen);
		Assert.Contains("text \"2\"", screen);
		ComboTo(15);
		// Combos 1 to 15 add up to 10 × 120 = 1200.
		Assert.Equal(1200.0f, m_player.GetScore());
		Assert.True(WaitFor(() => Shows("texture comboSpree"), 0.5f));

		Calm();
		int combo = m_player.GetCombo();
		float score = m_player.GetScore();
		// A swing at an empty line hides the combo display, but GetCombo keeps its value until the
		// next kill, which then scores only 10, as combo 1.
		TapToward(EmptyLine());
		Wait(0.5f);
		Assert.DoesNotContain("comboBackground", Screen());
		Assert.Equal(combo, m_player.GetCombo());
		m_spawner.m_spawnEvery = 0.5f;
		KillNext();
		Assert.Equal(1, m_player.GetCombo());
		Assert.Equal(score + 10.0f, m_player.GetScore());
		Assert.Empty(Host.Errors);
	}

	// Job 13

	[Fact]
	public void Job13_Rewards()
	{
		Fight("Normal", OneWolfAtATime);
		ComboTo(9);
		// Counts lines of the screen text that start with "button". Nine kills have earned no
		// reward button yet.
		Assert.Equal(1, Screen().Split('\n').Count(line => line.StartsWith("button")));
		// Seed 25 draws double points. Its rank shows as pointsReward1 at combo 10, 2 at 20 and 3
		// at 30, and stays at 3 at 40.
		ComboTo(10, 25);
		Assert.True(WaitFor(() => Shows("\"\" pointsReward1"), 0.5f));
		ComboTo(20);
		Assert.True(WaitFor(() => Shows("\"\" pointsReward2"), 0.5f));
		Assert.Contains("texture rewardUpNotification", Screen());
		ComboTo(30);
		Assert.True(WaitFor(() => Shows("\"\" pointsReward3"), 0.5f));
		ComboTo(40);
		Assert.Contains("\"\" pointsReward3", Screen());

		Calm();
		UseReward();
		Wait(0.5f);
		string screen = Screen();
		Assert.Contains("texture pointsRewardNotification", screen);
		Assert.Contains("\"\" rewardTimerBackground", screen);
		Assert.Contains("\"\" rewardTimerBar", screen);
		Assert.DoesNotContain("pointsReward3", screen);
		// At rank 3 the next kill is expected to score 5 × 10 × (combo + 1). At combo 45, for
		// example, that is 2300.
		float score = m_player.GetScore() + (m_player.GetCombo() + 1) * 5 * 10;
		m_spawner.m_spawnEvery = 0.5f;
		KillNext();
		Assert.Equal(score, m_player.GetScore());
		Assert.Empty(Host.Errors);
	}

	// The rules

	[Fact]
	public void TapZonesAndBlockRadius()
	{
		Fight();
		Wait(4.0f);
		// The first eight points map onto the eight 45° directions. The last two bracket a zone
		// edge: (580, 196) lies about 19.9° east of north and still counts as 0, while (597, 203)
		// lies about 25.2° east of north and counts as 45.
		Vector2[] points = { new Vector2(512, 150), new Vector2(700, 200), new Vector2(800, 384), new Vector2(700, 570), new Vector2(512, 650), new Vector2(320, 570), new Vector2(224, 384), new Vector2(320, 200), new Vector2(580, 196), new Vector2(597, 203) };
		float[] angles = { 0, 45, 90, 135, 180, 225, 270, 315, 0, 45 };
		for (int i = 0; i < points.Length; i++)
		{
			Tap(points[i].x, points[i].y);
			Assert.False(m_player.IsBlocking());
			// Turns the facing into a yaw in degrees, with 0 as north and 90 as east.
			Assert.Equal(angles[i], Quaternion.LookRotation(m_player.GetDirection()).eulerAngles.y, 1);
			Wait(0.4f);
		}
		// (575, 374) is about 63.8 px from the centre and blocks. (577, 384) is 65 px out and
		// swings east, so the block radius lies between the two.
		Tap(512 + 63, 384 - 10);
		Assert.True(m_player.IsBlocking());
		Wait(0.4f);
		Tap(512 + 65, 384);
		Assert.False(m_player.IsBlocking());
		Assert.Equal(90.0f, Quaternion.LookRotation(m_player.GetDirection()).eulerAngles.y, 1);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void KillOrientation()
	{
		Fight();
		EnemySurvive wolf = Incoming(3.5f);
		// Aiming 45° off the wolf's line misses: the wolf still lands a hit.
		TapToward(wolf.transform.position, 45.0f);
		Assert.True(WaitFor(() => m_player.m_lives < 3.0f, 1.0f));
		Assert.False(wolf.IsDead());
		wolf = Incoming(8.0f);
		TapToward(wolf.transform.position);
		// One frame is enough for an aimed tap to kill.
		Host.Frame();
		Assert.True(wolf.IsDead());
		Assert.Equal(1, m_player.GetEnemiesKilled());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void DoubleTapTiming()
	{
		Fight();
		Wait(4.0f);
		// Taps 0.2 s apart make one energy-ball attack. Taps 0.35 s apart are too slow, and the
		// second tap only swings the staff. Taps on two different zones don't count as a double
		// either, and the raccoon keeps facing the first one.
		Tap(512, 150);
		Wait(0.2f);
		Tap(512, 150);
		Wait(0.5f);
		Assert.Equal(1, m_player.GetNumberOfEnergyBallAttack());
		Wait(1.0f);
		Tap(512, 150);
		Wait(0.35f);
		Tap(512, 150);
		Assert.Equal("SingleAttack1", m_player.m_animation.GetActionPhase());
		Wait(1.0f);
		Tap(512, 150);
		Tap(800, 384);
		Assert.Equal(0.0f, Quaternion.LookRotation(m_player.GetDirection()).eulerAngles.y, 1);
		Wait(0.5f);
		Assert.Equal(1, m_player.GetNumberOfEnergyBallAttack());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void EnergyCostsAndNeedMoreMana()
	{
		Fight();
		Wait(4.0f);
		Host.Touch(2, 512, 150);
		Wait(0.6f);
		PlayerEnergyBall[] balls = FindAll<PlayerEnergyBall>();
		Assert.Equal(2, balls.Length);
		Assert.Contains(balls, b => b.rigidbody.velocity.z > 0.0f);
		Assert.Contains(balls, b => b.rigidbody.velocity.z < 0.0f);
		// Across the second touch, energy falls from 3.1 to 1.2, a drop of 1.9 that includes 0.6 s
		// of regeneration. The third touch fails.
		Assert.Equal(3.1f, m_player.m_energy, 1);
		Host.Touch(2, 512, 150);
		Wait(0.6f);
		Assert.Equal(1.2f, m_player.m_energy, 1);
		Host.Touch(2, 512, 150);
		Assert.Equal("Idle1", m_player.m_animation.GetActionPhase());
		Assert.Contains("texture needMoreManaNotification", Screen());
		Wait(2.5f);
		Assert.DoesNotContain("needMoreManaNotification", Screen());
		float energy = m_player.m_energy;
		Tap(512, 150);
		Tap(512, 150);
		Wait(0.5f);
		// A double-tap ball costs 0.8 to 1.0 net, after 0.5 s of regeneration.
		Assert.InRange(m_player.m_energy, energy - 1.0f, energy - 0.8f);
		// With too little energy left, a double tap gives a staff swing and the notification, and
		// no second ball is counted.
		Tap(512, 150);
		Tap(512, 150);
		Assert.Equal("SingleAttack1", m_player.m_animation.GetActionPhase());
		Assert.Contains("texture needMoreManaNotification", Screen());
		Assert.Equal(1, m_player.GetNumberOfEnergyBallAttack());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void SpawnTypeOrderAndSpeedUps()
	{
		Fight("Normal", (player, spawner) =>
		{
			player.m_maxLives = player.m_lives = 100.0f;
			spawner.m_spawnEvery = 0.75f;
			spawner.m_spawnEveryMinLimit = 0.5f;
			spawner.m_percentOne = 1.0f;
			spawner.m_increasePercentEvery = 1000;
		});
		List<EnemySurvive> enemies = new List<EnemySurvive>();
		List<float> times = new List<float>();
		Assert.True(WaitFor(() =>
		{
			foreach (EnemySurvive enemy in FindAll<EnemySurvive>().Where(e => !enemies.Contains(e)))
			{
				enemies.Add(enemy);
				times.Add(Time.time);
			}
			return enemies.Count == 31;
		}, 30.0f));
		for (int i = 0; i < 31; i++)
		{
			// Indices start at 0: the 16th and 31st enemies are turtles, and the 26th is a
			// gorilla.
			Assert.Equal(i == 15 || i == 30 ? "Turtle(Clone)" : i == 25 ? "Gorilla(Clone)" : "Wolf(Clone)", enemies[i].name);
		}
		// Gaps are measured at the poll that first sees each enemy, so they can be a frame off the
		// set interval. They come to about 0.77 near the start and 0.53 once the interval nears
		// its 0.5 limit.
		Assert.Equal(0.77f, times[5] - times[4], 2);
		Assert.Equal(0.53f, times[15] - times[14], 2);
		// Speed rises by 0.25 every ten spawns: 7.5 for the 10th enemy, 7.75 for the 11th and 8.0
		// for the 21st.
		Assert.Equal(7.5f, enemies[9].m_movementSpeed);
		Assert.Equal(7.75f, enemies[10].m_movementSpeed);
		Assert.Equal(8.0f, enemies[20].m_movementSpeed);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void HardIsFasterThanNormal()
	{
		float[] intro = new float[2];
		float[] run = new float[2];
		string[] difficulties = { "Normal", "Hard" };
		for (int i = 0; i < 2; i++)
		{
			// Each call reseeds, rebuilds the fight and replaces m_player and m_spawner.
			Fight(difficulties[i]);
			// One frame passes before the start time is read.
			Host.Frame();
			float start = Time.time;
			Assert.True(WaitFor(() => Shows("texture fightNotification"), 8.0f));
			intro[i] = Time.time - start;
			EnemySurvive wolf = Incoming(100.0f);
			Vector3 from = wolf.transform.position;
			Wait(1.0f);
			run[i] = Vector3.Distance(from, wolf.transform.position);
		}
		// Hard roughly halves the intro, from 3.3 s to 1.7 s, and doubles the first enemy's run,
		// from 7.5 to 15 units in 1 s.
		Assert.Equal(3.3f, intro[0], 1);
		Assert.Equal(1.7f, intro[1], 1);
		Assert.Equal(7.5f, run[0], 1);
		Assert.Equal(15.0f, run[1], 1);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void BlockingTakesAQuarter()
	{
		Fight("Normal", (player, spawner) =>
		{
			spawner.m_spawnEvery = 2.0f;
			spawner.m_percentOne = 1.0f;
			spawner.m_rangedEnemyEvery = 2;
		});
		Incoming(4.0f);
		Tap(512, 384);
		Assert.True(WaitFor(() => m_player.m_lives < 3.0f, 1.0f));
		// A blocked wolf hit costs 0.25, taking lives from 3 to 2.75. The next hit is unblocked
		// and costs a full life, leaving 1.75.
		Assert.Equal(2.75f, m_player.m_lives);
		Assert.True(WaitFor(() => m_player.m_lives < 2.75f, 5.0f));
		Assert.Equal(1.75f, m_player.m_lives);
		EnemyEnergyBall ball = null;
		// Waits for a ball already in motion before blocking, then expects a quarter life lost,
		// leaving 1.5.
		Assert.True(WaitFor(() => (ball = Find<EnemyEnergyBall>()) != null && ball.rigidbody.velocity != Vector3.zero, 10.0f));
		Tap(512, 384);
		Assert.True(WaitFor(() => ball == null, 1.0f));
		Assert.Equal(1.5f, m_player.m_lives);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ScoreByWeaponAndBallMisses()
	{
		Fight();
		EnemySurvive wolf = Incoming(100.0f);
		Host.Touch(3, 512, 150);
		Assert.True(WaitFor(wolf.IsDead, 8.0f));
		// Kills score a base value per weapon times the combo. An area-attack kill at combo 1
		// gives 2. A staff kill at combo 2 gives 20, for 22. An energy-ball kill at combo 3 gives
		// 18, for 40.
		Assert.Equal(2.0f, m_player.GetScore());
		KillNext();
		Assert.Equal(22.0f, m_player.GetScore());
		Assert.True(WaitFor(() => m_player.m_energy > 1.1f, 10.0f));
		wolf = Incoming(30.0f);
		Vector2 point = Toward(wolf.transform.position);
		Tap(point.x, point.y);
		Tap(point.x, point.y);
		Assert.True(WaitFor(wolf.IsDead, 1.0f));
		Assert.Equal(40.0f, m_player.GetScore());
		Assert.Equal(3, m_player.GetCombo());
		Assert.True(WaitFor(() => m_player.m_energy > 1.1f, 10.0f));
		// A missed ball keeps the combo for a moment and then drops it to 0 within 2 s.
		point = Toward(EmptyLine());
		Tap(point.x, point.y);
		Tap(point.x, point.y);
		Assert.Equal(3, m_player.GetCombo());
		Assert.True(WaitFor(() => m_player.GetCombo() == 0, 2.0f));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void EnergyAndHealthRewards()
	{
		Fight("Normal", OneWolfAtATime);
		ComboTo(10, 1);
		Assert.Equal(RewardType.ENERGY, m_player.GetReward());
		Calm();
		// Two double touches drain the bar so regeneration can be measured: 0.2 a second normally
		// and 1.2 a second under the energy reward.
		Host.Touch(2, 512, 150);
		Wait(0.6f);
		Host.Touch(2, 512, 150);
		Wait(0.6f);
		float energy = m_player.m_energy;
		Wait(1.0f);
		Assert.Equal(0.2f, m_player.m_energy - energy, 2);
		UseReward();
		Assert.True(WaitFor(() => Shows("texture energyRewardNotification"), 0.5f));
		energy = m_player.m_energy;
		Wait(1.0f);
		Assert.Equal(1.2f, m_player.m_energy - energy, 2);

		// Its timer shows and goes even where the designer attached no sound to it
		Fight("Normal", (player, spawner) =>
		{
			OneWolfAtATime(player, spawner);
			player.m_GUIManager.m_popUpRewardTimer.m_soundAttached = false;
		});
		// One hit first leaves room to heal. The reward then restores about 0.6 in 1 s, and lives
		// stop at exactly 3.
		Assert.True(WaitFor(() => m_player.m_lives < 3.0f, 10.0f));
		ComboTo(10, 29);
		Assert.Equal(RewardType.HEALTH, m_player.GetReward());
		Calm();
		Assert.Equal(2.0f, m_player.m_lives);
		UseReward();
		Assert.True(WaitFor(() => Shows("texture healthRewardNotification"), 0.5f));
		Wait(1.0f);
		Assert.Equal(2.6f, m_player.m_lives, 1);
		Assert.Contains("\"\" rewardTimerBar", Screen());
		Assert.True(WaitFor(() => m_player.m_lives == 3.0f, 1.0f));
		Assert.True(WaitFor(() => !Shows("rewardTimerBar"), 10.0f));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void DoublePointsByRank()
	{
		for (int rank = 1; rank <= 2; rank++)
		{
			Fight("Normal", OneWolfAtATime);
			ComboTo(10, 25);
			Assert.Equal(RewardType.DOUBLEPOINTS, m_player.GetReward());
			ComboTo(10 * rank);
			Assert.Equal(rank, m_player.GetRewardRank());
			Calm();
			UseReward();
			// Rank 1 doubles the next kill and rank 2 triples it: (combo + 1) × (rank + 1) × 10.
			float score = m_player.GetScore() + (m_player.GetCombo() + 1) * (rank + 1) * 10;
			m_spawner.m_spawnEvery = 0.5f;
			KillNext();
			Assert.Equal(score, m_player.GetScore());
		}
		Calm();
		Wait(10.0f);
		// After 10 s a kill is expected to score the plain 10 × (combo + 1) again.
		float last = m_player.GetScore() + (m_player.GetCombo() + 1) * 10;
		m_spawner.m_spawnEvery = 0.5f;
		KillNext();
		Assert.Equal(last, m_player.GetScore());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void LongerStaffReward()
	{
		Fight("Normal", OneWolfAtATime);
		ComboTo(10, 9);
		Assert.Equal(RewardType.LONGERSTAFF, m_player.GetReward());
		Calm();
		// A speed of 3 keeps the wolf between 21 and 19 units out long enough to use the reward
		// first.
		m_spawner.m_initialEnemySpeed = 3.0f;
		SendOne();
		EnemySurvive wolf = Incoming(21.0f);
		Assert.False(m_player.m_staffMesh.active);
		UseReward();
		Assert.True(WaitFor(() => Shows("texture staffRewardNotification"), 0.5f));
		Assert.True(m_player.m_staffMesh.active && m_player.m_spikeTop.active && m_player.m_spikeBottom.active);
		Incoming(19.0f);
		// With the reward, a kill lands at 19 units, where the plain staff needs 8. Energy balls
		// turn red while it lasts.
		TapToward(wolf.transform.position);
		Host.Frame();
		Assert.True(wolf.IsDead());
		Wait(0.5f);
		Tap(512, 150);
		Tap(512, 150);
		Assert.True(WaitFor(() => FindAll<PlayerEnergyBall>().Any(), 0.5f));
		Assert.Equal("EnergyBallRed(Clone)", Find<PlayerEnergyBall>().name);
		Wait(5.0f);
		// After 5 s the extra staff parts are hidden, and the same tap at 19 units misses.
		Assert.False(m_player.m_staffMesh.active);
		SendOne();
		wolf = Incoming(19.0f);
		TapToward(wolf.transform.position);
		Host.Frame();
		Assert.False(wolf.IsDead());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void SlowMotionReward()
	{
		Fight("Normal", OneWolfAtATime);
		ComboTo(10, 30);
		Assert.Equal(RewardType.SLOWMOTION, m_player.GetReward());
		Calm();
		UseReward();
		Assert.True(WaitFor(() => Shows("texture slowmoRewardNotification"), 0.5f));
		Assert.Equal(0.5f, Time.timeScale);
		float start = Time.time;
		m_spawner.m_spawnEvery = 0.5f;
		EnemySurvive wolf = Incoming(100.0f);
		Vector3 from = wolf.transform.position;
		Wait(1.0f);
		// A wolf set to 30 units a second covers 15 in the one-second wait while timeScale is 0.5.
		Assert.Equal(15.0f, Vector3.Distance(from, wolf.transform.position), 0);
		Calm();
		Assert.True(WaitFor(() => Time.timeScale == 1.0f, 5.0f));
		// Normal speed comes back 2.3 to 2.5 s of Time.time after the notification was seen.
		Assert.InRange(Time.time - start, 2.3f, 2.5f);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void InvincibleReward()
	{
		Fight("Normal", OneWolfAtATime);
		ComboTo(10, 10);
		Assert.Equal(RewardType.INVINCIBLE, m_player.GetReward());
		Calm();
		UseReward();
		Assert.True(WaitFor(() => Shows("texture invincibleRewardNotification"), 0.5f));
		Assert.True(m_player.m_invincibleSphere.active);
		int kills = m_player.GetEnemiesKilled();
		m_spawner.m_spawnEvery = 0.5f;
		Wait(3.0f);
		Assert.Equal(3.0f, m_player.m_lives);
		// With no taps, 4 to 6 wolves die in 3 s at a spawn every 0.5 s, and no life is lost. Once
		// the sphere is hidden, a hit lands within 2 s.
		Assert.InRange(m_player.GetEnemiesKilled(), kills + 4, kills + 6);
		Assert.True(WaitFor(() => !m_player.m_invincibleSphere.active, 3.0f));
		Assert.True(WaitFor(() => m_player.m_lives < 3.0f, 2.0f));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void KillEveryoneTeleportsByRank()
	{
		// Kills for ranks 1 to 3 out of the eight gathered wolves.
		int[] kills = { 3, 5, 8 };
		for (int rank = 1; rank <= 3; rank++)
		{
			Fight("Normal", OneWolfAtATime);
			ComboTo(10, 24);
			Assert.Equal(RewardType.KILLEVERYONE, m_player.GetReward());
			ComboTo(10 * rank);
			Calm();
			// Speed 1 keeps the wolves far out while spawns every 0.1 s gather eight of them
			// within 2 s.
			m_spawner.m_initialEnemySpeed = 1.0f;
			m_spawner.m_spawnEvery = 0.1f;
			Assert.True(WaitFor(() => FindAll<EnemySurvive>().Count(e => e.tag == "Enemy") == 8, 2.0f));
			m_spawner.m_spawnEvery = 1000.0f;
			int killed = m_player.GetEnemiesKilled();
			if (rank == 1)
			{
				// A block just before: the teleport swings go where the raccoon faces, not where the last tap went
				Tap(512, 384);
			}
			UseReward();
			Assert.True(WaitFor(() => Shows("texture killingSpreeBanner"), 0.5f));
			Assert.True(WaitFor(() => m_player.transform.position != Vector3.zero, 3.0f));
			Assert.True(WaitFor(() => !m_player.IsOnAKillingSpree(), 5.0f));
			Wait(0.5f);
			// The raccoon leaves the centre during the spree and is back at zero 0.5 s after it
			// ends.
			Assert.Equal(Vector3.zero, m_player.transform.position);
			Assert.Equal(killed + kills[rank - 1], m_player.GetEnemiesKilled());
			Assert.Equal(8 - kills[rank - 1], FindAll<EnemySurvive>().Count(e => e.tag == "Enemy"));
		}
		Assert.Empty(Host.Errors);
	}
}
