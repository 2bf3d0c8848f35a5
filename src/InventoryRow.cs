/*
 * Fills a fixed set of slots from an item array. Slots beyond the array are hidden, so four slots
 * with three items hides the last slot.
 */
using UnityEngine;

public class InventoryRow : MonoBehaviour
{
	public InventoryItem[] rowItems;

	public int ItemsPerRow
	{
		get
		{
			return this.rowItems.Length;
		}
	}

	public void InitRow(ThriftDataModel.Item[] items)
	{
		if (this.rowItems.Length == 0)
		{
			return;
		}
		int i = 0;
		while (i < this.rowItems.Length)
		{
			if (items.Length > i)
			{
				this.rowItems[i].InitItem(items[i]);
			}
			else
			{
				this.rowItems[i].gameObject.SetActive(false);
			}
			i++;
		}
	}
}
