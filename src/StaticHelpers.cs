using UnityEngine;

public static class StaticHelpers {
	public static void Log(string message) {
		Debug.Log(message);
	}

	/// <summary>
	/// SendMessage that needs no receiver and accepts a null receiver or method; a parameterless method is
	/// called too.
	/// </summary>
	public static void SendCustomMessage(GameObject receiver, string method, object argument) {
		if (receiver == null || string.IsNullOrEmpty(method)) return;
		receiver.SendMessage(method, argument, SendMessageOptions.DontRequireReceiver);
	}
}
