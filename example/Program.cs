/*
 * Drives the game from typed commands. It sets up Host and starts level 0, then reads console
 * lines until input ends, a quit line arrives or Host.HasQuit is set. Each line is split on spaces
 * and tabs and turned into a Host call. Any other line is echoed as unknown, including a known
 * word with the wrong word count.
 */
using System;
using System.Globalization;
using UnityEngine;

// The start: level 0, then the typed lines
public static class Program
{
	public static void Main()
	{
		Host.BuildLevel = Levels.Build;
		Host.PrefsFile = "PlayerPrefs.txt";
		Host.Reset();
		Host.Start(0);

		string line;
		while (!Host.HasQuit && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				continue;
			}
			if (words[0] == "wait" && words.Length == 2)
			{
				Host.Wait(Number(words[1]));
			}
			else if (words[0] == "tap" && words.Length == 3)
			{
				Host.Tap(Number(words[1]), Number(words[2]));
			}
			else if (words[0] == "touch" && words.Length == 4)
			{
				// The finger number is cast to int, so "touch 1.9 10 20" uses finger 1.
				Host.Touch((int)Number(words[1]), Number(words[2]), Number(words[3]));
			}
			else if (words[0] == "key" && words.Length == 2 && words[1] == "escape")
			{
				Host.Key(KeyCode.Escape);
			}
			else if (words[0] == "show")
			{
				foreach (string shown in Host.Show())
				{
					Console.WriteLine(shown);
				}
			}
			else if (words[0] == "quit")
			{
				return;
			}
			else
			{
				Console.WriteLine("unknown line: " + line);
			}
		}
	}

	private static float Number(string word)
	{
		// Invariant culture keeps the dot as decimal mark on any locale; a word that is not a
		// number throws and ends the run.
		return float.Parse(word, CultureInfo.InvariantCulture);
	}
}
