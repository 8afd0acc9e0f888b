/*
 * The tests drive Game as its Main loop does, by clicking buttons by name or label and reading the
 * Screen text, and they also check the manager's and story's fields directly. Progress is loaded
 * from Application.persistentDataPath when the game is built, so Start points that static path at
 * a fresh folder unless it is given one to reuse.
 */
using UnityEngine;
using Xunit;

// Each test starts the game as a player would, with its progress kept in a folder of its own.
public class GameTests
{
	static Game Start(string folder = null)
	{
		Application.persistentDataPath = folder ?? Directory.CreateTempSubdirectory().FullName;
		return new Game();
	}

	static Game Play(params string[] clicks)
	{
		Game game = Start();
		foreach (string click in clicks)
			Assert.True(game.Click(click), click);
		return game;
	}

	static bool Unlocked(Game game, int index)
	{
		// Each Find matches a direct child by name, following the Achievements, AchievementN and
		// Unlocked objects that Game builds; only Unlocked's own active flag is read.
		return game.manager.menu.transform.Find("Achievements").Find("Achievement" + index).Find("Unlocked").gameObject.activeSelf;
	}

	[Fact]
	public void StartOpensTheMenuWithTheFirstPlayPanel()
	{
		Game game = Start();
		Assert.Equal((480, 800), (Screen.width, Screen.height));
		Assert.True(game.manager.menu.activeSelf);
		Assert.True(game.manager.firstTime.activeSelf);
		Assert.DoesNotContain("Unlocked", game.Screen());
	}

	[Fact]
	public void ProgressIsSavedAndLoadedAtTheNextStart()
	{
		Game game = Play("Play");
		// The assertions expect achievement 0, unlocked by the story after Run to Helena, to come
		// back at the next start, and index 9, set directly on the field here, not to.
		game.manager.achievements[9] = true;
		game.Click("Run to Helena");
		// Reusing the first game's folder makes the new Game load what the first one saved.
		Game next = Start(Application.persistentDataPath);
		Assert.False(next.manager.firstTime.activeSelf);
		Assert.True(Unlocked(next, 0));
		Assert.False(next.manager.achievements[9]);
	}

	[Fact]
	public void SoundTurnsOffAndOn()
	{
		Game game = Play("Sound");
		Assert.Equal(0, AudioListener.volume);
		Assert.Contains("Sound [SoundOff]", game.Screen());
		game.Click("Sound");
		Assert.Equal(1, AudioListener.volume);
		Assert.Contains("Sound [SoundOn]", game.Screen());
	}

	[Fact]
	public void PlayShowsTheStoryWithAButtonForEachChoice()
	{
		Game game = Play("Play");
		Assert.False(game.manager.firstPlay);
		string screen = game.Screen();
		Assert.Contains("Clock: 20:00\n    Text: The lights go out", screen);
		Assert.Contains("Label: Stay at home", screen);
		// The three choice buttons are expected to sit 60 units apart, going down from 0.
		Assert.Equal(new float[] { 0, -60, -120 }, game.story.transform.Find("Choices").children.Select(choice => choice.localPosition.y));
	}

	[Fact]
	public void ChoosingReplacesTextAndButtonsAndMovesTheClock()
	{
		Game game = Play("Play", "Stay at home");
		string screen = game.Screen();
		Assert.DoesNotContain("The lights go out", screen);
		Assert.DoesNotContain("Run to Jose", screen);
		Assert.Contains("Sirens come up the hill.", screen);
		Assert.Equal(2, game.story.transform.Find("Choices").childCount);
		game.Click("Hide Nekane");
		Assert.Contains("Clock: 20:07\n", game.Screen());
		// A fresh Game in a new folder replays six choices to check the clock further on.
		game = Play("Play", "Stay at home", "Hide Nekane", "Turn back", "Follow Ekaitz", "Look for Ekaitz", "Close the book");
		Assert.Contains("Clock: 20:11\n", game.Screen());
	}

	[Fact]
	public void AchievementsUnlockFromTheStoryAndAreSavedAndShown()
	{
		Game game = Play("Play", "Run to Helena", "Hide Nekane", "Cross the bridge", "Menu");
		// The saved file is compared as exact JSON, with firstPlay before the ten achievement
		// flags.
		Assert.Equal("{\"firstPlay\":false,\"achievements\":[true,false,true,false,false,false,false,false,false,false]}", File.ReadAllText(Application.persistentDataPath + "/playerInfo.dat"));
		Assert.True(Unlocked(game, 2));
		Assert.False(Unlocked(game, 1));
	}

	[Fact]
	public void ResetSetsTheClockBack()
	{
		Game game = Play("Play", "Stay at home", "Hide Nekane", "Reset");
		Assert.Contains("Clock: 19:59\n", game.Screen());
	}

	[Fact]
	public void TheAuthorsPageIsOpened()
	{
		StringWriter output = new StringWriter();
		// Console output is captured because the stub's OpenURL prints the address.
		Console.SetOut(output);
		Play("Facebook");
		Assert.Equal("Open http://www.facebook.com/exampleauthor", output.ToString().Trim());
	}

	[Fact]
	public void QuitEndsTheGame()
	{
		bool quit = false;
		// The stub's Quit only raises Application.quitting, so this handler is how the test sees
		// it.
		Application.quitting += () => quit = true;
		Play("Quit");
		Assert.True(quit);
	}
}
