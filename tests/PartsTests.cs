/*
 * Drives single components directly rather than through the menus: the static effect and its
 * sound, screen border and map blink bars, the menu music and other sounds, rain, the objects that
 * follow the camera, and the static helpers in TALVOLIOUtils and PlayerPrefsX. Most steps set a
 * field or call a method on a live component, then step the game so Update runs before the check.
 */
using UnityEngine;
using Xunit;

// Jobs 22 to 25 and 27: the screen effects, the sound parts, the weather, the followers of
// things and the utilities.
public class PartsTests : HostTest
{
	[Fact]
	public void TheStaticPlaysItsSoundOnlyWhileOnAndTheBordersBlink()
	{
		Play();
		GLEffects effects = gm.glEffects;
		// Static is still off, so no sound plays.
		Do("step");
		Assert.False(effects.audio.isPlaying);
		creature.StartStatic();
		gm.staticIntensity = 0.6f;
		Do("step");
		Assert.True(effects.audio.isPlaying && effects.audio.loop);
		Assert.Equal("static", effects.audio.clip.name);
		// The jitter keeps the intensity between half and all of 0.6, and that value becomes the
		// volume.
		Assert.InRange(effects.jitteredIntensity, 0.3f, 0.6f);
		Assert.Equal(effects.jitteredIntensity, effects.audio.volume);
		// Clearing the material does not stop the sound; switching on off does.
		effects.staticMaterial = null;
		Do("step");
		Assert.True(effects.audio.isPlaying);
		effects.on = false;
		Do("step");
		Assert.False(effects.audio.isPlaying);

		// The asserted values fit y1 = factor/2 and y2 = 1 − y1: 0.4 gives 0.2 and 0.8.
		gm.glScreenBorder.SetBlinkFactor(0.4f);
		Assert.Equal(0.2f, gm.glScreenBorder.y1, 5);
		Assert.Equal(0.8f, gm.glScreenBorder.y2, 5);
		// After Blink and one step, y1 reaches the midline at 0.5.
		gm.Blink();
		Do("step");
		Assert.Equal(0.5f, gm.glScreenBorder.y1, 5);
		GLBlink bars = Named("Map Camera").GetComponent<GLBlink>();
		Assert.Equal(0.15f, Private<float>(bars, "y1"), 5);
		Assert.Equal(0.85f, Private<float>(bars, "y2"), 5);
	}

	[Fact]
	public void SoundPartsPlayAsTheGameGoes()
	{
		Start();
		GameObject second = new GameObject("Music 2");
		second.AddComponent<TALVOLIOMusic>();
		Do("step");
		// The second music object is gone after a step; Unity's == reports a destroyed object as
		// null.
		Assert.True(second == null);
		Do("press New Game", "press Level 1", "step 1");
		Assert.False(gm.talvolioMusic.audio.isPlaying);
		Assert.True(Named("Wind").audio.isPlaying);
		Do("press Pause");
		Assert.True(gm.talvolioMusic.audio.isPlaying);
		Assert.False(Named("Wind").audio.isPlaying);
		AudioSource uiSound = Named("UI Sound").audio;
		uiSound.clip = new AudioClip("click");
		// The UI sound plays while paused, with time frozen.
		uiSound.Play();
		Assert.True(uiSound.isPlaying);
		Do("press Continue");

		HearbeatGenerator heart = Named("Heartbeat Generator").GetComponent<HearbeatGenerator>();
		// 120 beats a minute is one beat every 0.5 s: stopped, it is silent at 0.4 s and plays
		// again by 0.6 s.
		heart.SetBeatsPerMinute(120);
		heart.SetVolume(0.3f);
		heart.audio.Stop();
		Do("step 0.4");
		Assert.False(heart.audio.isPlaying);
		Do("step 0.2");
		Assert.True(heart.audio.isPlaying);
		Assert.Equal(0.3f, heart.audio.volume);
		// Driving the generator directly leaves gm.heart silent, since no pages are held.
		Assert.False(gm.heart.audio.isPlaying);

		// Four units on -x from the rocks, the player moves 2 towards them, and the last footstep
		// clip starts with "hard"; after 20 units along z it starts with "grass".
		player.position = Named("Rocks").transform.position + new Vector3(-4, 0, 0);
		player.GetComponent<CharacterController>().Move(new Vector3(2, 0, 0));
		Do("step");
		Assert.StartsWith("hard", player.audio.lastOneShot.name);
		player.GetComponent<CharacterController>().Move(new Vector3(0, 0, 20));
		Do("step");
		Assert.StartsWith("grass", player.audio.lastOneShot.name);
	}

	[Fact]
	public void RainPicksItsClipByIntensity()
	{
		Play();
		WeatherGenerator rain = gm.weatherGenerator;
		// SetRain is reached by reflection; intensity 1 picks rainHeavy with emission 1000, and
		// 0.5 picks rainMedium.
		Invoke(rain, "SetRain", 1f);
		Assert.Equal("rainHeavy", rain.audio.clip.name);
		Assert.Equal(1000, rain.particleSystem.emissionRate);
		Invoke(rain, "SetRain", 0.5f);
		Assert.Equal("rainMedium", rain.audio.clip.name);
		Assert.True(rain.audio.isPlaying);
	}

