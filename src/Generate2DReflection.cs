using UnityEngine;

/// <summary>
/// The planar reflection effect of the ground; rendering is the engine's, so the component only
/// carries the enabled flag that EffectController sets by quality level.
/// </summary>
public class Generate2DReflection : MonoBehaviour
{
}
