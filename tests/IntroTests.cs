/*
 * Runs Intro against saved PlayerPrefs files: one test checks restored settings, run counting and
 * the jump to the saved game's scene; the other checks that no store choice unlocks the game
 * without a valid key, and which scene follows.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class IntroTests : Play
{
	[Fact]
	public void RestoresTheSettingsCountsTheRunAndLoadsTheSavedGame()
	{
		File.WriteAllText("PlayerPrefs.txt", "Game=4\nMode=2\nRuns=3\nPlayer1=Ann\n");
		Start("Intro");
		Until(() => Host.scene != "Intro");
		Assert.Equal("Game_Snooker", Host.scene);
		// The saved Mode 2 comes back as selectionMode 1, and Runs 3 is counted up to 4.
		Assert.Equal(1, GUISettings.selectionMode);
		Assert.Equal("Ann", GUISettings.player1);
		Assert.Equal(4, PlayerPrefs.GetInt("Runs", 0));
	}

	[Theory]
	[InlineData(AppStore.Generic, "", "")]
	[InlineData(AppStore.Generic, "someone@example.com", "The email or the key code is not correct.")]
	[InlineData(AppStore.Steam, "someone@example.com", "")]
	[InlineData(AppStore.TresDm, "", "")]
	public void TheLicenceStaysLockedWithoutAPaidKey(AppStore store, string email, string message)
	{
		File.WriteAllText("PlayerPrefs.txt", "Email=" + email + "\nKeyCode=0000\n");
		Host.Start("Intro");
		// Set before the first frame so that the script runs with this store rather than the
		// Generic set by Scenes.Build.
		Host.Find<PlayIntroSound>().appStore = store;
		Host.Frame();
		Until(() => PlayIntroSound.allchecks);
		Assert.True(Shows(message));
		Assert.False(GUIAbout.unlocked);
		Run("frames 1");
		// Only the TresDm build goes to About; the others go on to Game_9Ball.
		Assert.Equal(store == AppStore.TresDm ? "About" : "Game_9Ball", Host.scene);
	}
}
