/*
 * Stretches the object's GUITexture to cover the whole screen from the origin, once at start, so
 * later resolution changes are not followed.
 */
using UnityEngine;

[System.Serializable]
public class ResizeTexture : MonoBehaviour {
	public void Start() {
        Rect newSize = gameObject.guiTexture.pixelInset;
        newSize.width = Screen.width;
        newSize.height = Screen.height;
        newSize.x = 0;
        newSize.y = 0;
        gameObject.guiTexture.pixelInset = newSize;
    }
	
	public void Update() {
        
    }
	
	public void Main() {
        
	}
}
