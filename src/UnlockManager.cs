using UnityEngine;

public enum UnlockKey :int
{
	Unlock_Car3 = 0,
	Unlock_Car4,
	Unlock_Track2
}

// Unlocked items per difficulty, kept in PlayerPrefs; persistent across scenes, as PopUpManager is.
public class UnlockManager : MonoBehaviour {

	private static UnlockManager instance = null;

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

	public static UnlockManager GetInstance()
	{
		return instance;
	}

	public bool IsLocked(UnlockKey key, int difficulty)
	{
		return PlayerPrefs.GetInt(key.ToString() + "_" + difficulty, 0) == 0;
	}

	public void UnlockItem(UnlockKey key, int difficulty)
	{
		PlayerPrefs.SetInt(key.ToString() + "_" + difficulty, 1);
	}

	// Erases all saved progress and settings for a fresh career.
	void SyncForFreshCareer()
	{
		PlayerPrefs.DeleteAll();
	}
}
