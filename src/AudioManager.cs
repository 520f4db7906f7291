/*
 * Keeps one music source, one effects source and a single sound switch, read from PlayerPrefs in
 * Awake and on when the key is absent. Other code reaches it through the static Instance, set in
 * Awake and cleared in OnDestroy. Music calls always set the clip and looping but start playback
 * only while sound is on, and effects are dropped while it is off.
 */
using UnityEngine;

/// <summary>
/// Plays the menu and game music and the sound effects. The sound setting is stored in PlayerPrefs
/// right away, and nothing plays while it is off.
/// </summary>
public class AudioManager : MonoBehaviour
{
	public AudioSource musicSource;
	public AudioSource effectsSource;

	public AudioClip menuMusic;
	public AudioClip gameMusic;

	public AudioClip clickClip;
	public AudioClip moveLeftClip;
	public AudioClip moveRightClip;
	public AudioClip flipClip;
	public AudioClip fallDownClip;
	public AudioClip hitObstacleClip;
	public AudioClip finishLineClip;
	public AudioClip gameOverClip;
	public AudioClip finishClip;

	private bool isSoundEnabled;

	private static AudioManager instance;

	public static AudioManager Instance
	{
		get
		{
			return instance;
		}
	}

	void Awake()
	{
		instance = this;

		isSoundEnabled = true;
		if (PlayerPrefs.HasKey("isSoundEnabled"))
		{
			// Any nonzero stored value counts as on.
			isSoundEnabled = PlayerPrefs.GetInt("isSoundEnabled") != 0;
		}
	}

	void OnDestroy()
	{
		instance = null;
	}

	public bool IsSoundEnabled()
	{
		return isSoundEnabled;
	}

	public void SetSoundEnabled(bool enabled)
	{
		isSoundEnabled = enabled;
		PlayerPrefs.SetInt("isSoundEnabled", isSoundEnabled ? 1 : 0);

		// Play starts the current clip from its beginning, not from where Stop left it.
		if (isSoundEnabled)
		{
			musicSource.Play();
		}
		else
		{
			musicSource.Stop();
		}
	}

	private void PlayMusic(AudioClip music)
	{
		musicSource.clip = music;
		musicSource.loop = true;
		if (isSoundEnabled)
		{
			musicSource.Play();
		}
	}

	private void PlayEffect(AudioClip effect)
	{
		if (isSoundEnabled)
		{
			effectsSource.PlayOneShot(effect);
		}
	}

	public void EnterMainMenu()
	{
		PlayMusic(menuMusic);
	}

	public void StartLevel()
	{
		PlayMusic(gameMusic);
	}

	public void PauseGame()
	{
		// Pause and UnPause here ignore the sound switch; ResumeMusic unpauses only while sound is
		// on.
		musicSource.Pause();
	}

	public void ResumeGame()
	{
		musicSource.UnPause();
	}

	public void ResumeMusic()
	{
		if (isSoundEnabled)
		{
			musicSource.UnPause();
		}
	}

	public void GameOver()
	{
		PlayMusic(menuMusic);
		PlayEffect(gameOverClip);
	}

	public void Finish()
	{
		// The effect plays on its own source, so it sounds over the menu music that starts just
		// before it.
		PlayMusic(menuMusic);
		PlayEffect(finishClip);
	}

	public void Click()
	{
		PlayEffect(clickClip);
	}

	public void MoveLeft()
	{
		PlayEffect(moveLeftClip);
	}

	public void MoveRight()
	{
		PlayEffect(moveRightClip);
	}

	public void Flip()
	{
		PlayEffect(flipClip);
	}

	public void FallDown()
	{
		PlayEffect(fallDownClip);
	}

	public void HitObstacle()
	{
		PlayEffect(hitObstacleClip);
	}

	public void FinishLine()
	{
		PlayEffect(finishLineClip);
	}
}
