/*
 * Serializable so inspector lists can hold these receiver and method entries.
 */
using UnityEngine;

[System.Serializable]
public class EventReceiverData
{
	public GameObject receiver;
	public string method;
	public float delay;
}
