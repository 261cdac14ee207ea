using UnityEngine;
using Xunit;

// J12: a trigger that requires the player's tag is not set off by other bodies (the corner test walks the player in).
public class LevelScriptingTests : World {
	public class Receiver : MonoBehaviour {
		public int calls;
		void activate(GameObject sender) { calls++; }
	}

	[Fact]
	public void ABodyWithoutThePlayersTagEnteringATagRequiredTriggerCallsNothing() {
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
	}
}
