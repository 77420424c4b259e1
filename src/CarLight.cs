/*
 * Shows the rear lights while the CarController on the same object reports a brake value above
 * zero, and hides them otherwise.
 */
using UnityEngine;

public class CarLight : MonoBehaviour
{
    [SerializeField]
    private GameObject _Backlights;
    private CarController _car;
    private bool _active;

    // Use this for initialization
    void Start()
    {
        _car = GetComponent<CarController>();
        // Starting as true makes the first frame without braking hide the lights; after that
        // SetActive runs only when the state flips.
        _active = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (_car.brake > 0)
        {

            if (!_active)
            {
                _active = true;
                _Backlights.SetActive(_active);
            }
        }
        else
        { 
            if (_active)
            {
                _active = false;
                _Backlights.SetActive(_active);
            }
        }
    }

}
