/*
 * Runs a level through text commands and checks play: level set-up, pages and props, the
 * heartbeat, winning and unlocking, day-night colours, HUD tools, triggers, debug keys and
 * pause/resume checkpoints. Most tests begin with Play, then read GameManager fields, the screen
 * text from OnScreen and PlayerPrefs. Debug key P adds a page, so repeated presses reach a page
 * count without walking to each page.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 5 to 13: pause and resume, a level's load, interaction, win, day and night, the HUD tools,
// the triggers and the debug keys.
public class LevelTests : HostTest
{
	/// <summary>
	/// A picked page drops out of this list, which is how 8 becomes 7.
	/// </summary>
	static GameObject[] Pages() { return GameObject.FindGameObjectsWithTag("InteractiveObject").Where(g => g.GetComponent<Page>() != null).ToArray(); }

	[Fact]
	public void ALevelLoadsWithTheHudPlayerPagesAndCreature()
	{
		Play();
		Assert.Contains("HUD: \"0/8\" [Pause] [Flashlight] [Camera] Zoom", OnScreen());
		Assert.DoesNotContain("(Pad)", OnScreen());
		// Only x and z are compared, so the player's height doesn't matter.
		Assert.Contains(GameObject.FindGameObjectsWithTag("Respawn"), r => r.transform.position.x == player.position.x && r.transform.position.z == player.position.z);
		GameObject[] spawns = GameObject.FindGameObjectsWithTag("PageSpawn");
		Assert.Equal(8, spawns.Length);
		foreach (GameObject spawn in spawns)
		{
			Bounds b = spawn.collider.bounds;
			// Each of the 8 spawn areas must hold exactly one page inside its collider's
			// horizontal bounds at height 2, so no area is empty or doubled.
			Assert.Single(Pages(), p => p.transform.position.x >= b.min.x && p.transform.position.x <= b.max.x && p.transform.position.z >= b.min.z && p.transform.position.z <= b.max.z && p.transform.position.y == 2);
		}
		Assert.False(gm.heart.audio.isPlaying);
		Assert.Equal(GameManager.GameState.Playing, gm.gameState);
		Assert.Equal(1, Time.timeScale);
		Assert.NotNull(Private<SlenderBasic>(gm, "slenderBasic"));
	}

	[Fact]
	public void InteractPicksUpPagesAndUsesProps()
	{
		Play();
		// Facing nothing, Interact is not on screen, so Run returns a "no button" message; Do
		// would fail here.
		Assert.StartsWith("no button", game.Run("press Interact"));
		Face(Pages()[0]);
		Assert.Contains("[Interact] (Pick Up Cursor)", OnScreen());
		Do("press Interact", "step");
		Assert.Equal(7, Pages().Length);
		Assert.Contains("\"1/8\"", OnScreen());
		// The result is not checked; the count must stay 1 after a press with no page in view.
		game.Run("press Interact");
		Assert.Equal(1, gm.pageCount);
		Assert.Equal("foundPage", AudioSource.lastClipAtPoint.name);

		GameObject radio = Named("Radio");
		Face(radio);
		Assert.Contains("[Interact] (Use Cursor)", OnScreen());
		Do("press Interact");
		Assert.True(radio.audio.isPlaying);
		Assert.Contains("\"An old radio crackles.\"", OnScreen());
		// The second press stops the radio, and after 3.1 seconds of play the notification label
		// is expected empty.
		Do("press Interact", "step 3.1");
		Assert.False(radio.audio.isPlaying);
		Assert.Equal("", gm.notificationLabel.text);
		// Looking up at the open sky hides the button.
		gm.firstPersonControl.cameraMount.localRotation = Quaternion.Euler(-60, 0, 0);
		Do("step");
		Assert.StartsWith("no button", game.Run("press Interact"));
	}

	[Fact]
	public void TheHeartbeatQuickensAtTwoFourAndSixPages()
	{
		Play();
		// Index is the page count after that many P presses, and index 0 is never read: 1 page
		// gives no beat, 2–3 heartBeat60, 4–5 heartBeat120, 6 heartBeat160.
		string[] expected = { null, null, "heartBeat60", "heartBeat60", "heartBeat120", "heartBeat120", "heartBeat160" };
		for (int pages = 1; pages < expected.Length; pages++)
		{
			Do("key P");
			Assert.Equal(expected[pages] != null, gm.heart.audio.isPlaying);
			if (expected[pages] != null) Assert.Equal(expected[pages], gm.heart.audio.clip.name);
		}
		// After dying and starting a new Level 1, the heartbeat from six pages must not carry
		// over.
		Do("key K", "step 1", "press Main Menu", "press New Game", "press Level 1", "step 2");
		Assert.False(gm.heart.audio.isPlaying);
	}

	[Fact]
	public void TheEighthPageWinsAndUnlocksTheNextLevel()
	{
		Play();
		// Nine presses with eight pages: the count must stop at 8.
		for (int i = 0; i < 9; i++) Do("key P");
		Assert.Equal(8, gm.pageCount);
		Assert.Equal(GameManager.GameState.PlayerWon, gm.gameState);
		Assert.Contains("Win: \"You found all eight pages.\" \"Next level unlocked!\" [Main Menu]", OnScreen());
		Assert.False(Named("Slenderman").activeSelf);
		Assert.Equal("win", gm.audio.lastOneShot.name);
		Assert.Equal(1, PlayerPrefs.GetInt("MAX_LEVEL_COMPELTED"));
		// Winning leaves no checkpoint to resume.
		Assert.False(LevelSerializer.CanResume);
		Do("press Main Menu");
		Assert.Contains("Menu:", OnScreen());
	}

	[Fact]
	public void TheLastLevelUnlocksNothing()
	{
		// A value of 2 opens Level 3, which loads the scene "Level4".
		PlayerPrefs.SetInt("MAX_LEVEL_COMPELTED", 2);
		Play("Level 3");
		Assert.Equal("Level4", Scenes.LevelName());
		for (int i = 0; i < 8; i++) Do("key P");
		Assert.DoesNotContain("unlocked", OnScreen());
		// The win still records 3 here, yet the screen shows no unlock line.
		Assert.Equal(3, PlayerPrefs.GetInt("MAX_LEVEL_COMPELTED"));
	}

	[Fact]
	public void DayAndNightFollowTheCycleColours()
	{
		// One completed level is needed to reach the Conditions screen, where "Sun and Moon" is
		// offered.
		PlayerPrefs.SetInt("MAX_LEVEL_COMPELTED", 1);
		Play();
		Do("press Sun and Moon", "step 10");
		Assert.True(gm.worldTime > 0);
		// worldTime 0–360 maps across the colours: with 4 colours and worldTime 100, ndx =
		// 100/360·4 ≈ 1.11, so fog is 11% of the way from colour 1 to colour 2.
		float ndx = gm.worldTime / 360f * gm.dayCycleColors.Length;
		Color expected = Color.Lerp(gm.dayCycleColors[(int)ndx], gm.dayCycleColors[(int)ndx + 1], ndx - (int)ndx);
		// Compared as strings so float error below ToString's rounding does not fail the test.
		Assert.Equal(expected.ToString(), RenderSettings.fogColor.ToString());
		Assert.Equal(RenderSettings.fogColor, RenderSettings.ambientLight);
		Assert.Equal(RenderSettings.fogColor, Camera.main.backgroundColor);
	}

	[Fact]
	public void HudToolsWork()
	{
		// Removes a capture from an earlier run (or a file named "none" if there was none), so
		// File.Exists below proves this run wrote one.
		File.Delete(Path.Combine(Directory.GetCurrentDirectory(), Application.capturedScreenshot ?? "none"));
		Play();
		Do("press Flashlight");
		Assert.False(gm.flashlight.enabled);
		Do("press Flashlight", "set Zoom 0.5");
		Assert.True(gm.flashlight.enabled);
		Assert.Equal(35, Camera.main.fieldOfView);
		Do("set Zoom 1.2");
		Assert.Equal(10, Camera.main.fieldOfView);
		Do("press Camera");
		// The number in the file name rises with each capture: 1, then 2.
		Assert.EndsWith(" 00000001.png", Application.capturedScreenshot);
		Assert.True(File.Exists(Application.capturedScreenshot));
		Do("press Camera");
		Assert.EndsWith(" 00000002.png", Application.capturedScreenshot);
		Assert.Equal(gm.firstPersonControl.sprintValue, gm.sprintProgressBar.transform.localScale.x);
	}

	[Fact]
	public void TriggersShowTheirNotificationOnce()
	{
		Play();
		GameObject cabin = Named("Cabin Trigger");
		// Starting 8 units before the trigger on -z and moving 5 through the controller carries
		// the player into it.
		player.position = cabin.transform.position + new Vector3(0, 0, -8);
		gm.firstPersonControl.controller.Move(new Vector3(0, 0, 5));
		Assert.Equal("An empty cabin. Someone was here.", gm.notificationLabel.text);
		// Cleared by hand so a repeat notification would show.
		gm.notificationLabel.text = "";
		// Leaving and entering again must not repeat the text.
		gm.firstPersonControl.controller.Move(new Vector3(0, 0, -6));
		gm.firstPersonControl.controller.Move(new Vector3(0, 0, 6));
		Assert.Equal("", gm.notificationLabel.text);
		GameObject tanks = Named("Tanks Trigger");
		player.position = tanks.transform.position + new Vector3(0, 0, -8);
		gm.firstPersonControl.controller.Move(new Vector3(0, 0, 5));
		Assert.Equal("The tanks hum in the dark.", gm.notificationLabel.text);
		Assert.True(tanks.audio.isPlaying);
	}

	[Fact]
	public void DebugKeysLiftTheFogRespawnAddAPageAndKill()
	{
		Play();
		Do("key S");
		Assert.False(RenderSettings.fog);
		Assert.Equal(1000, Camera.main.farClipPlane);
		Do("key A");
		Assert.IsType<SlenderWatching>(creature.CurrentState);
		Do("key P");
		Assert.Equal(1, gm.pageCount);
		Do("key K");
		Assert.Equal(GameManager.GameState.PlayerLost, gm.gameState);
	}

	[Fact]
	public void PauseSavesACheckpointOnlyWhilePlayingAndContinueReturns()
	{
		Start();
		// Backgrounding from the menu must not save a checkpoint.
		Do("background", "foreground");
		Assert.False(LevelSerializer.CanResume);
		Assert.Contains("Menu:", OnScreen());
		Do("press New Game", "press Level 1", "step 1", "press Pause");
		Assert.True(LevelSerializer.CanResume);
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("[Continue]", OnScreen());
		Do("press Continue");
		Assert.Contains("HUD:", OnScreen());
		Assert.DoesNotContain("(Pad)", OnScreen());
		Assert.Equal(1, Time.timeScale);
		// Deleting the key clears the checkpoint the first Pause saved, so the true that follows
		// comes from backgrounding during play.
		PlayerPrefs.DeleteKey("__RESUME__");
		Do("background");
		Assert.True(LevelSerializer.CanResume);
		Assert.Equal(0, Time.timeScale);
		Do("foreground");
		Assert.Contains("Resume: \"Resume your last game?\" [Yes] [No]", OnScreen());
	}

	[Fact]
	public void ResumeBringsBackTheSavedLevelAfterARestart()
	{
		Play("Level 1");
		PickPage();
		PickPage();
		Do("set Zoom 0.5", "step");
		// Remaining page positions are kept in order so the restored level can be matched item by
		// item.
		Vector3[] left = Pages().Select(p => p.transform.position).ToArray();
		player.position = new Vector3(12, 2, 7);
		Do("press Pause");
		// Start with PlayerPrefs kept acts as a restart, and the checkpoint from Pause brings up
		// the resume prompt.
		Start();
		Assert.Contains("Resume:", OnScreen());
		Do("press Yes", "step");
		Assert.Equal("Level1", Scenes.LevelName());
		Assert.Equal(2, gm.pageCount);
		Assert.Contains("\"2/8\"", OnScreen());
		Assert.Equal(left.Select(p => p.ToString()), Pages().Select(p => p.transform.position.ToString()));
		Assert.Equal(new Vector3(12, 2, 7), player.position);
		Assert.Equal(35, Camera.main.fieldOfView);
		Assert.Equal(1, Time.timeScale);

		Do("press Pause");
		Start();
		// Refusing the prompt discards the checkpoint.
		Do("press No");
		Assert.False(LevelSerializer.CanResume);
		Assert.Contains("Menu:", OnScreen());
	}
}
