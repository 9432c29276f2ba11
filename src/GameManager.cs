/*
 * Runs a page-collecting first-person game from one controller that lives across scene loads. It
 * owns the menu panels, the settings kept in PlayerPrefs, level selection and loading, and the
 * gameplay loop for each level. Menu handlers pick a level and a lighting condition, a coroutine
 * loads the scene, and OnLevelWasLoaded resets per-level state and sets gameState to Playing.
 * While Playing, Update handles blinking, being held, notifications and debug keys, and
 * FixedUpdate drives the day cycle, flashlight flicker and a static effect based on distance to
 * the object tagged "Slenderman". Collecting every page wins, being held too long loses, and
 * pausing takes a checkpoint that a later start can resume.
 */
using System;
using System.Collections;
using UnityEngine;
using ThinksquirrelSoftware.Utilities;

public class GameManager : MonoBehaviour {
	private static string LANG_KEY = "Language";
	private static string SENS_KEY = "SENS";
	private static string LOWRES_KEY = "LOWRES";
	private static string MONOCHROME_KEY = "MONOCHROME";
	/// <summary>
	/// PlayerPrefs key for the highest completed level; the stored text is used exactly as written,
	/// so existing saves depend on it.
	/// </summary>
	private static string MAX_LEVEL_COMPLETED  = "MAX_LEVEL_COMPELTED";
	
	public bool deletePlayerPrefs;
	public float batteryLevel;
	public int loadedLevel;
	public int maxLevelCompleted;
	public enum Conditions {Night = 0, Day = 1, DayAndNight = 2}
	public TALVOLIOMusic talvolioMusic;
	public Color[] dayCycleColors;
	public TALVOLIOFirstPersonControl firstPersonControl;
	public enum GameState {Playing=0, PlayerWon=1, PlayerLost=2, GameOver=3} ;
	public float headBobAmount = 1.0f;
	public float headBobSpeed = 1.0f;
	public float headBobTimer;
	public float interactDistance = 5;
	public float minSensativity;
	public float notificationDelay;
	public float maxStaticIntensity;
	public float staticDecayRate = 0.9f;
	public float staticIntensity;
	public float exposureFactor;
	public float blinkIntensity;
	public float zoomLevel;
	public GameObject pagePrefab;
	public GameObject player;
	public GameState gameState;
	public GLEffects glEffects;
	public GLScreenBorder glScreenBorder;
	public int escapeTaps;
	public int pageCount;
	/// <summary>
	/// Number of pages that wins a level; IncrementPageCount caps pageCount at this value.
	/// </summary>
	private int pageWinLimit = 8;
	public int tapsNeededToEscape;
	public int timeTick ;
	public int worldTime;
	public Light flashlight;
	public float flashlightJitter;
	public float flashlightIntensity;
	public float flashlightIntensityMax;
	public float batteryLevelDecay;
	public UIButton continueButton;
	public UIButton interactButton;
	public UIButton tapScreenButton;
	public UIButton loseMainMenuButton;
	public UIButton winMainMenuButton;
	public UIButton quitButton;
	public UISprite level2LockSprite;
	public UISprite level3LockSprite;
	public UILabel continueLabel;
	public UILabel notificationLabel;
	public UILabel scoreLabel;
	public UILabel unlockLabel;
	public UIPanel backgroundPanel;
	public UIPanel creditsPanel;
	public UIPanel gameOverLosePanel;
	public UIPanel gameOverWinPanel;
	public UIPanel hudPanel;
	public UIPanel levelSelectPanel;
	public UIPanel loadingPanel;
	public UIPanel menuPanel;
	public UIPanel optionsPanel;
	public UIPanel resumePanel;
	public UIPanel quitConfirmPanel;
	public UIPanel helpPanel;
	public UIPanel conditionsPanel;
	public UIPopupList languagePopupList;
	public UISprite pickUpCursor;
	public UISprite useCursor;
	public UISlider escapeProgressBar ;
	public UISlider sensativitySlider;
	public UISlider sprintProgressBar ;
	public UISlider zoomSlider;	
	public UICheckbox lowResCheckbox;

	public UICheckbox monochromeCheckbox;
	private bool lowRes;
	private bool monochrome;
	private bool canPlayerSeeSlender;
	private bool isGameInProgress;
	private bool prevCanPlayerSeeSlender;
	/// <summary>
	/// Indexed directly by pageCount. The cap at pageWinLimit keeps the index in 0..8, which
	/// matches these nine entries.
	/// </summary>
	private static string[] scoreLabelText = { 
		"0/8", "1/8", "2/8", "3/8", 
		"4/8", "5/8", "6/8", "7/8", 
		"8/8"
	};
	private float distanceToPlayer;
	private float blinkFactor;
	/// <summary>
	/// Time.time at which the notification text is cleared, or -1 when no clear is pending.
	/// </summary>
	private float timeToClearNotification;
	private float cameraMountDist;
	private float sensativity;
	/// <summary>
	/// Time.time when the hold began; Update kills the player once 4 seconds have passed since
	/// then.
	/// </summary>
	private float startTimeHeld;
	private int canPlayerSeeSlenderCnt;
	/// <summary>
	/// Screen size recorded at startup, which low-res mode halves and normal mode restores.
	/// </summary>
	private int origHeight;
	private int origWidth;
	private int timeCnt;
	private Camera mainCamera;
	private Quaternion originalRot;
	/// <summary>
	/// Latest camera raycast result, written every frame by UpdateInteractButton and read later by
	/// OnInteractButtonPressed.
	/// </summary>
	private RaycastHit hit;
	private SlenderBasic slenderBasic;
	private Transform cameraMount;
	private Vector3 originalPos;
	private Vignetting vignetting;
	
	public AudioListener audioListener;
	public AudioClip[] jumpScareAudioClips; 
	public AudioClip[] struggleAudioClips; 
	public AudioClip heartBeat60;
	public AudioClip heartBeat120;
	public AudioClip heartBeat160;			
	public AudioClip deathAudioClip;
	public AudioClip winAudioClip;
	public AudioClip teleportSound;
	public AudioClip foundPageSound;
	public AudioClip heldSound;

	public WeatherGenerator weatherGenerator;

	public bool playerHeldBySlender;
	public float distanceToPlayer2;
	public Vector3 lastCameraMountPos;
	public float maxSpawnDist ;
	public float minSpawnDist ;
	public float farClipPlane ;
	public float minJumpScareDistance ;

	public GameObject heart;
	

