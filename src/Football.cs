/*
 * Runs a football game. Goal triggers call goal, which counts the goal for its side, spawns an
 * explosion at the ball and resets the ball. Side triggers also reset a ball that reaches them.
 */
using UnityEngine;

public class Football : MonoBehaviour {
	private bool _active;
	private int _goalsOne;
	private int _goalsTwo;
	[SerializeField]
	private GameObject _explosionPrefab;
    private GameObject _explosion;
	
	void Start () {
	
	}

	void Update () {
	
	}

	public void triggerEnter (Collider pCollider){
		if(pCollider.gameObject.tag == "Car"){
			// Each car entry flips the flag, so a second entry undoes the first.
			if(!_active){
				_active = true;
			}else{
				_active = false;
			}
		}else if(pCollider.gameObject.tag == "Ball"){
			ballReposition(pCollider);
		}
	}

	public void goal(int pGoalSide, Collider pCollider){
        // Destroying the previous explosion first keeps at most one alive.
        if (_explosion)
        {
            GameObject.Destroy(_explosion);
        }

        if (pGoalSide == 1) {
			_goalsOne++;
		}else{
			_goalsTwo++;
		}
        _explosion = Instantiate(_explosionPrefab,pCollider.transform.position,Quaternion.identity);
		ballReposition (pCollider);
	}

	private void ballReposition (Collider pCollider){
		// Moves the ball to its parent's origin, not to world zero, and clears both velocities so
		// it restarts at rest.
		pCollider.gameObject.transform.localPosition = Vector3.zero;
		Rigidbody rigidbody = pCollider.GetComponent<Rigidbody>();
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
	}
}
