using UnityEngine;

/// <summary>
/// Places GUI elements by fractions of the screen.
/// </summary>
public class GUIHelper {

	/// <summary>
	/// x, y, width and height are fractions of the screen; the Rect is in pixels.
	/// </summary>
	public static Rect screenRect(float x, float y, float width, float height)
	{
		return new Rect(x * Screen.width, y * Screen.height, width * Screen.width, height * Screen.height);
	}
}
