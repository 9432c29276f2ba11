using UnityEngine;

/// <summary>
/// Keeps one instance of T; a later copy destroys its own object.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	private static T instance;

	public static T Instance {
		get { return instance; }
	}

	void Awake () {
		if (instance == null) {
			instance = this as T;
		} else if (instance != this) {
			Destroy(gameObject);
		}
	}
}
