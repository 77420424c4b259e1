using UnityEngine;

public class PointMissionFreeride : MonoBehaviour
{

    [SerializeField] SpriteRenderer _sprite;
    bool canAlpha = false;

    // Start is called before the first frame update
    void Start()
    {
        _sprite = GetComponent<SpriteRenderer>();
        // Starts fully transparent so the marker can fade in.
        _sprite.color = new Color(1, 1, 1, 0);

        Invoke("activeAlpha", 0.5f);
    }

    // Update is called once per frame
    void Update()
    {
        // Unscaled time keeps the fade running while timeScale is 0. At 60 fps each frame closes
        // about 7% of the gap to 1.
        _sprite.color = new Color(_sprite.color.r, _sprite.color.g, _sprite.color.b, Mathf.Lerp(_sprite.color.a, 1, Time.unscaledDeltaTime * 4));

        if (_sprite.color.a == 1)
        {
            canAlpha = false;
        }
    }

    void activeAlpha()
    {
        canAlpha = true;
    }
}
