/*
 * Walks one randomly chosen body back and forth between two limit objects, driven by a per-frame
 * coroutine with walk and rotate states. Enabling the component spawns the body and starts the
 * loop. Disabling it destroys the body and restores the saved start pose. SetCollision ends the
 * loop at once and deactivates the person five seconds later. A raycast ahead of the body makes it
 * turn back when it finds an object tagged Car.
 */
using UnityEngine;
using System.Collections;

public class People : MonoBehaviour {

    enum ePeopleStates { walk, rotate };

    [SerializeField] LayerMask _layer;
    [SerializeField] ePeopleStates _state;
    [SerializeField] float _walkVelocity = 5;
    /// <summary>
    /// The two endpoints of the walk; _objectivePosition always points at one of them, and each
    /// turn swaps it for the other.
    /// </summary>
    [SerializeField] GameObject _limitLeft;
    [SerializeField] GameObject _limitRight;

    GameObject _bodyActive;
	GameObject _objectivePosition;
	bool _isActive;
    bool _canWalk = true;

    Vector3 _startPosition = new Vector3();
    Quaternion _startRotation = new Quaternion();
    // Use this for initialization
    void Start () {
        _startPosition = transform.position;
        _startRotation = transform.rotation;
    }

    /// <summary>
    /// Runs once per frame while _isActive is true, so clearing _isActive in SetCollision or
    /// DeactivatePeople ends the coroutine.
    /// </summary>
    IEnumerator peopleAction() {
        while (_isActive) {
            if (_canWalk) {
                if (_state == ePeopleStates.walk) {
                    checkCollision();
                    // A roll of exactly 23 out of 3500 makes the body turn early, about once every
                    // 3500 walking frames.
                    int turnRoll = Random.Range(0, 3500);
                    if (Vector3.Distance(_bodyActive.transform.position, _objectivePosition.transform.position) > 2
                        && turnRoll != 23) {
                        // Lerp moves a fixed fraction of the remaining distance each frame. With
                        // velocity 5 and a 0.016 s frame the fraction is 0.0008, so the body slows
                        // as it nears the target and turns once within 2 units.
                        _bodyActive.transform.position = Vector3.Lerp(_bodyActive.transform.position, 
                                                                        _objectivePosition.transform.position, 
                                                                        Time.deltaTime * _walkVelocity * .01f);
                    } else {
                        _state = ePeopleStates.rotate;
                        if (_objectivePosition == _limitLeft) {
                            _objectivePosition = _limitRight;
                        } else {
                            _objectivePosition = _limitLeft;
                        }
                    }
                } else if (_state == ePeopleStates.rotate) {
                    // A throwaway helper at the body's local position, looking at the target,
                    // yields the rotation to aim for. It is created and destroyed every rotate
                    // frame.
                    Transform transformAux = new GameObject().transform;
                    transformAux.parent = _bodyActive.transform.parent;
                    transformAux.localPosition = _bodyActive.transform.localPosition;
                    transformAux.LookAt(_objectivePosition.transform);
                    _bodyActive.transform.localRotation = Quaternion.Lerp(_bodyActive.transform.localRotation,
                                                                        transformAux.localRotation,
                                                                        Time.deltaTime * _walkVelocity * 2f);
                    // Once within 32 degrees the body snaps to face the target exactly and walking
                    // resumes.
                    if (Quaternion.Angle(_bodyActive.transform.rotation, transformAux.rotation) < 32) {
                        _state = ePeopleStates.walk;
                        _bodyActive.transform.LookAt(_objectivePosition.transform);
                    } else {
                        // While still turning, the body keeps drifting toward the limit it was
                        // heading to before the swap, that is, the one opposite the new objective.
                        if (_objectivePosition == _limitLeft) {
                            _bodyActive.transform.position = Vector3.Lerp(_bodyActive.transform.position,
                                                                        _limitRight.transform.position,
                                                                        Time.deltaTime * _walkVelocity * .01f);
                        } else {
                            _bodyActive.transform.position = Vector3.Lerp(_bodyActive.transform.position,
                                                                        _limitLeft.transform.position,
                                                                        Time.deltaTime * _walkVelocity * .01f);
                        }
                    }  
                    Destroy(transformAux.gameObject);
                }                 
            }
            yield return null;
        }
    }

    void checkCollision() {
        // The ray starts half a unit above the body's feet. The cast below only reports hits on
        // _layer within 1 unit.
        var ray = new Ray(_bodyActive.transform.position + Vector3.up * .5f, _bodyActive.transform.forward * .3f);
        Debug.DrawRay(ray.origin, ray.direction * 1, Color.red);
        RaycastHit hit;
        if (Physics.Raycast(ray.origin, ray.direction, out hit, 1 , _layer)) {
            if (hit.transform.gameObject.tag == "Car") {
                _state = ePeopleStates.rotate;
                if (_objectivePosition == _limitLeft) {
                    _objectivePosition = _limitRight;
                } else {
                    _objectivePosition = _limitLeft;
                }
            }
        }
    }

    public void ActivatePeople() {
        _bodyActive = Instantiate(PrefabsList.Instance.getRandomPeople());
        _bodyActive.transform.parent = transform;
        _bodyActive.transform.localPosition = Vector3.zero;
        // Casting 0 or 1 to the enum picks walk or rotate, so a new person may start by turning.
        _state = (ePeopleStates)Random.Range(0, 2);

        if (Random.Range(0, 2) == 1) {
            _objectivePosition = _limitLeft;
        } else {
            _objectivePosition = _limitRight;
        }
        _isActive = true;
        _canWalk = true;
        _bodyActive.transform.LookAt(_objectivePosition.transform);


        // OnEnable calls this, and disabling the object stops the running coroutine, so each
        // activation starts a fresh loop.
        StartCoroutine(peopleAction());
    }

    public void SetCollision() {
        // The five-second delay leaves the body in place before DeactivatePeople destroys it.
        Invoke("DeactivatePeople", 5f);
        _isActive = false;
        _canWalk = false;
    }

    public void DeactivatePeople() {
        Destroy(_bodyActive);
        _isActive = false;
        // Restores the root pose recorded in Start, so the next activation spawns from the
        // original spot.
        transform.position = _startPosition;
        transform.rotation = _startRotation;
    }

    // Update is called once per frame
    void Update () {
	
	}

    void OnDisable() {
        DeactivatePeople();
    }

    void OnEnable() {
        ActivatePeople();
    }
}