	[Fact]
	public void FollowersOfThingsFollow()
	{
		Start();
		Assert.Equal(10, RenderSettings.fogStartDistance);
		Assert.Equal(new Color(0.02f, 0.02f, 0.05f).ToString(), RenderSettings.fogColor.ToString());
		Camera map = Named("Map Camera").GetComponent<Camera>();
		// The map camera takes the top-left quarter of the screen.
		Assert.True(map.rect == new Rect(0, 0.75f, 0.25f, 0.25f));
		Assert.Equal(0.25f, map.orthographicSize, 5);
		GameObject kept = gm.player;
		Do("press New Game", "press Level 1", "step 1");
		// The player object is kept through the level load.
		Assert.Same(kept, gm.player);
		Transform camera = Camera.main.transform;
		Assert.Equal(camera.position, Named("SkyBox").transform.position);
		Assert.Equal(camera.position, gm.flashlight.transform.position);
		Assert.Equal(camera.rotation.eulerAngles, gm.flashlight.transform.rotation.eulerAngles);
		GameObject crow = Named("Crow");
		Assert.Same(camera, crow.GetComponent<Navigator>().Target);
		float far = Vector3.Distance(crow.transform.position, camera.position);
		Do("step 1");
		// In one second the crow must close more than a unit on the camera.
		Assert.True(Vector3.Distance(crow.transform.position, camera.position) < far - 1);
		float turned = Named("Windmill").transform.eulerAngles.z;
		Do("step 1");
		// The windmill turns 30 degrees a second, checked to one decimal place.
		Assert.Equal(30, Named("Windmill").transform.eulerAngles.z - turned, 1);
		Assert.NotNull(Named("Deer").GetComponent<NavMeshAgent>());
	}

	[Fact]
	public void UtilitiesMeasureAndPlace()
	{
		Play();
		GameObject probe = new GameObject("Probe");
		Transform t = probe.transform;
		// Probe at the origin facing +z: at z 10, x 4 is inside the 45 check and x 6 outside, so
		// its half-width there lies between 4 and 6.
		Assert.True(TALVOLIOUtils.isPointInSimpleFrustum45(t, new Vector3(4, 0, 10)));
		Assert.False(TALVOLIOUtils.isPointInSimpleFrustum45(t, new Vector3(6, 0, 10)));
		Assert.True(TALVOLIOUtils.isPointInSimpleFrustum90(t, new Vector3(6, -9, 10)));
		Assert.False(TALVOLIOUtils.isPointInSimpleFrustum90(t, new Vector3(0, 0, -10)));
		Assert.Equal(TALVOLIOUtils.isPointInSimpleFrustum90(t, new Vector3(11, 0, 10)), TALVOLIOUtils.isPointInSimpleFrustum(t, new Vector3(11, 0, 10), 1));
		t.position = new Vector3(5, 0, 0);
		probe.AddComponent<MeshFilter>().mesh = new Mesh { vertices = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 3, 0) } };
		// Mesh vertices are offset by the probe at (5,0,0): the nearest to (7,1,0) is
		// (1,0,0)+(5,0,0) = (6,0,0).
		Assert.Equal(new Vector3(6, 0, 0), TALVOLIOUtils.NearestVertexTo(t, new Vector3(7, 1, 0)));
		GameObject terrain = GameObject.FindGameObjectWithTag("Terrain");
		Assert.True(TALVOLIOUtils.PlaceObject(terrain, new Vector3(3, 50, 4), out Vector3 placed));
		Assert.Equal(new Vector3(3, 1, 4), placed);
		// Off the terrain, PlaceObject returns false and hands back the point unchanged.
		Assert.False(TALVOLIOUtils.PlaceObject(terrain, new Vector3(300, 50, 4), out placed));
		Assert.Equal(new Vector3(300, 50, 4), placed);
		Assert.Equal(1, TALVOLIOUtils.PlaceOnTerrain(placed));
		TALVOLIOUtils.TurnTowards(probe, new Vector3(5, 10, 10));
		// From (5,0,0) towards (5,10,10) the forward is (0,0,1), so the height difference is left
		// out.
		Assert.Equal(new Vector3(0, 0, 1), t.forward);
		creature.S_SlenderNavigate.parent = creature;
		player.position = new Vector3(0, 2, 3);
		// The path update gives false with the player at z 3 and true at z 5.
		Assert.False(creature.S_SlenderNavigate.updatePathToPlayer());
		player.position = new Vector3(0, 2, 5);
		Assert.True(creature.S_SlenderNavigate.updatePathToPlayer());
		Assert.True(PlayerPrefsX.GetBool("unset", true));
		PlayerPrefs.SetInt("flag", 2);
		// A stored int of 2 reads false even with a default of true.
		Assert.False(PlayerPrefsX.GetBool("flag", true));
		PlayerPrefsX.SetBool("flag", true);
		Assert.True(PlayerPrefsX.GetBool("flag"));
		Assert.Equal(UISprite.Type.Tiled, probe.AddComponent<UITiledSprite>().type);
	}
}
