/*
 * Builds four fixed weekend offer packs plus an optional custom pack described by remote config
 * JSON, then decides on each request which pack, if any, to show. Awake must run before
 * getCurrentPack, because it fills the pack fields and RemoteInformation that the selection reads.
 * getCurrentPack returns a real pack only on Saturday or Sunday by the local clock. It keeps the
 * current offer number and the next rotation time in PlayerPrefs, moves to the next unbought pack
 * through getNextPackNotBought once that time passes, and maps the offer number to a pack through
 * the remote order string.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Newtonsoft.Json.Linq
{
    /// <summary>
    /// Scene singleton: the first instance stores itself in s_instance and later ones destroy their
    /// game object; OnDestroy clears the slot only when the owner goes away.
    /// </summary>
    public class WeekendPackManager : MonoBehaviour
    {
        static WeekendPackManager s_instance = null;

        WeekendPack PackOne;
        WeekendPack PackTwo;
        WeekendPack PackThree;
        WeekendPack PackFour;

        /// <summary>
        /// Built only when the remote JSON sets Weekend_offer_custom; otherwise it stays null, and
        /// getCurrentPack reads it only when that flag is set.
        /// </summary>
        WeekendPack RemotePack;

        /// <summary>
        /// Raw JSON text from the remote config key WeekendOffers, kept so
        /// getLocalRemoteWeekendOffers can hand it back unchanged.
        /// </summary>
        string RemoteWeekendOffers;

        RemoteWeekendOffer remoteInformation;

        public static WeekendPackManager Instance { get{return s_instance; } set {s_instance=value; } }
        public RemoteWeekendOffer RemoteInformation { get{return remoteInformation; } set {remoteInformation=value; } }

        private void Awake()
        {
            // Make this object a singleton
            if (s_instance == null)
            {
                s_instance = this;
            }
            else
            {
                // If there was already a singleton, get rid of this extra game object
                Destroy(gameObject);
            }


            // Unity defers Destroy until the end of the frame, so a duplicate instance still runs
            // the rest of Awake below, including the remote config read.
            PackOne = new WeekendPack();
            PackOne.IsNull = false;
            PackOne.PackPrice = 1;
            PackOne.Product_id="com.quaroteclimited.cardriving_t.weekendofferone";
            PackOne.WeekendPackType = eWeekendPackType.SingleCar;
            PackOne.CarList.Add(eCar.carBmw320);
            PackOne.UpgradeList = new List<int>();
            PackOne.UpgradeList.Add(1);
            PackOne.SilverCoins = 50000;
            PackOne.GoldCoins = 20;

            PackTwo = new WeekendPack();
            PackTwo.IsNull = false;
            PackTwo.WeekendPackType = eWeekendPackType.SingleCar;
            PackTwo.CarList.Add(eCar.carBigFoot);
            PackTwo.PackPrice = 2;
            PackTwo.Product_id="com.quaroteclimited.cardriving_t.weekendoffertwo";
            PackTwo.UpgradeList.Add(1);
            PackTwo.UpgradeList.Add(2);
            PackTwo.UpgradeList.Add(4);
            PackTwo.UpgradeList.Add(8);
            PackTwo.SilverCoins = 75000;
            PackTwo.GoldCoins = 75;

            PackThree = new WeekendPack();
            PackThree.IsNull = false;
            PackThree.WeekendPackType = eWeekendPackType.DoubleCar;
            PackThree.CarList.Add(eCar.carScud);
            PackThree.CarList.Add(eCar.carRatRoad);
            PackThree.PackPrice = 3;
            PackThree.Product_id="com.quaroteclimited.cardriving_t.weekendofferthree";
            PackThree.SilverCoins = 150000;
            PackThree.GoldCoins = 50;

            PackFour = new WeekendPack();
            PackFour.IsNull = false;
            PackFour.WeekendPackType = eWeekendPackType.DoubleCar;
            PackFour.CarList.Add(eCar.carFerrari);
            PackFour.CarList.Add(eCar.carPorsche918);
            PackFour.PackPrice = 4;
            PackFour.Product_id="com.quaroteclimited.cardriving_t.weekendofferfour";
            PackFour.SilverCoins = 150000;
            PackFour.GoldCoins = 50;

            // JsonConvert resolves without a using directive because the enclosing namespace
            // Newtonsoft.Json is searched; keys missing from the JSON keep the field defaults of
            // RemoteWeekendOffer, such as the order "1;2;3;4".
            RemoteWeekendOffers = FirebaseRemoteConfigManager.Instance.GetValueString("WeekendOffers");
            RemoteInformation = JsonConvert.DeserializeObject<RemoteWeekendOffer>(RemoteWeekendOffers);

            if (RemoteInformation.Weekend_offer_custom)
            {
                RemotePack = new WeekendPack();
                RemotePack.IsNull = false;
                RemotePack.Product_id = RemoteInformation.CustomPack.Product_id;
                // The remote product id is matched against four fixed names to set PackPrice; any
                // other id falls to default and leaves PackPrice at 0, the int default.
                switch (RemotePack.Product_id)
                {
                    case "WeekendOfferOne":
                        RemotePack.PackPrice = 1;
                        break;
                    case "WeekendOfferTwo":
                        RemotePack.PackPrice = 2;
                        break;
                    case "WeekendOfferThree":
                        RemotePack.PackPrice = 3;
                        break;
                    case "WeekendOfferFour":
                        RemotePack.PackPrice = 4;
                        break;
                    default:
                        break;
                }
                // Silver and Gold arrive as floats and the cast truncates toward zero, so 1500.9
                // becomes 1500.
                RemotePack.SilverCoins = (int)RemoteInformation.CustomPack.content.Silver;
                RemotePack.GoldCoins = (int)RemoteInformation.CustomPack.content.Gold;

                // SingleCar false means a two-car pack; that branch below reads two cars and no
                // upgrades.
                if (RemoteInformation.CustomPack.content.SingleCar)
                {
                    RemotePack.WeekendPackType = eWeekendPackType.SingleCar;
                }
                else
                {
                    RemotePack.WeekendPackType = eWeekendPackType.DoubleCar;
                }


                if (RemotePack.WeekendPackType == eWeekendPackType.SingleCar)
                {
                    // A single-car pack expects Cars to hold one integer eCar value, and Upgrades
                    // to hold integers separated by ';', such as "1;2;4"; empty entries are skipped.
                    RemotePack.CarList.Add((eCar)int.Parse(RemoteInformation.CustomPack.content.Cars));

                    string upgrades = RemoteInformation.CustomPack.content.Upgrades;
                    foreach (string upgrade in upgrades.Split((new string[] { ";" }), StringSplitOptions.RemoveEmptyEntries))
                    {
                        RemotePack.UpgradeList.Add(int.Parse(upgrade));
                    }
                }
                else
                {
                    // Cars must hold at least two ';'-separated integers and only the first two
                    // are used, so "12;7;3" yields cars 12 and 7 cast to eCar; the string is split
                    // twice with the same result each time.
                    string cars = RemoteInformation.CustomPack.content.Cars;
                    string car = cars.Split((new string[] { ";" }), StringSplitOptions.None)[0];

                    RemotePack.CarList.Add((eCar)int.Parse(car));
                    car = cars.Split((new string[] { ";" }), StringSplitOptions.None)[1];
                    RemotePack.CarList.Add((eCar)int.Parse(car));
                }
            }
        }

        private void OnDestroy()
        {
            // Clears the static slot only if this object owns it, so destroying a duplicate does
            // not drop the live instance.
            if (s_instance == this)
            {
                s_instance = null;
            }
        }

        void Start () {
		
	    }
	
	    void Update () {
		
	    }

        /// <summary>
        /// True only when all four BuyPack flags equal 1; an unset key reads as 0 and makes the
        /// result false.
        /// </summary>
        public bool buyAllPacks()
        {
            if (PlayerPrefs.GetInt("BuyPackOne", 0) == 1 &&
                PlayerPrefs.GetInt("BuyPackTwo", 0) == 1 &&
                PlayerPrefs.GetInt("BuyPackThree", 0) == 1 &&
                PlayerPrefs.GetInt("BuyPackFour", 0) == 1)
            {
                return true;
            }

            return false;
        }

        public WeekendPack getCurrentPack()
        {
            // Starts as a placeholder with IsNull set; on weekdays it is returned as is, so
            // callers test IsNull rather than null.
            WeekendPack actualPack=new WeekendPack();
            actualPack.IsNull = true;
            // Uses the device's local time, so both the weekend test and the rotation deadline
            // follow the device clock and time zone.
            DateTime ActualDate = System.DateTime.Now;


            if (ActualDate.DayOfWeek == DayOfWeek.Saturday || ActualDate.DayOfWeek == DayOfWeek.Sunday)
            {
                DateTime offerRotateDate;


                string nextWeekendOfferRotate = PlayerPrefs.GetString("NextWeekendOfferRotate", string.Empty);

                // A stored rotation time means an offer was already shown on an earlier visit;
                // without one this is handled as the first weekend.
                if (nextWeekendOfferRotate != string.Empty)
                {
                    offerRotateDate = Configuration.Instance.DateTimeParse(nextWeekendOfferRotate);
                    int pack;

                    // Rotation happens once the stored time has passed: the offer number moves to
                    // the next unbought pack, and the per-offer buy and shown flags reset to 0.
                    if (ActualDate > offerRotateDate)
                    {
                        pack = getNextPackNotBought(PlayerPrefs.GetInt("WeekendOfferType", 1), 0);

                        // The new deadline is 48 hours ahead on Saturday and 24 on Sunday, so it
                        // lands on Monday at the same clock time; Saturday 10:00 gives Monday
                        // 10:00, and the next rotation happens on the next weekend visited.
                        if (ActualDate.DayOfWeek == DayOfWeek.Saturday)
                            PlayerPrefs.SetString("NextWeekendOfferRotate", Configuration.Instance.DateTimeUnParse(ActualDate.AddHours(48)));
                        else
                            PlayerPrefs.SetString("NextWeekendOfferRotate", Configuration.Instance.DateTimeUnParse(ActualDate.AddHours(24)));

                        PlayerPrefs.SetInt("WeekendOfferType", pack);
                        PlayerPrefs.SetInt("BuyActualWeekendOffer", 0);
                        PlayerPrefs.SetInt("OfferActualWeekendOffer", 0);
                    }
                    else
                    {
                        pack = PlayerPrefs.GetInt("WeekendOfferType", 1);
                    }

                    // With a custom remote pack the rotation bookkeeping above still runs, but the
                    // pack returned is RemotePack.
                    if (!RemoteInformation.Weekend_offer_custom)
                    {
                        actualPack = getWeekendPackInOrder(pack);
                    }
                    else
                    {
                        actualPack = RemotePack;
                    }
                }
                else
                {
                    if (!RemoteInformation.Weekend_offer_custom)
                    {
                        actualPack = getWeekendPackInOrder(1);
                    }
                    else
                    {
                        actualPack = RemotePack;
                    }
                  
                    // First weekend: offer number 1 is stored and the deadline is set the same way
                    // as on rotation.
                    PlayerPrefs.SetInt("WeekendOfferType", 1);
                    if (ActualDate.DayOfWeek == DayOfWeek.Saturday)
                        PlayerPrefs.SetString("NextWeekendOfferRotate", Configuration.Instance.DateTimeUnParse(ActualDate.AddHours(48)));
                    else
                        PlayerPrefs.SetString("NextWeekendOfferRotate", Configuration.Instance.DateTimeUnParse(ActualDate.AddHours(24)));
                }
            }

            return actualPack;
        }

        /// <summary>
        /// Walks the cycle 1, 2, 3, 4, 1 from pActualPack and returns the first pack whose BuyPack
        /// flag is not 1, counting steps in count. Example: from 1 with pack two bought and three
        /// not, case 1 recurses to case 2, which returns 3. With every pack bought, the fourth
        /// recursive step hits the count limit and returns 5; a pActualPack outside 1 to 4 returns
        /// 1.
        /// </summary>
        int getNextPackNotBought(int pActualPack, int count)
        {
            int pack = 0;

            if (count < 4)
            {
                switch (pActualPack)
                {
                    case 1:
                        if (PlayerPrefs.GetInt("BuyPackTwo", 0) != 1)
                        {
                            pack = 2;
                        }
                        else
                        {
                            pack=getNextPackNotBought(2,count+1);
                        }
                        break;
                    case 2:
                        if (PlayerPrefs.GetInt("BuyPackThree", 0) != 1)
                        {
                            pack = 3;
                        }
                        else
                        {
                            pack=getNextPackNotBought(3,count+1);
                        }
                        break;
                    case 3:
                        if (PlayerPrefs.GetInt("BuyPackFour", 0) != 1)
                        {
                            pack = 4;
                        }
                        else
                        {
                            pack=getNextPackNotBought(4,count+1);
                        }
                        break;
                    case 4:
                        if (PlayerPrefs.GetInt("BuyPackOne", 0) != 1)
                        {
                            pack = 1;
                        }
                        else
                        {
                            pack=getNextPackNotBought(1,count+1);
                        }
                        break;
                    default:
                        pack = 1;
                        break;
                }
            }
            else
            {
                pack = 5;
            }

            return pack;
        }

        /// <summary>
        /// WeekCount is a 1-based position in the remote order string: with order "3;1;4;2" and
        /// WeekCount 2, index 1 gives "1", so PackOne is returned.
        /// </summary>
        WeekendPack getWeekendPackInOrder(int WeekCount)
        {
            char[] separator = new char[] { ';' };


            return getPack(int.Parse(RemoteInformation.Weekend_offer_order.Split(separator)[WeekCount-1]));
        }

        /// <summary>
        /// Maps 1, 2 and 3 to their packs; every other number, not only 4, returns PackFour.
        /// </summary>
        WeekendPack getPack(int packNumber)
        {
            if (packNumber == 1)
            {
                return PackOne;
            }
            else if (packNumber == 2)
            {
                return PackTwo;
            }
            else if (packNumber == 3)
            {
                return PackThree;
            }
            else
            {
                return PackFour;
            }
        }

        /// <summary>
        /// Returns the JSON text exactly as read in Awake, not a re-serialization of
        /// RemoteInformation.
        /// </summary>
        public string getLocalRemoteWeekendOffers()
        {
            return RemoteWeekendOffers;
        }

        /// <summary>
        /// Turns an offer object back into JSON with Newtonsoft's default settings, the counterpart
        /// of the deserialization in Awake.
        /// </summary>
        public string serializeWeekendOffers(RemoteWeekendOffer pRemoteWeekendOffer)
        {
            return JsonConvert.SerializeObject(pRemoteWeekendOffer);
        }
    }
}
