// The scenes, set up in code as the engine's scene files would hold them: the objects and the field values the game
// needs. Art is blank placeholders.
using UnityEngine;

public static class Scenes {
	public const string First = "backendConnector";

	public static void RegisterAll() {
		Engine.RegisterScene(First, () => { });
	}
}
