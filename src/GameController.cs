using System.Collections.Generic;
using UnityEngine;

public enum GameState :int
{
	GameCountDown = 0,
	GameRunning,
	GameFinished,
	GameReplay
}

// The race scene's start: runs the countdown, the race clock and the end of the race.
public class GameController : MonoBehaviour {

	//Lap gates in track order, and the places a car is put back on
	public List<GameObject> LapPointList = new List<GameObject>();
	public Transform[] spawnPoints;

	private static GameController instance;
	private GameState gameState = GameState.GameCountDown;
	private carController player;
	private Transform playerTransform;
	private HUDController hudController;
	private float timeLeft;
	private int totalScore;

	void Awake()
	{
		instance = this;
		// Try again on the results screen loads this scene.
		PlayerPrefs.SetString(CONST.KEY_LOADED_TRACK, Application.loadedLevelName);
	}

	public static GameController GetInstance()
	{
		return instance;
	}

	void Start()
	{
		gameState = GameState.GameCountDown;
		timeLeft = CONST.RACE_TIME;
		hudController = HUDController.GetInstance();
		hudController.ShowHUD();
		hudController.StartCountDown();
		// The race runs at twice real time; the car's OnGameResume brings it back after a pause.
		Time.timeScale = 2;
	}

	void Update()
	{
		if(gameState == GameState.GameRunning)
		{
			timeLeft -= Time.deltaTime;
			if(timeLeft <= 0)
			{
				timeLeft = 0;
				EndRace(0);
			}
			hudController.TimerText.text = GameUtil.getFormattedTime(timeLeft);
		}
	}

	void OnGameStart(Event evt)
	{
		gameState = GameState.GameRunning;
		PlayerPrefs.SetFloat(CONST.KEY_RACE_START_TIME, Time.time);
		player.SendMessage("OnGameStart", evt);
		hudController.SendMessage("OnGameStart", evt);
	}

	void OnGamePause(Event evt)
	{
		player.SendMessage("OnGamePause", evt);
	}

	void OnGameResume(Event evt)
	{
		player.SendMessage("OnGameResume", evt);
		hudController.SendMessage("OnGameResume", evt);
	}

	void OnGameEnd(Event evt)
	{
		EndRace(1);
	}

	// finishType 1: all laps done, 0: time up
	private void EndRace(int finishType)
	{
		gameState = GameState.GameFinished;
		player.SendMessage("Cleanup");
		GameEvent evt = new GameEvent(GameEvent.GAME_FINISHED);
		hudController.SendMessage("OnGameEnd", evt);
		if(finishType == 1)
		{
			hudController.ShowGameFinished();
		}
		else
		{
			hudController.ShowTimeUpMessage();
		}

		PlayerPrefs.SetFloat(CONST.KEY_RACE_SCORE, totalScore);
		PlayerPrefs.SetFloat(CONST.KEY_RACE_TIME_LEFT, timeLeft);
		PlayerPrefs.SetFloat(CONST.KEY_RACE_BEST_COMBO, player.bestCombo);
		PlayerPrefs.SetInt(CONST.KEY_RACE_TOP_SPEED, player.topSpeed);
		PlayerPrefs.SetFloat(CONST.KEY_RACE_END_TIME, Time.time);
		PlayerPrefs.SetInt(CONST.KEY_RACE_FINISH_TYPE, finishType);
		PlayerPrefs.SetString(CONST.KEY_PREV_SCENE, Application.loadedLevelName);
		Invoke("LoadRaceResults", 3f);
	}

	// The car's OnGameEnd destroys its sounds, so it goes only as the race scene is left.
	private void LoadRaceResults()
	{
		player.SendMessage("OnGameEnd", new GameEvent(GameEvent.GAME_FINISHED));
		Application.LoadLevel(CONST.RACE_RESULTS);
	}

	public void SetPlayer(carController p, Transform t)
	{
		player = p;
		playerTransform = t;
	}

	public Player GetPlayer()
	{
		return player;
	}

	public GameState GameCurrentState
	{
		get{ return gameState; }
	}

	public int TotalScore
	{
		get{ return totalScore; }
		set{ totalScore = value; }
	}

	// The car to the nearest spawn point, at rest.
	public void ResetToNearestSpawnPoint()
	{
		Transform nearest = spawnPoints[0];
		foreach(Transform spawn in spawnPoints)
		{
			if((spawn.position - playerTransform.position).magnitude < (nearest.position - playerTransform.position).magnitude)
			{
				nearest = spawn;
			}
		}
		playerTransform.position = nearest.position;
		playerTransform.rotation = nearest.rotation;
		player.rigidbody.velocity = Vector3.zero;
		player.rigidbody.angularVelocity = Vector3.zero;
	}
}
