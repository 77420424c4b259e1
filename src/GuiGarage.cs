/*
 * Runs the garage screen for the one car in the scene. Start reads that car's parts and upgrades
 * components, marks tabs that hold gifts and opens the paint tab. showCategory rebuilds the row of
 * part buttons for one tab. selectItem previews a tapped part on the car, then either fits and
 * saves it when owned or shows its price. buySelected goes through MyStore, whose callback selects
 * the part again once it is owned. _category, _items and _selected are shared by these steps and
 * are reset on every tab switch, so Start must run before any press is handled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The garage of the chosen car: its paints, wheels, spoilers, exhausts and upgrade kits, one tab
/// each. Tapping a part shows it on the car; an owned part is fitted and kept, one not owned shows
/// its price on the buy button, which buys it with coins. Parts given for free are marked new the
/// first time they are shown.
/// </summary>
public class GuiGarage : Gui
{
	[SerializeField]
	private AccesoryButton _btnPaint;
	[SerializeField]
	private AccesoryButton _btnWheel;
	[SerializeField]
	private AccesoryButton _btnSpoiler;
	[SerializeField]
	private AccesoryButton _btnExhaust;
	[SerializeField]
	private AccesoryButton _btnUpgrade;
	[SerializeField]
	private GameObject _btnBuy;
	[SerializeField]
	private ButtonPrice _buyPrice;
	[SerializeField]
	private GameObject _btnBack;
	[SerializeField]
	private GuiCarStatsBars _statsBars;
	/// <summary>
	/// The part button copied for each part of the tab, _itemStep apart.
	/// </summary>
	[SerializeField]
	private AccesoryItem _item;
	[SerializeField]
	private float _itemStep = 1.6f;

	/// <summary>
	/// Fixed tab order, used to set tab states, gift marks and to find which tab a press hit.
	/// </summary>
	private static readonly eAccesory[] s_categories = { eAccesory.paint, eAccesory.wheel, eAccesory.spoiler, eAccesory.exhaust, eAccesory.upgradeKit };

	private eCar _carType;
	private CarAccesories _accesories;
	private CarUpgrades _upgrades;
	private eAccesory _category;
	private List<AccesoryItem> _items = new List<AccesoryItem>();
	/// <summary>
	/// Null after every tab switch until a part is tapped; the buy button is ignored while it is
	/// null.
	/// </summary>
	private AccesoryItem _selected;

	void Start()
	{
		// With no CarController in the scene, car is null and the next line throws.
		CarController car = FindObjectOfType<CarController>();
		_carType = car.CarType;
		_accesories = car.GetComponent<CarAccesories>();
		_upgrades = car.GetComponent<CarUpgrades>();
		// The template stays hidden; showCategory activates only its copies.
		_item.gameObject.SetActive(false);

		List<string> gifts = GiftManager.Instance.GetGiftsFromPreferences(_carType);
		foreach (eAccesory category in s_categories)
		{
			// A tab shows a gift mark when any saved gift key starts with its category name
			// followed by Common.ConstantGiftNumeral.
			getTab(category).SetGift(gifts.Exists(g => g.StartsWith(category.ToString() + Common.ConstantGiftNumeral)));
		}
		showCategory(eAccesory.paint);
		StartCoroutine(showStats());

		// The tutorial's garage step: buying the first upgrade.
		if (Configuration.Instance.GetTutorialState() == eTutorialState.gogarage)
		{
			GuiManager.Instance.AddGui("GuiTutorial").GetComponent<GuiTutorial>().SetState(eTutorialState.buyupgrade, gameObject);
		}
	}

	/// <summary>
	/// Waits a frame so the stat bars know the best car's stats first.
	/// </summary>
	IEnumerator showStats()
	{
		yield return null;
		setStats(0);
	}

	private void setStats(eUpgradeIndex pPreview)
	{
		// The bars get the saved upgrade flags and those flags ORed with the preview. For example,
		// saved 3 (kits 1 and 2) with preview 4 shows 7. A preview of 0 shows only what is saved.
		eUpgradeIndex upgrades = Configuration.Instance.Car.getUpgrades(_carType);
		_statsBars.SetCar(_upgrades, upgrades, upgrades | pPreview);
		// Only the saved set is pushed to the car, so a previewed kit changes the bars but never
		// the car.
		_upgrades.SetUpgrades(upgrades);
	}

	private AccesoryButton getTab(eAccesory pCategory)
	{
		switch (pCategory)
		{
			case eAccesory.paint: return _btnPaint;
			case eAccesory.wheel: return _btnWheel;
			case eAccesory.spoiler: return _btnSpoiler;
			case eAccesory.exhaust: return _btnExhaust;
			default: return _btnUpgrade;
		}
	}

	private int getCount(eAccesory pCategory)
	{
		switch (pCategory)
		{
			case eAccesory.paint: return _accesories.Paints.Length;
			case eAccesory.wheel: return _accesories.Wheels.Length;
			case eAccesory.spoiler: return _accesories.Spoilers.Length;
			case eAccesory.exhaust: return _accesories.Exhausts.Length;
			// Always four upgrade kits, numbered by the flags 1, 2, 4 and 8 that showCategory
			// builds.
			default: return 4;
		}
	}

	/// <summary>
	/// The first part of each kind comes with the car; upgrade kits are numbered by their flag.
	/// </summary>
	private bool isOwned(eAccesory pCategory, int pIndex)
	{
		// A kit index is a flag and is never 0, so kits always come from the store record; other
		// kinds own their index 0 for free.
		return (pCategory != eAccesory.upgradeKit && pIndex == 0) || MyStore.Instance.FindAccesory(_carType, pCategory, pIndex).IsBought();
	}

	private bool isFitted(eAccesory pCategory, int pIndex)
	{
		switch (pCategory)
		{
			case eAccesory.paint: return Configuration.Instance.Car.getPaint(_carType) == pIndex;
			case eAccesory.wheel: return Configuration.Instance.Car.getWheel(_carType) == pIndex;
			case eAccesory.spoiler: return Configuration.Instance.Car.getSpoiler(_carType) == pIndex;
			case eAccesory.exhaust: return Configuration.Instance.Car.getExhaust(_carType) == pIndex;
			// A kit counts as fitted when its bit is set in the saved flags. For example, with
			// saved 5, kit 4 is fitted and kit 2 is not.
			default: return (Configuration.Instance.Car.getUpgrades(_carType) & (eUpgradeIndex)pIndex) != 0;
		}
	}

	private void showCategory(eAccesory pCategory)
	{
		_category = pCategory;
		// Clears the selection and the buy button, then destroys the previous tab's copies before
		// building new ones.
		_selected = null;
		_btnBuy.SetActive(false);
		_buyPrice.SetInactive();
		foreach (AccesoryItem old in _items)
		{
			Destroy(old.gameObject);
		}
		_items.Clear();
		foreach (eAccesory category in s_categories)
		{
			// The second argument is true for a tab that has no parts.
			getTab(category).SetActive(category == pCategory, getCount(category) == 0);
		}
		// Opening a tab clears its gift mark.
		getTab(pCategory).SetGift(false);

		List<string> gifts = GiftManager.Instance.GetGiftsFromPreferences(_carType);
		for (int i = 0; i < getCount(pCategory); i++)
		{
			// For kits this is 1 << i, giving 1, 2, 4 and 8; for other parts it is the array
			// position. The same index feeds Index, isOwned, isFitted and the gift key.
			int index = pCategory == eAccesory.upgradeKit ? 1 << i : i;
			StorePrice price = pCategory == eAccesory.upgradeKit ? _upgrades.GetStorePrice((eUpgradeIndex)index) : _accesories.getStorePrice(pCategory, i);
			Color color = pCategory == eAccesory.paint ? _accesories.Paints[i].Color : Color.white;

			AccesoryItem item = Instantiate(_item, _item.transform.parent);
			item.gameObject.SetActive(true);
			// Copies are laid in a row to the right of the template. With a step of 1.6, the third
			// copy (i = 2) sits 3.2 units right.
			item.transform.localPosition = _item.transform.localPosition + Vector3.right * _itemStep * i;
			item.setValues(index, price, isOwned(pCategory, index), pCategory.ToString() + index, color);
			item.SetSelectedText(isFitted(pCategory, index), isOwned(pCategory, index));
			// The gift list was read before the loop, so removing a gift here does not affect this
			// pass. The part is shown as new only this once.
			if (gifts.Contains(pCategory.ToString() + Common.ConstantGiftNumeral + index))
			{
				item.setGifted(true);
				GiftManager.Instance.RemoveGift(_carType, pCategory, index);
			}
			_items.Add(item);
		}
		// Puts back the saved parts, undoing any look at parts made on the previous tab.
		fitSaved();
	}

	/// <summary>
	/// Shows the car again with the parts it has fitted, after parts were only looked at.
	/// </summary>
	private void fitSaved()
	{
		// Upgrades are not set here; setStats resets them on the car.
		_accesories.SetPaint(Configuration.Instance.Car.getPaint(_carType));
		_accesories.SetWheel(Configuration.Instance.Car.getWheel(_carType));
		_accesories.SetSpoiler(Configuration.Instance.Car.getSpoiler(_carType));
		_accesories.SetExhaust(Configuration.Instance.Car.getExhaust(_carType));
	}

	private void selectItem(AccesoryItem pItem)
	{
		_selected = pItem;
		foreach (AccesoryItem item in _items)
		{
			item.SetSelectionImage(item == pItem);
		}

		switch (_category)
		{
			case eAccesory.paint: _accesories.SetPaint(pItem.Index); break;
			case eAccesory.wheel: _accesories.SetWheel(pItem.Index); break;
			case eAccesory.spoiler: _accesories.SetSpoiler(pItem.Index); break;
			case eAccesory.exhaust: _accesories.SetExhaust(pItem.Index); break;
			// A kit is previewed only in the stat bars.
			default: setStats((eUpgradeIndex)pItem.Index); break;
		}

		// An owned part is fitted and saved at once. An unowned one stays previewed on the car
		// while its price is shown.
		if (isOwned(_category, pItem.Index))
		{
			_btnBuy.SetActive(false);
			_buyPrice.SetInactive();
			fit(pItem.Index);
		}
		else
		{
			_btnBuy.SetActive(true);
			_buyPrice.SetPrice(pItem.StorePrice.Price, pItem.StorePrice.Currency);
		}
	}

	private void fit(int pIndex)
	{
		switch (_category)
		{
			case eAccesory.paint: Configuration.Instance.Car.setPaint(_carType, pIndex); break;
			case eAccesory.wheel: Configuration.Instance.Car.setWheel(_carType, pIndex); break;
			case eAccesory.spoiler: Configuration.Instance.Car.setSpoiler(_carType, pIndex); break;
			case eAccesory.exhaust: Configuration.Instance.Car.setExhaust(_carType, pIndex); break;
			default:
				// SetUpgradeEquiped takes the tapped flag and the saved set and returns the new
				// set, which is saved. setStats(0) then shows it with no preview.
				Configuration.Instance.Car.setUpgrades(_carType, _upgrades.SetUpgradeEquiped((eUpgradeIndex)pIndex, Configuration.Instance.Car.getUpgrades(_carType)));
				setStats(0);
				break;
		}
		// Every copy is refreshed, because fitting one part can unfit the one fitted before.
		foreach (AccesoryItem item in _items)
		{
			item.SetSelectedText(isFitted(_category, item.Index), isOwned(_category, item.Index));
		}
	}

	private void buySelected()
	{
		MyStore.Instance.BuyAccesory(_carType, _category, _selected.Index, _selected.StorePrice, buyCallback);
	}

	private void buyCallback(AlbeTix.Store.TransactionVirtual t, bool pValue)
	{
		// After a successful buy, selecting again finds the part owned, so it is fitted and the
		// buy button is hidden.
		if (pValue)
		{
			selectItem(_selected);
		}
		else
		{
			GuiManager.Instance.AddGui("GuiInsufficientCoins");
			// Finds the screen just added and gives it the currency of the failed exchange.
			FindObjectOfType<GuiInsufficientCoins>().SetCoinType(t.exchange.id);
		}
	}

	/// <summary>
	/// The tutorial's purchase: the first upgrade kit the car does not have.
	/// </summary>
	public void BuyUpgrade()
	{
		showCategory(eAccesory.upgradeKit);
		// Copies are in flag order, so this picks the lowest kit not owned. When all are owned,
		// nothing is bought.
		AccesoryItem item = _items.Find(i => !isOwned(eAccesory.upgradeKit, i.Index));
		if (item != null)
		{
			selectItem(item);
			// Buys straight away, without waiting for a press of the buy button.
			buySelected();
		}
	}

	public void goMenu()
	{
		GuiManager.Instance.ChangeGui("GuiCarSelection");
	}

	protected override void pressButton(GameObject pButton)
	{
		if (pButton == _btnBack)
		{
			goMenu();
		}
		else if (pButton == _btnBuy && _selected != null)
		{
			buySelected();
		}
		else
		{
			foreach (eAccesory category in s_categories)
			{
				// IsChildOf is true for the tab itself too, so a press on the tab or on any of its
				// children switches tabs.
				if (pButton.transform.IsChildOf(getTab(category).transform))
				{
					showCategory(category);
					return;
				}
			}
			AccesoryItem item = _items.Find(i => pButton.transform.IsChildOf(i.transform));
			if (item != null)
			{
				selectItem(item);
			}
		}
	}

	protected override void pressEscape()
	{
		goMenu();
	}
}
