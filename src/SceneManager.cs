/*
 * Applies the saved performance level when a scene starts. It first frees unused assets and keeps
 * the screen awake. It then tunes the main camera's rendering path and far clip plane and the
 * terrain's basemap distance for the level and scene, and sets the matching quality level. With no
 * saved level, or an unknown one, nothing beyond the first two steps changes.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SceneManager : MonoBehaviour {
	public void Start() {
		Resources.UnloadUnusedAssets();
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		String level = PlayerPrefs.GetString("PerformanceLevel");
		if(level == "Medium") {
			if(Camera.mainCamera != null) {
				Camera.main.renderingPath = RenderingPath.Forward;
				if(Terrain.activeTerrain != null) {
					Terrain.activeTerrain.basemapDistance = 60;
					if(Application.loadedLevelName == "Desert")
						Terrain.activeTerrain.basemapDistance = 250;
				}
			}
		}
		else
            if(level == "Low" || level == "Very Low") {
				if(Camera.mainCamera != null) {
					if(Application.loadedLevelName == "Desert" && level != "Very Low") {
						Camera.main.renderingPath = RenderingPath.Forward;
					}
					else if(Application.loadedLevelName == "MountainTrail" && level != "Very Low") {
						Camera.main.renderingPath = RenderingPath.Forward;
					}
					else if(Application.loadedLevelName == "FarmLand" && level != "Very Low") {
						Camera.main.renderingPath = RenderingPath.Forward;
					}
					else if(Application.loadedLevelName == "KidsScene" && level != "Very Low") {
						Camera.main.renderingPath = RenderingPath.Forward;
					}
					else {
						// A scene not listed here keeps the camera's own far clip value.
						Camera.main.renderingPath = RenderingPath.VertexLit;
						if(Application.loadedLevelName == "MountainTrail") Camera.main.farClipPlane = 430;
						else if(Application.loadedLevelName == "City") Camera.main.farClipPlane = 200;
						else if(Application.loadedLevelName == "FarmLand") Camera.main.farClipPlane = 400;
						else if(Application.loadedLevelName == "KidsScene") Camera.main.farClipPlane = 400;
						else if(Application.loadedLevelName == "AirportRun") Camera.main.farClipPlane = 400;
						else if(Application.loadedLevelName == "MountainPass") Camera.main.farClipPlane = 300;
						else if(Application.loadedLevelName == "Subway") Camera.main.farClipPlane = 200;
					}
					// Very Low then cuts the far clip to 70 percent, so MountainTrail's 430
					// becomes 301.
					if(level == "Very Low") Camera.main.farClipPlane *= 0.7f;
					if(Terrain.activeTerrain != null) {
						if(Application.loadedLevelName == "Desert") Terrain.activeTerrain.basemapDistance = 250;
						else if(Application.loadedLevelName == "FarmLand") Terrain.activeTerrain.basemapDistance = 60;
						else if(Application.loadedLevelName == "MountainTrail") Terrain.activeTerrain.basemapDistance = 250;
						else if(Application.loadedLevelName == "KidsScene") Terrain.activeTerrain.basemapDistance = 60;
						else Terrain.activeTerrain.basemapDistance = 0;
					}
				}
		}
		else
			if(level == "High") {
				if(Camera.main != null) {
					Camera.main.renderingPath = RenderingPath.Forward;
					if(Terrain.activeTerrain != null) {
						Terrain.activeTerrain.basemapDistance = 430;
					}
					if(Application.loadedLevelName == "MountainTrail")
						Camera.main.farClipPlane = 600;
					else
						Camera.main.farClipPlane = 430;
					RenderSettings.fog = false;
				}
			}
		// The levels map to quality indices 0 to 3 as in Options.ChangeSettings; passing false
		// skips applying expensive changes.
		if(level == "Low") {
			QualitySettings.SetQualityLevel(1, false);
		}
		else if(level == "Medium") {
			QualitySettings.SetQualityLevel(2, false);
		}
		else if(level == "High") {
			QualitySettings.SetQualityLevel(3, false);
		}
		else if(level == "Very Low") {
			QualitySettings.SetQualityLevel(0, false);
		}
	}
    public void Update() {

    }
	public void OnGUI() {
    }
}