	/// <summary>
	/// Sets up the persistent controller, pauses into the menu, and restores saved settings.
	/// </summary>
	private void Start () {
		if ( deletePlayerPrefs) {
			PlayerPrefs.DeleteAll ();
		}
		origWidth = Screen.width;
		origHeight = Screen.height;
		QualitySettings.SetQualityLevel (2);
		// Keeps this object alive across level loads, so OnLevelWasLoaded and the menu handlers
		// keep running on the same instance in gameplay scenes.
		DontDestroyOnLoad (this);
		
		mainCamera = Camera.main;
		mainCamera.farClipPlane = farClipPlane;
		cameraMount = mainCamera.transform.parent;
		lastCameraMountPos = cameraMount.transform.position;	
		
		glEffects = (GLEffects)mainCamera.GetComponent("GLEffects");
		glScreenBorder = (GLScreenBorder)mainCamera.GetComponent("GLScreenBorder");
		blinkFactor = 0;

		PauseGame(true); // To bring up the main menu.
		// GameOver keeps the Playing-only code in Update and the static updates from running while
		// the menu is up.
		gameState = GameState.GameOver;

		// If a checkpoint exists, the resume prompt is shown instead of the main menu.
		if ( LevelSerializer.CanResume) {
			ShowResumePanel();
		} else {
			ShowMenuPanel();
		}

		LoadPlayerPrefs();
		// -1 means no notification is waiting to be cleared.
		timeToClearNotification = -1;
		
	}
	
	/// <summary>
	/// Builds one cull distance per layer for the main camera. Unity supports 32 layers, and a
	/// distance of 0 means the layer uses the camera's far clip plane.
	/// </summary>
	void SetLayerCullDistances() {
		
		float[] distances = new float[32];
		
		
		for( int i = 0; i < distances.Length; i++)
		{
			distances[i] = 0f;
		}
		
		int treeLayer = LayerMask.NameToLayer("Trees");
		Debug.Log("TreeLayer = " + treeLayer );
		// Trees stop rendering beyond 50 units and detail objects beyond 30.
		distances[treeLayer] = 50f;
		
		int detailLayer = LayerMask.NameToLayer("DetailObjects");
		Debug.Log( "DetailObjectsLayer = " + detailLayer );
		distances[detailLayer] = 30f;
		
		mainCamera.layerCullDistances = distances;
			
	}
	
	/// <summary>
	/// Reads saved settings, falling back to these defaults: the system language name, sensitivity
	/// 0.8, low-res and monochrome off, and no completed levels. It then pushes the values into the
	/// UI and applies them.
	/// </summary>
	private void LoadPlayerPrefs() {
		string strLanguage = Application.systemLanguage.ToString();
		
		languagePopupList.selection = PlayerPrefs.GetString(LANG_KEY, strLanguage);
		sensativity = PlayerPrefs.GetFloat(SENS_KEY, 0.8f);
		firstPersonControl.sensativity = sensativity;
		lowRes = PlayerPrefsX.GetBool(LOWRES_KEY, false);
		monochrome = PlayerPrefsX.GetBool(MONOCHROME_KEY, false);
		maxLevelCompleted = PlayerPrefs.GetInt(MAX_LEVEL_COMPLETED, 0);

		lowResCheckbox.isChecked = lowRes;
		monochromeCheckbox.isChecked = monochrome;

		// Applies the saved visual modes right away, because the checkboxes only show their state.
		OnMonochromeActivate(monochrome);
		OnLowResActivate(lowRes);
		
	}

	private void Update() {
		UpdateInteractButton();

		// Regular Gameplay Update Code
		if ( gameState == GameState.Playing) {
			// Blink decay: blinkFactor falls from 1 at 5 per second, so about 0.2 s, and
			// blinkIntensity falls at 2.5 per second, so about 0.4 s. Both can go slightly below
			// zero before they stop.
			glScreenBorder.SetBlinkFactor(blinkFactor);
			if ( blinkFactor > 0) {
				blinkFactor -= 5.0f * Time.deltaTime;
			}
			if (blinkIntensity > 0) {
				blinkIntensity -= 2.5f * Time.deltaTime;
			}

			// Input stays disabled for the whole hold. The hold ends either by escaping through
			// taps or by death after 4 seconds.
			if (playerHeldBySlender) {
				firstPersonControl.acceptInput =false;
				if (startTimeHeld + 4.0f < Time.time) {
					Debug.Log("OK you're dead!");
					PlayerKilledBySlender();
				}
			} else {
				firstPersonControl.acceptInput = true;
			}

			// Update the sprint slider
			Vector3 scale = sprintProgressBar.transform.localScale ;
			// The bar shows sprint by stretching its x scale to sprintValue, so 0.5 gives a
			// half-width bar.
			scale.x = firstPersonControl.sprintValue;
			sprintProgressBar.transform.localScale = scale;
			
			// Debug key presses for easier testing in the Unity editor
			DebugKeys() ;

			// Clear the screen notification text if enough time has passed
			if (timeToClearNotification > -1 && timeToClearNotification < Time.time) {
				// Only runs while Playing, so a pending clear waits until play resumes.
				notificationLabel.text = string.Empty;
				timeToClearNotification = -1;
			}
		}

		// Runs in every state. The combined static and blink effect is clamped, so a value of 0.7
		// plus 0.6 shows as 1.
		glEffects.intensity = Mathf.Clamp(staticIntensity + blinkIntensity, 0.0f, 1.0f);
		
	}
	
	/// <summary>
	/// Fixed-step work: the day/night clock, flashlight flicker and static from the figure's
	/// visibility.
	/// </summary>
	private void FixedUpdate() {
		
		if ( conditions == Conditions.DayAndNight) {
			// timeCnt counts 1..timeTick+1 before it resets, so worldTime advances once every
			// timeTick+1 fixed steps. With timeTick 2, it advances every 3 steps.
			if (( ++timeCnt ) > timeTick){
				timeCnt = 0;
				worldTime ++;
				
				// worldTime wraps within 0..359, so the value given to UpdateFog stays below 1.
				if (worldTime >= 360)
					worldTime = 0;
				
				// Example: worldTime 90 gives 0.25, a quarter of the way through the colour cycle.
				UpdateFog( worldTime / 360.0f);
			}
		}
		
		// Update flashlight and jitter effect
		UpdateFlashlight();

		// Calculate static effects as Slenderman comes into view
		UpdateSlenderman() ;

	}
	
