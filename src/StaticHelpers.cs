using UnityEngine;

public static class StaticHelpers {
	public static void Log(string message) {
		Debug.Log(message);
	}

	/// <summary>
	/// SendMessage that needs no receiver; a parameterless method is called too.
	/// </summary>
	public static void SendCustomMessage(GameObject receiver, string method, object argument) {
		receiver.SendMessage(method, argument, SendMessageOptions.DontRequireReceiver);
	}
}
