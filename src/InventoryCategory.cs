/*
 * Sets the visible name of one inventory category heading.
 */
using UnityEngine;

public class InventoryCategory : MonoBehaviour
{
	public UILabel categoryName;

	public void InitCategory(string name)
	{
		this.categoryName.text = name;
	}
}