	/// <summary>
	/// Needs slenderBasic, which OnLevelWasLoaded sets. Static builds up or decays depending on
	/// visibility, and a jump scare plays only on the frame the figure first becomes visible.
	/// </summary>
	private void UpdateSlenderman() {
		
		if (slenderBasic != null && gameState == GameState.Playing) {
			distanceToPlayer = slenderBasic.GetDistanceToPlayer();
			canPlayerSeeSlender = slenderBasic.PlayerCanSeeSlenderman();
			
			if (canPlayerSeeSlender) {
				// Static grows with the inverse square of distance. At distance 10 with
				// exposureFactor 1, it adds 0.01 per fixed step; at distance 5, it adds 0.04.
				staticIntensity += (1/(distanceToPlayer*distanceToPlayer))*exposureFactor;
				
				if (staticIntensity > maxStaticIntensity) {
					staticIntensity = maxStaticIntensity;
				}
			} else {
				// Linear decay: with the default staticDecayRate of 0.9, static drops by 0.0009
				// per fixed step.
				staticIntensity -= (staticDecayRate * 0.001f);
				if (staticIntensity < 0) {
					staticIntensity = 0;
				}
			}
			// These are edge checks against the previous step. Example: at distance 5 with
			// minJumpScareDistance 20, the scare plays at volume 0.75; at 20 or more, no scare
			// plays.
			if (canPlayerSeeSlender && !prevCanPlayerSeeSlender) {
				if (distanceToPlayer < minJumpScareDistance) {
					Debug.Log("Slender just came into sight");
					PlayJumpScare(1.0f - distanceToPlayer/minJumpScareDistance);
				}
			} else if (prevCanPlayerSeeSlender && !canPlayerSeeSlender) {
				Debug.Log("Slender just left our sight");
				slenderBasic.SetSlendermanIdle();
			}
			
			float effectiveDist = distanceToPlayer;
			if (effectiveDist > 20) {effectiveDist = 20;} // only use the 20 closest feet
			
			// Flicker strength scales linearly within 20 units. Distance 5 gives a jitter of 0.75,
			// and distance 20 or more gives 0.
			flashlightJitter = 1.0f - (effectiveDist/20.0f);
			prevCanPlayerSeeSlender = canPlayerSeeSlender;
		}
		
	}
	
	/// <summary>
	/// Picks one clip uniformly at random; the upper bound of Random.Range for integers is
	/// exclusive.
	/// </summary>
	private void PlayJumpScare(float volume) {
		audio.PlayOneShot(jumpScareAudioClips[
			UnityEngine.Random.Range(0, jumpScareAudioClips.Length)],
			volume);
	}

	/// <summary>
	/// Switches to the lose state: stops audio, shows the lose panel, clears the resume save, and
	/// turns the camera toward a point 3 units above the figure.
	/// </summary>
	private void PlayerKilledBySlender() {
		audio.Stop();
		// The struggle sounds may have left a random pitch, so pitch is reset before the death
		// clip plays.
		audio.pitch = 1;
		PlayAmbientAudio(false);
		audio.PlayOneShot(deathAudioClip);
		gameState = GameState.PlayerLost;

		isGameInProgress = false;
		HideHUD();
		NGUITools.SetActive (loseMainMenuButton.gameObject, true);
		NGUITools.SetActive (gameOverLosePanel.gameObject, true);
		DeleteResume();
		firstPersonControl.LookUpAtSlenderman(slenderBasic.transform.position + Vector3.up * 3.0f);
		flashlight.spotAngle = 90;
		// A zoom of 0.8 gives a field of view of 60 - 40 = 20 degrees.
		SetZoom(.8f);
		
		CameraShake.Shake();
		Handheld.Vibrate();
		
	}
	
	/// <summary>
	/// Switches to the win state, hides the figure, and records progress if this scene's build
	/// index is at least the stored maximum.
	/// </summary>
	private void PlayerFoundAllPages() {
		audio.Stop();
		PlayAmbientAudio(false);
		slenderBasic.gameObject.SetActive(false);
		// Clearing both effects here matters because Update keeps writing their sum to glEffects
		// after play stops.
		staticIntensity = blinkIntensity = 0;
		HideHUD();
		NGUITools.SetActive(winMainMenuButton.gameObject, true);


		audio.PlayOneShot(winAudioClip);

		gameState = GameState.PlayerWon;
		isGameInProgress = false;
		NGUITools.SetActive( gameOverWinPanel.gameObject, true);
		
		DeleteResume();
		// Progress is stored as Application.loadedLevel, the build index of the current scene. A
		// replay of an earlier scene does not lower it.
		if (Application.loadedLevel >= maxLevelCompleted) {
			maxLevelCompleted = Application.loadedLevel;
			PlayerPrefs.SetInt(MAX_LEVEL_COMPLETED, Application.loadedLevel);
			
			Debug.Log ("maxLevelCompleted: = " + maxLevelCompleted);
			Debug.Log ("Application.levelCount - 1 = " + (Application.levelCount - 1));
			// The unlock label shows when the completed index is below the last scene index. For
			// example, with 4 scenes, index 2 shows the label and index 3 hides it.
			if ( maxLevelCompleted < ( Application.levelCount - 1)) {
				Debug.Log ("Next level unlocked");
				NGUITools.SetActive(unlockLabel.gameObject, true);
			} else if ( maxLevelCompleted == (Application.levelCount - 1)) {
				Debug.Log ("Player completed all 3 levels");
				NGUITools.SetActive(unlockLabel.gameObject, false);
			}
		} else {
			NGUITools.SetActive(unlockLabel.gameObject, false);
		}
	}

	private void ShowLoseMainMenuButton() {
		NGUITools.SetActive(loseMainMenuButton.gameObject, true);
	}
	
	private void ShowWinMainMenuButton() {
		NGUITools.SetActive(winMainMenuButton.gameObject, true);
	}
	
	// Calculates the colour value of a daynight cycle based on how much time has passed.
	void UpdateFog(float value) {
		
		// Interpolates through dayCycleColors as a loop. For example, with 4 colours and a value
		// of 0.375, ndx is 1.5, so the result is halfway between colours 1 and 2. The last segment
		// blends back to colour 0. An empty array leaves the fog unchanged.
		int count = dayCycleColors.Length;
		
		if (count > 0) {
			float ndx = value * dayCycleColors.Length;
			int ndxI = (int)ndx;
			float t = ndx-ndxI;
			
			Color color1 = dayCycleColors[ndxI];
			Color color2 = dayCycleColors[(ndxI+1)%dayCycleColors.Length];
			
			SetFog(Color.Lerp(color1, color2, t ));
		}
		
	}
	
	// Modifies the fog based on a colour. Used internally by UpdateFog()
	void SetFog(Color fogColor) {
		// Background, ambient and fog all get the same colour, so the distance fades into the sky.
		// Linear fog runs from the camera out to 90% of the far clip plane.
		Camera.main.backgroundColor = fogColor ;
		RenderSettings.ambientLight = fogColor;
		RenderSettings.fogColor = fogColor ;
		RenderSettings.fogMode = FogMode.Linear;
		RenderSettings.fogStartDistance = Camera.main.farClipPlane * 0.0f;
		RenderSettings.fogEndDistance = Camera.main.farClipPlane * 0.90f ;
		RenderSettings.fog = true;
	}
	
