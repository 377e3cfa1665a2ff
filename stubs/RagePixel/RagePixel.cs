// Stand-in for the RagePixel plug-in's missing classes, not RagePixel's code: only the members that the game's
// scripts call. There is no renderer: a sprite keeps the animation and tint it was told, for the screen text.
using UnityEngine;

public class RagePixelSprite : MonoBehaviour
{
	public enum AnimationMode { PlayOnce, Loop, PingPong }

	public string animationName;
	public Color tintColor = Color.white;

	public void PlayNamedAnimation(string name)
	{
		animationName = name;
	}

	public void SetTintColor(Color color)
	{
		tintColor = color;
	}
}

public class RagePixelSpriteSheet : ScriptableObject
{
}

public class RagePixelText : MonoBehaviour
{
}

public class RagePixelBitmap
{
	public Color[] pixels;
	public int width;
	public int height;

	public RagePixelBitmap(Color[] pixels, int width, int height)
	{
		this.pixels = pixels;
		this.width = width;
		this.height = height;
	}
}
