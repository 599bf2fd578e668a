using Xunit;

public class LanguageTests : Play
{
	[Fact]
	public void LoadsEnglishAndGivesTheKeyForAnUnknownKey()
	{
		for (System.Collections.IEnumerator load = LanguageManager.LoadLanguage(0); load.MoveNext();) { }
		Assert.True(LanguageManager.allDone);
		Assert.Equal("Show Trajectories", LanguageManager.GetText("SettingsShowTrajectories"));
		Assert.Equal("No such key", LanguageManager.GetText("No such key"));
	}
}
