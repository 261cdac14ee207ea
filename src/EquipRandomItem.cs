using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Simple script that when attached on a button will equip the player with a random item.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;

		// Picks only from the first database.
		List<InvBaseItem> items = InvDatabase.list[0].items;
		
		// Guards Random.Range against an empty list.
		if (items.Count == 0) return;

		// Maximum possible item quality
		const int maxQuality = 12;

		// The list index is passed as the item ID.
		int id = Random.Range(0, items.Count);
		InvBaseItem baseItem = items[id];
		InvGameItem item = new InvGameItem(id, baseItem);
		item.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
		item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
		equipment.Equip(item);
	}
}
