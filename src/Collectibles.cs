/*
 * Reacts to any collision or trigger entry by optionally destroying its object and optionally
 * sending functionName, with the collectible's object as argument, to a target or to the target
 * and all its children.
 */
using UnityEngine;

public class Collectibles : MonoBehaviour
{
	
	
	
	//Sound data
	public bool playSound = true;
	
	
	public bool destroyOnTouch = true;
	public bool singleTouch = true;
	public bool customMethod;
	public GameObject target;
	public string functionName;
	public bool includeChildren;
	
	private bool collected;
	
	public int money;
	
	void processCollision()
	{
		if (singleTouch && collected) return;
		collected = true;
		
		// Object.Destroy takes effect after the current frame's update, so Send below still runs
		// on a live object.
		if(destroyOnTouch)
			UnityEngine.Object.Destroy(gameObject);
		
		if (customMethod) Send();
	}
	
	void OnCollisionEnter()
	{
		processCollision();
	}
	
	void OnTriggerEnter()
	{
		processCollision();
	}
	
	void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		if (target == null) target = gameObject;

		if (includeChildren)
		{
			Transform[] ts = target.GetComponentsInChildren<Transform>();
			for (int i = 0, imax = ts.Length; i < imax; ++i)
			{
				Transform t = ts[i];
				t.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
			}
		}
		else 
			target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
