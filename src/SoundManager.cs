/*
 * Plays sound effects and looping ambience for the game. Each effect is played through its own
 * GameObject under soundContainer, created on the first play and then throttled by a short
 * real-time cooldown keyed by the clip's name. Effects created with a kept clip can be paused,
 * resumed and stopped as a group. The looping AudioSources are switched through flags, so repeated
 * requests do nothing. A mute flag, read from the profile at Start, blocks new effects and stops
 * new loops from starting.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : Singleton<SoundManager>
{

    /// <summary>
    /// Counted in real seconds; the same clip requested again within this window is dropped.
    /// </summary>
    public const float COOLDOWN_VALUE = 0.08f;
    
    /// <summary>
    /// Holds one entry per clip name, and entries are never removed here.
    /// </summary>
    private Dictionary<string, SoundObject> _coolDown = new Dictionary<string, SoundObject>();
    /// <summary>
    /// Because this is a struct, the dictionary hands out copies. Any change to its fields has to
    /// be written back into the dictionary, or it is lost.
    /// </summary>
    private struct SoundObject
    {
        public float _lastTimePlayed;
        private GameObject _hoster;
        private AudioSource _audioSource;
        private bool _usingAudioClip;
        public bool _paused;

        public void init(string objectName, AudioClip audio = null)
        {
            this._lastTimePlayed = Time.realtimeSinceStartup;
            this._hoster = new GameObject(objectName);
            this._hoster.transform.parent = SoundManager.Instance.soundContainer;
            this._hoster.transform.position = Vector3.zero;

            this._audioSource = (AudioSource)this._hoster.AddComponent(typeof(AudioSource));
            this._audioSource.volume = 1f;
            this._paused = false;

            // With a clip, the source owns it and Play restarts it, which lets it be paused or
            // stopped. Without one, each play is a PlayOneShot of the clip passed in.
            if (audio != null)
            {
                this._audioSource.clip = audio;
                this._usingAudioClip = true;
            }
            else
            {
                this._usingAudioClip = false;
            }
        }

        public bool isKeepingAudioClip() { return this._usingAudioClip; }
        public AudioSource getAudioSource() { return this._audioSource; }

        public void play(AudioClip clip)
        {
            if (this._usingAudioClip)
            {
                this._audioSource.Play();
            }
            else
            {
                this._audioSource.PlayOneShot(clip);
            }
        }
    }

    public AudioSource rollingLogSound;
    public AudioSource bananaWaveMovingSound;
    public AudioSource jungleBackgroundLoop;
    public AudioSource treetopBackgroundLoop;

    public AudioSource feetLoop;
    
    private bool rollingLogSoundEnabled = false;
    private bool bananaWaveMovingSoundEnabled = false;
    private bool jungleBackgroundLoopEnabled = false;
    private bool treetopBackgroundLoopEnabled = false;
    private bool feetLoopEnabled = false;

    public Transform soundContainer;
    private bool _mutedSound = false;

    void Start()
    {
        // Read once; muteUnmuteSound only flips this field in memory.
        _mutedSound = ProfileManager.getData(ProfileData.soundMuted) == 1;
    }

    public void playSound(AudioClip sound, bool keepAudioClip = false)
    {
        
        if (sound && !this._mutedSound)
        {
            SoundObject _soundObject;
            // keepAudioClip only matters on a clip's first play, because later calls reuse the
            // mode of the existing entry.
            string _soundName = sound.ToString();

            if (!this._coolDown.ContainsKey(_soundName))
            {
                _soundObject = new SoundObject();
                if (keepAudioClip)
                {
                    _soundObject.init(_soundName, sound);
                }
                else
                {
                    _soundObject.init(_soundName);
                }

                this._coolDown.Add(_soundName, _soundObject);
            }
            else
            {
                _soundObject = this._coolDown[_soundName];
                // For example, a clip last played at 10.00 s and requested at 10.05 s is dropped,
                // while at 10.09 s it plays and takes the new time.
                if (Time.realtimeSinceStartup - _soundObject._lastTimePlayed > COOLDOWN_VALUE)
                {
                    _soundObject._lastTimePlayed = Time.realtimeSinceStartup;
                    this._coolDown[_soundName] = _soundObject;
                }
                else
                {
                    return;
                }
            }
            
            // While the game is paused, timeScale is set to 1 only around the play call and then
            // set back to 0.
            if (GameLogic.Instance.isPaused())
            {
                Time.timeScale = 1;
            }
            _soundObject.play(sound);
            if (GameLogic.Instance.isPaused())
            {
                Time.timeScale = 0;
            }
			
        }
    }

    public bool isSoundMuted()
    {
        return _mutedSound;
    }

    public void muteUnmuteSound()
    {
        _mutedSound = !_mutedSound;
    }

    public void pauseUnpauseCurrentSounds(bool pause)
    {
        // Changed copies are collected and written back after the loop, because assigning into the
        // dictionary while enumerating it would throw.
        Dictionary<string, SoundObject> temp = new Dictionary<string, SoundObject>();
        
        foreach (KeyValuePair<string, SoundObject> entry in this._coolDown)
        {
            SoundObject tempSoundObject = entry.Value;

            if (tempSoundObject.isKeepingAudioClip())
            {
                // Only sounds that are playing get paused and marked, and only marked sounds
                // resume, so sounds that had already finished are not restarted.
                if (pause && tempSoundObject.getAudioSource().isPlaying)
                {
                    tempSoundObject.getAudioSource().Pause();
                    tempSoundObject._paused = true;
                    temp.Add(entry.Key, tempSoundObject);
                }
                else if (!pause && tempSoundObject._paused)
                {
                    tempSoundObject.getAudioSource().Play();
                    tempSoundObject._paused = false;
                    temp.Add(entry.Key, tempSoundObject);
                }
            }
        }

        foreach (KeyValuePair<string, SoundObject> entry in temp)
        {
            this._coolDown[entry.Key] = entry.Value;
        }
    }

    public void stopCurrentSounds()
    {
        Dictionary<string, SoundObject> temp = new Dictionary<string, SoundObject>();
        foreach (KeyValuePair<string, SoundObject> entry in this._coolDown)
        {
            SoundObject tempSoundObject = entry.Value;

            if (tempSoundObject.isKeepingAudioClip())
            {
                tempSoundObject.getAudioSource().Stop();
                // Clearing the mark keeps a later resume from restarting a stopped sound.
                tempSoundObject._paused = false;
                temp.Add(entry.Key, tempSoundObject);
            }
        }

        foreach (KeyValuePair<string, SoundObject> entry in temp)
        {
            this._coolDown[entry.Key] = entry.Value;
        }
    }

    /// <summary>
    /// The flag makes repeated requests free: calling this with true twice calls Play only once.
    /// </summary>
    public void ToggleRollingLogSound(bool play)
    {
        if (this.rollingLogSoundEnabled == play)
        {
            return;
        }

        this.rollingLogSoundEnabled = play;
        this.OnToggleSound(rollingLogSound, play);
    }

    public void ToggleBananaWaveMovingSound(bool play)
    {
        if (this.bananaWaveMovingSoundEnabled == play)
        {
            return;
        }

        this.bananaWaveMovingSoundEnabled = play;
        this.OnToggleSound(bananaWaveMovingSound, play);
    }

    public void setVolumeBananaWaveMovingSound(float volume)
    {
         bananaWaveMovingSound.volume = volume;
    }

    public void ToggleJungleBackgroundLoop(bool play)
    {
        if (this.jungleBackgroundLoopEnabled == play)
        {
            return;
        }

        this.jungleBackgroundLoopEnabled = play;
        this.OnToggleSound(jungleBackgroundLoop, play);
    }

    public void ToggleTreetopBackgroundLoop(bool play)
    {
        if (this.treetopBackgroundLoopEnabled == play)
        {
            return;
        }

        this.treetopBackgroundLoopEnabled = play;
        this.OnToggleSound(treetopBackgroundLoop, play);
    }

    public void ToggleFeetLoop(bool play)
    {
        if (this.feetLoopEnabled == play)
        {
            return;
        }

        this.feetLoopEnabled = play;
        this.OnToggleSound(feetLoop, play);
    }

    void OnToggleSound(AudioSource audio, bool play)
    {
        // When muted, a play request still sets the enabled flag but nothing starts. The loop then
        // stays silent after unmuting until it is toggled off and on again.
        if (play == true && !audio.isPlaying && !this._mutedSound)
        {
            audio.Play();
        }
        else if (play == false && audio.isPlaying)
        {
            audio.Stop();
        }
    }
}
