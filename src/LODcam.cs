using UnityEngine;

public class LODcam : MonoBehaviour {
    /// <summary>
    /// One distance per layer, 32 entries. Zero means the layer uses the far clip plane.
    /// </summary>
    public float[] lodDistances = new float[32];
	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        Camera.main.layerCullDistances = lodDistances;
	}
}
