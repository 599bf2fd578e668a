using UnityEngine;
using Xunit;

public class SettingsTests : Play
{
	[Fact]
	public void TableButtonCyclesTheFiveTables()
	{
		GUISettingss.selectTable = 0;
		Start("Settings");
		Run("key left", "frames 15");
		for (int i = 1; i <= 5; i++)
		{
			Click("Table");
			Assert.Equal(i % 5, GUISettingss.selectTable);
		}
	}
}
