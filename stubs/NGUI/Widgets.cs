// Replacement for the NGUI interface library's members that the scripts call: the root, the
// touch camera's last touch, SetActive as NGUI's for Unity 4, and widgets as plain state. The host stands
// for UICamera: it sets currentCamera and lastTouchPosition and sends the widgets' messages.
using System.Linq;
using UnityEngine;

public class UIRoot : MonoBehaviour { public int manualHeight = 720; }

public class UICamera : MonoBehaviour
{
	public static Camera currentCamera;
	public static Vector2 lastTouchPosition;
}

public static class NGUITools
{
	// Switches the object itself; switching on also switches on its children where none is on yet.
	public static void SetActive(GameObject go, bool state)
	{
		go.SetActive(state);
		if (state && !go.transform.children.Any(c => c.gameObject.activeSelf))
			foreach (Transform child in go.transform.children) SetActive(child.gameObject, true);
	}
}

public class IgnoreTimeScale : MonoBehaviour { }
public class UIPanel : MonoBehaviour { }
public class UIWidget : MonoBehaviour { public Color color = Color.white; }
public class UILabel : UIWidget { public string text = ""; }

public class UISprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled }
	public virtual Type type { get { return Type.Simple; } }
}

public class UISlicedSprite : UISprite
{
	public override Type type { get { return Type.Sliced; } }
}

// A disabled button can't be pressed.
public class UIButton : MonoBehaviour { public bool isEnabled = true; }
public class UISlider : MonoBehaviour { public float sliderValue; }
public class UICheckbox : MonoBehaviour { public bool isChecked; }
public class UIPopupList : MonoBehaviour { public string selection = ""; }
