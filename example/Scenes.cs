using System.Collections.Generic;
using UnityEngine;

// The engine's part: makes each scene's objects as Unity loads them from its scene file, with the
// names the scripts find them by and the public fields the scene sets.
public static class Scenes {

	public const string RACE = "race";
	public const string OPTIONS = "options";

	public static void Build(string scene)
	{
		if (scene == RACE)
		{
			Race();
		}
		else if (scene == CONST.RACE_RESULTS)
		{
			Results();
		}
		else if (scene == OPTIONS)
		{
			Options();
		}
	}

	static GameObject Make(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
		}
		return go;
	}

	static GameObject Trigger(string name, int layer, Vector3 position)
	{
		GameObject go = Make(name, null);
		go.layer = layer;
		go.transform.position = position;
		go.AddComponent<Collider>();
		return go;
	}

	static GUIText Text(string name, GameObject parent, float x, float y)
	{
		GameObject go = Make(name, parent);
		go.transform.position = new Vector3(x, y, 0f);
		return go.AddComponent<GUIText>();
	}

	static GameObject Image(string name, GameObject parent, Rect inset)
	{
		GameObject go = Make(name, parent);
		go.AddComponent<GUITexture>().pixelInset = inset;
		return go;
	}

	static GameObject Toggle(string name, GameObject parent, ButtonToggleState state)
	{
		GameObject go = Image(name, parent, new Rect(0, 0, 40, 20));
		go.AddComponent<ButtonToggle>().state = state;
		return go;
	}

	static GameObject Knob(string name, GameObject parent)
	{
		GameObject go = Image(name, parent, new Rect(0, 0, 16, 16));
		go.AddComponent<Slider>();
		return go;
	}

	// The persistent popup with its eight parts; a later copy destroys itself.
	static void PopUps()
	{
		GameObject root = Make("PopUpManager", null);
		root.AddComponent<AudioSource>();
		PopUpManager popUp = root.AddComponent<PopUpManager>();
		popUp.itemsRoot = Make("popup_items", root);
		popUp.titleGO = Image("popup_title", popUp.itemsRoot, new Rect(140, 230, 200, 30));
		popUp.bodyTextGO = Text("popup_body", popUp.itemsRoot, 0.5f, 0.6f).gameObject;
		popUp.doneBtnGO = Image("popup_done", popUp.itemsRoot, new Rect(200, 80, 80, 30));
		popUp.yesBtnGO = Image("popup_yes", popUp.itemsRoot, new Rect(150, 80, 80, 30));
		popUp.noBtnGO = Image("popup_no", popUp.itemsRoot, new Rect(250, 80, 80, 30));
		popUp.yesNoDivGO = Image("popup_yes_no_div", popUp.itemsRoot, new Rect(238, 80, 4, 30));
		popUp.lockedGO = Image("popup_locked", popUp.itemsRoot, new Rect(200, 120, 80, 80));
		popUp.ipadFont = new Font { name = "ipad" };
		popUp.normalFont = new Font { name = "normal" };
		popUp.bigDigiFont = new Font { name = "big_digi" };
		popUp.screen800X480normalFont = new Font { name = "800x480_normal" };
		popUp.screen800X480DigiFont = new Font { name = "800x480_digi" };
		popUp.screen854X480normalFont = new Font { name = "854x480_normal" };
		popUp.screen854X480DigiFont = new Font { name = "854x480_digi" };
	}

	// The persistent objects first, whose Awake the screen's Awake relies on, then the screen.
	static T MenuScene<T>(string name) where T : UIController
	{
		PopUps();
		GameObject music = Make("UIMusicController", null);
		music.AddComponent<AudioSource>();
		music.AddComponent<UIMusicController>();
		Make("UnlockManager", null).AddComponent<UnlockManager>();
		GameObject screen = Make(name, null);
		screen.AddComponent<AudioSource>();
		T controller = screen.AddComponent<T>();
		controller.loadingScreen = Image("loading_screen", null, new Rect(0, 0, 480, 320));
		return controller;
	}

	static void Race()
	{
		Make("Main Camera", null).AddComponent<Camera>();
		PopUps();

		GameObject hud = Make("HUD", null);
		SpriteUI sprites = hud.AddComponent<SpriteUI>();
		sprites.sheetWidth = sprites.sheetHeight = CONST.IS_IPAD ? 1024 : 512;
		hud.AddComponent<HUDController>().DefaultSpriteUI = sprites;
		Text("scoreText", hud, 0.5f, 0.7f);
		Text("driftText", hud, 0.5f, 0.65f);
		Text("speedText", hud, 0.8f, 0.05f);
		Text("timerText", hud, 0.5f, 0.95f);
		Text("lapText", hud, 0.9f, 0.95f);
		Text("currentScoreText", hud, 0.2f, 0.88f);
		Text("totalScoreText", hud, 0.2f, 0.95f);
		Image("replay_frame", hud, new Rect(0, 0, 480, 320));
		Image("overlay_frame", Make("OverlayUI", hud), new Rect(0, 0, 480, 320));

		GameObject pause = Make("PauseMenu", null);
		pause.AddComponent<PauseMenuController>();
		Image("pause_background", pause, new Rect(140, 60, 200, 200));
		Image("pause_resume", pause, new Rect(190, 100, 100, 40));

		GameObject car = Make("car", null);
		car.AddComponent<Rigidbody>().mass = 40f;
		car.AddComponent<AudioSource>();
		car.AddComponent<carController>();
		car.AddComponent<Recorder>();
		foreach (string part in new string[] { "car_body", "wheel_FL_mesh", "wheel_RL_mesh", "wheel_FR_mesh", "wheel_RR_mesh" })
		{
			Make(part, car);
		}
		Make("skidSound", car).AddComponent<AudioSource>();
		Make("blowoff_valve", car).AddComponent<AudioSource>();
		Make("tireSmoke", car).AddComponent<ParticleEmitter>();
		Make("idle_sound", car).AddComponent<AudioSource>();

		GameController game = Make("GameController", null).AddComponent<GameController>();
		game.LapPointList = new List<GameObject> {
			Trigger("lap_gate_1", 21, new Vector3(0, 0, 20)),
			Trigger("lap_gate_2", 21, new Vector3(400, 0, 400)),
			Trigger("lap_gate_3", 21, new Vector3(0, 0, 800))
		};
		GameObject spawn1 = Make("spawn_1", null);
		GameObject spawn2 = Make("spawn_2", null);
		spawn2.transform.position = new Vector3(400, 0, 300);
		spawn2.transform.rotation = Quaternion.Euler(0, 180, 0);
		game.spawnPoints = new Transform[] { spawn1.transform, spawn2.transform };

		Trigger("checkpoint", 12, new Vector3(0, 0, 100)).AddComponent<CheckPoint>().trackDirection = Vector3.forward;
		Trigger("bonus_zone", 13, new Vector3(0, 0, 200));
		Trigger("off_track", 18, new Vector3(30, 0, 200));
		Trigger("reset_strip", 19, new Vector3(-30, 0, 200));
		Trigger("wall", 0, new Vector3(40, 0, 200));
		Trigger("loose_object", 20, new Vector3(10, 0, 300));
	}

	static void Results()
	{
		RaceResultsController results = MenuScene<RaceResultsController>("RaceResults");
		Image("bg", null, new Rect(0, 0, 480, 320));
		Image("track_name", null, new Rect(140, 280, 200, 30));

		GameObject drift = Make("drift_result_text", null);
		foreach (string name in new string[] { "score_text", "time_left_text", "golden_cup_text", "silver_cup_text", "bronze_cup_text", "race_total_text", "current_total_text" })
		{
			Text(name, drift, 0.6f, 0.5f);
		}
		GameObject practice = Make("practice_result_text", null);
		foreach (string name in new string[] { "combo_text", "time_text", "top_speed_text" })
		{
			Text(name, practice, 0.6f, 0.5f);
		}

		results.leaderBoardPopUp = Image("leaderboard_popup", null, new Rect(100, 60, 280, 200));
		results.leaderBoardName = Text("leaderboard_name", results.leaderBoardPopUp, 0.4f, 0.55f);
		results.leaderBoardScore = Text("leaderboard_score", results.leaderBoardPopUp, 0.6f, 0.55f);
		Image("btn_edit", results.leaderBoardPopUp, new Rect(150, 80, 80, 30));
		Image("btn_submit", results.leaderBoardPopUp, new Rect(250, 80, 80, 30));

		Image("btn_back", null, new Rect(10, 10, 80, 30));
		Image("btn_continue", null, new Rect(390, 10, 80, 30));
		Image("btn_leaderboard", null, new Rect(200, 10, 80, 30));
	}

	static void Options()
	{
		MenuScene<OptionMenuController>("OptionMenu");
		Image("backGround", null, new Rect(0, 0, 480, 320));
		Toggle("nav_settings_OFF", null, ButtonToggleState.ToggleActive);
		Toggle("nav_audio_OFF", null, ButtonToggleState.ToggleInactive);

		GameObject game = Make("game_settings", null);
		foreach (string name in new string[] { "diff_easy_OFF", "diff_normal_OFF", "diff_hard_OFF", "camera_low_OFF", "camera_normal_OFF", "camera_high_OFF", "online_OFF", "local_OFF", "events_OFF", "padel_OFF", "throttle_OFF", "options_settings_stabilizer_OFF" })
		{
			Toggle(name, game, ButtonToggleState.ToggleInactive);
		}
		Knob("slider_knob_steering", game);

		GameObject audio = Make("audio_settings", null);
		Toggle("btn_your_library_OFF", audio, ButtonToggleState.ToggleInactive);
		Toggle("enabled_OFF", audio, ButtonToggleState.ToggleInactive);
		Toggle("disabled_OFF", audio, ButtonToggleState.ToggleInactive);
		Knob("slider_knob_music", audio);
		Knob("slider_knob_sfx", audio);
	}
}
