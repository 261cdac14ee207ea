using UnityEngine;

/// <summary>
/// Shows what's equipped in the specified slot of the storage and lets you swap it out. (example script that shows how to avoid hard-wiring slots)
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	public UIItemStorage storage;
	public int slot;

	/// <summary>
	/// With no storage assigned, the slot shows nothing.
	/// </summary>
	override protected InvGameItem observedItem { get { return (storage != null) ? storage.GetItem(slot) : null; } }

	/// <summary>
	/// With no storage assigned, the item comes back unchanged.
	/// </summary>
	override protected InvGameItem Replace (InvGameItem item) { return (storage != null) ? storage.Replace(slot, item) : item; }
}
