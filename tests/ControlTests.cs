/*
 * Drives the first-person control through host commands that touch, drag and release the screen
 * pads, press buttons, use the joystick and step time. It then checks the player's position and
 * facing, the camera mount's tilt, the sprint reserve, sound timing and what is on screen. Most
 * tests first reset the player with StandStill so that positions can be compared with fixed
 * vectors.
 */
using UnityEngine;
using Xunit;

// Jobs 18 to 21: walking and looking with the pads, running, held control, the joystick.
public class ControlTests : HostTest
{
	static TALVOLIOFirstPersonControl control { get { return gm.firstPersonControl; } }

	/// <summary>
	/// Places the player at (0, 2, 0) facing +z, so a forward walk shows up as a change in z alone.
	/// </summary>
	void StandStill()
	{
		player.position = new Vector3(0, 2, 0);
		player.rotation = Quaternion.identity;
	}

	[Fact]
	public void TheMovePadAppearsWhereTouchedAndWalksWithinItsRadius()
	{
		Play();
		StandStill();
		Do("touch move 300 200");
		Assert.Contains("(Pad) (Knob)", OnScreen());
		Do("drag move 300 230");
		// The drag is 30 pixels from the touch point at (300, 200), and forward reads that as
		// 30/70 of full.
		Assert.Equal(30f / 70, control.freePad.forward, 4);
		Do("drag move 500 200");
		// A drag 200 pixels to the side is past the pad's reach: left stops at -1 and the knob at
		// 50 across.
		Assert.Equal(-1, control.freePad.left, 4);
		Assert.Equal(50, control.freePad.knob.transform.localPosition.x, 3);
		Do("drag move 300 400");
		StandStill();
		Do("step 1");
		// Full forward for one second of steps moves the player exactly 3 units along z.
		Assert.Equal(new Vector3(0, 2, 3), player.position);
		Do("release move");
		Assert.DoesNotContain("(Knob)", OnScreen());
		Assert.Equal(0, control.freePad.forward);
		Do("step 1");
		// With the pad released, further steps leave z at 3 to within a unit.
		Assert.Equal(3, player.position.z, 0);
	}

	[Fact]
	public void TheLookPadTurnsThePlayerAndTiltsTheCameraWithinItsLimits()
	{
		Play();
		StandStill();
		Do("touch look 900 200", "drag look 905 200", "step 0.1");
		// The expected turn is 2*2*0.8*5 = 16 degrees after a 5-pixel sideways drag held for 0.1
		// seconds.
		Assert.Equal(2 * 2 * 0.8f * 5, player.eulerAngles.y, 2);
		Do("drag look 905 400", "step 0.1", "drag look 905 600", "step 0.1");
		// localEulerAngles reads 0 to 360, so 330 is a tilt of -30 degrees, the limit in one
		// direction; 40 below is the limit in the other.
		Assert.Equal(330, control.cameraMount.localEulerAngles.x, 2);
		Do("drag look 905 0", "step 0.1", "drag look 905 -400", "step 0.1", "drag look 905 -800", "step 0.1", "drag look 905 -1200", "step 0.1");
		Assert.Equal(40, control.cameraMount.localEulerAngles.x, 2);
	}

	[Fact]
	public void RunningDrainsTheSprintReserveWithinItsBoundsAndRateLimitsItsSounds()
	{
		Play();
		Do("touch run 900 500", "touch move 320 200", "drag move 320 300", "step 0.5");
		Assert.True(control.isRunning);
		Assert.Equal(control.runSpeed, control.speed);
		Assert.Equal(1 + control.sprintDec * 0.6f, control.sprintValue, 3);
		float runSound = control.nextSound;
		Do("release run", "step 0.5");
		Assert.False(control.isRunning);
		// Walking after the release schedules no new run sound.
		Assert.Equal(runSound, control.nextSound);
		Do("step 20");
		Assert.Equal(1, control.sprintValue);
		Do("touch run 900 500", "step 5");
		// The reserve bottoms out at 0.001, not 0, and the speed falls back to walking.
		Assert.Equal(0.001f, control.sprintValue);
		Assert.Equal(control.walkSpeed, control.speed);
	}

	[Fact]
	public void HeldOnlyTheCameraTiltsAndGravityActs()
	{
		Play();
		StandStill();
		gm.PlayerIsHeld();
		player.position = new Vector3(0, 5, 0);
		Do("touch move 320 200", "drag move 320 300", "touch look 900 200", "drag look 1000 250", "step 0.5");
		Assert.False(control.acceptInput);
		Assert.Equal(0, player.position.x);
		Assert.Equal(0, player.position.z);
		Assert.Equal(0, player.eulerAngles.y);
		Assert.True(player.position.y < 5);
		Assert.NotEqual(0, control.cameraMount.localEulerAngles.x);
	}

	[Fact]
	public void TheJoystickMovesByDeltaTimesSpeedTurnedToTheFacing()
	{
		Play();
		StandStill();
		player.rotation = Quaternion.Euler(0, 90, 0);
		Do("joy 0 1");
		// Turned 90 degrees about y, forward input moves the player along +x by 0.1 units in a
		// single joystick command.
		Assert.Equal(new Vector3(0.1f, 2, 0), player.position);
		Do("press Pause");
		// While paused there is no joystick, and the position stays put.
		Assert.Equal("no joystick on the screen", game.Run("joy 0 1"));
		Assert.Equal(new Vector3(0.1f, 2, 0), player.position);
	}
}
