/*
 * Checks that Instructions draws a scroll view first, then English instruction text.
 */
using UnityEngine;
using Xunit;

public class InstructionsTests : Play
{
	[Fact]
	public void ShowsTheLanguagesInstructionsInAScrollView()
	{
		Start("Instructions");
		Assert.StartsWith("ScrollView", Host.drawn[0]);
		Assert.Contains("Press M for a massé shot", Host.drawn[1]);
	}
}
