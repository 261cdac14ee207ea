/*
 * On trigger entry, after the base handling, sends methodName to callObject with the object that
 * triggered it, then calls each non-null entry of otherObjectsToCall with this trigger's own
 * object as argument.
 */
using System.Collections.Generic;
using UnityEngine;

public class CustomTrigger : TriggerBase
{
	public bool tipInsteadOfText;
	public float tipDuration = 2f;
	public GameObject callObject;
	public string methodName;
	public List<EventReceiverData> otherObjectsToCall;
	
	public override void processTriggerEntered()
	{
		base.processTriggerEntered();
		
		if(callObject != null &&  methodName!=null && methodName != string.Empty)
		{
			StaticHelpers.SendCustomMessage(callObject, methodName, objectThatTriggered);
		}
		
		if (otherObjectsToCall != null)
		{
			int length = otherObjectsToCall.Count;
			for (int i = 0; i < length; ++i)
			{
				if (otherObjectsToCall[i] == null)
					continue;
				
				StaticHelpers.SendCustomMessage(otherObjectsToCall[i].receiver, otherObjectsToCall[i].method, gameObject);
			}
		}
	}
}
