using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Parts given to the player for free (found secret objects, packs) that the garage has not shown
/// yet. Kept in PlayerPrefs "Gifts" as "car#part#index" entries separated by ';'.
/// </summary>
public class GiftManager
{
	private static GiftManager s_instance;

	public static GiftManager Instance
	{
		get
		{
			if (s_instance == null)
				s_instance = new GiftManager();
			return s_instance;
		}
	}

	private List<string> getAll()
	{
		return new List<string>(PlayerPrefs.GetString("Gifts", string.Empty).Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries));
	}

	private string key(eCar pCar, eAccesory pAccesory, int pIndex)
	{
		return pCar.ToString() + Common.ConstantGiftNumeral + pAccesory + Common.ConstantGiftNumeral + pIndex;
	}

	public void AddGift(eCar pCar, eAccesory pAccesory, int pIndex)
	{
		List<string> gifts = getAll();
		if (!gifts.Contains(key(pCar, pAccesory, pIndex)))
		{
			gifts.Add(key(pCar, pAccesory, pIndex));
			PlayerPrefs.SetString("Gifts", string.Join(";", gifts.ToArray()));
		}
	}

	/// <summary>
	/// Once shown in the garage a part is no longer new.
	/// </summary>
	public void RemoveGift(eCar pCar, eAccesory pAccesory, int pIndex)
	{
		List<string> gifts = getAll();
		if (gifts.Remove(key(pCar, pAccesory, pIndex)))
			PlayerPrefs.SetString("Gifts", string.Join(";", gifts.ToArray()));
	}

	/// <summary>
	/// The car's gifts as "part#index" entries.
	/// </summary>
	public List<string> GetGiftsFromPreferences(eCar pCar)
	{
		string prefix = pCar.ToString() + Common.ConstantGiftNumeral;
		List<string> gifts = new List<string>();
		foreach (string gift in getAll())
		{
			if (gift.StartsWith(prefix))
				gifts.Add(gift.Substring(prefix.Length));
		}
		return gifts;
	}

	public bool isGift(eCar pCar)
	{
		return GetGiftsFromPreferences(pCar).Count > 0;
	}
}
