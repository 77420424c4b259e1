/*
 * Saves and loads the player's selections in Unity PlayerPrefs: the current car and camera index,
 * and for each car its paint, spoiler, exhaust, wheel and upgrade kit choices. Every getter falls
 * back to 0 when its key was never written. getAccesory and the per-part getters read the same
 * keys, so a key change must be made in both places to keep them in step.
 */
using UnityEngine;

public class CarConfigurations
{
    public eCar getCar()
    {
        // The car is stored as its enum number, so reordering eCar members makes a saved choice
        // load as a different car.
        return (eCar)PlayerPrefs.GetInt("Car", 0);
    }

    public void setCar(eCar pType)
    {
        PlayerPrefs.SetInt("Car", (int)pType);
    }

    public int getCamera()
    {
        return PlayerPrefs.GetInt("Camera", 0);
    }

    public void setCamera(int pIndex)
    {
        PlayerPrefs.SetInt("Camera", pIndex);
    }

    /// <summary>
    /// Keys are a part prefix plus the car's enum number, e.g. paint for car 3 is "CP3", so each
    /// car keeps its own parts; the upgrade kit is keyed by the car's name, as setUpgrades saves it.
    /// </summary>
    public int getAccesory(eCar pCar, eAccesory pAccesory)
    {
        int index = 0;
        switch (pAccesory)
        {
            case eAccesory.paint: index = PlayerPrefs.GetInt("CP" + (int)pCar, 0); break;
            case eAccesory.spoiler: index = PlayerPrefs.GetInt("CS" + (int)pCar, 0); break;
            case eAccesory.exhaust: index = PlayerPrefs.GetInt("CE" + (int)pCar, 0); break;
            case eAccesory.wheel: index = PlayerPrefs.GetInt("CW" + (int)pCar, 0); break;
            case eAccesory.upgradeKit: index = PlayerPrefs.GetInt("CU" + pCar.ToString(), 0); break;
        }
        return index;

    }

    public int getPaint(eCar pCar)
    {
        return PlayerPrefs.GetInt("CP" + (int)pCar, 0);
    }

    public void setPaint(eCar pCar, int pIndex)
    {
        PlayerPrefs.SetInt("CP" + (int)pCar, pIndex);
    }

    public int getSpoiler(eCar pCar)
    {
        return PlayerPrefs.GetInt("CS" + (int)pCar, 0);
    }

    public void setSpoiler(eCar pCar, int pIndex)
    {
        PlayerPrefs.SetInt("CS" + (int)pCar, pIndex);
    }

    public int getExhaust(eCar pCar)
    {
        return PlayerPrefs.GetInt("CE" + (int)pCar, 0);
    }

    public void setExhaust(eCar pCar, int pIndex)
    {
        PlayerPrefs.SetInt("CE" + (int)pCar, pIndex);
    }

    public int getWheel(eCar pCar)
    {
        return PlayerPrefs.GetInt("CW" + (int)pCar, 0);
    }

    public void setWheel(eCar pCar, int pIndex)
    {
        PlayerPrefs.SetInt("CW" + (int)pCar, pIndex);
    }

    public eUpgradeIndex getUpgrades(eCar pCar)
    {
        return (eUpgradeIndex)PlayerPrefs.GetInt("CU" + pCar.ToString(), 0);
    }

    public void setUpgrades(eCar pCar, eUpgradeIndex pIndexs)
    {        
        // Upgrade keys use the enum name rather than its number, so renaming an eCar member loses
        // its saved kit while reordering members does not.
        PlayerPrefs.SetInt("CU" + pCar.ToString(), (int)pIndexs);
    }

}
