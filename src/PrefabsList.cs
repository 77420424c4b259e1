/*
 * Keeps the editor-assigned prefabs, sprites, fonts and touch sound in one object that survives
 * scene loads, and looks entries up by name or car type. Only the first instance is kept, and the
 * static Instance points to it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The prefabs and art the game makes things from, assigned in the editor: the screens by name, the
/// cars, the pedestrians, the item and achievement images (found by sprite name) and the fonts.
/// </summary>
public class PrefabsList : MonoBehaviour
{
	private static PrefabsList s_instance = null;

	[SerializeField]
	private List<GameObject> _guis = new List<GameObject>();
	[SerializeField]
	private List<GameObject> _cars = new List<GameObject>();
	[SerializeField]
	private List<GameObject> _people = new List<GameObject>();
	[SerializeField]
	private List<Sprite> _accesoryImages = new List<Sprite>();
	[SerializeField]
	private List<Sprite> _achievementImages = new List<Sprite>();

	[SerializeField][Header("Fonts")]
	private Font _normalFont;
	[SerializeField]
	private Font _russianFont;
	[SerializeField]
	private Font _normalFontDefaultSet;
	[SerializeField]
	private Font _russianFontDefaultSet;
	[SerializeField]
	private Font _notoFontDefaultSet;

	[SerializeField][Header("Sounds")]
	private AudioClip _touchSFX;

	public static PrefabsList Instance
	{
		// Null until an instance has run Awake, and again after that instance is destroyed.
		get { return s_instance; }
	}

	public List<GameObject> Guis { get { return _guis; } }
	public List<GameObject> Cars { get { return _cars; } }
	public List<GameObject> People { get { return _people; } }

	public Font NormalFont { get { return _normalFont; } set { _normalFont = value; } }
	public Font RussianFont { get { return _russianFont; } set { _russianFont = value; } }
	public Font NormalFontDefaultSet { get { return _normalFontDefaultSet; } set { _normalFontDefaultSet = value; } }
	public Font RussianFontDefaultSet { get { return _russianFontDefaultSet; } set { _russianFontDefaultSet = value; } }
	public Font NotoFontDefaultSet { get { return _notoFontDefaultSet; } set { _notoFontDefaultSet = value; } }
	public AudioClip TouchSFX { get { return _touchSFX; } set { _touchSFX = value; } }

	void Awake()
	{
		// The first instance is kept across scene loads. Any later copy, such as one from
		// reloading the scene, destroys itself.
		if (s_instance == null)
		{
			s_instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	void OnDestroy()
	{
		// Only the kept instance clears the static, so destroying a duplicate leaves it in place.
		if (s_instance == this)
		{
			s_instance = null;
		}
	}

	public GameObject getGui(string pName)
	{
		// Returns the first prefab whose name matches, skipping null entries, or null when none
		// matches.
		return _guis.Find(g => g != null && g.name == pName);
	}

	/// <summary>
	/// The car prefab whose CarController is of that car type.
	/// </summary>
	public GameObject getCar(eCar pCar)
	{
		// Prefabs without a CarController are skipped. The first prefab with a matching car type
		// wins.
		return _cars.Find(c => c != null && c.GetComponent<CarController>() != null && c.GetComponent<CarController>().CarType == pCar);
	}

	public List<GameObject> getAllCars()
	{
		// Returns the list itself, so changes made by callers change this registry.
		return _cars;
	}

	public GameObject getRandomPeople()
	{
		// The integer Range excludes its upper bound, so any index from 0 to Count - 1 can come
		// back. An empty list makes the indexer throw.
		return _people[Random.Range(0, _people.Count)];
	}

	public Sprite GetAccesoryImage(string pName)
	{
		// Matches the sprite's asset name exactly; returns null when nothing matches.
		return _accesoryImages.Find(s => s != null && s.name == pName);
	}

	public Sprite GetAchievementImage(string pId)
	{
		return _achievementImages.Find(s => s != null && s.name == pId);
	}
}
