/*
 * Places this object at the saved spawn position on load, defaulting to (1.3, 0, 80).
 */
using UnityEngine;

public class PlayerSpawnPoint : MonoBehaviour {
    /// <summary>
    /// Using Awake sets the position before any Start method reads it.
    /// </summary>
    void Awake () {
        float x = PlayerPrefs.GetFloat("SpawnX", 1.3f);
        float z = PlayerPrefs.GetFloat("SpawnZ", 80f);
        transform.position = new Vector3(x, 0f, z);
    }

    void Start () {
	
	}
	
	void Update () {
	
	}
}
