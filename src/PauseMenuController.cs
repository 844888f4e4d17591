using UnityEngine;

// On the pause menu, which must be active when the race scene loads.
public class PauseMenuController : MonoBehaviour {

	void OnResume()
	{
		GameController.GetInstance().SendMessage("OnGameResume", new GameEvent(GameEvent.RESUME_GAME));
	}
}
