using UnityEngine;

[System.Serializable]
public class ResizeTexture : MonoBehaviour {
	/// <summary>
	/// Stretches the GUITexture to cover the whole screen from the origin.
	/// </summary>
	public void Start() {
        float WindowWidth = Screen.width;
        Rect newSize = gameObject.guiTexture.pixelInset;
        newSize.width = WindowWidth;
        gameObject.guiTexture.pixelInset = newSize;
        float WindowHeight = Screen.height;
        newSize = gameObject.guiTexture.pixelInset;
        newSize.height = WindowHeight;
        gameObject.guiTexture.pixelInset = newSize;
        float X = 0;
        newSize = gameObject.guiTexture.pixelInset;
        newSize.x = X;
        gameObject.guiTexture.pixelInset = newSize;
        float Y = 0;
        newSize = gameObject.guiTexture.pixelInset;
        newSize.y = Y;
        gameObject.guiTexture.pixelInset = newSize;
    }
	
	public void Update() {
        
    }
	
	public void Main() {
        
	}
}