	// Some debug key presses to help with testing
	private void DebugKeys() {
		// Only runs while Playing. S removes fog and raises the far clip plane, A respawns the
		// figure, P adds a page, and K triggers death.
		if ( Input.GetKeyDown(KeyCode.S)) {
			RenderSettings.fog = false;
			RenderSettings.ambientLight = new Color(1.0f, 1.0f, 1.0f) ;
			Camera.main.farClipPlane = 1000 ; 
		}
		if ( Input.GetKeyDown(KeyCode.A)) {
			GameObject slenderman = GameObject.FindGameObjectWithTag("Slenderman") ;
			SlenderBasic slenderBasic = (SlenderBasic)slenderman.GetComponent("SlenderBasic") ;
			slenderBasic.RespawnSlenderman();
		}
		if ( Input.GetKeyDown(KeyCode.P)) {
			IncrementPageCount();
		}
		if (Input.GetKeyDown(KeyCode.K)){
			PlayerKilledBySlender();
		}	
	}
	
	// Morally questionable code which makes the camera bob when the player character is moving
	private void CameraBob() {
		// Bobs only from horizontal movement: copying y into the last position before measuring
		// leaves vertical motion out of the distance. The sine phase advances with distance moved
		// and resets to 0 when the mount is still.
		Vector3 tempVect = cameraMount.transform.position;
		lastCameraMountPos.y = tempVect.y;
		cameraMountDist = Vector3.Distance(tempVect, lastCameraMountPos);
		lastCameraMountPos = tempVect;
		
		if (cameraMountDist > 0) {
			tempVect.y += Mathf.Sin(headBobTimer) * headBobAmount;
			headBobTimer += headBobSpeed * cameraMountDist * Time.deltaTime;
			mainCamera.transform.position = tempVect;
		} else {
			mainCamera.transform.position = cameraMount.transform.position;
			headBobTimer = 0;
		}
	}
	
	public void Blink() {
		blinkFactor = 1.0f ;
		blinkIntensity = 1.0f;
	}
	
	/// <summary>
	/// Runs every frame. It casts a ray straight out from the camera and shows the interact button
	/// only when the hit is within interactDistance and tagged "InteractiveObject". The object's
	/// cursor type chooses which cursor sprite is shown.
	/// </summary>
	private void UpdateInteractButton() {		
		if( Physics.Raycast(mainCamera.transform.position, mainCamera.transform.forward, out hit)) {
			if ( interactButton == null) {
				Debug.Log("Hmmm we lost the interact button");
			}
			// A hit that is too far away, or that has another tag, hides the button the same way
			// as a miss does.
			if ( hit.distance <= interactDistance && hit.collider.gameObject.tag == "InteractiveObject") {
				InteractiveObject interactive = (hit.collider.gameObject.GetComponent(typeof(InteractiveObject))) as InteractiveObject;
				if ( interactive != null) {
					InteractiveObject.Cursor cursor = interactive.getCursor();
					if ( cursor == InteractiveObject.Cursor.Pickup) {
						NGUITools.SetActive(useCursor.gameObject, false);
						NGUITools.SetActive(pickUpCursor.gameObject, true);
					} else if ( cursor == InteractiveObject.Cursor.Use) {
						NGUITools.SetActive(pickUpCursor.gameObject, false);
						NGUITools.SetActive(useCursor.gameObject, true);
					}
				}
				NGUITools.SetActive(interactButton.gameObject, true);
			} else {
				NGUITools.SetActive(interactButton.gameObject, false);
			}
		} else {
			NGUITools.SetActive(interactButton.gameObject, false);
		}
	}
	
	/// <summary>
	/// Pages are removed from the scene before counting, so the same page cannot be collected
	/// twice.
	/// </summary>
	public void InteractWithPage(GameObject gameObject) {
		Destroy(gameObject);
		IncrementPageCount();
	}
	
	/// <summary>
	/// Order matters: cap the count, refresh the label and heartbeat, check for a win, then respawn
	/// the figure and play the pickup sound at this object's position.
	/// </summary>
	private void IncrementPageCount() {
		pageCount ++;
		if ( pageCount > pageWinLimit) {
			pageCount = pageWinLimit;
		}
		RefreshPageDisplay();
		UpdateHeartbeat();
		// With the cap, a ninth increment leaves pageCount at 8 and runs the win path again.
		if (pageCount == pageWinLimit) {
			PlayerFoundAllPages();
		}
		
		slenderBasic.RespawnSlenderman();			
		AudioSource.PlayClipAtPoint(foundPageSound, transform.position);
	}

	/// <summary>
	/// Heartbeat tempo follows pages found: 0–1 pages are silent, 2–3 use the 60 clip, 4–5 the 120
	/// clip, and 6 or more the 160 clip.
	/// </summary>
	public void UpdateHeartbeat() {
		
		if (pageCount < 2) {
		 	heart.audio.Stop();
		} else if (pageCount == 2 || pageCount == 3) {
			heart.audio.clip = heartBeat60;
			heart.audio.Play();
		} else if (pageCount == 4 || pageCount == 5) {
			heart.audio.clip = heartBeat120;
			heart.audio.Play();
		} else if (pageCount >= 6) {
			heart.audio.clip = heartBeat160;
			heart.audio.Play();
		}
	}
		
	/// <summary>
	/// Fraction of the win limit reached; 4 pages gives 0.5.
	/// </summary>
	public float getPercentPagesFound() {
		return (float)pageCount/(float)pageWinLimit;
	}
	
	/// <summary>
	/// Must follow every change to pageCount, because the label does not update itself.
	/// </summary>
	public void RefreshPageDisplay() {
		scoreLabel.text = scoreLabelText[pageCount] ;
	}
	
	/// <summary>
	/// Starts a hold: shows the tap button and progress bar, and sets the escape target from pages
	/// found.
	/// </summary>
	public void PlayerIsHeld() {
		playerHeldBySlender = true;

		NGUITools.SetActive(tapScreenButton.gameObject, true);
		NGUITools.SetActive(escapeProgressBar.gameObject, true);


		escapeProgressBar.sliderValue = 0;
		escapeTaps = 0;
		startTimeHeld = Time.time;
		// Escaping gets harder as pages are found. 0 pages need 1 tap, and 3 pages need 7.
		tapsNeededToEscape = pageCount * 2 + 1;
	}
	
