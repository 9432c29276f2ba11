// The host's start and its typed commands, which stand for the player's taps, keys and looks at
// the screen. Each input is followed by one frame, as a tap lasts one.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Turns each typed line into the messages a tap, key or slider change would send to the scene. It
/// keeps one piece of state between commands: the last touch point.
/// </summary>
public class Game
{
	/// <summary>
	/// Run returns this for any command word it does not know, and Program prints it once at the
	/// start.
	/// </summary>
	public const string Help = "commands: show | press <button> | set <slider|checkbox|popup> <value> | touch <pad> <x> <y> | drag <pad> <x> <y> | release <pad> | joy <x> <y> | key <letter> | background | foreground | step [seconds] | quit\npads: move, look, run; the screen is 1280 by 720, (0, 0) at its bottom left";

	/// <summary>
	/// The point given by the last touch or drag, whichever pad it went to. Drag sends the
	/// difference from it, and release leaves it as it is.
	/// </summary>
	Vector2 lastTouch;

	/// <summary>
	/// Becomes true once quit runs. The step loop and Program's read loop both stop on it.
	/// </summary>
	public bool Over { get { return Engine.quit; } }

	// Builds the Main scene and runs its first frame.
	public Game()
	{
		// Register clears the wiring and pad tables before it adds scenes, so every new Game
		// starts with only the objects it builds.
		Engine.Reset();
		Scenes.Register();
		// Main is the first scene Register adds, so index 0 loads it. LevelName relies on the same
		// order.
		Engine.Load(0, false);
		// Running one frame here means the first Show already sees the scene's started state.
		Engine.Frame();
	}

	public string Run(string line)
	{
		// Splitting on spaces and tabs and dropping empty entries lets blank runs collapse, so a
		// line of only blanks returns "" and runs no frame.
		string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return "";
		// Joins the words after the command with single spaces, so "press New   Game" looks for
		// "New Game".
		string rest = string.Join(" ", w.Skip(1));
		switch (w[0].ToLowerInvariant())
		{
			case "show": return Show();
			case "press": return Input(Press(rest));
			// The last word is the value and the words between are the name. For example, "set Low
			// Resolution on" gives the name "Low Resolution" and the value "on". A line with fewer
			// than three words is refused and no frame runs.
			case "set": return w.Length < 3 ? "set what to what?" : Input(Set(string.Join(" ", w.Skip(1).Take(w.Length - 2)), w[w.Length - 1]));
			case "touch": case "drag": case "release": return Input(Touch(w));
			case "joy":
				// The joystick sits under the HUD panel, so it counts as off the screen while that
				// panel is hidden. Missing numbers read as 0, so "joy 1" sends (1, 0).
				if (!Scenes.pads["joystick"].activeInHierarchy) return "no joystick on the screen";
				Scenes.pads["joystick"].SendMessage("OnJoystick", new Vector2(Num(w, 1), Num(w, 2)), SendMessageOptions.DontRequireReceiver);
				return Input(null);
			case "key":
				// The letter is upper-cased before parsing, so "key w" finds KeyCode.W.
				if (w.Length < 2 || !Enum.TryParse(w[1].ToUpperInvariant(), out KeyCode key)) return "no such key";
				Engine.PressKey(key);
				return Input(null);
			case "background": case "foreground":
				// Iterates a copy of the list so that handlers which create or destroy objects do
				// not change the sequence mid-loop. It sends true for background and false for
				// foreground.
				foreach (GameObject go in Engine.objects.ToArray()) go.SendMessage("OnApplicationPause", w[0] == "background", SendMessageOptions.DontRequireReceiver);
				return Input(null);
			case "step":
				float seconds = w.Length > 1 ? Num(w, 1) : 0;
				// Seconds times the target frame rate, or 60 when none is set, rounded and never
				// below one frame. For example, "step 0.5" at 60 runs 30 frames, while "step"
				// alone or a negative number runs one.
				int frames = Math.Max(1, (int)Math.Round(seconds * (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60)));
				for (int i = 0; i < frames && !Over; i++) Engine.Frame();
				return "";
			// Sets the flag without running a frame.
			case "quit": Engine.quit = true; return "";
			default: return Help;
		}
	}

	// A number the player typed; 0 where there is none.
	static float Num(string[] w, int i)
	{
		// TryParse leaves v at 0 when parsing fails. The invariant culture reads "0.5" the same
		// under any system locale.
		float.TryParse(w.Length > i ? w[i] : "", NumberStyles.Float, CultureInfo.InvariantCulture, out float v);
		return v;
	}

