using UnityEngine;

/// <summary>
/// Sprite that tiles its texture instead of stretching it.
/// </summary>

[ExecuteInEditMode]
public class UITiledSprite : UISlicedSprite
{
	/// <summary>
	/// Always reports Tiled, whatever the sliced sprite base would report.
	/// </summary>
	public override Type type { get { return Type.Tiled; } }

}