	/// <summary>
	/// Ends a hold. The figure is looked up again by tag and respawned elsewhere.
	/// </summary>
	private void PlayerEscaped() {
		playerHeldBySlender = false;

		NGUITools.SetActive(tapScreenButton.gameObject, false);
		NGUITools.SetActive(escapeProgressBar.gameObject, false);
		
		GameObject slenderman = GameObject.FindGameObjectWithTag("Slenderman");
		Debug.Log(slenderman);
		SlenderBasic slenderBasic = (SlenderBasic) slenderman.GetComponent("SlenderBasic");
		slenderBasic.RespawnSlenderman();
	}

	void OnTapScreenButtonPressed() {
		escapeTaps ++;
		// Progress is a fraction of the target; 3 of 7 taps sets the slider to about 0.43.
		escapeProgressBar.sliderValue = (float)escapeTaps/(float)tapsNeededToEscape;
		if ( escapeTaps >= tapsNeededToEscape) {
			audio.pitch = 1;
			audio.PlayOneShot(struggleAudioClips[UnityEngine.Random.Range(0, struggleAudioClips.Length)]);
			PlayerEscaped();
		} else if (audio.isPlaying == false){
			audio.pitch = UnityEngine.Random.Range(0.8f, 1.2f);
			audio.PlayOneShot(struggleAudioClips[UnityEngine.Random.Range(0, struggleAudioClips.Length)]);
		}
	}
	
	// This is called when the gameplay scene is loaded.
	void OnLevelWasLoaded(int level) {
		// Resets all per-level state after a scene load, places the player and pages, finds the
		// figure, and switches to Playing. The lighting set here depends on the chosen condition.
		ShowHUD();
		RandomlyPlacePlayer();
		
		isGameInProgress = true;
		canPlayerSeeSlender = false;
		prevCanPlayerSeeSlender = true; // No jumpscares if Slender is in view when level starts.
		staticIntensity = 0;
		blinkFactor = 0;
		
		SetZoom(0);
		zoomSlider.sliderValue = 0;
		
		pageCount = 0;
		RefreshPageDisplay();
		
		flashlight.spotAngle = 60;
		flashlightJitter = 0;
		// Temporary value; PlayerIsHeld replaces it from the page count when a hold begins.
		tapsNeededToEscape = 4;
		
		worldTime = 0;
		timeCnt = 0;
		
		// Starts the day cycle at the first colour; the condition check further down can override
		// this.
		UpdateFog(0);
		
		flashlight.enabled = true;
		
		RandomlyPlacePages();
		
		Handheld.StopActivityIndicator();		

		gameState = GameState.Playing;
		firstPersonControl.sprintValue = 1.0f;
		firstPersonControl.ResetCamera();
		
		playerHeldBySlender = false;
		audio.pitch = 1;
		NGUITools.SetActive(tapScreenButton.gameObject, false);
		NGUITools.SetActive(escapeProgressBar.gameObject, false);
		GameObject slenderman = GameObject.FindGameObjectWithTag("Slenderman") ;
		slenderBasic = (SlenderBasic)slenderman.GetComponent("SlenderBasic") ;
		
		
		// Try to unpause the time so PauseGame() works properly
		PauseGame(true);
		// The net effect of the two pause calls is timeScale 1, audio unpaused and menu music
		// paused.
		PauseGame(false);
		
		// Runs after the figure lookup, once mainCamera is set from Start.
		SetLayerCullDistances();

		// Day uses the midpoint colour and Night the first one. DayAndNight keeps the value set
		// earlier and lets FixedUpdate advance it.
		if (conditions == Conditions.Day) {
			
			UpdateFog(0.5f);
			
		} else if (conditions == Conditions.Night) {
			
			UpdateFog(0);
			
        }
		
		UpdateHeartbeat();

		weatherGenerator.RandomRain();
		loadedLevel = Application.loadedLevel;
	}

	/// <summary>
	/// Loading runs as a coroutine so the UI can update between steps.
	/// </summary>
	private void LoadNewLevel(string name) {
		StartCoroutine(LoadLevel(name));
	}
	
	/// <summary>
	/// Starts the activity indicator and swaps the menu for the loading panel, waiting a frame
	/// between steps. It then loads the scene, asynchronously when a Pro licence is present and
	/// synchronously otherwise. OnLevelWasLoaded takes over after the scene loads.
	/// </summary>
	private IEnumerator LoadLevel(string name) {
		Debug.Log("Loading " + name);
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
		Handheld.StartActivityIndicator();	
		yield return new WaitForSeconds(0);// to let the opposite end start its activity indicator
		NGUITools.SetActive(menuPanel.gameObject, false);
		NGUITools.SetActive(loadingPanel.gameObject, true);
		yield return null;
		if (Application.HasProLicense()) {
			AsyncOperation async = Application.LoadLevelAsync(name);
			while (!async.isDone) {
				yield return null;
			}
		} else {
			Application.LoadLevel(name);
		}
		yield return null;
				
	}
	
	/// <summary>
	/// Places one page for each object tagged "PageSpawn", at a random point inside that object's
	/// collider bounds.
	/// </summary>
	private void RandomlyPlacePages() {
		GameObject[] spawns = GameObject.FindGameObjectsWithTag("PageSpawn");
		Debug.Log("Found " + spawns.Length + " pageSpawns");
		for (int i = 0; i < spawns.Length; i++) {
			GameObject obj = spawns[i] ;
			Vector3 min = obj.collider.bounds.min;
			Vector3 max = obj.collider.bounds.max;
			Vector3 ran = new Vector3(UnityEngine.Random.Range(min.x, max.x),
			                          UnityEngine.Random.Range(min.y, max.y),
			                          UnityEngine.Random.Range(min.z, max.z));
			
			Terrain terrain = Terrain.activeTerrain ;
			if (terrain != null) {
				// The random height is replaced with the terrain height plus 1, so pages sit just
				// above the ground. Without an active terrain, no page is placed for that spawn.
				float height = terrain.SampleHeight(ran);
				ran.y = height + 1.0f;
				Instantiate(pagePrefab, ran, Quaternion.identity);
			} else {
				Debug.LogError("No Terrain found!");
			}
		}
		
	}
	
	/// <summary>
	/// Chooses a random object tagged "Respawn" and moves the player to it, using its rotation.
	/// Nothing happens if none exist.
	/// </summary>
	private void RandomlyPlacePlayer() {
		GameObject[] spawns = GameObject.FindGameObjectsWithTag("Respawn");
		if (spawns.Length > 0 ) {
			Transform t = spawns[UnityEngine.Random.Range(0, spawns.Length)].transform;// random index between 0 and points.length-1
			
			if (spawns.Length > 0) {
				NavMeshHit navHit ;
				
				// Snaps the spawn point onto the nearest NavMesh position within 100 units across
				// all areas (-1 mask). The player then goes 1 unit above that point.
				NavMesh.SamplePosition(t.position, out navHit, 100.0f, -1);
				
				player.transform.position = navHit.position + (Vector3.up * 1.0f);
				player.transform.rotation= t.rotation ;
			}
		}
	}
	
	
	
