/*
 * Runs the built example as a child process and checks what it prints. JobTests drives it through
 * a player's taps and drags, one per input line, and reads back the blank-line-separated screens.
 * Each run gets a fresh temp working directory holding a PlayerPrefs.txt seeded by the test.
 * BoardTests instead builds a Board component in-process and sends it press and drag messages
 * directly, counting the swaps it reports.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Each job as a player runs it: typed lines into the example, the printed screens out.
public class JobTests {
	static string NewDir(string prefs = "") {
		string dir = Directory.CreateTempSubdirectory().FullName;
		File.WriteAllText(Path.Combine(dir, "PlayerPrefs.txt"), prefs);
		return dir;
	}

	// What was printed for the start and for each line: its sounds and logs, then its screen.
	static string[] PlayIn(string dir, string lang, params string[] lines) {
		// The program runs in the temp directory, so it reads and writes that directory's
		// PlayerPrefs.txt; reusing one directory across runs carries saved progress over.
		ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "example.dll")) {
			WorkingDirectory = dir, RedirectStandardInput = true, RedirectStandardOutput = true
		};
		// LANG is the only thing that varies the language between runs; Help uses it to pick the
		// background.
		start.Environment["LANG"] = lang;
		using Process game = Process.Start(start);
		game.StandardInput.Write(string.Join("\n", lines) + "\n");
		// Closing stdin gives the program end of input instead of leaving it waiting for more
		// lines, which would keep ReadToEnd below from returning.
		game.StandardInput.Close();
		string output = game.StandardOutput.ReadToEnd();
		game.WaitForExit();
		Assert.Equal(0, game.ExitCode);
		// Element 0 is the start screen and element i is whatever line i printed, so a line that
		// prints nothing shifts every later index.
		return output.Split("\n\n", StringSplitOptions.RemoveEmptyEntries);
	}

	static string[] Play(params string[] lines) { return PlayIn(NewDir(), "en_US.UTF-8", lines); }

	/// <summary>
	/// Counts occurrences by splitting, e.g. "lock lock" splits into three pieces, giving 2.
	/// </summary>
	static int Count(string screen, string text) { return screen.Split(text).Length - 1; }

	[Fact]
	public void StartShowsTheMainMenuWithItsMusic() {
		string screen = Play()[0];
		Assert.Contains("music: menu", screen);
		Assert.Contains("background: bg_main", screen);
		Assert.Contains("Start", screen);
		Assert.Contains("[x] Sound", screen);
	}

	[Fact]
	public void SoundOffSilencesMusicAndSoundsOnEveryScreen() {
		// Indices follow the lines: s[1] after the first Sound tap through s[6] after the last
		// Reset.
		string[] s = Play("tap Sound", "tap Start", "tap 1", "tap Reset", "tap Sound", "tap Reset");
		Assert.Contains("[ ] Sound", s[1]);
		Assert.DoesNotContain("music:", s[2] + s[3]);
		Assert.DoesNotContain("sound:", s[4]);
		Assert.Contains("[ ] Sound", s[4]);
		Assert.Contains("[x] Sound", s[5]);
		Assert.Contains("sound: reset", s[6]);
	}

	[Fact]
	public void HelpShowsTheBackgroundOfTheLanguageAndGoesBack() {
		string[] s = Play("tap Help", "tap Back");
		Assert.Contains("background: bg_help_en", s[1]);
		Assert.Contains("background: bg_main", s[2]);
		Assert.Contains("background: bg_help_cn", PlayIn(NewDir(), "zh_CN.UTF-8", "tap Help")[1]);
	}

	[Fact]
	public void ShareCallsAndroid() {
		Assert.Contains("android: com.alretec.games.PJManager.showShareMenu", Play("tap Share")[1]);
	}

	[Fact]
	public void QuitEndsTheProgram() {
		// Only the start screen comes out, so neither Quit nor the line after it prints a screen.
		Assert.Single(Play("tap Quit", "tap Start"));
	}

	[Fact]
	public void LevelMenuSwipesBetweenPacksWithinTheFour() {
		// The second rightward drag and the fourth leftward one push past the ends, which is why
		// s[4] is still Easy and s[8] is Expert.
		string[] s = Play("tap Start", "drag 1 -300 0", "drag 1 300 0", "drag 1 300 0",
			"drag 1 -300 0", "drag 1 -300 0", "drag 1 -300 0", "drag 1 -300 0", "tap Back", "tap Start");
		Assert.Contains("Easy", s[1]);
		Assert.Contains("[x] [ ] [ ] [ ]", s[1]);
		Assert.Contains("background: bg_pack1", s[1]);
		Assert.Equal(24, Count(s[1], "lock"));
		Assert.Contains("Normal", s[2]);
		Assert.Contains("[ ] [x] [ ] [ ]", s[2]);
		Assert.Contains("background: bg_pack2", s[2]);
		Assert.Contains("Easy", s[4]);
		Assert.Contains("Expert", s[8]);
		Assert.Contains("background: bg_main", s[9]);
		Assert.Contains("Easy", s[10]);
	}

	[Fact]
	public void PlayOpensTheLevel() {
		string s = Play("tap Start", "tap 1")[2];
		Assert.Contains("Level 1", s);
		Assert.Contains("01", s);
		Assert.Contains("2   1\n", s);
		// Both cues land on the same screen, so their order is checked by position within it.
		Assert.True(s.IndexOf("music: start") < s.IndexOf("music: pack1"));
	}

	[Fact]
	public void AMoveSetsOffAChainThatEmptiesTheBoard() {
		string s = PlayIn(NewDir("level_progress_1=1"), "en_US.UTF-8", "tap Start", "tap 2", "drag 3,1 0 -80")[3];
		Assert.Contains("00", s);
		// Stripping the level label and background name removes their digits, so any digit 1 to 9
		// left means something else on the screen was not zero.
		Assert.DoesNotMatch("[1-9]", s.Replace("Level 2", "").Replace("bg_pack1", ""));
	}

	[Fact]
	public void WinOpensTheNextLevelForGood() {
		string dir = NewDir();
		string[] s = PlayIn(dir, "en_US.UTF-8", "tap Start", "tap 1", "drag 2,1 80 0", "tap Retry", "tap Back");
		Assert.Contains("sound: levelup", s[3]);
		Assert.Contains("clear", s[3]);
		Assert.Contains("Level 2", s[4]);
		Assert.Equal(23, Count(s[5], "lock"));
		// A second process in the same directory still shows one lock fewer, so the win was saved
		// to the prefs file.
		Assert.Equal(23, Count(PlayIn(dir, "en_US.UTF-8", "tap Start")[1], "lock"));
	}

	[Fact]
	public void LoseShowsTheFailMenuAndRetriesTheLevel() {
		string[] s = Play("tap Start", "tap 1", "drag 2,2 -80 0", "tap Retry");
		Assert.Contains("fail", s[3]);
		Assert.Contains("sound: gameover1\nsound: gameover2", s[3]);
		Assert.Contains("Level 1", s[4]);
		Assert.Contains("01", s[4]);
	}

	[Fact]
	public void ResetReloadsTheLevelWithItsFullSteps() {
		string[] s = PlayIn(NewDir("level_progress_1=24"), "en_US.UTF-8", "tap Start", "tap 25", "drag 0,4 80 0", "tap Reset");
		Assert.Contains("06", s[3]);
		Assert.Contains("sound: reset", s[4]);
		Assert.Contains("07", s[4]);
		Assert.Contains("1   2   3   4   3   2   1", s[4]);
	}

	[Fact]
	public void BackReturnsToThePackPlayed() {
		string s = Play("tap Start", "drag 1 -300 0", "tap 1", "tap Back")[4];
		Assert.Contains("Normal", s);
		Assert.Contains("background: bg_pack2", s);
	}

	[Fact]
	public void RetryAfterAPacksLastLevelReturnsToTheLevelMenu() {
		string[] s = PlayIn(NewDir("level_progress_1=24"), "en_US.UTF-8", "tap Start", "tap 25", "drag 0,4 80 0", "drag 1,4 80 0",
			"drag 2,1 80 0", "drag 5,4 80 0", "drag 4,4 80 0", "drag 2,0 0 80", "drag 3,2 80 0", "tap Retry");
		Assert.Contains("clear", s[9]);
		Assert.Contains("Easy", s[10]);
		Assert.Contains("[x] [ ] [ ] [ ]", s[10]);
	}
}

// Board's rules that the jobs above don't take, on a board of its own.
public class BoardTests {
	[Fact]
	public void MovesThatAreNotTakenCostNothing() {
		// The board is its own object, with no screens or sound involved.
		Board board = new GameObject("Board").AddComponent<Board>();
		int moves = 0;
		board.OnSwap = () => moves++;
		board.NewLevel(7, 7, GameData.Instance.GetLevelPuzzle(1, 2));
		// Mimics one player gesture on the cell named by its coordinates: press, drag by the
		// offset, release.
		void Drag(string cell, float dx, float dy) {
			GameObject go = board.transform.Find(cell).gameObject;
			go.SendMessage("OnPress", true);
			go.SendMessage("OnDrag", new Vector2(dx, dy));
			go.SendMessage("OnPress", false);
		}

		// Touch is not enabled yet, and the drag after it runs while paused; neither may count.
		Drag("3,1", 0, -80);
		board.touchEnabled = true;
		board.paused = true;
		Drag("3,1", 0, -80);
		board.paused = false;
		Drag("0,0", 80, 0);
		Drag("1,0", 0, -80);
		Assert.Equal(0, moves);

		// This drag is taken and leaves the board unsettled, so the next drag is dropped and the
		// count stays at one.
		Drag("3,1", 0, -80);
		Assert.False(board.IsStable);
		Drag("3,2", 80, 0);
		Assert.Equal(1, moves);
	}
}
