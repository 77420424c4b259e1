/*
 * Keeps this object's child audio sources on or off to match the configured sound setting. While
 * sound is on, it sometimes plays a random ambient clip through a separate source. Start applies
 * the setting once, and each Update checks the setting again before it rolls for a clip.
 */
using UnityEngine;

public class AmbientSounds : MonoBehaviour
{
    [SerializeField]
    private AudioSource[] _audioSources;
    [SerializeField]
    private AudioClip[] _ambientSounds;
    [SerializeField]
    private AudioSource _randomAudioSource;
    private bool _haveSounds;
    private void Start()
    {
        // Replaces whatever was assigned in the inspector with every AudioSource on this object
        // and its children.
        _audioSources = GetComponentsInChildren<AudioSource>();
        _haveSounds = Configuration.Instance.getSound();
        if (!_haveSounds)
        {
            for (int i = 0; i < _audioSources.Length; i++)
            {
                _audioSources[i].gameObject.SetActive(false);
            }
        }
    }
    private void Update()
    {
        checkSound();
        if (_haveSounds)
        {
            // The roll picks an integer from 0 to 399 each frame, so an idle source starts a clip
            // with a 1 in 400 chance per frame.
            if (!_randomAudioSource.isPlaying && Random.Range(0, 400) == 23)
            {
                _randomAudioSource.clip = _ambientSounds[Random.Range(0, _ambientSounds.Length)];
                _randomAudioSource.Play();
            }
        }
    }

    private void checkSound()
    {
        // Acts only when the setting has changed, so the objects are not switched every frame.
        if (_haveSounds != Configuration.Instance.getSound())
        {
            _haveSounds = Configuration.Instance.getSound();
            for (int i = 0; i < _audioSources.Length; i++)
            {
                _audioSources[i].gameObject.SetActive(_haveSounds);
            }
        }
    }
}
