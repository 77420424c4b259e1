using UnityEngine;

public class FPS : MonoBehaviour
{
    private float _timer;
    private int _fps;
    [SerializeField] private TextMesh text;

    // Start is called before the first frame update
    void Start()
    {
        _timer = 0.0f;
        _fps = 0;
    }

    // Update is called once per frame
    void Update()
    {
        _timer += Time.unscaledDeltaTime;
        _fps++;
        // Counts frames until just over one unscaled second has passed. Resetting to zero drops
        // the overshoot.
        if (_timer > 1.0f)
        {
            _timer = 0.0f;
            if (text != null)
                text.text = _fps.ToString();
            _fps = 0;
        }
    }
}
