using System.Collections;
using UnityEngine;

public enum UISound :int
{
	POPUP_CLOSE = 0,
	SELECT_SOUND,
	LOCKED_SOUND,
	CHANGE_SELECTION_SOUND
}

// Base of the popup manager and the menu screens.
public class UIController : MonoBehaviour {

	public bool playUIMusic = true;
	public GameObject loadingScreen;

	public virtual void Awake()
	{
		if(playUIMusic)
		{
			UIMusicController.GetInstance().PlayAudio();
		}
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	// Plays Resources "Audio/UI/<id in lower case>" once at the SFX level.
	public void PlaySoundById(UISound id)
	{
		audio.clip = Resources.Load("Audio/UI/" + id.ToString().ToLower(), typeof(AudioClip)) as AudioClip;
		audio.loop = false;
		audio.volume = PlayerPrefs.GetFloat(CONST.KEY_SFX_VOLUME_LEVEL, 8f) * 0.1f;
		audio.Play();
	}

	public IEnumerator LoadLevelByName(string levelName)
	{
		loadingScreen.SetActiveRecursively(true);
		PlayerPrefs.SetString(CONST.KEY_PREV_SCENE, Application.loadedLevelName);
		// One frame for the loading screen to show.
		yield return null;
		Application.LoadLevel(levelName);
	}

	public void HideLoadingScreen()
	{
		loadingScreen.SetActiveRecursively(false);
	}
}
