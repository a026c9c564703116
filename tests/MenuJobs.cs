using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 1 to 7: the splash screen and the menu (idling, the raccoon's attacks, credits, options, tutorial, survive modes)
public class MenuJobs : Play, IDisposable
{
	private string m_prefsFile;

	/// <summary>
	/// xUnit makes a new instance for each test and disposes it afterwards, so the temp file from
	/// UsePrefsFile is removed and the next test starts without a prefs file.
	/// </summary>
	public void Dispose()
	{
		if (m_prefsFile != null)
		{
			File.Delete(m_prefsFile);
		}
		Host.PrefsFile = null;
	}

	[Fact]
	public void Job1SplashScreen()
	{
		Host.Start(0);
		Wait(1.0f);
		Assert.Contains("texture dojoMadnessLogo", Screen());
		// At 1 s the splash is still up; by 5 s (1.0 + 4.0) the menu level has loaded.
		Assert.DoesNotContain("level 1", m_output);
		Wait(4.0f);
		Assert.Contains("level 1", m_output);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Job2MenuStartAndIdling()
	{
		Host.Start(0);
		Wait(2.5f);
		Assert.Contains("texture fade", Screen());
		Wait(3.5f);
		Assert.Contains("\"Tap to start.\"", Screen());
		Assert.DoesNotContain("mesh \"Fight\"", Screen());
		// This tap ends the idling; the items must be up within 6 s.
		Tap(500, 400);
		Wait(6.0f);
		string menu = Screen();
		Assert.DoesNotContain("Tap to start.", menu);
		Assert.Contains("mesh \"Fight\"", menu);
		Assert.Contains("mesh \"Credits\"", menu);
		Assert.Contains("mesh \"Options\"", menu);
		Assert.Contains("mesh \"Tutorial\"", menu);
		// 11 s after the tap (6 + 5) the items still show; by 18 s the menu has gone back to
		// idling.
		Wait(5.0f);
		Assert.DoesNotContain("Tap to start.", Screen());
		Wait(7.0f);
		Assert.Contains("\"Tap to start.\"", Screen());
		Assert.DoesNotContain("mesh \"Fight\"", Screen());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Job3MenuRaccoonAttacks()
	{
		// Top, right, left and bottom items, each with the direction the raccoon must face.
		ToMainView();
		Attack(512, 150, 0.0f, 1.0f, "fightHit");
		BackToMainView();
		Attack(800, 384, 1.0f, 0.0f, "creditsHit");
		BackToMainView();
		Attack(224, 384, -1.0f, 0.0f, "optionsHit");
		BackToMainView();
		Attack(512, 650, 0.0f, -1.0f, "tutorialHit");
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Job4Credits()
	{
		ToMainView();
		Tap(800, 384);
		Wait(3.0f);
		string credits = Screen();
		Assert.Equal(CameraState.CREDITSVIEW, View());
		Assert.Contains("mesh \"Credits: ", credits);
		Assert.Contains("Programmer:", credits);
		Assert.Contains("\"\" back", credits);
		Assert.DoesNotContain("mesh \"Fight\"", credits);
		// The back sound plays on the tap itself, while the camera takes up to 3.5 s to return.
		Tap(70, 70);
		Assert.Contains("sound backButton", Screen());
		Wait(3.5f);
		Assert.Equal(CameraState.MAINVIEW, View());
		Assert.DoesNotContain("Credits: ", Screen());
		Assert.Contains("mesh \"Credits\"", Screen());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Job5Options()
	{
		ToMainView();
		Tap(224, 384);
		Assert.True(WaitFor(() => View() == CameraState.OPTIONSVIEW, 3.0f));
		// The view counts as reached a little before its sounds and buttons show.
		Wait(0.1f);
		Assert.Contains("sound menuMusic", Screen());
		Tap(358, 500);
		Assert.Equal("off", EncryptedPlayerPrefs.GetString("Music"));
		Assert.DoesNotContain("sound menuMusic", Screen());
		Assert.Contains("\"\" musicOff", Screen());
		Tap(358, 500);
		Assert.Equal("on", EncryptedPlayerPrefs.GetString("Music"));
		Assert.Contains("sound menuMusic", Screen());
		Tap(205, 500);
		Assert.Equal("off", EncryptedPlayerPrefs.GetString("Sounds"));
		Assert.DoesNotContain("sound ambient", Screen());
		Tap(205, 500);
		Assert.Equal("on", EncryptedPlayerPrefs.GetString("Sounds"));
		Assert.Contains("sound ambientBirds", Screen());
		Assert.Contains("sound ambientWater", Screen());

		// Taps on these three spots must write nothing to the output and keep the options view.
		int printed = m_output.Count;
		Tap(128, 345);
		Tap(281, 345);
		Tap(435, 345);
		Assert.Equal(printed, m_output.Count);
		Assert.Equal(CameraState.OPTIONSVIEW, View());

		// The test store cancels a purchase unless the next one is set to be paid, so remove ads
		// stays and no key is written.
		Tap(790, 345);
		Wait(0.1f);
		Assert.Contains("purchaseInProgress", Screen());
		Assert.Contains("Purchase Cancelled: android.test.purchased", m_output);
		Assert.False(EncryptedPlayerPrefs.HasKey("AdsPurchased"));
		Assert.Contains("\"\" removeAds", Screen());

		// On a new install the first tap only records NewInstall; the restore runs on the second
		// tap, exactly once.
		Tap(790, 500);
		Wait(0.1f);
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("NewInstall"));
		Assert.DoesNotContain("restorePurchase", Screen());
		Tap(790, 500);
		Wait(0.1f);
		Assert.Single(m_output, "try to restore previous transactions");
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Job6Tutorial()
	{
		ToMainView();
		Tap(512, 650);
		Assert.True(WaitFor(() => View() == CameraState.TUTORIALVIEW, 3.0f));
		Wait(0.1f);
		Assert.Contains("texture tutorialSlide1", Screen());
		Assert.Contains("nextSlide", Screen());
		Assert.DoesNotContain("previousSlide", Screen());
		Tap(950, 690);
		Wait(0.5f);
		Assert.Contains("texture tutorialSlide2", Screen());
		Assert.DoesNotContain("texture tutorialSlide1", Screen());
		Assert.Contains("previousSlide", Screen());
		Tap(950, 690);
		Wait(0.5f);
		Assert.Contains("texture tutorialSlide3", Screen());
		Assert.DoesNotContain("nextSlide", Screen());
		Tap(70, 690);
		Wait(0.5f);
		Assert.Contains("texture tutorialSlide2", Screen());
		Assert.DoesNotContain("texture tutorialSlide3", Screen());
		Tap(70, 70);
		Assert.True(WaitFor(() => View() == CameraState.MAINVIEW, 3.0f));
		Assert.DoesNotContain("texture tutorialSlide", Screen());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Job7SurviveModeAndDifficulty()
	{
		// A file is needed because the run restarts and FirstTime must survive it.
		UsePrefsFile();
		ToMainView();
		Tap(512, 150);
		Assert.True(WaitFor(() => View() == CameraState.SURVIVORVIEW, 3.0f));
		Assert.Contains("mesh \"Back\"", Screen());
		Assert.Contains("mesh \"Normal\"", Screen());
		Assert.Contains("mesh \"Hard\"", Screen());
		// The middle of the survivor view is its back button.
		Tap(512, 384);
		Assert.True(WaitFor(() => View() == CameraState.MAINVIEW, 3.0f));
		Wait(1.2f);
		Assert.Contains("mesh \"Fight\"", Screen());
		Assert.DoesNotContain("mesh \"Normal\"", Screen());

		Tap(512, 150);
		Assert.True(WaitFor(() => View() == CameraState.SURVIVORVIEW, 3.0f));
		// The left third chooses Normal and the right third (870 below) chooses Hard.
		Tap(150, 384);
		Wait(3.0f);
		Assert.Equal("Normal", EncryptedPlayerPrefs.GetString("Difficulty"));
		Assert.Equal(GameObject.Find("DojoPoint2").transform.position, Find<MenuCameraManager>().transform.position);
		Assert.Contains("texture tutorialSlide1", Screen());
		Tap(950, 690);
		Wait(0.5f);
		Tap(950, 690);
		Wait(0.5f);
		// Play shows only on the last slide, so two next taps come first.
		Tap(512, 690);
		Assert.Contains("level 2", m_output);
		Assert.Equal("no", EncryptedPlayerPrefs.GetString("FirstTime"));
		Assert.Empty(Host.Errors);

		// Another run: Hard, straight to the fight
		Restart();
		Tap(512, 150);
		Assert.True(WaitFor(() => View() == CameraState.SURVIVORVIEW, 3.0f));
		Tap(870, 384);
		Wait(3.0f);
		Assert.Contains("level 2", m_output);
		Assert.Equal("Hard", EncryptedPlayerPrefs.GetString("Difficulty"));
		Assert.Empty(Host.Errors);
	}

	// Android's back key quits from the splash screen and from the menu
	[Fact]
	public void EscapeQuitsSplashAndMenu()
	{
		Host.Start(0);
		Wait(1.0f);
		Host.Key(KeyCode.Escape);
		Assert.True(Host.HasQuit);
		// Only "level 0" and "quit" are written, so the menu never loaded.
		Assert.Equal(new[] { "level 0", "quit" }, m_output);

		// The first run has quit, so a fresh engine and output are needed.
		Host.Reset();
		m_output.Clear();
		ToMenu();
		Host.Key(KeyCode.Escape);
		Assert.True(Host.HasQuit);
		Assert.Equal("quit", m_output.Last());
		Assert.Empty(Host.Errors);
	}

	// A tap to start is remembered ("MenuRotate"): the next run opens on the main view, until the menu idles again
	[Fact]
	public void MainViewRememberedUntilIdling()
	{
		UsePrefsFile();
		ToMenu();
		Tap(500, 400);
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("MenuRotate"));

		Restart();
		Assert.DoesNotContain("Tap to start.", Screen());
		Assert.Contains("mesh \"Fight\"", Screen());
		// 11 s without input brings back idling and resets MenuRotate to 0.
		Wait(11.0f);
		Assert.Contains("\"Tap to start.\"", Screen());
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("MenuRotate"));

		Restart();
		Assert.Contains("\"Tap to start.\"", Screen());
		Assert.Empty(Host.Errors);
	}

	// Main view: 60 degrees each side of up is the top, then 60 degrees for each side, the rest is the bottom;
	// while the camera moves, taps do nothing
	[Fact]
	public void MainViewTapZones()
	{
		ToMainView();
		// Measured from 512,384: 676,269 is 55 degrees from up (top), 693,300 is 65 (right),
		// 693,468 is 115 (right), 676,499 is 125 (bottom).
		Attack(676, 269, 0.0f, 1.0f, "fightHit");
		// A second tap while the camera moves must add no second voice.
		Tap(800, 384);
		Assert.Single(Host.Show(), line => line.StartsWith("sound attackVoice"));
		BackToMainView();
		Attack(693, 300, 1.0f, 0.0f, "creditsHit");
		BackToMainView();
		Attack(693, 468, 1.0f, 0.0f, "creditsHit");
		BackToMainView();
		Attack(676, 499, 0.0f, -1.0f, "tutorialHit");
		BackToMainView();
		Attack(348, 269, 0.0f, 1.0f, "fightHit");
		BackToMainView();
		Attack(331, 300, -1.0f, 0.0f, "optionsHit");
		BackToMainView();
		Attack(331, 468, -1.0f, 0.0f, "optionsHit");
		BackToMainView();
		Attack(348, 499, 0.0f, -1.0f, "tutorialHit");
		Assert.Empty(Host.Errors);
	}

	// Survivor view: only the tap's third of the width counts, 0.33 and 0.66 of it
	[Fact]
	public void SurvivorViewThirds()
	{
		ToMainView();
		ToSurvivorView();
		// 345 and 670 fall inside the middle third and hit the middle item; 682 and 330 fall just
		// outside it.
		Attack(345, 100, 0.0f, 1.0f, "fightHit");
		BackToMainView();
		ToSurvivorView();
		Attack(670, 700, 0.0f, 1.0f, "fightHit");
		BackToMainView();
		ToSurvivorView();
		// The raccoon faces the diagonal; (1,1) normalizes to about (0.707, 0.707).
		Attack(682, 100, 1.0f, 1.0f, "hardHit");
		Assert.Equal("Hard", EncryptedPlayerPrefs.GetString("Difficulty"));
		Assert.Empty(Host.Errors);

		Host.Reset();
		ToMainView();
		ToSurvivorView();
		Attack(330, 700, -1.0f, 1.0f, "normalHit");
		Assert.Equal("Normal", EncryptedPlayerPrefs.GetString("Difficulty"));
		Assert.Empty(Host.Errors);
	}

	// First time in the dojo: the play button waits for the last slide, taps there do nothing before, a slide moves
	// one at a time, and until play is pressed the next run shows the tutorial again
	[Fact]
	public void DojoTutorialPlayWaitsForLastSlide()
	{
		UsePrefsFile();
		ToMainView();
		ToSurvivorView();
		Tap(150, 384);
		Wait(3.0f);
		Assert.Equal("yes", EncryptedPlayerPrefs.GetString("FirstTime"));
		Assert.Contains("readTutorial", Screen());
		Assert.DoesNotContain("\"\" play", Screen());
		// Before the last slide a tap on play's spot loads nothing.
		Tap(512, 690);
		Wait(0.5f);
		Assert.DoesNotContain("level 2", m_output);
		// Two taps without a wait move only one slide, to slide 2.
		Tap(950, 690);
		Tap(950, 690);
		Wait(0.5f);
		Assert.Contains("texture tutorialSlide2", Screen());
		Tap(950, 690);
		Wait(0.5f);
		Assert.Contains("\"\" play", Screen());
		Tap(70, 690);
		Wait(0.5f);
		Assert.Contains("texture tutorialSlide2", Screen());
		Assert.Contains("\"\" play", Screen());
		// Reaching the last slide and going back leaves FirstTime as it was; only play writes
		// "no".
		Assert.Equal("yes", EncryptedPlayerPrefs.GetString("FirstTime"));

		// Play was never pressed, so even Hard shows the tutorial again.
		Restart();
		ToSurvivorView();
		Tap(870, 384);
		Wait(3.0f);
		Assert.Contains("texture tutorialSlide1", Screen());
		Assert.DoesNotContain("level 2", m_output);
		Assert.Empty(Host.Errors);
	}

	// The menu's tutorial read to its last slide counts as read: the fight then loads at once; left before, it does not
	[Fact]
	public void MenuTutorialReadToEndSkipsDojoTutorial()
	{
		ToMainView();
		Tap(512, 650);
		Assert.True(WaitFor(() => View() == CameraState.TUTORIALVIEW, 3.0f));
		// Left on slide 2, the menu tutorial writes no FirstTime at all.
		Tap(950, 690);
		Wait(0.5f);
		Tap(70, 70);
		Assert.False(EncryptedPlayerPrefs.HasKey("FirstTime"));
		Assert.True(WaitFor(() => View() == CameraState.MAINVIEW, 3.0f));
		Wait(1.2f);

		Tap(512, 650);
		Assert.True(WaitFor(() => View() == CameraState.TUTORIALVIEW, 3.0f));
		Wait(0.1f);
		Assert.Contains("texture tutorialSlide1", Screen());
		Tap(950, 690);
		Wait(0.5f);
		Tap(950, 690);
		Wait(0.5f);
		// Reaching slide 3 writes "no", so the fight below loads at once in the same run.
		Assert.Equal("no", EncryptedPlayerPrefs.GetString("FirstTime"));
		Tap(70, 70);
		Assert.True(WaitFor(() => View() == CameraState.MAINVIEW, 3.0f));
		Wait(1.2f);
		ToSurvivorView();
		Tap(870, 384);
		Wait(3.0f);
		Assert.Contains("level 2", m_output);
		Assert.Empty(Host.Errors);
	}

	// Music and sounds switched off stay off on the next run: no music, ambience, voices, hits or button sounds
	[Fact]
	public void MusicAndSoundsOffOnNextRun()
	{
		UsePrefsFile();
		ToMainView();
		Tap(224, 384);
		Assert.True(WaitFor(() => View() == CameraState.OPTIONSVIEW, 3.0f));
		Tap(358, 500);
		Tap(205, 500);

		Restart();
		Assert.DoesNotContain("sound menuMusic", Screen());
		Assert.DoesNotContain("sound ambient", Screen());
		// This tap attacks the options item, yet plays no voice and no hit.
		Tap(224, 384);
		Assert.DoesNotContain("sound attackVoice", Screen());
		Assert.DoesNotContain("sound optionsHit", Screen());
		Assert.True(WaitFor(() => View() == CameraState.OPTIONSVIEW, 3.0f));
		Wait(0.1f);
		Assert.Contains("\"\" musicOff", Screen());
		Assert.Contains("\"\" soundsOff", Screen());
		Tap(128, 345);
		Assert.DoesNotContain("sound button", Screen());
		Tap(70, 70);
		Assert.DoesNotContain("sound backButton", Screen());
		Assert.Empty(Host.Errors);
	}

	// Back ends the wait for the store; a paid purchase (the test's own) hides remove ads and restore
	[Fact]
	public void PurchaseButtons()
	{
		ToMainView();
		Tap(224, 384);
		Assert.True(WaitFor(() => View() == CameraState.OPTIONSVIEW, 3.0f));
		Tap(790, 345);
		Assert.Contains("purchaseInProgress", Screen());
		// Going back while the store is waiting must end the wait, so the options view shows no
		// purchase in progress again.
		BackToMainView();
		Tap(224, 384);
		Assert.True(WaitFor(() => View() == CameraState.OPTIONSVIEW, 3.0f));
		Wait(0.1f);
		Assert.DoesNotContain("purchaseInProgress", Screen());

		IABAndroidManager.AnswerNextPurchasePaid();
		Tap(790, 345);
		Wait(0.1f);
		Assert.Equal("purchased", EncryptedPlayerPrefs.GetString("AdsPurchased"));
		string options = Screen();
		Assert.Contains("adsRemoved", options);
		Assert.DoesNotContain("\"\" removeAds", options);
		Assert.DoesNotContain("restorePurchase", options);
		Assert.DoesNotContain("purchaseInProgress", options);
		Assert.Empty(Host.Errors);
	}

	// Prefs kept in a file from now on, so that a restart finds them as on a device
	private void UsePrefsFile()
	{
		m_prefsFile = Path.GetTempFileName();
		Host.PrefsFile = m_prefsFile;
		// The engine restarts so that prefs are read from and written to the file from now on.
		Host.Reset();
	}

	// The program ends and starts again into the menu
	private void Restart()
	{
		// The run being ended must have had no errors.
		Assert.Empty(Host.Errors);
		Host.Reset();
		// Cleared so that asserts such as "level 2" see only the new run.
		m_output.Clear();
		ToMenu();
	}

	private static CameraState View()
	{
		return Find<MenuCameraManager>().GetCameraState();
	}

	// From the splash screen to the menu's main view: the tap that ends the idling, then the items rising
	private static void ToMainView()
	{
		ToMenu();
		Tap(500, 400);
		Assert.True(WaitFor(() => View() == CameraState.MAINVIEW, 4.0f));
		Wait(1.2f);
	}

	private static void ToSurvivorView()
	{
		Tap(512, 150);
		Assert.True(WaitFor(() => View() == CameraState.SURVIVORVIEW, 3.0f));
	}

	// Waits for the view an attack led to and goes back: the back button, or "Back" in survivor view
	private static void BackToMainView()
	{
		// Waits until the camera has settled in the view the attack led to.
		Assert.True(WaitFor(() => View() != CameraState.MOVING && View() != CameraState.MAINVIEW, 4.0f));
		if (View() == CameraState.SURVIVORVIEW)
		{
			Tap(512, 384);
		}
		else
		{
			Tap(70, 70);
		}
		Assert.True(WaitFor(() => View() == CameraState.MAINVIEW, 4.0f));
		Wait(1.2f);
	}

	// A tap: the raccoon turns toward x,z, swings, says a voice, and the item there is hit
	private static void Attack(float tapX, float tapY, float x, float z, string hitSound)
	{
		Tap(tapX, tapY);
		AssertFacing(x, z);
		string screen = Screen();
		Assert.Contains("sound attackVoice", screen);
		Assert.Contains("sound " + hitSound, screen);
	}

	private static void AssertFacing(float x, float z)
	{
		Vector3 facing = Find<PlayerMenu>().transform.forward;
		// Both vectors are unit length; 0.01 allows a small error in the turn.
		Assert.True(Vector3.Distance(facing, new Vector3(x, 0.0f, z).normalized) < 0.01f, "facing " + facing);
	}
}
