/*
 * Builds a set of weekend offer packs and decides which one the player sees, rotating the choice
 * over time. On wake, the singleton builds four fixed packs, and also a remote pack when remote
 * config "weekendoffer_local" is false. getCurrentPack keeps the rotation state in PlayerPrefs:
 * the next rotation time, the current pack number and per-offer flags. At rotation it asks
 * getNextPackNotBought for the next unbought pack. The local/remote flag is read again on each
 * call, and that decides whether a fixed pack or the remote pack is returned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Firebase.RemoteConfig;

public class WeekendPackManager : MonoBehaviour
{
	private WeekendPack PackOne;
	private WeekendPack PackTwo;
	private WeekendPack PackThree;
	private WeekendPack PackFour;
	private WeekendPack RemotePack;

	/// <summary>
	/// The singleton is set before the packs are built, so Instance is usable as soon as Awake
	/// returns.
	/// </summary>
	void Awake ()
	{
		if (s_instance == null)
			s_instance = this;
		else
			Destroy(gameObject);

		PackOne = new WeekendPack ();
		PackOne.IsNull = false;
		PackOne.PackPrice = 1;
		PackOne.WeekendPackType = eWeekendPackType.SingleCar;
		PackOne.CarList.Add(eCar.carBmw320);
		PackOne.UpgradeList = new List<int>();
		PackOne.UpgradeList.Add(1);
		PackOne.SilverCoins = 50000;
		PackOne.GoldCoins = 20;

		PackTwo = new WeekendPack ();
		PackTwo.IsNull = false;
		PackTwo.WeekendPackType = eWeekendPackType.SingleCar;
		PackTwo.CarList.Add(eCar.carBigFoot);
		PackTwo.PackPrice = 2;
		PackTwo.UpgradeList.Add(1);
		PackTwo.UpgradeList.Add(2);
		PackTwo.UpgradeList.Add(4);
		PackTwo.UpgradeList.Add(8);
		PackTwo.SilverCoins = 75000;
		PackTwo.GoldCoins = 75;

		PackThree = new WeekendPack ();
		PackThree.IsNull = false;
		PackThree.WeekendPackType = eWeekendPackType.DoubleCar;
		PackThree.CarList.Add(eCar.carScud);
		PackThree.CarList.Add(eCar.carRatRoad);
		PackThree.PackPrice = 3;
		PackThree.SilverCoins = 150000;
		PackThree.GoldCoins = 50;

		PackFour = new WeekendPack ();
		PackFour.IsNull = false;
		PackFour.WeekendPackType = eWeekendPackType.DoubleCar;
		PackFour.CarList.Add(eCar.carFerrari);
		PackFour.CarList.Add(eCar.carPorsche918);
		PackFour.PackPrice = 4;
		PackFour.SilverCoins = 150000;
		PackFour.GoldCoins = 50;

		// The remote pack is built only in remote mode; otherwise RemotePack stays unassigned.
		if(!FirebaseRemoteConfigManager.Instance.GetValueBool("weekendoffer_local"))
		{
			RemotePack = new WeekendPack();
			RemotePack.IsNull = false;
			RemotePack.PackPrice = (int)FirebaseRemoteConfigManager.Instance.GetValueLong("weekendoffer_packcost");
			RemotePack.SilverCoins = (int)FirebaseRemoteConfigManager.Instance.GetValueLong("weekendoffer_silver");
			RemotePack.GoldCoins = (int)FirebaseRemoteConfigManager.Instance.GetValueLong("weekendoffer_gold");
			// The remote type is 1-based, so a remote value of 1 maps to the enum's underlying
			// value 0.
			int lType = (int)FirebaseRemoteConfigManager.Instance.GetValueLong ("weekendoffer_type")-1;
			RemotePack.WeekendPackType = (eWeekendPackType)(lType);
			if(RemotePack.WeekendPackType == eWeekendPackType.SingleCar)
			{
				RemotePack.CarList.Add((eCar)(int)FirebaseRemoteConfigManager.Instance.GetValueLong("weekendoffer_cars"));

				string l_upgrades = FirebaseRemoteConfigManager.Instance.GetValueString("weekendoffer_upgrades");

				// Each non-empty ';'-separated entry must parse as an int. For example, "1;2;4"
				// adds upgrades 1, 2 and 4, and "" adds none.
				foreach(string upgrade in l_upgrades.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
				{
					RemotePack.UpgradeList.Add(int.Parse(upgrade));
				}

			}
			else
			{
				// Only the first two ';'-separated entries are used; for example, "3;7" adds cars
				// 3 and 7 in that order.
				string l_cars = FirebaseRemoteConfigManager.Instance.GetValueString("weekendoffer_cars");
				string l_car = l_cars.Split(';')[0];
				RemotePack.CarList.Add((eCar)int.Parse(l_car));
				l_car = l_cars.Split(';')[1];
				RemotePack.CarList.Add((eCar)int.Parse(l_car));
			}
		}

	}

	/// <summary>
	/// The static reference is cleared only if this object holds it, so destroying a rejected
	/// duplicate leaves the live instance in place.
	/// </summary>
	void OnDestroy()
	{
		if (s_instance == this)
			s_instance = null;
	}

	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
	}

	/// <summary>
	/// Returns true only when all four purchase flags are exactly 1; a missing key counts as 0.
	/// </summary>
	public bool buyAllPacks()
	{
		if(PlayerPrefs.GetInt("BuyPackOne",0) == 1
			&& PlayerPrefs.GetInt("BuyPackTwo",0) == 1
			&& PlayerPrefs.GetInt("BuyPackThree",0) == 1
			&& PlayerPrefs.GetInt("BuyPackFour",0) == 1)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// The returned placeholder has IsNull set to true and is kept only when a local pack number
	/// matches no case.
	/// </summary>
	public WeekendPack getCurrentPack()
	{
		WeekendPack lPack = new WeekendPack();
		lPack.IsNull = true;

		System.DateTime lNow = System.DateTime.Now;
		System.DateTime lNextPack;

		string l_nextPack = PlayerPrefs.GetString("NextWeekendOfferRotate",string.Empty);

		// An empty stored time means there is no saved rotation, handled in the else branch as a
		// first run.
		if(l_nextPack != string.Empty)
		{
			lNextPack = Configuration.Instance.DateTimeParse(l_nextPack);

			int lActualPack;

			if(lNow > lNextPack)
			{
				lActualPack = getNextPackNotBought(PlayerPrefs.GetInt("WeekendOfferType",1),0);

				// An offer rotated on a Saturday lasts 48 hours, so it runs through Sunday; on any
				// other day it lasts 24 hours.
				if(lNow.DayOfWeek == DayOfWeek.Saturday)
				{
					PlayerPrefs.SetString("NextWeekendOfferRotate",Configuration.Instance.DateTimeUnParse(lNow.AddHours(48)));
				}
				else
				{
					PlayerPrefs.SetString("NextWeekendOfferRotate",Configuration.Instance.DateTimeUnParse(lNow.AddHours(24)));
				}
				PlayerPrefs.SetInt("WeekendOfferType",lActualPack);
				// A new pack resets the per-offer purchase and offer flags, so earlier state does
				// not carry over.
				PlayerPrefs.SetInt("BuyActualWeekendOffer",0);
				PlayerPrefs.SetInt("OfferActualWeekendOffer",0);
			}
			else
			{
				lActualPack = PlayerPrefs.GetInt("WeekendOfferType",1);
			}

			if(FirebaseRemoteConfigManager.Instance.GetValueBool("weekendoffer_local"))
			{
				switch(lActualPack)
				{
				case 1:
					lPack = PackOne;
					break;
				case 2:
					lPack = PackTwo;
					break;
				case 3:
					lPack = PackThree;
					break;
				case 4:
					lPack = PackFour;
					break;
				// Pack number 5 is the "all four bought" result of getNextPackNotBought, so null
				// is returned instead of a pack.
				case 5:
					lPack = null;
					break;
				default:
					break;

				}
			}
			else
			{
				lPack = RemotePack;
			}
		}
		else
		{
			// First run: local mode starts with pack one, and the stored pack number is set to 1
			// whichever mode is used.
			if(FirebaseRemoteConfigManager.Instance.GetValueBool("weekendoffer_local"))
			{
				lPack = PackOne;
			}
			else
			{
				lPack = RemotePack;
			}
			PlayerPrefs.SetInt("WeekendOfferType",1);
			if(lNow.DayOfWeek == DayOfWeek.Saturday)
			{
				PlayerPrefs.SetString("NextWeekendOfferRotate",Configuration.Instance.DateTimeUnParse(lNow.AddHours(48)));
			}
			else
			{
				PlayerPrefs.SetString("NextWeekendOfferRotate",Configuration.Instance.DateTimeUnParse(lNow.AddHours(24)));
			}
		}
		return lPack;
	}

	/// <summary>
	/// Walks the cycle 1→2→3→4→1 from the pack after pActualPack and returns the first one whose
	/// purchase flag is not 1. count caps the walk at four checks. For example, from 1 with only
	/// pack 1 unbought, it checks 2, 3 and 4, then returns 1. If all four are bought, the fifth
	/// call returns 5.
	/// </summary>
	private int getNextPackNotBought(int pActualPack,int count)
	{
		int l_nextPack = 0;
		if(count < 4)
		{
		switch(pActualPack)
		{
		case 1:
			if(PlayerPrefs.GetInt("BuyPackTwo",0) != 1)
			{
				l_nextPack = 2;
			}
			else
			{
				l_nextPack = getNextPackNotBought(2,count+1);
			}
			break; 
		case 2:
			if(PlayerPrefs.GetInt("BuyPackThree",0) != 1)
			{
				l_nextPack = 3;
			}
			else
			{
				l_nextPack = getNextPackNotBought(3,count+1);
			}
			break;
		case 3:
			if(PlayerPrefs.GetInt("BuyPackFour",0) != 1)
			{
				l_nextPack = 4;
			}
			else
			{
				l_nextPack = getNextPackNotBought(4,count+1);
			}
			break;
		case 4:
			if(PlayerPrefs.GetInt("BuyPackOne",0) != 1)
			{
				l_nextPack = 1;
			}
			else
			{
				l_nextPack = getNextPackNotBought(1,count+1);
			}
			break;
		// Any stored number outside 1–4 restarts the cycle at pack 1 without checking its flag.
		default:
			l_nextPack = 1;
			break;
		}
		}
		else
		{
			l_nextPack = 5;
		}
		return l_nextPack;
	}

	public static WeekendPackManager Instance { get { return s_instance; } set { s_instance = value; } }
	private static WeekendPackManager s_instance = null;
}
