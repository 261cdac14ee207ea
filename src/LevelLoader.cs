using UnityEngine;

/// <summary>
/// The loading scene's part: loads the level Levels has selected.
/// </summary>
public class LevelLoader : MonoBehaviour {
	void Start() {
		Levels.Instance.actualLoadSelectedLevel();
	}
}