	/// <summary>
	/// Null means the input was accepted: one frame runs and nothing is printed. Any other text is
	/// returned as it is and no frame runs, so a refused command does not move time on.
	/// </summary>
	static string Input(string refusal)
	{
		if (refusal != null) return refusal;
		Engine.Frame();
		return "";
	}

	/// <summary>
	/// Finds the first object in Engine.objects order that is active along with all its parents,
	/// has the name ignoring case, and carries a T. Objects with the name but no T are passed over.
	/// </summary>
	static T Visible<T>(string name) where T : Component
	{
		return Engine.objects.Where(g => g.activeInHierarchy && string.Equals(g.name, name, StringComparison.OrdinalIgnoreCase))
			.Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
	}

	/// <summary>
	/// Sends OnClick to the widget, then the receiver and function recorded in Scenes.wiring with
	/// the value. A widget with no wiring gets only OnClick.
	/// </summary>
	static void Send(GameObject widget, object value)
	{
		widget.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		if (Scenes.wiring.TryGetValue(widget, out var wire)) wire.Key.SendMessage(wire.Value, value, SendMessageOptions.DontRequireReceiver);
	}

	static string Press(string name)
	{
		UIButton button = Visible<UIButton>(name);
		if (button == null) return "no button \"" + name + "\" on the screen";
		// A disabled button is refused before anything is sent.
		if (!button.isEnabled) return name + " is disabled";
		Send(button.gameObject, null);
		return null;
	}

