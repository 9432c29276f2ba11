/*
 * Checks the creature's states and the follower's behaviour through the host. Each test starts
 * play and places the player, the creature or the follower directly. It then steps time, or calls
 * the game manager's UpdateSlenderman by name, and asserts the resulting state, distances, static
 * intensity, sounds and screen text. FlatDistance compares positions on the ground only, leaving
 * height out.
 */
using UnityEngine;
using Xunit;

// Jobs 14 to 17: the creature's stalking, static and scares, the hold, escape and death, and the
// follower.
public class CreatureTests : HostTest
{
	static float FlatDistance(Vector3 a, Vector3 b) { a.y = b.y = 0; return Vector3.Distance(a, b); }

	// Turns the player to face the point, the camera level.
	static void Look(Vector3 at)
	{
		at.y = player.position.y;
		player.LookAt(at);
		// Resets the camera tilt so that the view follows only the player's facing.
		gm.firstPersonControl.cameraMount.localRotation = Quaternion.identity;
	}

	[Fact]
	public void IdleHidesItForFortyFiveSecondsOverPagesPlusOne()
	{
		Play();
		// Taking the two P presses as two pages, the idle lasts 45 / (2 + 1) = 15 seconds. So the
		// creature is still idle at 14.5 s and has left idle by 15.5 s.
		Do("key P", "key P");
		creature.SetSlendermanIdle();
		// Idle parks the creature far below the ground at y -1000.
		Assert.Equal(-1000, creature.transform.position.y);
		Do("step 14.5");
		Assert.IsType<SlenderIdle>(creature.CurrentState);
		Do("step 1");
		Assert.IsNotType<SlenderIdle>(creature.CurrentState);
		Assert.True(creature.transform.position.y > 0);
	}

	[Fact]
	public void ItSpawnsOnAShrinkingCircleFacingThePlayer()
	{
		Play();
		int[] pages = { 0, 4, 8 };
		// With 0, 4 and 8 pages the spawn circle shrinks to 40, 20 and 10 units, with stopping
		// distance 5 less each time. The tentacles show only once a page is held.
		float[] distance = { 40, 20, 10 };
		for (int i = 0; i < pages.Length; i++)
		{
			gm.pageCount = pages[i];
			creature.RespawnSlenderman();
			Assert.Equal(distance[i], FlatDistance(creature.transform.position, player.position), 3);
			Assert.Equal(distance[i] - 5, creature.navMeshAgent.stoppingDistance);
			Assert.Equal(pages[i] > 0, creature.tenticlesModel.activeSelf);
			Vector3 toPlayer = player.position - creature.transform.position;
			toPlayer.y = 0;
			// A dot product of 1 with the flat direction to the player means the creature faces
			// the player exactly.
			Assert.Equal(1, Vector3.Dot(creature.transform.forward, toPlayer.normalized), 3);
		}
		// Active places it 20 units from the player, wherever the player stands.
		player.position += new Vector3(30, 0, 30);
		creature.GoToState(creature.S_SlenderActive);
		Do("step");
		Assert.Equal(20, FlatDistance(creature.transform.position, player.position), 1);
	}

	[Fact]
	public void SeenForSixtyStepsItTeleportsHalfwayAndTheStaticStarts()
	{
		Play();
		creature.RespawnSlenderman();
		Look(creature.transform.position);
		Assert.False(gm.glEffects.on);
		Do("step 1.1");
		// After 1.1 seconds of being watched the creature still stands 40 away. By 0.2 seconds
		// later it has jumped halfway to 20, the static is on, and the teleport clip has played.
		Assert.Equal(40, FlatDistance(creature.transform.position, player.position), 2);
		Do("step 0.2");
		Assert.Equal(20, FlatDistance(creature.transform.position, player.position), 0);
		Assert.True(gm.glEffects.on);
		Assert.Equal("teleport", AudioSource.lastClipAtPoint.name);
	}

