/*
 * Checks the Snooker spin ball: drags and Ctrl+arrows tilt it, held within 60 degrees, and M or
 * touches switch massé and show or hide the big spin ball.
 */
using UnityEngine;
using Xunit;

public class SnookerTests : Play
{
	/// <summary>
	/// Local Euler angles run 0 to 360, so 330 stands for -30.
	/// </summary>
	static Vector3 Spin { get { return Host.Find<Ball_Spin_Snooker>().transform.localEulerAngles; } }

	[Fact]
	public void DragAndCtrlArrowsSetTheSpinWithinSixty()
	{
		Start("Game_Snooker");
		Run("drag 1150 580");
		Assert.Equal(new Vector3(20, 330, 0), Spin);
		Run("drag 1120 400");
		Assert.Equal(new Vector3(60, 0, 0), Spin);
		Run("key left ctrl+down", "key left ctrl+left");
		// From 60 and 0, Ctrl+down and Ctrl+left each move one degree, to 59 and 1.
		Assert.Equal(new Vector3(59, 1, 0), Spin);
		for (int i = 0; i < 70; i++) Run("key right ctrl+right");
		// Seventy presses from 1 would reach -69 but stop at -60, shown as 300.
		Assert.Equal(new Vector3(59, 300, 0), Spin);
	}

	[Fact]
	public void MasseByKeyAndTouchAndTheBigSpinBall()
	{
		Ball_Spin_Snooker.Masse = GUINavegation.showchat = false;
		Start("Game_Snooker");
		Ball_Spin_Snooker spin = Host.Find<Ball_Spin_Snooker>();
		Run("key m");
		Assert.True(Ball_Spin_Snooker.Masse);
		Assert.Equal("_Color=RGBA(0.700, 0.700, 0.100, 1.000)", spin.BallColor.ToString());
		Run("touch 1120 650");
		Assert.False(spin.bigSpinBall.active);
		Run("touch 1120 600");
		Assert.True(spin.bigSpinBall.active);
		Run("touch 1120 600");
		Assert.False(Ball_Spin_Snooker.Masse);
		// Moving a ball hides the big spin ball on the next frame.
		spin.Ball5.transform.position += new Vector3(1, 0, 0);
		Run("frames 1");
		Assert.False(spin.bigSpinBall.active);
	}
}
