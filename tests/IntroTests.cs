using UnityEngine;
using Xunit;

public class IntroTests : Play
{
	[Fact]
	public void RestoresTheSettingsCountsTheRunAndLoadsTheSavedGame()
	{
		PlayerPrefs.SetInt("Game", 4);
		PlayerPrefs.SetInt("Mode", 2);
		PlayerPrefs.SetInt("Runs", 3);
		PlayerPrefs.SetString("Player1", "Ann");
		Start("Intro");
		Until(() => Host.scene != "Intro");
		Assert.Equal("Game_Snooker", Host.scene);
		Assert.Equal(1, GUISettingss.selectionMode);
		Assert.Equal("Ann", GUISettingss.player1);
		Assert.Equal(4, PlayerPrefs.GetInt("Runs", 0));
	}

	[Theory]
	[InlineData(AppStore.Generic, "", "")]
	[InlineData(AppStore.Generic, "someone@example.com", "The email or the key code is not correct.")]
	[InlineData(AppStore.Steam, "someone@example.com", "")]
	public void TheLicenceStaysLockedWithoutAPaidKey(AppStore store, string email, string message)
	{
		PlayerPrefs.SetString("Email", email);
		PlayerPrefs.SetString("KeyCode", "0000");
		Host.Start("Intro");
		Host.Find<PlayIntroSound>().appStore = store;
		Host.Frame();
		Until(() => PlayIntroSound.allchecks);
		Assert.True(Shows(message));
		Assert.False(GUIAbout.unlocked);
	}
}
