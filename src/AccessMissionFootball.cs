using UnityEngine;

public class AccessMissionFootball : MonoBehaviour {

    [SerializeField] GameObject _point;

    // Start is called before the first frame update
    void Start ()
    {

    }

    // Update is called once per frame
    void Update ()
    {
        // Turns 3 degrees each frame, so the spin speed follows the frame rate.
        _point.transform.Rotate (new Vector3 (0, 3, 0));
    }

    private void OnTriggerEnter (Collider pCollider) {
        if (pCollider.gameObject.tag == "Car") {
            // The name must match the one destroyed on exit.
            GuiManager.Instance.AddGui ("GuiAccessFootball");
        }
    }
    private void OnTriggerExit (Collider pCollider) {
        if (pCollider.gameObject.tag == "Car") {
            GuiManager.Instance.DestroyGui ("GuiAccessFootball");
        }
    }
}
