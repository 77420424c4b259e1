/*
 * Each frame, turns the assigned Generate2DReflection on at quality level 3 or above and off below
 * it; with none assigned, nothing happens.
 */
using UnityEngine;

public class EffectController : MonoBehaviour {

    public Generate2DReflection generate2dReflection;
	
	// Update is called once per frame
	void Update () {
        if (QualitySettings.GetQualityLevel() < 3)
		{
			if (generate2dReflection)
			{
                generate2dReflection.enabled = false;
			}
		}
		else
		{
			if (generate2dReflection)
			{
                generate2dReflection.enabled = true;
			}
		}
	}
}
