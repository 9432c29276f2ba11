/*
 * Checks the menu flow around play: the start screen, settings read at start-up, level locks set
 * by the highest completed level, the Conditions screen, options, credits, help, quit, and the
 * resolution and title buttons. Tests that need saved values write PlayerPrefs before Start,
 * because the base constructor has already wiped them.
 */
using UnityEngine;
using Xunit;

// Jobs 1 to 4 and 26: start-up, level select, options, credits, help, quit, titles, resolution.
public class MenuTests : HostTest
{
	/// <summary>
	/// Key for the highest completed level; unset reads as 0, and then only Level 1 is open.
	/// </summary>
	const string MaxLevel = "MAX_LEVEL_COMPELTED";

	[Fact]
	public void StartUpShowsTheMenuWithContinueDisabledAndRefusesWhatIsNotOnScreen()
	{
		Start();
		string screen = OnScreen();
		Assert.Contains("Menu: [New Game] [Continue (disabled)] \"Continue\" [Options] [Credits] [How to play] [Quit]", screen);
		Assert.DoesNotContain("HUD:", screen);
		// Time is frozen while the menu shows.
		Assert.Equal(0, Time.timeScale);
		Assert.True(gm.talvolioMusic.audio.isPlaying);
		// A disabled button on screen gives this message; a button not on screen gives "no
		// button".
		Assert.Equal("Continue is disabled", game.Run("press Continue"));
		Assert.StartsWith("no button", game.Run("press Pause"));
	}

	[Fact]
	public void SavedSettingsLoadAtStartUpAndReachThePlayerControl()
	{
		PlayerPrefs.SetString("Language", "Spanish");
		PlayerPrefs.SetFloat("SENS", 0.5f);
		PlayerPrefsX.SetBool("LOWRES", true);
		PlayerPrefsX.SetBool("MONOCHROME", true);
		PlayerPrefs.SetInt(MaxLevel, 2);
		Start();
		Assert.Equal("Spanish", gm.languagePopupList.selection);
		// The stored SENS value reaches the player control at start-up.
		Assert.Equal(0.5f, gm.firstPersonControl.sensativity);
		Assert.True(gm.lowResCheckbox.isChecked && gm.monochromeCheckbox.isChecked);
		Assert.Equal(640, UnityEngine.Screen.width);
		Assert.NotNull(Camera.main.GetComponent<GrayscaleEffect>());
		Assert.Equal(2, gm.maxLevelCompleted);
	}

	[Fact]
	public void LockedLevelsCannotBeStartedAndANewLevelStartsAtNightAtOnce()
	{
		Start();
		Do("press New Game");
		Assert.Contains("Level Select: [Level 1] [Level 2] (Level 2 Lock) [Level 3] (Level 3 Lock) [Back]", OnScreen());
		// Locked levels do nothing: after a second the loaded scene is still index 0.
		Do("press Level 2", "press Level 3", "step 1");
		Assert.Equal(0, Application.loadedLevel);
		Do("press Back");
		Assert.Contains("Menu:", OnScreen());
		Do("press New Game", "press Level 1");
		Assert.Contains("Loading: \"Loading...\"", OnScreen());
		Do("step 1");
		Assert.Equal("Level1", Scenes.LevelName());
		// With no completed level there is no Conditions screen, and the level opens at the first
		// cycle colour.
		Assert.Equal(gm.dayCycleColors[0], RenderSettings.fogColor);
	}

	[Fact]
	public void ACompletedLevelAsksForTheConditions()
	{
		PlayerPrefs.SetInt(MaxLevel, 1);
		Start();
		Do("press New Game");
		string screen = OnScreen();
		Assert.DoesNotContain("Level 2 Lock", screen);
		Assert.Contains("Level 3 Lock", screen);
		Do("press Level 1");
		// Once Level 1 is completed, choosing it asks for conditions instead of loading.
		Assert.Contains("Conditions: [Moon] [Sun] [Sun and Moon] [Back]", OnScreen());
		Do("press Back");
		Assert.Contains("Level Select:", OnScreen());
		Do("press Level 1", "press Sun", "step 1");
		Assert.Equal("Level1", Scenes.LevelName());
		// "Sun" starts at cycle colour 2.
		Assert.Equal(gm.dayCycleColors[2], RenderSettings.fogColor);
		Assert.Equal(RenderSettings.fogColor, Camera.main.backgroundColor);

		Start();
		Do("press New Game", "press Level 2", "step 1");
		// The Level 2 button loads the scene named "Level5".
		Assert.Equal("Level5", Scenes.LevelName());
	}

