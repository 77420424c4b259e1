/*
 * Plays background music and switches mixer snapshots for the sound settings. Song 0 plays outside
 * the in-game scene and song 1 inside it. CheckMusic restarts a stopped track at startup and every
 * five unscaled seconds, while musicDJ runs one second after each scene load. SetSounds maps three
 * on/off choices to one of six mixer snapshots.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class SoundManager : MonoBehaviour {
    private static SoundManager g_instance;
	[SerializeField][Header("Audio Sources")] AudioSource _music;
	[SerializeField] AudioSource _interfaceAS;
	[SerializeField] AudioSource _sfx;
	[SerializeField] AudioClip[] _songs;

	[SerializeField][Header("MIXER")] AudioMixerSnapshot _allsound;
	[SerializeField] AudioMixerSnapshot _nosound;
	[SerializeField] AudioMixerSnapshot _solomusic;
	[SerializeField] AudioMixerSnapshot _soloSFX;
	[SerializeField] AudioMixerSnapshot _soloInterface;
	[SerializeField] AudioMixerSnapshot _soloInterfaceMusic;


	float _transition = 0.1f;


	string _lastSceneLoaded;
	float _timer;

	/// <summary>
	/// Falls back to searching the scene when no instance has been stored yet; Start later
	/// overwrites the slot with this object.
	/// </summary>
	public static SoundManager Instance {
		get {
			if( g_instance == null ) {
				g_instance = FindObjectOfType<SoundManager>();
			}

			return g_instance;
		}
	}

    // Use this for initialization
    void Start () {
        g_instance = this;
		_lastSceneLoaded = null;
        _timer = 0;
		CheckMusic();

	}

    void Update() {
		// Unscaled time keeps the five-second check running while the game is paused at timeScale
		// 0; _songs must hold at least two clips for these checks.
		_timer += Time.unscaledDeltaTime;
		if(_timer > 5) {
			_timer = 0;
			CheckMusic();
		}
    }

	void CheckMusic( ) {
		if(!_music.isPlaying) {
			if(SceneManager.GetActiveScene().name != eScene.SceneInGame.ToString()) {
				_music.clip = _songs[0];
				_music.Play();
			}
			else {
				_music.clip = _songs[1];
				_music.Play();
			}
		}
	}

	void OnLevelWasLoaded() {
        Invoke("musicDJ", 1);
    }

    void musicDJ() {
		if( _lastSceneLoaded == string.Empty) {
			_lastSceneLoaded = SceneManager.GetActiveScene().name;
            _music.clip = _songs[0];
            _music.Play();
            return;
		}


		if (SceneManager.GetActiveScene().name != eScene.SceneInGame.ToString()) {
			playSong(_songs[0]);
			return;
		}

		// In the game scene the mission manager may not exist yet; musicDJ then reschedules itself
		// every 0.1 seconds until it does. Every mission type, including the default case, plays
		// song 1.
		MissionManager missionManager = Game.Instance.MissionManager;
		if(missionManager) {
			switch (Game.Instance.MissionManager.MissionInfo.MissionType) {
				case eMission.freeride:
				playSong(_songs[1]);
				break;

				case eMission.park:
				playSong(_songs[1]);
				break;

				case eMission.checkpoints:
				playSong(_songs[1]);
				break;

				case eMission.arrive:
				playSong(_songs[1]);
				break;

				case eMission.truck:
				playSong(_songs[1]);
				break;

				case eMission.race:
				playSong(_songs[1]);
				break;

				case eMission.drift:
				playSong(_songs[1]);
				break;

				case eMission.bills:
				playSong(_songs[1]);
				break;

				case eMission.velocity:
				playSong(_songs[1]);
				break;

				default:
					playSong(_songs[1]);

					break;
			}
		}
		else {
			Invoke("musicDJ", 0.1f);
		}
	}

	void playSong(AudioClip pValue) {
		// When the clip is already assigned it is not restarted from the beginning.
		if( _music.clip != pValue) {
			_music.clip = pValue;
			_music.Play();
		}
	}

	/// <summary>
	/// In this overload interface sounds follow the sfx setting.
	/// </summary>
	public void SetSounds(bool sfx, bool music) {
		SetSounds(sfx, sfx, music);
	}

	public void SetSounds(bool sfx, bool interf, bool music) {
        // Transition length is 0.1 multiplied by timeScale, so it shrinks to 0 when the game is
        // paused at scale 0.
        float time = _transition * Time.timeScale;
		// sfx takes precedence over interf, which is ignored while sfx is on; for example (false,
		// true, false) selects the interface-only snapshot and (false, false, false) selects
		// silence.
		if(sfx) {
			if(music) {
                _allsound.TransitionTo(time);
            }
            else {
                _soloSFX.TransitionTo(time);
            }
		}
        else if (interf)
        {
            if (music)
            {
                _soloInterfaceMusic.TransitionTo(time);
            }
            else
            {
                _soloInterface.TransitionTo(time);
            }
        }
        else {
            if(music) {
                _solomusic.TransitionTo(time);
            }
            else {
                _nosound.TransitionTo(time);
            }
        }
	}

    public void PlaySoundInterface(AudioClip pSoundInterface)
    {
        _interfaceAS.clip = pSoundInterface;
        _interfaceAS.Play();
    }

}
