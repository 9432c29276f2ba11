/*
 * Boots the game host through text commands for the xunit test classes that derive from this one.
 * Each test builds a fresh instance, so the constructor wipes PlayerPrefs and fixes the random
 * seed first. Start then creates a Game, and Do feeds it commands such as "press X", "step N" and
 * "key K". Helpers find the live GameManager, creature and player, stand the player before
 * objects, and reach non-public members by reflection. Parallel runs are off because every test
 * shares static engine state such as PlayerPrefs and Time.timeScale.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the host afresh, with no saved settings, as a player would.
public abstract class HostTest
{
	protected Game game;

	protected HostTest()
	{
		// Tests that need saved values set them after this constructor and before calling Start.
		PlayerPrefs.DeleteAll();
		// A fixed seed makes every UnityEngine.Random sequence repeat between runs.
		UnityEngine.Random.seed = 7;
	}

	/// <summary>
	/// Looked up on each access, so it returns whichever instance exists after Start or a scene
	/// load.
	/// </summary>
	protected static GameManager gm { get { return (GameManager)Object.FindObjectOfType(typeof(GameManager)); } }
	protected static SlenderBasic creature { get { return (SlenderBasic)Object.FindObjectOfType(typeof(SlenderBasic)); } }
	protected static Transform player { get { return gm.player.transform; } }
	/// <summary>
	/// First throws InvalidOperationException when no object has that name.
	/// </summary>
	protected static GameObject Named(string name) { return Engine.objects.First(g => g.name == name); }
	protected static string OnScreen() { return Game.Show(); }

	/// <summary>
	/// Calling this again mid-test acts as a restart: PlayerPrefs are kept, including any resume
	/// checkpoint.
	/// </summary>
	protected void Start() { game = new Game(); }

	protected void Do(params string[] lines)
	{
		// Run returns an empty string on success and a message such as "no button" otherwise, so
		// any refused command fails the test with that message.
		foreach (string line in lines) Assert.Equal("", game.Run(line));
	}

	// New Game, a level, and a second of play.
	protected void Play(string level = "Level 1")
	{
		Start();
		Do("press New Game", "press " + level, "step 1");
	}

	// Stands the player 3 units before the object, facing it, and lets a frame pass.
	protected void Face(GameObject target, float distance = 3)
	{
		// Target at (10,0,20) with distance 3 gives (10,0,17), and the player stands at (10,2,17)
		// with identity rotation, facing +z towards it.
		Vector3 at = target.transform.position - new Vector3(0, 0, distance);
		player.position = new Vector3(at.x, 2, at.z);
		player.rotation = Quaternion.identity;
		gm.firstPersonControl.cameraMount.localRotation = Quaternion.identity;
		Do("step");
	}

	protected void PickPage()
	{
		// Throws when no page is left to pick.
		Face(GameObject.FindGameObjectsWithTag("InteractiveObject").First(g => g.GetComponent<Page>() != null));
		Do("press Interact", "step");
	}

	protected static T Private<T>(object owner, string field)
	{
		return (T)owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
	}

	protected static void Invoke(object owner, string method, params object[] args)
	{
		// GetMethod throws AmbiguousMatchException if the name is overloaded.
		owner.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(owner, args);
	}
}
