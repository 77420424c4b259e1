using UnityEngine;
using System.Collections;

public class GuiCityPosition : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // check wait time
        StartCoroutine(repositionWhitGuiCamera());
    }

    /// <summary>
    /// Waits one second so the GUI camera has settled, then places this 10 units in front of it
    /// along world forward.
    /// </summary>
    private IEnumerator repositionWhitGuiCamera() {
        yield return new WaitForSeconds(1.0f);
        transform.position = GuiManager.Instance.GuiCamera.transform.position + Vector3.forward * 10;
    }
	
	// Update is called once per frame
	void Update () {
	}
}
