/*
 * Turns this object about its local x axis by 1/_AdvanceFactor degrees every _TimeToAdvance
 * seconds; a factor of 4 gives 0.25 degrees per step. Each step starts a new coroutine, so the
 * turning never stops.
 */
using UnityEngine;
using System.Collections;

public class DayTime : MonoBehaviour
{

    [SerializeField]
    private float _TimeToAdvance;
    [SerializeField]
    private float _AdvanceFactor;

    void Start()
    {
        StartCoroutine(Advance());
    }

    IEnumerator Advance()
    {
        yield return new WaitForSeconds(_TimeToAdvance);
        this.transform.Rotate(Vector3.right / _AdvanceFactor);
        StartCoroutine(Advance());
    }
}
