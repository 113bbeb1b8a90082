/*
 * Keeps at most one music source playing at a time and applies the saved mute flag and a fixed
 * volume on every switch. Start reads the mute flag and starts the menu loop. Opening the menu
 * during a game stores the music that was playing, so resumeGameMusic can return to it, or to the
 * area's main loop when nothing was stored.
 */
using UnityEngine;

public class MusicManager : Singleton<MusicManager>
{
    const float MAX_MUSIC_VOLUME = 0.5f;

	public AudioSource _menuLoop;
	public AudioSource _animalLoop;
	public AudioSource _startSound;
	public AudioSource _deathSound;

	AudioSource _mainLoop;
	AudioSource _currentMusic;
	AudioSource _musicAfterPause;
	bool _mutedMusic;

	void Start()
	{
		_mutedMusic = ProfileManager.getData( ProfileData.musicMuted ) == 1;

		playMenuLoop();
	}    

	public void stopMusic()
	{
		if( _currentMusic != null )
		{
			_currentMusic.Stop();
			_currentMusic = null;
		}
	}

	/// <summary>
	/// A null source is ignored, and asking for the source that is already current does nothing, so
	/// repeated calls never restart a track.
	/// </summary>
	public void playMusic( AudioSource newMusic )
	{
		if( !newMusic )
			return;

		if( newMusic != _currentMusic )
		{
			stopMusic();

			_currentMusic = newMusic;
			_currentMusic.Play();
			_currentMusic.mute = _mutedMusic;
            _currentMusic.volume = MAX_MUSIC_VOLUME;
		}
	}   

	public void resumeGameMusic()
	{
		if( _musicAfterPause == null )
		{
			playMainLoop();
		}
		else
		{
			playMusic( _musicAfterPause );	//si estamos jugando volver a poner la musica del area.							
		} 
	}

	public bool isMusicMuted()
	{
		return _mutedMusic;
	}

	/// <summary>
	/// Only the flag and the current source change here; sources started later pick up the flag in
	/// playMusic.
	/// </summary>
	public void muteUnmuteMusic()
	{
		_mutedMusic = !_mutedMusic;

		if( _currentMusic != null )
			_currentMusic.mute = _mutedMusic;
	}

	public void setAreaMusic( AudioSource main, AudioSource secondary )
	{
		_mainLoop = main;

        // Outside a running game, the main loop is only stored; playMainLoop or resumeGameMusic
        // starts it later.
        if (main != null && Singleton<GameLogic>.Instance.isGameRunning() == true)
			playMusic( main );
	}

	public void playMenuLoop()
	{
		if( Singleton<GameLogic>.Instance.isGameRunning() )
		{
			_musicAfterPause = _currentMusic;	//almacenamos la musica antes de pasar a la del menu
		}

		playMusic( _menuLoop );
	}

	public void playMainLoop()
	{
		playMusic( _mainLoop );
	}

	public void playAnimalLoop()
	{
		playMusic( _animalLoop );
	}

	public void playStartSound()
	{
		playMusic( _startSound );
	}

	public void playDeathSound()
	{
		playMusic( _deathSound );
	}
}
