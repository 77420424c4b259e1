/*
 * A goal trigger that reports a ball entering it to the parent Football. It passes 1 for an
 * eGoal.One goal and 2 otherwise, so that side's count goes up.
 */
using UnityEngine;

public class Goals : MonoBehaviour {

	private Football _football;

    public enum eGoal { One, Two}
    [SerializeField]
	private eGoal _goal;

	void Start () {
		_football = GetComponentInParent<Football>();
	}

	void OnTriggerEnter (Collider pCollider) {
		if(pCollider.gameObject.tag == "Ball"){
			if(_goal == eGoal.One){
                _football.goal(1, pCollider);
            }else{
                _football.goal(2, pCollider);
            }
		}
	}
}