	/// <summary>
	/// Each kind is looked up on its own. The value picks the kind: a number goes to a slider, "on"
	/// or "off" to a checkbox, and anything else falls through to a popup.
	/// </summary>
	static string Set(string name, string value)
	{
		UISlider slider = Visible<UISlider>(name);
		UICheckbox checkbox = Visible<UICheckbox>(name);
		UIPopupList popup = Visible<UIPopupList>(name);
		if (slider != null && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float v))
		{
			// The slider keeps and sends the clamped value, so "set Sensitivity 1.5" sends 1.
			slider.sliderValue = Mathf.Clamp01(v);
			Send(slider.gameObject, slider.sliderValue);
		}
		else if (checkbox != null && (value == "on" || value == "off"))
		{
			// Only lower-case "on" and "off" reach this branch.
			checkbox.isChecked = value == "on";
			Send(checkbox.gameObject, checkbox.isChecked);
		}
		else if (popup != null) Send(popup.gameObject, popup.selection = value);
		else return "no slider, checkbox or popup \"" + name + "\" on the screen that takes " + value;
		return null;
	}

	/// <summary>
	/// The pad name is lower-cased to match the pads keys (move, look, run and joystick). A missing
	/// or hidden pad is refused.
	/// </summary>
	string Touch(string[] w)
	{
		if (w.Length < 2 || !Scenes.pads.TryGetValue(w[1].ToLowerInvariant(), out GameObject pad) || !pad.activeInHierarchy) return "no such pad on the screen";
		// Set before any message, so handlers that read UICamera.currentCamera during these
		// messages get the interface camera.
		UICamera.currentCamera = Scenes.uiCamera;
		// Release sends OnPress false and changes neither lastTouchPosition nor lastTouch.
		if (w[0] == "release") { pad.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver); return null; }
		Vector2 at = new Vector2(Num(w, 2), Num(w, 3));
		UICamera.lastTouchPosition = at;
		if (w[0] == "touch") pad.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		else pad.SendMessage("OnDrag", at - lastTouch, SendMessageOptions.DontRequireReceiver);
		lastTouch = at;
		return null;
	}

	// What is on the screen: each active panel with its visible widgets, then a line of state.
	public static string Show()
	{
		StringBuilder s = new StringBuilder();
		// Panels are listed in Engine.objects order. A panel counts only when it and its parents
		// are active.
		foreach (UIPanel panel in Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<UIPanel>()).Where(p => p != null))
		{
			s.Append(panel.name).Append(':');
			Widgets(panel.transform, s);
			s.AppendLine();
		}
		// The fields that follow are read with no null check, so a GameManager must be in the
		// loaded scene.
		GameManager gm = (GameManager)UnityEngine.Object.FindObjectOfType(typeof(GameManager));
		Transform player = gm.player.transform, camera = Camera.main.transform;
		// localEulerAngles gives 0 to 360, so angles above 180 are shown as negative: 350 becomes
		// -10. Adding 0.0 turns a rounded -0 into 0, so "-0" is never printed.
		float pitch = gm.firstPersonControl.cameraMount.localEulerAngles.x;
		s.AppendFormat(CultureInfo.InvariantCulture, "{0}: {1}, pages {2}/8, time scale {3}, player at {4} heading {5:F0} pitch {6:F0}, ",
			Scenes.LevelName(), gm.gameState, gm.pageCount, Time.timeScale, player.position, player.eulerAngles.y, Math.Round(pitch > 180 ? pitch - 360 : pitch) + 0.0);
		SlenderBasic creature = (SlenderBasic)UnityEngine.Object.FindObjectOfType(typeof(SlenderBasic));
		// No SlenderBasic exists in Main, so this part shows only in levels.
		if (creature != null)
			s.AppendFormat(CultureInfo.InvariantCulture, "creature {0} at {1} {2:F1} away, ", creature.CurrentState.GetType().Name, creature.transform.position, creature.GetDistanceToPlayer());
		s.AppendFormat(CultureInfo.InvariantCulture, "static {0:F2}{1}, flashlight {2}, fog {3}, music {4}, heartbeat {5}, screen {6}x{7}{8}",
			gm.staticIntensity, gm.glEffects.on ? " (on)" : "", gm.flashlight.enabled ? "on" : "off", RenderSettings.fog ? RenderSettings.fogColor.ToString() : "off",
			gm.talvolioMusic.audio.isPlaying ? "playing" : "paused", gm.heart.audio.isPlaying ? gm.heart.audio.clip.name : "silent",
			UnityEngine.Screen.width, UnityEngine.Screen.height, Camera.main.GetComponent<GrayscaleEffect>() != null ? " in grey" : "");
		// The first collider straight ahead of the camera, at any distance.
		if (Physics.Raycast(camera.position, camera.forward, out RaycastHit hit))
			s.AppendFormat(CultureInfo.InvariantCulture, "\nahead: {0} {1:F1} away", hit.collider.name, hit.distance);
		// Each tagged object's position is taken into camera space and kept only if it is in front
		// (z > 0), within 45 degrees either side (|x| < z), and nearer than the far clip plane.
		// Height is not checked. An object at x 3, z 4 reads as 37 degrees right.
		string seen = string.Join(", ", GameObject.FindGameObjectsWithTag("InteractiveObject").Concat(GameObject.FindGameObjectsWithTag("Slenderman"))
			.Select(g => new { g.name, at = camera.InverseTransformPoint(g.transform.position), d = Vector3.Distance(camera.position, g.transform.position) })
			.Where(g => g.at.z > 0 && Math.Abs(g.at.x) < g.at.z && g.d < Camera.main.farClipPlane).OrderBy(g => g.d)
			.Select(g => string.Format(CultureInfo.InvariantCulture, "{0} {1:F1} away {2:F0} degrees {3}", g.name, g.d, Math.Abs(Math.Atan2(g.at.x, g.at.z) * 180 / Math.PI), g.at.x < 0 ? "left" : "right")));
		// The line is left out when nothing is in view.
		if (seen.Length > 0) s.Append("\nin view: ").Append(seen);
		return s.ToString();
	}

	/// <summary>
	/// Lists each active child by the first kind it has, in the order slider, checkbox, popup,
	/// button, label, sprite. Empty labels and tiled sprites print nothing. For the Sprint slider,
	/// the bar is its own x scale.
	/// </summary>
	static void Widgets(Transform t, StringBuilder s)
	{
		foreach (Transform child in t.Cast<Transform>().Where(c => c.gameObject.activeSelf))
		{
			GameObject g = child.gameObject;
			UISlider slider = g.GetComponent<UISlider>();
			UICheckbox checkbox = g.GetComponent<UICheckbox>();
			UIPopupList popup = g.GetComponent<UIPopupList>();
			UIButton button = g.GetComponent<UIButton>();
			UILabel label = g.GetComponent<UILabel>();
			if (slider != null) s.AppendFormat(CultureInfo.InvariantCulture, " {0} {1:F2}{2}", g.name, slider.sliderValue, g.name == "Sprint" ? string.Format(CultureInfo.InvariantCulture, " (bar {0:F2})", child.localScale.x) : "");
			else if (checkbox != null) s.Append(" ").Append(g.name).Append(checkbox.isChecked ? " [x]" : " [ ]");
			else if (popup != null) s.Append(" ").Append(g.name).Append(" <").Append(popup.selection).Append('>');
			else if (button != null) s.Append(" [").Append(g.name).Append(button.isEnabled ? "]" : " (disabled)]");
			else if (label != null && label.text.Length > 0) s.Append(" \"").Append(label.text).Append('"');
			else if (g.GetComponent<UISprite>() != null && !(g.GetComponent<UISprite>() is UITiledSprite)) s.Append(" (").Append(g.name).Append(')');
			// Recurses into every active child, printed or not. A button's child then follows it,
			// so "[Level 2]" is followed by "(Level 2 Lock)".
			Widgets(child, s);
		}
	}
}
