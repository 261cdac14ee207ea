// Stand-in for the NGUI asset's inventory sample (InvBaseItem, InvGameItem, InvDatabase, InvEquipment, UIItemSlot,
// UIItemStorage): items kept by id, slots that hold and swap them. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class InvBaseItem {
	public enum Slot { None, Weapon, Shield, Body, Shoulders, Bracers, Boots, Trinket, _LastDoNotUse }
	public int id16;
	public string name;
	public Slot slot = Slot.None;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
	public Color color = Color.white;
	public string iconName = "";
}

[Serializable]
public class InvGameItem {
	public enum Quality { Broken, Cursed, Damaged, Worn, Sturdy, Polished, Improved, Crafted, Superior, Enchanted, Epic, Legendary, _LastDoNotUse }
	[SerializeField] int mBaseItemID;
	public Quality quality = Quality.Sturdy;
	public int itemLevel = 1;
	InvBaseItem mBaseItem;
	public InvGameItem(int id) { mBaseItemID = id; }
	public InvGameItem(int id, InvBaseItem bi) { mBaseItemID = id; mBaseItem = bi; }
	public InvBaseItem baseItem { get { if (mBaseItem == null) mBaseItem = InvDatabase.FindByID(mBaseItemID); return mBaseItem; } }
	public string name { get { return baseItem == null ? null : quality + " " + baseItem.name; } }
}

public class InvDatabase : MonoBehaviour {
	/// <summary>Every database component in the scene.</summary>
	public static InvDatabase[] list { get { return FindObjectsOfType<InvDatabase>(); } }
	public int databaseID;
	public List<InvBaseItem> items = new List<InvBaseItem>();
	/// <summary>The database id in the high 16 bits, the item's id16 in the low.</summary>
	public static InvBaseItem FindByID(int id) {
		int dbID = id >> 16, itemID = id & 0xFFFF;
		foreach (InvDatabase db in list) {
			if (db.databaseID != dbID) continue;
			foreach (InvBaseItem item in db.items) if (item.id16 == itemID) return item;
		}
		return null;
	}
}

public class InvEquipment : MonoBehaviour {
	InvGameItem[] mItems;
	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item) {
		if (item != null && item.baseItem != null && item.baseItem.slot != slot) return item;
		if (mItems == null) mItems = new InvGameItem[(int)InvBaseItem.Slot._LastDoNotUse];
		int i = (int)slot - 1;
		InvGameItem prev = mItems[i];
		mItems[i] = item;
		return prev;
	}
	public InvGameItem Equip(InvGameItem item) {
		if (item == null || item.baseItem == null) return item;
		return Replace(item.baseItem.slot, item);
	}
	public InvGameItem GetItem(InvBaseItem.Slot slot) {
		if (slot == InvBaseItem.Slot.None || mItems == null) return null;
		return mItems[(int)slot - 1];
	}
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
		if (icon != null) icon.spriteName = item != null && item.baseItem != null ? item.baseItem.iconName : "";
		if (label != null) label.text = item != null ? item.name : "";
	}
}

public class UIItemStorage : MonoBehaviour {
	public int maxItemCount = 8;
	List<InvGameItem> mItems = new List<InvGameItem>();
	public List<InvGameItem> items { get { while (mItems.Count < maxItemCount) mItems.Add(null); return mItems; } }
	public InvGameItem GetItem(int slot) { return slot < items.Count ? mItems[slot] : null; }
	public InvGameItem Replace(int slot, InvGameItem item) {
		if (slot < maxItemCount) {
			InvGameItem prev = items[slot];
			mItems[slot] = item;
			return prev;
		}
		return item;
	}
}
