using UnityEngine;

public class Semaforo : MonoBehaviour {

    [SerializeField] private GameObject _rojo;
    [SerializeField] private GameObject _amarillo;
    [SerializeField] private GameObject _verde;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
