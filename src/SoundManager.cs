using UnityEngine;

/// <summary>
/// Music, one-shots and ball sounds. GameInstanse.isSound set means muted (saved as "Sound_Mute").
/// </summary>
public class SoundManager : MonoBehaviour {

	public static SoundManager manager = null;
	public static SoundManager Manager
	{
		get
		{
			if (manager == null)
			{
				manager = FindObjectOfType(typeof(SoundManager)) as SoundManager;
			}
			return manager;
		}
	}

	// One a SOUND: BackGround, BallShop, CountDown, CountStart, Fail.
	public AudioSource[] sounds;
	// In-game music; a new chapter or mode picks one.
	public AudioSource[] gameSounds;
	// One-shots: buttons, brick hits, the ball change.
	public AudioSource effect;
	// The shop's ball preview.
	public AudioSource ballSound;
	// Brick hits: 0 break, 1 bounce (hp or white brick), 2 wrong colour.
	public AudioClip[] hitClips;
	// Each ball's own sound, by ball id.
	public AudioClip[] ballClips;
	public AudioClip changeClip;

	int gameSoundNo;

	void Awake()
	{
		manager = this;
		SetSoundMute();
	}

	public void SetSoundPlay(SOUND sound, bool play)
	{
		AudioSource source = sounds[(int)sound];
		if (!play)
		{
			source.Stop();
		}
		else if (!source.isPlaying)
		{
			source.Play();
		}
	}

	public void SetSound(SOUND sound)
	{
		sounds[(int)sound].Play();
	}

	public void PlayOneShot(AudioClip clip)
	{
		effect.PlayOneShot(clip);
	}

	public void SetBallSound(int no)
	{
		effect.PlayOneShot(hitClips[no]);
	}

	public void SetBallSoundPlay(int ballId, bool play)
	{
		if (play)
		{
			ballSound.clip = ballClips[ballId];
			ballSound.Play();
		}
		else
		{
			ballSound.Stop();
		}
	}

	public void StopBallSound()
	{
		ballSound.Stop();
	}

	/// <summary>
	/// The next stage of a chapter (isnochangesound) keeps the music that is playing.
	/// </summary>
	public void SetGameSound(bool play)
	{
		if (play && GameInstanse.Instance.isnochangesound)
		{
			GameInstanse.Instance.isnochangesound = false;
			return;
		}

		gameSounds[gameSoundNo].Stop();
		if (play)
		{
			sounds[(int)SOUND.BackGround].Stop();
			gameSoundNo = Random.Range(0, gameSounds.Length);
			gameSounds[gameSoundNo].Play();
		}
	}

	// Applies GameInstanse.isSound to every source.
	public void SetSoundMute()
	{
		bool mute = GameInstanse.Instance.isSound;
		foreach (AudioSource source in sounds)
		{
			source.mute = mute;
		}
		foreach (AudioSource source in gameSounds)
		{
			source.mute = mute;
		}
		effect.mute = mute;
		ballSound.mute = mute;
	}

	public void SetSoundMute(bool mute)
	{
		GameCtrlManager.Manager.SaveSoundMute(mute);
		SetSoundMute();
	}

	public void OnChangeBall()
	{
		effect.PlayOneShot(changeClip);
	}
}
