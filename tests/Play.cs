using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a clean engine and empty PlayerPrefs, builds the levels with the example's own builder and
// plays as a player would: it waits, taps and presses keys, then reads the screen, the output and what the scripts
// stored.
public abstract class Play
{
	protected readonly List<string> m_output = new List<string>();

	/// <summary>
	/// xUnit builds one instance per test, so every test starts a fresh engine with no prefs file
	/// and its own output list.
	/// </summary>
	protected Play()
	{
		Host.BuildLevel = Levels.Build;
		Host.PrefsFile = null;
		Host.Output = m_output.Add;
		Host.Reset();
	}

	protected static void Wait(float seconds)
	{
		Host.Wait(seconds);
	}

	protected static void Tap(float x, float y)
	{
		Host.Tap(x, y);
	}

	// Runs frames until the condition holds, at most the given seconds; true when it held
	protected static bool WaitFor(Func<bool> condition, float seconds)
	{
		// 30 frames count as a second, so 3.0 s allows at most 90 frames; the condition is checked
		// again after the last frame.
		for (int i = 0; i < seconds * 30 && !condition(); i++)
		{
			Host.Frame();
		}
		return condition();
	}

	protected static string Screen()
	{
		return string.Join("\n", Host.Show());
	}

	protected static T Find<T>() where T : Component
	{
		return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
	}

	protected static T[] FindAll<T>() where T : Component
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
	}

	// From the splash screen into the menu, waiting for its fade-in
	protected static void ToMenu()
	{
		Host.Start(0);
		Wait(2.5f);
		// By 2.5 s the splash has given way to the menu.
		Assert.Equal(1, Application.loadedLevel);
		Wait(3.5f);
	}

	// A returning player (tutorial read) who chose a difficulty: the splash, then straight to the fight
	protected static void ToFight(string difficulty = "Normal")
	{
		Host.Start(0);
		Wait(0.1f);
		EncryptedPlayerPrefs.SetString("FirstTime", "no");
		EncryptedPlayerPrefs.SetString("Difficulty", difficulty);
		// The prefs are set first so that the fight level reads them; the load takes effect on the
		// next frame.
		Application.LoadLevel(2);
		Host.Frame();
		Assert.Equal(2, Application.loadedLevel);
	}
}
