using UnityEngine;
using Xunit;

// J12: a trigger reaches its receiver only for the tag it requires.
public class LevelScriptingTests : World {
	public class Receiver : MonoBehaviour {
		public int calls;
		public GameObject argument;
		void activate(GameObject sender) { calls++; argument = sender; }
	}

	[Fact]
	public void APlayerEnteringACustomTriggerCallsItsReceiverWithThePlayer() {
		Receiver receiver = new GameObject("Receiver").AddComponent<Receiver>();
		GameObject triggerObject = new GameObject("Trigger");
		triggerObject.AddComponent<BoxCollider>().isTrigger = true;
		CustomTrigger trigger = triggerObject.AddComponent<CustomTrigger>();
		trigger.isTagRequired = true;
		trigger.callObject = receiver.gameObject;
		trigger.methodName = "activate";

		GameObject other = new GameObject("Crate");
		other.transform.position = new Vector3(0f, 0f, 0.2f);
		other.AddComponent<BoxCollider>();
		other.AddComponent<Rigidbody>().useGravity = false;
		Engine.Run(0.2f);
		Assert.Equal(0, receiver.calls);

		GameObject player = new GameObject("Player");
		player.tag = "Player";
		player.transform.position = new Vector3(0f, 0f, 3f);
		player.AddComponent<BoxCollider>();
		player.AddComponent<Rigidbody>().useGravity = false;
		Engine.Run(0.1f);
		player.transform.position = Vector3.zero;
		Engine.Run(0.1f);
		Assert.Equal(1, receiver.calls);
		Assert.Same(player, receiver.argument);
	}
}
