using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Example script that will equip the specified item IDs at start.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	/// <summary>
	/// List of item IDs that should be equipped at start.
	/// </summary>

	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			// Adds the equipment component if the object lacks one.
			InvEquipment equipment = GetComponent<InvEquipment>();
			if (equipment == null) equipment = gameObject.AddComponent<InvEquipment>();

			// Maximum possible item quality
			const int maxQuality = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id = itemIDs[i];
				InvBaseItem baseItem = InvDatabase.FindByID(id);

				if (baseItem != null)
				{
					InvGameItem newItem = new InvGameItem(id, baseItem);
					// The integer Random.Range excludes its maximum, so quality is 0 to 11.
					newItem.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
					newItem.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
					equipment.Equip(newItem);
				}
				else
				{
					// Unknown IDs are skipped with a warning, and the rest are still equipped.
					Debug.LogWarning("Can't resolve the item ID of " + id);
				}
			}
		}
		// Removes only this component, after one run, even when the list is empty.
		Destroy(this);
	}
}