	/// <summary>
	/// Main menu: hides every other panel. Continue is only enabled while a game is in progress,
	/// and Quit is hidden on Android.
	/// </summary>
	private void ShowMenuPanel() {

		NGUITools.SetActive(backgroundPanel.gameObject, true);
		NGUITools.SetActive(menuPanel.gameObject, true);
		NGUITools.SetActive(hudPanel.gameObject, false);
		NGUITools.SetActive(creditsPanel.gameObject, false);
		NGUITools.SetActive(optionsPanel.gameObject, false);
		NGUITools.SetActive(loadingPanel.gameObject, false);
		NGUITools.SetActive(levelSelectPanel.gameObject, false);
		NGUITools.SetActive(gameOverWinPanel.gameObject, false);
		NGUITools.SetActive(gameOverLosePanel.gameObject, false);
		NGUITools.SetActive(resumePanel.gameObject, false);
		NGUITools.SetActive(quitConfirmPanel.gameObject, false);
		NGUITools.SetActive(helpPanel.gameObject, false);
		NGUITools.SetActive(conditionsPanel.gameObject, false);

		if ( isGameInProgress ) {
			continueButton.isEnabled = true;
			continueLabel.color = Color.white ;
		} else {
			continueButton.isEnabled = false;
			continueLabel.color = Color.grey;
		}

		if ( Application.platform == RuntimePlatform.Android) {
			NGUITools.SetActive(quitButton.gameObject, false);
		} else {
			NGUITools.SetActive(quitButton.gameObject, true);
		}

	}

	private void ShowHelpPanel() {
		NGUITools.SetActive(helpPanel.gameObject, true);
		NGUITools.SetActive(menuPanel.gameObject, false);
	}

	private void ShowQuitConfirmPanel() {
		NGUITools.SetActive(menuPanel.gameObject, false);
		NGUITools.SetActive(quitConfirmPanel.gameObject, true);
	}

	private void OnConfirmQuitButtonPressed() {
		DeleteResume();
		Application.Quit();
	}

	private void OnConfirmCancelButtonPressed() {
		ShowMenuPanel();
	}

	/// <summary>
	/// Resume prompt: shows only the background and the resume panel.
	/// </summary>
	private void ShowResumePanel() {
		NGUITools.SetActive(backgroundPanel.gameObject, true);
		NGUITools.SetActive(menuPanel.gameObject, false);
		NGUITools.SetActive(hudPanel.gameObject, false);
		NGUITools.SetActive(creditsPanel.gameObject, false);
		NGUITools.SetActive(optionsPanel.gameObject, false);
		NGUITools.SetActive(loadingPanel.gameObject, false);
		NGUITools.SetActive(levelSelectPanel.gameObject, false);
		NGUITools.SetActive(gameOverWinPanel.gameObject, false);
		NGUITools.SetActive(gameOverLosePanel.gameObject, false);
		NGUITools.SetActive(resumePanel.gameObject, true);

	}
	
	/// <summary>
	/// Unpauses and shows the HUD. The tap button and escape bar come back only if a hold was in
	/// progress, which keeps a paused hold visible when play continues.
	/// </summary>
	private void ShowHUD() {
		PauseGame(false);
		NGUITools.SetActive(hudPanel.gameObject, true);
		NGUITools.SetActive(menuPanel.gameObject, false);
		NGUITools.SetActive(creditsPanel.gameObject, false);
		NGUITools.SetActive(backgroundPanel.gameObject, false);
		NGUITools.SetActive(loadingPanel.gameObject, false);
		NGUITools.SetActive(resumePanel.gameObject, false);
		NGUITools.SetActive(conditionsPanel.gameObject, false);

		NGUITools.SetActive(interactButton.gameObject, false);
		NGUITools.SetActive(tapScreenButton.gameObject, playerHeldBySlender);
		NGUITools.SetActive(escapeProgressBar.gameObject, playerHeldBySlender);
		notificationLabel.text = string.Empty;
	}
	
	/// <summary>
	/// Hides all HUD parts and overlays, leaving the end-of-game panels for the callers to show.
	/// </summary>
	private void HideHUD() {
		NGUITools.SetActive(hudPanel.gameObject, false);
		NGUITools.SetActive(menuPanel.gameObject, false);
		NGUITools.SetActive(creditsPanel.gameObject, false);
		NGUITools.SetActive(backgroundPanel.gameObject, false);
		NGUITools.SetActive(loadingPanel.gameObject, false);
		NGUITools.SetActive(resumePanel.gameObject, false);

		NGUITools.SetActive(interactButton.gameObject, false);
		NGUITools.SetActive(tapScreenButton.gameObject, false);
		NGUITools.SetActive(escapeProgressBar.gameObject, false);
		notificationLabel.text = string.Empty;
	}
	
	private void ShowCreditsPanel() {
		
		NGUITools.SetActive(backgroundPanel.gameObject, true);
		NGUITools.SetActive(menuPanel.gameObject, false);
		NGUITools.SetActive(hudPanel.gameObject, false);
		NGUITools.SetActive(creditsPanel.gameObject, true) ;
	}
	
	private void ShowOptionsPanel() {
		
		NGUITools.SetActive(backgroundPanel.gameObject, true);
		NGUITools.SetActive(menuPanel.gameObject, false);
		NGUITools.SetActive(hudPanel.gameObject, false);
		NGUITools.SetActive(optionsPanel.gameObject, true);
		
		sensativitySlider.sliderValue = sensativity ;
	}

	/// <summary>
	/// Level select: level 2 unlocks once maxLevelCompleted is at least 1, and level 3 once it is
	/// at least 2.
	/// </summary>
	private void ShowLevelSelectPanel() {
		NGUITools.SetActive(hudPanel.gameObject, false);
		NGUITools.SetActive(menuPanel.gameObject, false);
		NGUITools.SetActive(creditsPanel.gameObject, false);
	
		NGUITools.SetActive(conditionsPanel.gameObject, false);
		NGUITools.SetActive(backgroundPanel.gameObject, true);
		NGUITools.SetActive(levelSelectPanel.gameObject, true);
		
		if ( maxLevelCompleted >= 1) {
			NGUITools.SetActive(level2LockSprite.gameObject, false);
		} else {
			NGUITools.SetActive(level2LockSprite.gameObject, true);
		}
		
		if (maxLevelCompleted >= 2) {
			NGUITools.SetActive(level3LockSprite.gameObject, false);
		} else {
			NGUITools.SetActive(level3LockSprite.gameObject, true);
		}
	}
	
