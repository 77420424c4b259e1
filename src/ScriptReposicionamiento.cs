/*
 * Declares a serialized reference position, a serialized child flag and private float fields for
 * sizes, ratios and positions. Debuguear writes the current values of those fields to the console,
 * and Start and Update have empty bodies.
 */
using UnityEngine;

public class ScriptReposicionamiento : MonoBehaviour
{
	[SerializeField]
	private float PosicionEn800;
	private float RatioStandart = 1.666f;
	private float SizeX;
	private float SizeY;
	private float RatioActual;
	private float posX;
	private float posY;
	private float posXPadre;
	private float posYPadre;
	private float NewPosX;
	private float NewPosY;
	private float NewPosYRegladeTres;
	private float DiferenciaY;

	[SerializeField]
	private bool IsChild;

	void Start()
	{
	}
	
	void Update()
	{
	}

	/// <summary>
	/// Logs the X values first and then the Y values; each field prints 0 until something assigns
	/// it.
	/// </summary>
	void Debuguear()
	{
		Debug.Log("Ratio Actual: " + RatioActual);
		Debug.Log("Size X: " + SizeX);
		Debug.Log("Pos X: " + posX);
		Debug.Log("New Pos X: " + NewPosX);

		Debug.Log("Size Y: " + SizeY);
		Debug.Log("Pos Y: " + posY);
		Debug.Log("New Pos Y Regla 3: " + NewPosYRegladeTres);
		Debug.Log("DiferenciaY: " + DiferenciaY);
		Debug.Log("NewPosY: " + NewPosY);
	}
}
