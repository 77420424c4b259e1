using UnityEngine;

public class ResourcesLoader : MonoBehaviour {

	/// <summary>
	/// Reference to the Giu of loading
	/// </summary>
	[SerializeField]
	private GuiResourcesLoader ProgressInterfaceAndroid;

	private GuiResourcesLoader _progressInterface;


	private int state = 0;


	// Use this for initialization
	void Awake () {
	}

	// Use this for initialization
	void Start () {
		state = 0;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void loadMusic(string pName){
		Resources.Load (pName);
	}

	private void loadPrefab(string pName, bool pPersist){

		// Non-persistent prefabs are created then destroyed at once, only to load them; persistent
		// ones need a Main object in the scene.
		GameObject instance =  (GameObject)Instantiate (Resources.Load (pName));
		if (pPersist) {
			instance.name = pName;
			instance.transform.parent = GameObject.Find ("Main").transform;
		} else {
			Destroy(instance);
		}

	}
}