	private void ShowConditionsPanel() {
		
		NGUITools.SetActive(hudPanel.gameObject, false);
		NGUITools.SetActive(menuPanel.gameObject, false);
		NGUITools.SetActive(creditsPanel.gameObject, false);
		NGUITools.SetActive(levelSelectPanel.gameObject, false);
		NGUITools.SetActive(backgroundPanel.gameObject, true);
		NGUITools.SetActive(conditionsPanel.gameObject, true);
	}
	
	private void OnLevelSelectBackButtonPressed() {
		Debug.Log("OnLevelSelectBackButtonPressed");
		ShowMenuPanel();
	}

	private void OnConditionsBackButtonPressed() {
		Debug.Log("OnConditionsBackButtonPressed");
		ShowLevelSelectPanel();
	}
	
	private void OnNewGameButtonPressed() {
		Debug.Log("OnNewGameButtonPressed");
		ShowLevelSelectPanel();
	}
	
	/// <summary>
	/// Takes the checkpoint before pausing, because Snapshot needs a timeScale above 0.
	/// </summary>
	private void OnPauseButtonPressed() {
		Debug.Log("OnPauseButtonPressed");
		Snapshot();
		PauseGame(true);
		ShowMenuPanel() ;
		
	}
	
	private void OnCreditsButtonPressed() {
		Debug.Log("OnCreditsButtonPressed");
		ShowCreditsPanel();
	}

	private void OnCreditsOKButtonPressed() {
		Debug.Log("OnCreditsOKButtonPressed");
		ShowMenuPanel();
	}
	
	private void OnOptionsButtonPressed() {
		Debug.Log("OnOptionsButtonPressed");
		ShowOptionsPanel();
	}
	
	/// <summary>
	/// Leaving the lose screen clears the static effects, since Update keeps applying their sum to
	/// the screen.
	/// </summary>
	private void OnLoseMainMenuButtonPressed() {
		staticIntensity = 0;
		glEffects.intensity = 0;
		blinkIntensity = 0;
		audio.Stop();
		PauseGame(true);
		ShowMenuPanel();
	}
	
	// OPTIONS: This is called when the "OK" button on the option panel is pressed
	private void OnOptionsOKButtonPressed() {
		// Saves language and sensitivity and applies them at once. Sensitivity below
		// minSensativity is raised to that minimum.
		Localization.instance.currentLanguage = languagePopupList.selection;
		PlayerPrefs.SetString(LANG_KEY, languagePopupList.selection);
		
		sensativity = sensativitySlider.sliderValue;
		
		if(sensativity < minSensativity) {
			sensativity = minSensativity;
		}
		
		PlayerPrefs.SetFloat(SENS_KEY, sensativity);
		
		firstPersonControl.sensativity = sensativity ;
		
		// Only the checkbox states are stored here; LoadPlayerPrefs reads them back and applies
		// them.
		PlayerPrefsX.SetBool(LOWRES_KEY, lowResCheckbox.isChecked);
		PlayerPrefsX.SetBool(MONOCHROME_KEY, monochromeCheckbox.isChecked);
		
		ShowMenuPanel();
	}	
	
	private void OnLanguageSelectionChange( string selectedItem) {
	}
	
	private void OnSensativitySliderChange(float value) {
	}
	
	private void OnContinueButtonPressed() {
		ShowHUD();
		PauseGame(false);
	}
	
	private void OnQuitButtonPressed() {
		Debug.Log("OnQuitButtonPressed");
		ShowQuitConfirmPanel();
	}
	
	private void OnInteractButtonPressed() {
		// Uses the hit stored by the last UpdateInteractButton. The target gets an "Interact"
		// message with this GameObject, and a localized notification appears if the object has a
		// localize tag.
		hit.collider.gameObject.SendMessage("Interact", gameObject, SendMessageOptions.DontRequireReceiver);
		InteractiveObject interactive = (hit.collider.gameObject.GetComponent(typeof(InteractiveObject))) as InteractiveObject;
		if ( interactive != null) {
			string localizeTag = interactive.getLocalizeTag();
			if ( localizeTag != null) {
				DisplayNotification(Localization.Localize(localizeTag));
			}
		}
	}

	private void OnZoomSliderChange(float value) {
		SetZoom(value);
	}

	private void UpdateFlashlight() {
		// Random flicker: with max 2 and jitter 0.75, the base intensity falls anywhere from 0.5
		// to 2 before scaling. With zero jitter it stays steady at the maximum.
		flashlight.intensity = (flashlightIntensityMax - UnityEngine.Random.Range(0,flashlightIntensityMax * flashlightJitter)) * flashlightIntensity;
		// Decays exponentially each fixed step; with a factor of 0.999, the level drops to about
		// 37% after 1000 steps.
		batteryLevel *= batteryLevelDecay;
	}
	
	private void OnFlashlightButtonPressed() {
		if ( flashlight.enabled) {
			flashlight.enabled = false;
		} else {
			flashlight.enabled = true;
		}
	}
	
	private void OnCameraButtonPressed() {
		int pictureNumber = PlayerPrefs.GetInt("PictureNumber", 1);
		// The persistent counter is zero-padded to 8 digits, so 1 becomes "Slender Man
		// 00000001.png". The counter then increments for the next shot.
		string filepath = "Slender Man " + pictureNumber.ToString( "D8" ) + ".png";
		Application.CaptureScreenshot(filepath );
		Debug.Log("OnCameraButtonPressed: " + filepath);
		PlayerPrefs.SetInt("PictureNumber", pictureNumber + 1);
	}
	
	/// <summary>
	/// Scene name chosen by the level buttons and read by the condition handlers when loading.
	/// </summary>
	private string levelToLoadName;
	
	private void OnLevel1SelectPressed() {
		levelToLoadName = "Level1";
		LoadGameOrShowConditions(1);
	}
	
	/// <summary>
	/// Locked until maxLevelCompleted reaches 1; the scene it loads is "Level5".
	/// </summary>
	private void OnLevel2SelectPressed() {
		if ( maxLevelCompleted >= 1) {
			levelToLoadName = "Level5";
			LoadGameOrShowConditions(2);
		}
	}
	
	private void OnLevel3SelectPressed() {
		if (maxLevelCompleted >= 2) {
			levelToLoadName = "Level4";
			LoadGameOrShowConditions(3);
		}
	}
	
	/// <summary>
	/// A level above maxLevelCompleted skips the conditions panel and starts at Night. For example,
	/// with maxLevelCompleted 0, level 1 starts at once, while with 1, level 1 shows the choices.
	/// </summary>
	private void LoadGameOrShowConditions(int level) {
		if (level > maxLevelCompleted) {
			NGUITools.SetActive(levelSelectPanel.gameObject, false);
			OnMoonButtonPressed();
		} else {
			ShowConditionsPanel();
		}
	}
	
