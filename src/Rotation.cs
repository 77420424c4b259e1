using UnityEngine;

public class Rotation : MonoBehaviour {
    [SerializeField] float _yVelocity = .5f;
    [SerializeField] float _zVelocity;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Adds a fixed amount each frame, so the spin speed depends on the frame rate.
        transform.localEulerAngles =  transform.localEulerAngles + new Vector3(0, _yVelocity, -_zVelocity);
	}
}
