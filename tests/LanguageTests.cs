/*
 * Checks language loading directly and through the Settings flags: lookups, the key given back for
 * an unknown key, default player names renamed in the new language, right-aligned Arabic
 * instructions, and a saved Language preference read at Intro.
 */
using UnityEngine;
using Xunit;

public class LanguageTests : Play
{
	[Fact]
	public void LoadsEnglishAndGivesTheKeyForAnUnknownKey()
	{
		// LoadLanguage is a coroutine; stepping it with MoveNext runs it to the end without
		// frames.
		for (System.Collections.IEnumerator load = LanguageManager.LoadLanguage(0); load.MoveNext();) { }
		Assert.True(LanguageManager.allDone);
		Assert.Equal("Show Trajectories", LanguageManager.GetText("SettingsShowTrajectories"));
		Assert.Equal("No such key", LanguageManager.GetText("No such key"));
	}
}

public class FlagTests : Play
{
	[Fact]
	public void FlagsLoadTheirLanguageAndRenameTheDefaultPlayers()
	{
		GUISettings.player1 = "Player 1";
		Start("Settings");
		Run("click 370 690", "frames 3");
		Assert.True(Shows("Modo de juego"));
		Assert.Equal("Jugador 1", GUISettings.player1);
		Run("click 910 690", "frames 3");
		// Arabic renames the player too and, on the next scene, turns the instruction text to the
		// right.
		Assert.Equal("١ ﺐﻋﻼﻟا", GUISettings.player1);
		Run("load Instructions");
		Assert.Equal(TextAnchor.UpperRight, Host.Find<GUIInstructions>().CustomTextBox.alignment);
		System.IO.File.WriteAllText("PlayerPrefs.txt", "Language=2\n");
		Start("Intro");
		Assert.Equal("German", LanguageManager.langNames[LanguageManager.loadedLang]);
	}
}
