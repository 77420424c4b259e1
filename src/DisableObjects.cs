using UnityEngine;

public class DisableObjects : MonoBehaviour {
	public GameObject theObject;//The object whose renderers are hidden while something is inside this trigger
	private Renderer[] renders;

	// Use this for initialization
	void Start () {

		Component[] comps = theObject.transform.GetComponentsInChildren(typeof(Renderer));
	
		renders = new Renderer[comps.Length];
		for(int i = 0; i < comps.Length; i++)
		{
			renders[i] = comps[i] as Renderer;
		}
		if(renders == null)
			renders = new Renderer[0];

	}
	
	/// <summary>
	/// Reacts to any collider. The first exit shows them again even if other colliders are still
	/// inside.
	/// </summary>
	void OnTriggerEnter(){
		foreach(Renderer r in renders)
		{
			r.enabled = false;
		}
	}
	
	void OnTriggerExit(){

		foreach(Renderer r in renders)
		{
			r.enabled = true;
		}
	}
}
