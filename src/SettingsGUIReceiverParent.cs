/*
 * Holds one setting's value for SettingsController and passes initial values down to child
 * receivers. Awake collects every SettingsGUIReceiver on this object and its children. Each init
 * overload stores the value and forwards it to all of them, while children report user changes
 * back through updateValues. floatValue and stringValue are the fields SettingsController reads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SettingsGUIReceiverParent : MonoBehaviour {
	private SettingsGUIReceiver[]		childReceivers;
	private int							childQuota;
	
	public string						stringValue = string.Empty;
	public float						floatValue = 1f;
	
	private void Awake() {
		childReceivers = ConvertToArray<SettingsGUIReceiver>(GetComponentsInChildren(typeof(SettingsGUIReceiver)));
		childQuota = childReceivers.Length;
	}
	
	public void updateValues(string stringValue) {
		this.stringValue = stringValue;
	}
	
	public void updateValues(float floatValue) {
		this.floatValue = floatValue;
	}
	
	private static T[] ConvertToArray<T>( IList list ) { 
		T[] array = new T[list.Count]; 
		list.CopyTo( array, 0 ); 
		return array; 
	}
	
	//setValue functions
	public void init(int intValue) {	
		// An int is kept as floatValue, so 2 becomes 2.0.
		floatValue = intValue;
		for(int i=0; i<childQuota; i++) {
			childReceivers[i].init(intValue);
		}
	}
	
	public void init(string stringValue) {	
		this.stringValue = stringValue;
		for(int i=0; i<childQuota; i++) {
			childReceivers[i].init(stringValue);
		}
	}
	
	public void init(float floatValue)
	{
		this.floatValue = floatValue;
		for(int i=0; i<childQuota; i++)
		{
			childReceivers[i].init(floatValue);
		}
	}
	
	private void logError(string childName) {
		Debug.LogError("SettingsGUIReceiverParent, Awake(), child: " + childName + " doesn't have 'SettingsGUIReceiver' component!");
	}

	public void printReceiver()
	{
	}
}
