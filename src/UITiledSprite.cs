using UnityEngine;

// Tiled sprite is a UISlicedSprite with its type changed to tiled.
[ExecuteInEditMode()]
public class UITiledSprite : UISlicedSprite
{
	/// <summary>
	/// Only the getter is overridden, so this always reports Tiled; everything else comes from
	/// UISlicedSprite.
	/// </summary>
	override public UISprite.Type type
	{
		get
		{
			return UISprite.Type.Tiled;
		}
	}
}