	/// <summary>
	/// Lighting mode chosen before loading. FixedUpdate and OnLevelWasLoaded read it.
	/// </summary>
	private Conditions conditions;
	
	/// <summary>
	/// Each condition button hides the conditions panel, records its mode and loads
	/// levelToLoadName.
	/// </summary>
	private void OnMoonButtonPressed() {
		NGUITools.SetActive(conditionsPanel.gameObject, false);
		conditions = Conditions.Night;
		
		LoadNewLevel(levelToLoadName);
		
	}
	
	private void OnSunButtonPressed() {
		NGUITools.SetActive(conditionsPanel.gameObject, false);
		conditions = Conditions.Day;
		
		LoadNewLevel(levelToLoadName);
	}
	
	private void OnSunMoonButtonPressed() {
		NGUITools.SetActive(conditionsPanel.gameObject, false);
		conditions = Conditions.DayAndNight;
		
		LoadNewLevel(levelToLoadName);
	}
	
	/// <summary>
	/// Maps zoom 0..1 to a field of view of 60..10 degrees; 0.5 gives 35. Values outside that range
	/// are clamped.
	/// </summary>
	private void SetZoom(float value){
		zoomLevel = value;
		float fov = 60 - 50 * value;
		fov = Mathf.Clamp(fov, 10, 60);
		
		if ( mainCamera != null) {
			mainCamera.fieldOfView = fov;
		} else {
			Debug.Log("mainCamera is null");
		}
		
	}
	
	/// <summary>
	/// Pausing stops time and all AudioListener output and starts the menu music; unpausing
	/// reverses all three.
	/// </summary>
	private void PauseGame(bool state) {
		if ( state) {
			Time.timeScale = 0.0f;
			AudioListener.pause = true;
			talvolioMusic.PlayMenuMusic();
		} else {
			Time.timeScale = 1.0f;
			AudioListener.pause = false;
			talvolioMusic.PauseMenuMusic();
		}
		
	}
	
	/// <summary>
	/// Starts or stops every AudioSource on objects tagged "AmbientAudio".
	/// </summary>
	private void PlayAmbientAudio(bool state) {
		GameObject[] ambientSpeakers = GameObject.FindGameObjectsWithTag("AmbientAudio") ;
		for (int i = 0; i < ambientSpeakers.Length; i++) {
			if (state) {
				ambientSpeakers[i].audio.Play();
			} else {
				ambientSpeakers[i].audio.Stop();
			}
		}
	}
	
	/// <summary>
	/// Rebuilds the view from restored fields: page label, zoom slider and camera, unpaused time,
	/// and saved settings.
	/// </summary>
	private void OnDeserialized() {
		RefreshPageDisplay();
		zoomSlider.sliderValue = zoomLevel;
		SetZoom(zoomLevel);
		PauseGame(false);
		LoadPlayerPrefs();
	}
	
	private void OnLowResActivate( bool state) {
		// Fallback for when no original size has been recorded yet.
		if ( origWidth == 0 && origHeight == 0) {
			origWidth = Screen.width;
			origHeight = Screen.height;
		}

		if ( state) {
			// Low-res mode halves the recorded size in fullscreen, so 1280×720 becomes 640×360.
			Screen.SetResolution(origWidth / 2, origHeight / 2, true);
		} else {
			Screen.SetResolution(origWidth, origHeight, true);
		}
	}
	
	private void OnMonochromeActivate( bool state) {
		GrayscaleEffect grayScaleEffect = null;
		// Removes any existing grayscale component before adding and enabling a fresh one. Turning
		// the mode off only removes the component.
		if ( state ) {
			Debug.Log ("OnMonochromeActive: " + state);
			grayScaleEffect = Camera.main.gameObject.GetComponent(typeof(GrayscaleEffect)) as GrayscaleEffect;
			Destroy(grayScaleEffect);
			grayScaleEffect = (GrayscaleEffect)(Camera.main.gameObject.AddComponent(typeof(GrayscaleEffect)));
			grayScaleEffect.enabled = true;
		} else {
			grayScaleEffect = Camera.main.gameObject.GetComponent(typeof(GrayscaleEffect)) as GrayscaleEffect;
			Destroy(grayScaleEffect);
			
		}
		
	}
	
	/// <summary>
	/// Declining to resume drops the checkpoint and returns to a menu with Continue disabled.
	/// </summary>
	private void OnResumeNoPressed() {
		isGameInProgress = false;
		DeleteResume();
		ShowMenuPanel();
	}
	
	private void OnResumeYesPressed() {
		Resume();
	}
	
	private void OnHowToPlayButtonPressed() {
		ShowHelpPanel();
	}
	
	private void OnHelpOKButtonPressed() {
		ShowMenuPanel();
	}
	
	/// <summary>
	/// Removes the saved "__RESUME__" entry and writes the change at once. It is called on a loss,
	/// a win, a confirmed quit and a declined resume.
	/// </summary>
	private void DeleteResume() {
		PlayerPrefs.DeleteKey("__RESUME__");
		PlayerPrefs.Save();
	}
	
	
	/// <summary>
	/// Going to the background takes a checkpoint and pauses. Returning stays paused and offers the
	/// resume prompt if a checkpoint exists.
	/// </summary>
	private void OnApplicationPause(bool state){
		if ( state ) {
			Snapshot();
			PauseGame(true);
		} else {
			PauseGame(true);
			if ( LevelSerializer.CanResume) {
				ShowResumePanel();
			}
		}
	}
	
	private void Snapshot() {
		// Checkpoints only during active, unpaused play. The transient hold and interact controls
		// are hidden before the checkpoint is taken.
		if ( isGameInProgress && Time.timeScale > 0 && gameState == GameState.Playing) {
			NGUITools.SetActive(interactButton.gameObject, false);
			NGUITools.SetActive(tapScreenButton.gameObject, false);
			NGUITools.SetActive(escapeProgressBar.gameObject, false);
			LevelSerializer.Checkpoint();
		}
	}
	
	private void Resume() {
		StartCoroutine(ResumeWithStatusIndicator());
	}
	
	/// <summary>
	/// Starts the activity indicator, resumes from the checkpoint if one is available, then yields
	/// once.
	/// </summary>
	private IEnumerator ResumeWithStatusIndicator(){
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
		Handheld.StartActivityIndicator();
		if ( LevelSerializer.CanResume) {
			LevelSerializer.Resume();
		}
		yield return null;
	}
	
	// Display a text on the screen-
	public void DisplayNotification(string text) {
		// The text clears after notificationDelay seconds; Update checks the deadline while
		// Playing.
		notificationLabel.text = text;
		timeToClearNotification = Time.time + notificationDelay;
	}
	
}
