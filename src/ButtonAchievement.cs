/*
 * Fills an achievement row with its localized name, wrapped description, point value and image. It
 * uses the Google Play achievement state to show a dimmed "DONE!" row when unlocked. The getters
 * return the name, wrapped description and points string saved during setInformation.
 */
using UnityEngine;
using Magic;
using GooglePlayGames.BasicApi;

public class ButtonAchievement : MonoBehaviour
{
    #region Private Properties
    [SerializeField]
    private SpriteRenderer _sprite;
    [SerializeField]
    private SpriteRenderer _bg;
    [SerializeField]
    private TextMesh _name;
    [SerializeField]
    private TextMesh _points;
    [SerializeField]
    private TextMesh _description;
    private string _stName;
    private string _stDescription;
    private string _stPoints;
    #endregion

    #region Unity
    // Use this for initialization
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {
    }
    #endregion

    #region Methods
    public void setInformation(Texture2D pTexture, int pPoints, string pId)
    {
        if (pTexture != null)
        {
            _sprite.sprite = Sprite.Create(pTexture, new Rect(0, 0, pTexture.width, pTexture.height), new Vector2(0, 0));
        }
        // May be null. In that case the unlock styling is skipped and the points text is left as
        // it was.
        Achievement achievement = GooglePlayServicesHandler.Instance.Achievements.getAchievement(pId);
        
        _name.text = Configuration.Instance.GetLanguageValue("Achievement_Name_" + pId);

        // The wrap value passed to DividirTexto is 18 for the Th language and 28 for every other
        // language.
        if (Configuration.Instance.getLanguague() == eLanguague.Th)
        {
            _description.text = Configuration.Instance.DividirTexto(Configuration.Instance.GetLanguageValue("Achievement_Description_" + pId), 18);
        }
        else
        {
            _description.text = Configuration.Instance.DividirTexto(Configuration.Instance.GetLanguageValue("Achievement_Description_" + pId), 28);
        }

        _stName = Configuration.Instance.GetLanguageValue("Achievement_Name_" + pId);
        // The stored description always uses 28, even when the shown text used 18.
        _stDescription = Configuration.Instance.DividirTexto(Configuration.Instance.GetLanguageValue("Achievement_Description_" + pId), 28);
        _stPoints = pPoints.ToString();

        // The sprite shown is the one PrefabsList returns for this id; this assignment comes after
        // the optional texture sprite.
        _sprite.sprite = PrefabsList.Instance.GetAchievementImage(pId);


        if (achievement != null)
        {
            if (achievement.IsUnlocked == true)
            {
                // Subtracting a color with only alpha 0.5 halves visibility without changing hue.
                // An alpha of 1 becomes 0.5.
                _sprite.material.color = _sprite.material.color - new Color(0, 0, 0, 0.5f);
                _name.color = _name.color - new Color(0, 0, 0, 0.5f);
                _points.color = _points.color - new Color(0, 0, 0, 0.5f);
                _description.color = _description.color - new Color(0, 0, 0, 0.5f);
                _bg.material.color = _bg.material.color - new Color(0, 0, 0, 0.5f);
                _points.text = "DONE!";
                // Sets the material color of the points mesh green, apart from the TextMesh color
                // dimmed above.
                _points.GetComponent<MeshRenderer>().material.color = Color.green;
            }
            else
            {
                _points.text = pPoints.ToString();
            }
        }
    }

    public string getName()
    {
        return _stName;
    }
    public string getDescription()
    {
        return _stDescription;
    }
    public string getCompletePercentage()
    {
        return _stPoints;
    } 
    #endregion
}
