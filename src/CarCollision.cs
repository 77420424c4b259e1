/*
 * Tracks hits on this car: a hit that passes CheckValidCollision starts a one-second cooldown,
 * adds impact damage to a factor clamped to 0..1, and broadcasts crashedCar when the other object
 * is a new AI or race car. Update counts the cooldown down and clears InCollision when it ends,
 * while OnCollisionStay and OnCollisionExit also rewrite that flag. GetCollider caches the car's
 * main box collider.
 */
using UnityEngine;

public class CarCollision : MonoBehaviour
{
    [SerializeField]
    float _collidedFactor;

    float _collisionTimer;

    BoxCollider _collider;

    bool _inCollision;

    float _collisionMaxTimer = 1;

    float _lastCollisionFactor;

    int _iaCarsCollided;

    GameObject _lastCollidedObject;

    public float CollidedFactor {
        get 
        {
            return _collidedFactor;
        } 
    }

    public float CollisionMaxTimer {
        get
        {
            return _collisionMaxTimer;
        }
    }

    public bool InCollision 
    {
        get
        {
            return _inCollision;
        }
        set
        {
            _inCollision = value;
        }
    }

    public float LastCollisionFactor {
        get
        {
            return _lastCollisionFactor;
        }
    }

    public int IaCarsCollided {
        get
        {
            return _iaCarsCollided;
        }
    }

    CarController _carController;
    // Start is called before the first frame update
    void Start()
    {
        _carController = GetComponent<CarController>();
    }

    // Update is called once per frame
    void Update()
    {
        // The timer is snapped to exactly 0 once it goes negative, because OnCollisionEnter and
        // OnCollisionExit test it with == 0.
        if (_collisionTimer > 0)
        {
            _collisionTimer -= Time.deltaTime;
        }
        else if (_collisionTimer < 0)
        {
            _collisionTimer = 0;
            _inCollision = false;
        }
    }

    void OnCollisionEnter(Collision cInfo)
    {
        bool isAICar = cInfo.collider.GetComponentInParent<AICarScript>() != null;
        bool isRaceCar = cInfo.collider.GetComponentInParent<CarRace>() != null;

        if (_collisionTimer == 0)
            if (CheckValidCollision(cInfo.contacts))
            {
                // Hitting the same object twice in a row is not recounted or rebroadcast, but it
                // still adds damage below.
                if (_lastCollidedObject != cInfo.collider.gameObject)
                {
                    _lastCollidedObject = cInfo.collider.gameObject;

                    if (isAICar)
                    { 
                        _iaCarsCollided++;

                        GameMessenger.Broadcast(GameMessageType.crashedCar, 1);
                    }
                    else if (isRaceCar)
                    {
                        GameMessenger.Broadcast(GameMessageType.crashedCar, 1);
                    }
                }

                // The timer is 0 here, so this sets a cooldown of _collisionMaxTimer seconds.
                _collisionTimer += _collisionMaxTimer;

                // Example: relative speed 20 and Strength 2 give 20 * 0.05 * 0.5 = 0.5.
                _lastCollisionFactor = cInfo.relativeVelocity.magnitude * 0.05f * (1 / _carController.Strength);

                // Race-car hits record LastCollisionFactor but add no damage.
                if (!isRaceCar)
                {
                    _collidedFactor += _lastCollisionFactor;

                    _collidedFactor = Mathf.Clamp(_collidedFactor, 0, 1);
                }

                _inCollision = true;
            }
    }

    void OnCollisionStay(Collision cInfo)
    {
        _inCollision = CheckValidCollision(cInfo.contacts);
    }

    bool CheckValidCollision(ContactPoint[] contactPoints)
    {
        bool validCollision = false;

        foreach (ContactPoint cp in contactPoints)
        {
            // Contacts whose world normal leans more along z than y count, so hits from above or
            // below do not.
            if (Mathf.Abs(cp.normal.y) < Mathf.Abs(cp.normal.z))
                validCollision = true;
        }

        // Euler angles of 0..360 become 0..180 of tilt, e.g. 350 becomes 10.
        float x = transform.eulerAngles.x;
        if (x > 180)
            x -= 360;
        x = Mathf.Abs(x);

        float z = transform.eulerAngles.z;
        if (z > 180)
            z -= 360;
        z = Mathf.Abs(z);


        // A car tipped more than 45 degrees counts every collision.
        if ((x > 45) || (z > 45))
            validCollision = true;


        return validCollision;
    }

    void OnCollisionExit(Collision collisionInfo)
    {
        // During a cooldown the flag is left for Update to clear.
        if (_collisionTimer == 0)
        {
            _inCollision = false;
        }
    }

    public BoxCollider GetCollider()
    {
        if (_collider == null)
        {
            BoxCollider collider = null;

            // Among "Car"-tagged boxes the longest on z wins, the first one on ties; with none the
            // result stays null and the search reruns.
            foreach (BoxCollider b in GetComponentsInChildren<BoxCollider>())
            {
                if (b.tag == "Car")
                {
                    if (collider == null)
                        collider = b;

                    if (b.size.z > collider.size.z)
                        collider = b;
                }
            }

            _collider = collider;
        }
        return _collider;
    }
}
