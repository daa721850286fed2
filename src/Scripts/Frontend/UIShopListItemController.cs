/*
 * Shop list row that adds a price text to the base row; a null price leaves the existing price
 * text unchanged.
 */
using UnityEngine;

public class UIShopListItemController : UIMenuListItemController
{
	public UITextController itemPrice;

	public void SetItem(int index, Sprite iconData, string nameData, string priceData)
	{
		SetItem(index, iconData, nameData);
		if (priceData != null)
		{
			itemPrice.Text = priceData;
		}
	}
}
