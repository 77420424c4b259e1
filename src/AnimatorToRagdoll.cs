/*
 * Switches a body between animated and ragdoll states by setting the kinematic flag on all child
 * rigidbodies and switching their colliders with it. Awake collects the parts and starts them
 * kinematic, with colliders off.
 */
using UnityEngine;

public class AnimatorToRagdoll : MonoBehaviour
{
    Rigidbody[] childRigidBodies;
    Collider[] childCollider;

    void Awake()
    {
        childRigidBodies = GetComponentsInChildren<Rigidbody>();
        childCollider = GetComponentsInChildren<Collider>();
        SetChildRigidBodiesKinimatic(true);
    }

    private void Start()
    {
    }

    /// <summary>
    /// Passing true makes the bodies kinematic, disables every collider and deactivates its object;
    /// false lets physics drive the bodies and turns everything back on. The arrays are filled once
    /// in Awake, so objects deactivated here stay in the lists and can be reactivated.
    /// </summary>
    public void SetChildRigidBodiesKinimatic(bool isKinematic)
    {
        if (childRigidBodies != null)
        {
            foreach (Rigidbody rb in childRigidBodies)
            {
                rb.isKinematic = isKinematic;
            }
        }

        if (childCollider != null)
        {
            foreach (Collider col in childCollider)
            {
                col.enabled = !isKinematic;
                col.gameObject.SetActive(!isKinematic);
            }
        }
    }
}
