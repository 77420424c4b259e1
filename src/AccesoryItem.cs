/*
 * Shows one store accessory: its price or a bought state, a tinted image looked up by name, and
 * markers for selected, gifted and highlighted. The index and StorePrice are kept so callers can
 * read back which item and price this entry shows.
 */
using UnityEngine;
using Magic;
using System;
using UnityEngine.UI;
public class AccesoryItem : MonoBehaviour
{
	[SerializeField]
	private ButtonPrice _price;
	[SerializeField]
	private GameObject _selected;
	[SerializeField]
	private GameObject _selectionImage;
	[SerializeField]
	private SpriteRenderer _itemImage;
	private int _index;
	private StorePrice _storePrice;
	public int Index{ get{ return _index; } }
	public StorePrice StorePrice{ get{ return _storePrice; } set{ _storePrice = value; } }

	/// <summary>
	/// A bought item shows the price button's inactive state instead of a price. The sprite comes
	/// from PrefabsList by image name and is tinted with pColor.
	/// </summary>
	public void setValues(int pIndex, StorePrice pPrice, bool pBuyed, string pImageName, Color pColor)
	{
		_index = pIndex;
		_storePrice = pPrice;
		if (!pBuyed){
			_price.SetPrice(pPrice.Price, pPrice.Currency);
		}
		else 
		{
			_price.SetInactive();
		}

		_itemImage.sprite = PrefabsList.Instance.GetAccesoryImage(pImageName);

		_itemImage.color = pColor;
	}

	public void setGifted(bool gifted)
	{
		// Relies on a child named "Marco" existing under this item.
		transform.Find("Marco").gameObject.SetActive(gifted);
	}

	public void setBiggerIconGifted(float bigger)
	{
		// Multiplies the current scale, so repeated calls compound: two calls with 1.2 give 1.44
		// times the starting size.
		transform.Find("ItemIMG").transform.localScale *= bigger ;
	}

	public void SetSelectedText(bool pSelected, bool pBuyed)
	{
		_selected.SetActive(pSelected);
		// This overload hides the whole price object when the item is bought.
		_price.gameObject.SetActive(!pBuyed);
	}

	public void SetSelectedText(bool pSelected, bool pBuyed, string pText)
	{
		_selected.SetActive(pSelected);
		// The selected object must carry a TextMesh. Here a bought item keeps the price object
		// visible but switches it to its inactive state.
		_selected.GetComponent<TextMesh>().text = pText;
		if (pBuyed){
			_price.SetInactive();
		}

	}
	public void SetSelectionImage(bool pSelection)
	{
		_selectionImage.SetActive(pSelection);
	}

	public SpriteRenderer getSprite()
	{
		return _itemImage;
	}
}