	[Fact]
	public void UnseenOrInTheDarkItWalksUpAndWithinFiveUnitsItHolds()
	{
		Play();
		creature.RespawnSlenderman();
		// The point mirrored through the player turns the player's back to the creature.
		Look(player.position * 2 - creature.transform.position);
		Do("step 1");
		Assert.IsType<SlenderNavigate>(creature.CurrentState);
		Assert.True(FlatDistance(creature.transform.position, player.position) < 39);

		creature.RespawnSlenderman();
		Look(creature.transform.position);
		// The flashlight starts on, so this press darkens the view and the creature keeps walking
		// though looked at.
		Do("press Flashlight", "step 0.5");
		Assert.IsType<SlenderNavigate>(creature.CurrentState);
		// Seen in the light it stops; in the dark again it walks on.
		Do("press Flashlight", "step");
		Assert.IsType<SlenderWatching>(creature.CurrentState);
		float stopped = FlatDistance(creature.transform.position, player.position);
		Do("press Flashlight", "step 0.5");
		Assert.True(FlatDistance(creature.transform.position, player.position) < stopped - 1);

		// Four units ahead is inside the five-unit reach, so watching turns into the hold.
		creature.transform.position = player.position + player.forward * 4;
		creature.GoToState(creature.S_SlenderWatching);
		Do("step");
		Assert.IsType<SlenderHold>(creature.CurrentState);
		Assert.True(gm.playerHeldBySlender);
		creature.Paused();
		Assert.IsType<SlenderPaused>(creature.CurrentState);
		Assert.True(creature.slendermanModel.animation.IsPlaying("idle"));
	}

	[Fact]
	public void StaticRisesWithTheInverseSquareAndDecaysOutOfSight()
	{
		Play();
		creature.RespawnSlenderman();
		Look(creature.transform.position);
		float d = creature.GetDistanceToPlayer();
		Invoke(gm, "UpdateSlenderman");
		float seen = gm.staticIntensity;
		Invoke(gm, "UpdateSlenderman");
		// While the creature is seen, each update adds 2/d² to the static. At a distance of about
		// 40 that is 2/1600 = 0.00125 per call.
		Assert.Equal(2 / (d * d), gm.staticIntensity - seen, 5);
		gm.staticIntensity = 5;
		Invoke(gm, "UpdateSlenderman");
		// A value set above the maximum is brought down to maxStaticIntensity on the next update.
		Assert.Equal(gm.maxStaticIntensity, gm.staticIntensity);
		Look(player.position * 2 - creature.transform.position);
		Invoke(gm, "UpdateSlenderman");
		// Out of sight, the static falls by 0.0009 per update and the creature goes idle.
		Assert.Equal(gm.maxStaticIntensity - 0.0009f, gm.staticIntensity, 5);
		Assert.IsType<SlenderIdle>(creature.CurrentState);
	}

	[Fact]
	public void OnlyACloseSightingIsAJumpScare()
	{
		Play();
		foreach (float distance in new[] { 15f, 6f })
		{
			gm.audio.lastOneShot = null;
			// Looking away first makes the next look a fresh sighting. At 15 units no scare sound
			// plays, and at 6 one does, judged against minJumpScareDistance.
			Look(player.position - Vector3.forward);
			Invoke(gm, "UpdateSlenderman");
			creature.transform.position = player.position + new Vector3(0, -1, distance);
			Look(creature.transform.position);
			Invoke(gm, "UpdateSlenderman");
			Assert.Equal(distance < gm.minJumpScareDistance, gm.audio.lastOneShot != null);
		}
		Assert.StartsWith("scare", gm.audio.lastOneShot.name);
	}

	void Hold()
	{
		creature.transform.position = player.position + player.forward * 4;
		creature.GoToState(creature.S_SlenderHold);
	}

