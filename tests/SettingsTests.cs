/*
 * Drives the Settings scene by clicks, keys, scroll and typing: cycling the tables, paging,
 * play-mode choices, and opening the download link through a fake xdg-open that records its
 * arguments.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SettingsTests : Play
{
	[Fact]
	public void TableButtonCyclesTheFiveTables()
	{
		GUISettings.selectTable = 0;
		Start("Settings");
		Run("key left", "frames 15");
		for (int i = 1; i <= 5; i++)
		{
			Click("Table");
			// Five clicks from 0 give 1, 2, 3, 4, then 0 again.
			Assert.Equal(i % 5, GUISettings.selectTable);
		}
	}

	[Fact]
	public void PagesChangeByArrowsKeysAndScroll()
	{
		Start("Settings");
		Run("click 790 130");
		Assert.True(Shows("Options"));
		Run("key left");
		Assert.True(Shows("Play Mode"));
		Run("scroll -10");
		Assert.True(Shows("Style"));
		Run("scroll 0", "scroll 10");
		Assert.True(Shows("Play Mode"));
		// A click at the other page arrow goes back to Style.
		Run("click 490 130", "frames 1");
		Assert.True(Shows("Style"));
	}

	[Fact]
	public void PlayModeChoicesAndTheRestartFlag()
	{
		GUISettings.selectionGame = 0;
		GUISettings.selectionMode = 0;
		GUISettings.computer = true;
		GUINavegation.gamestate = "";
		Start("Settings");
		Click("Snooker");
		Assert.Equal(4, GUISettings.selectionGame);
		Assert.Equal("RESTART", GUINavegation.gamestate);
		Click("Match");
		Assert.Equal(1, GUISettings.selectionMode);
		Assert.Equal("Computer", GUISettings.player2);
		Click(" Show Trajectories");
		Assert.False(GUISettings.trajectories);
		Click("Computer Opponent");
		Run("frames 2");
		Assert.Equal("Player 2", GUISettings.player2);
		Click("Player 2");
		Run("type Ann");
		// Typing appends to the name already there: "Player 2" plus "Ann".
		Assert.Equal("Player 2Ann", GUISettings.player2);
	}

	[Fact]
	public void DownloadNewVersionOpensThisSystemsDownload()
	{
		string bin = Directory.CreateTempSubdirectory().FullName;
		// The script writes its arguments to the file opened; it is put first on PATH so it runs
		// instead of any real xdg-open.
		File.WriteAllText(bin + "/xdg-open", "#!/bin/sh\necho \"$@\" > " + bin + "/opened\n");
		File.SetUnixFileMode(bin + "/xdg-open", (UnixFileMode)0x1ed);
		Environment.SetEnvironmentVariable("PATH", bin + ":" + Environment.GetEnvironmentVariable("PATH"));
		// A published version above the one running makes the download button appear.
		PlayIntroSound.mayorversion = "24";
		PlayIntroSound.publmayorversion = "25";
		Start("Settings");
		Click("Download New Version");
		Assert.Equal("http://www.cuesports.example/Billiards/downloads/Linux/Billiards.zip\n", File.ReadAllText(bin + "/opened"));
	}
}
