// Stand-in for the NGUI asset's inventory sample (InvBaseItem, InvGameItem, InvDatabase, InvEquipment, UIItemSlot,
// UIItemStorage): items kept by id, slots that hold and swap them. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class InvBaseItem {
	public enum Slot { None, Weapon, Shield, Body, Boots }
	public int id16;
	public string name;
	public Slot slot = Slot.None;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
	public string iconName = "";
}

[Serializable]
public class InvGameItem {
	public enum Quality { Broken, Cursed, Damaged, Worn, Sturdy, Polished, Improved, Crafted, Superior, Enchanted, Epic, Legendary }
	public Quality quality = Quality.Sturdy;
	public int itemLevel = 1;
	public readonly InvBaseItem baseItem;
	public InvGameItem(int id, InvBaseItem bi) { baseItem = bi; }
	public string name { get { return quality + " " + baseItem.name; } }
}

public class InvDatabase : MonoBehaviour {
	/// <summary>Every database component in the scene.</summary>
	public static InvDatabase[] list { get { return FindObjectsOfType<InvDatabase>(); } }
	public List<InvBaseItem> items = new List<InvBaseItem>();
	/// <summary>The item of that id in any database, or null.</summary>
	public static InvBaseItem FindByID(int id) {
		foreach (InvDatabase db in list) {
			foreach (InvBaseItem item in db.items) if (item.id16 == id) return item;
		}
		return null;
	}
}

public class InvEquipment : MonoBehaviour {
	readonly Dictionary<InvBaseItem.Slot, InvGameItem> mItems = new Dictionary<InvBaseItem.Slot, InvGameItem>();
	/// <summary>Puts the item in the slot and hands back what was there; an item of another slot, or any item for
	/// the None slot, is handed back.</summary>
	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item) {
		if (slot == InvBaseItem.Slot.None || (item != null && item.baseItem.slot != slot)) return item;
		InvGameItem prev = GetItem(slot);
		mItems[slot] = item;
		return prev;
	}
	public InvGameItem Equip(InvGameItem item) { return Replace(item.baseItem.slot, item); }
	public InvGameItem GetItem(InvBaseItem.Slot slot) { InvGameItem item; return mItems.TryGetValue(slot, out item) ? item : null; }
}

/// <summary>A slot shows its observed item and swaps it with the dragged item on a click.</summary>
public abstract class UIItemSlot : MonoBehaviour {
	public UISprite icon;
	public UILabel label;
	static InvGameItem mDraggedItem;
	protected abstract InvGameItem observedItem { get; }
	protected abstract InvGameItem Replace(InvGameItem item);
	void OnClick() {
		if (mDraggedItem != null) mDraggedItem = Replace(mDraggedItem);
		else if (observedItem != null) mDraggedItem = Replace(null);
		Update();
	}
	void Update() {
		InvGameItem item = observedItem;
		if (icon != null) icon.spriteName = item != null ? item.baseItem.iconName : "";
		if (label != null) label.text = item != null ? item.name : "";
	}
}

public class UIItemStorage : MonoBehaviour {
	readonly Dictionary<int, InvGameItem> mItems = new Dictionary<int, InvGameItem>();
	public InvGameItem GetItem(int slot) { InvGameItem item; return mItems.TryGetValue(slot, out item) ? item : null; }
	/// <summary>Puts the item in the slot and hands back what was there.</summary>
	public InvGameItem Replace(int slot, InvGameItem item) {
		InvGameItem prev = GetItem(slot);
		mItems[slot] = item;
		return prev;
	}
}