	[Fact]
	public void PagesTimesTwoPlusOneTapsEscape()
	{
		Play();
		Do("key P");
		Hold();
		Assert.Contains("[Tap Screen] Escape 0.00", OnScreen());
		// One page gives 1 * 2 + 1 = 3 taps needed.
		Assert.Equal(3, gm.tapsNeededToEscape);
		Do("press Tap Screen", "press Tap Screen");
		Assert.True(gm.playerHeldBySlender);
		Assert.False(gm.firstPersonControl.acceptInput);
		Do("press Tap Screen");
		Assert.False(gm.playerHeldBySlender);
		Assert.DoesNotContain("Tap Screen", OnScreen());
		Assert.StartsWith("struggle", gm.audio.lastOneShot.name);
		Assert.IsNotType<SlenderHold>(creature.CurrentState);
		// Escaping throws the creature more than 30 units away.
		Assert.True(Vector3.Distance(creature.transform.position, player.position) > 30);
	}

	[Fact]
	public void HeldForFourSecondsThePlayerDies()
	{
		Play();
		Hold();
		Do("press Pause", "press Continue", "step 3.8");
		Assert.Equal(GameManager.GameState.Playing, gm.gameState);
		Do("step 0.3");
		// The player is still playing at 3.8 s and has lost by 4.1 s, just past the four-second
		// hold.
		Assert.Equal(GameManager.GameState.PlayerLost, gm.gameState);
		Assert.Contains("Lose: \"It got you.\" [Main Menu]", OnScreen());
		Assert.Equal("death", gm.audio.lastOneShot.name);
		Assert.Equal(1, Handheld.vibrations);
		// Death clears the resumable save, narrows the view to 20 degrees and tilts the camera
		// upward.
		Assert.False(LevelSerializer.CanResume);
		Assert.Equal(20, Camera.main.fieldOfView);
		Assert.True(gm.firstPersonControl.cameraMount.forward.y > 0);
		Do("step");
		Assert.IsType<SlenderPaused>(creature.CurrentState);
		Do("press Main Menu");
		Assert.Contains("Menu:", OnScreen());
	}

	[Fact]
	public void TheFollowerWaitsUntilThePlayerIsNearOrInViewThenFollows()
	{
		Play();
		TimmyBasic timmy = (TimmyBasic)Object.FindObjectOfType(typeof(TimmyBasic));
		// The player, far off, came into its view at the start: it runs, with no path yet to wait on.
		Assert.IsType<TimmyNavigate>(timmy.CurrentState);
		timmy.transform.rotation = Quaternion.identity;
		// Thirty units behind the follower, which faces +z, the player is neither near nor in
		// view, so it idles.
		player.position = timmy.transform.position + new Vector3(0, 1, -30);
		timmy.Active();
		Do("step 1");
		Assert.IsType<TimmyIdle>(timmy.CurrentState);
		// At 8 units the player counts as near even though still behind, and the follower sets
		// off.
		player.position = timmy.transform.position + new Vector3(0, 1, -8);
		Do("step 1");
		Assert.IsType<TimmyNavigate>(timmy.CurrentState);
		Do("step 2");
		Assert.IsType<TimmyWait>(timmy.CurrentState);
		Assert.True(FlatDistance(timmy.transform.position, player.position) < 3);
		// Once the player is 20 units farther off, the follower leaves waiting and walks again.
		player.position += new Vector3(0, 0, -20);
		Do("step 1");
		Assert.IsType<TimmyNavigate>(timmy.CurrentState);
		timmy.Paused();
		Assert.IsType<TimmyPaused>(timmy.CurrentState);
		timmy.Active();
		Assert.IsType<TimmyIdle>(timmy.CurrentState);
		timmy.transform.rotation = Quaternion.identity;
		// Thirty units ahead is far but in view, so the follower moves off again.
		player.position = timmy.transform.position + new Vector3(0, 1, 30);
		Do("step 1");
		Assert.IsType<TimmyNavigate>(timmy.CurrentState);
	}
}
