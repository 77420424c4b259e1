/*
 * Implements a collectible that grants a car, a paint skin or coins when a car touches it. Start
 * removes it if that reward is already owned or recorded as collected. Each frame it turns to face
 * the main camera. On the first contact from a non-trigger collider tagged Car, it grants the
 * reward and destroys itself.
 */
using UnityEngine;

public class SecretObject : MonoBehaviour
{
    [SerializeField] bool _car;
    [SerializeField] bool _paint;
    [SerializeField] bool _coins;
    [SerializeField] eCar _carType;
    [SerializeField] int _skinIndex;
    [SerializeField] int _SOId;
    [SerializeField] int _coinsQuantity;
    Transform _camera;
    bool _collided;

    // Start is called before the first frame update
    void Start()
    {
        // The flags are checked in the order car, paint, coins, so only the first one set applies.
        if (_car)
        {
            if (MyStore.Instance.FindCar(_carType).IsBought())
            {
                Destroy(gameObject);
            }
        }
        else if (_paint)
        {
            if (MyStore.Instance.FindAccesory(_carType, eAccesory.paint, _skinIndex).IsBought())
            {
                Destroy(gameObject);
            }
        }
        else if (_coins)
        {
            if (Configuration.Instance.getSecretObjectCollected(_SOId)) {
                Destroy(gameObject);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

        // The camera is looked up again every frame until one is found, and LookAt is skipped
        // until then.
        if (!_camera)
        {
            GameObject cam = GameObject.FindGameObjectWithTag("MainCamera");

            if (cam)
            {
                _camera = cam.transform;
            }

            return;
        }

        transform.LookAt(_camera);
    }

    private void OnTriggerEnter(Collider other)
    {
        // Destroy takes effect only at the end of the frame, so this flag stops a second trigger
        // in the same frame from granting the reward twice.
        if (!_collided)
        {
            if (other.gameObject.tag == "Car")
            {
                // Only the car's solid colliders count; any trigger volumes on the car are
                // ignored.
                if (!other.isTrigger)
                {

                    if (_car)
                    {
                        MyStore.Instance.GiveCar(_carType);
                        Destroy(gameObject);
                    }
                    else if (_paint)
                    {

                        MyStore.Instance.GiveAccesory(_carType, eAccesory.paint, _skinIndex);
                        Destroy(gameObject);
                    }
                    else if (_coins)
                    {
                        MyStore.Instance.GiveCoins(_coinsQuantity, eCurrency.coin1);
                        // Recording the id lets Start remove this object the next time it loads.
                        Configuration.Instance.setSecretObjectCollected(_SOId);
                        Destroy(gameObject);
                    }

                    _collided = true;

                    // The object is destroyed even when no reward flag is set.
                    Destroy(gameObject);
                }
            }
        }
    }
}
