using UnityEngine;

public class Fence : MonoBehaviour {
	private float force = 0;
	private Rigidbody body;

	public float MinImpactForce = 1; //The minimum impact force required to destroy the wood;
	public float MassOfFinalObject = 200f; //How heavy should the wood be after its destroyed

	/// <summary>
	/// Force is speed times the hitter's mass; 5 m/s at 1000 kg gives 5000. The hitter needs a
	/// Rigidbody.
	/// </summary>
	void OnCollisionEnter(Collision collision) {
		force = collision.relativeVelocity.magnitude * collision.gameObject.GetComponent<Rigidbody>().mass;
		
		if(force > MinImpactForce) {
			body = gameObject.AddComponent<Rigidbody>();
		
			body.mass = MassOfFinalObject;
			// Removing this script makes the fence break only once.
			Destroy(this);
		}
	}
}