	[Fact]
	public void OptionsSaveWithTheSensitivityFloorAndSurviveARestart()
	{
		Play();
		Face(Named("Sign"));
		Do("press Interact");
		Assert.Equal("The sign reads: Keep out.", gm.notificationLabel.text);
		Do("press Pause", "press Options");
		Assert.Contains("Options: Sensitivity 0.80 Low Resolution [ ] Monochrome [ ] Language <English> [Half Resolution] [OK]", OnScreen());
		Do("set Sensitivity 0.1", "set Language Spanish", "set Low Resolution on", "set Monochrome on");
		Assert.Equal(640, UnityEngine.Screen.width);
		Assert.NotNull(Camera.main.GetComponent<GrayscaleEffect>());
		Do("press OK");
		// 0.1 is stored as 0.2, so sensitivity has a floor of 0.2.
		Assert.Equal(0.2f, gm.firstPersonControl.sensativity);
		Assert.Contains("Menu:", OnScreen());
		Do("press Continue", "press Interact");
		Assert.Equal("El cartel dice: Prohibido el paso.", gm.notificationLabel.text);

		// Without the checkpoint, Start opens the menu rather than the resume prompt.
		PlayerPrefs.DeleteKey("__RESUME__");
		Start();
		Assert.Equal(0.2f, gm.firstPersonControl.sensativity);
		Assert.Equal("Spanish", Localization.instance.currentLanguage);
		Do("press Options");
		Assert.Contains("Sensitivity 0.20 Low Resolution [x] Monochrome [x] Language <Spanish>", OnScreen());
		Do("set Monochrome off", "set Low Resolution off", "set Sensitivity 0.6", "press OK");
		// Switching both off removes the grayscale component and brings the width back to 1280.
		Assert.Null(Camera.main.GetComponent<GrayscaleEffect>());
		Assert.Equal(1280, UnityEngine.Screen.width);
		Assert.Equal(0.6f, PlayerPrefs.GetFloat("SENS"));
	}

	[Fact]
	public void CreditsHelpAndQuitReturnOrEnd()
	{
		Start();
		Do("press Credits");
		Assert.Contains("Credits: \"A game of eight pages in a dark wood.\" [OK]", OnScreen());
		Do("press OK", "press How to play");
		Assert.Contains("Help:", OnScreen());
		Do("press OK", "press Quit");
		Assert.Contains("Quit Confirm: \"Quit the game?\" [Yes] [Cancel]", OnScreen());
		Do("press Cancel");
		Assert.Contains("Menu:", OnScreen());
		// A checkpoint is planted so the confirmed quit can be seen to clear it.
		PlayerPrefs.SetString("__RESUME__", "{}");
		Do("press Quit", "press Yes");
		Assert.True(game.Over);
		Assert.False(LevelSerializer.CanResume);
	}

	[Fact]
	public void TheTitleLoadsMainAndTheResolutionToggles()
	{
		Start();
		Assert.Equal(30, Application.targetFrameRate);
		Do("press Options", "press Half Resolution");
		// Each press toggles the height between 720 and 360.
		Assert.Equal(360, UnityEngine.Screen.height);
		Do("press Half Resolution");
		Assert.Equal(720, UnityEngine.Screen.height);
		Do("press OK", "press New Game", "press Level 1", "step 1", "press Pause");
		// Paused in Level 1, the scene index is 1, and the options still reach the resolution
		// toggle.
		Assert.Equal(1, Application.loadedLevel);
		Do("press Options", "press Half Resolution");
		Assert.Equal(360, UnityEngine.Screen.height);
		// Title goes back to scene 0.
		Do("press OK", "press Title", "step");
		Assert.Equal(0, Application.loadedLevel);
	}
}
