using UnityEngine;

// The menu music; persistent across scenes, as PopUpManager is.
public class UIMusicController : MonoBehaviour {

	private static UIMusicController instance = null;

	void Awake()
	{
		if(instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	public static UIMusicController GetInstance()
	{
		return instance;
	}

	public void PlayAudio()
	{
		if(!audio.isPlaying)
		{
			audio.clip = Resources.Load("Audio/UI/menu_music", typeof(AudioClip)) as AudioClip;
			audio.loop = true;
			SetVolume();
			audio.Play();
		}
	}

	// The stored level is scaled by 0.1; the default of 8 gives 0.8.
	public void SetVolume()
	{
		audio.volume = PlayerPrefs.GetFloat(CONST.KEY_MUSIC_VOLUME_LEVEL, 8f) * 0.1f;
	}

	public void StopAudio()
	{
		audio.Stop();
	}
}
