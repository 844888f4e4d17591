using UnityEngine;

public enum DeviceClass :int
{
	FastDevice = 0,
	UltarDevice,
	MediumDevice
}

public static class CONST {

	//Saved keys
	public const string KEY_SFX_VOLUME_LEVEL = "sfx_volume_level";
	public const string KEY_MUSIC_VOLUME_LEVEL = "music_volume_level";
	public const string KEY_MUSIC_LIBRARY_USE = "music_library_use";
	public const string KEY_CROWD_SOUND_STATE = "crowd_sound_state";
	public const string KEY_CAMERA_STABILIZER_STATE = "camera_stabilizer_state";
	public const string KEY_CAMERA_LEVEL = "camera_level";
	public const string KEY_DIFFICULTY_LEVEL = "difficulty_level";
	public const string KEY_LEADER_BOARD_TYPE = "leader_board_type";
	public const string KEY_STEERING_SENSITIVITY = "steering_sensitivity";
	public const string KEY_GAS_SOURCE = "gas_source";
	public const string KEY_DRIFT_TYPE = "drift_type";
	public const string KEY_TRACK_NAME = "track_name";
	public const string KEY_TRACK_INDEX = "track_index";
	public const string KEY_LOADED_TRACK = "loaded_track";
	public const string KEY_PREV_SCENE = "prev_scene";
	public const string KEY_RACE_SCORE = "race_score";
	public const string KEY_RACE_TIME_LEFT = "race_time_left";
	public const string KEY_RACE_BEST_COMBO = "race_best_combo";
	public const string KEY_RACE_TOP_SPEED = "race_top_speed";
	public const string KEY_RACE_START_TIME = "race_start_time";
	public const string KEY_RACE_END_TIME = "race_end_time";
	public const string KEY_RACE_FINISH_TYPE = "race_finish_type";
	public const string KEY_CAREER_TOTAL = "career_total_";
	public const string KEY_SUBMIT_SCORE = "submit_score";
	public const string KEY_PLAYER_NAME = "player_name";
	public const string KEY_SHOW_CONGRATS = "show_congrats_";
	public const string KEY_UNLOCKED_TRACK = "unlocked_track";

	//Scenes
	public const string MAIN_MENU = "main_menu";
	public const string TUTORIAL = "tutorial";
	public const string BUY_NOW_SCENE = "buy_now";
	public const string LEADER_BOARD = "leaderboard";
	public const string CONGRATS_PAGE = "congrats";
	public const string RACE_RESULTS = "results";

	//Tracks and drift types
	public const string TRACK1 = "track1";
	public const string TRACK2 = "track2";
	public const string DEFAULT_TRACK = TRACK1;
	// Timed race, scored by score and time left.
	public const string DRIFT_TYPE1 = "acceleration";
	// Practice, laps are not counted.
	public const string DRIFT_TYPE2 = "practice";
	public const string DEFAULT_DRIFT_TYPE = DRIFT_TYPE1;

	//Race
	public const int LAP_COUNT = 2;
	public const float RACE_TIME = 120f;
	public const int GOLDEN_CUP_PTS = 50000;
	public const int SILVER_CUP_PTS = 30000;
	public const int BRONZE_CUP_PTS = 15000;

	//Car
	public static DeviceClass DEVICE_CLASS = DeviceClass.FastDevice;
	public const float TURN_SPEED = 0.01f;
	public const float WHEEL_GRIP = 0.2f;
	public const float DRIVE_RATIO = 3.4f;
	public const int MAX_TORQUE = 70;
	public const int SHIFT_UP_RPM = 5500;
	public const int SHIFT_DOWN_RPM = 2500;
	// The torque curve peaks at maxRPM / TORQUE_MULTI_1 and stays above 0 up to maxRPM.
	public const float TORQUE_MULTI_1 = 1.5f;
	public const float TORQUE_MULTI_2 = 1f;
	public const float TORQUE_ADD_1 = 1f;
	public const float STEERING_MIN = 1f;
	public const float STEERING_MAX = 10f;
	public const float STEERING_FACTOR = 1f;
	public const float CAR_MAX_POSSIBLE_SPEED = 200f;
	public const float MAX_SUSPENSION_SIDE = 5f;
	public const float STIFFNESS_SIDE = 0.5f;
	public const string ENGINE_SOUND = "engine";

	//Drift scoring
	public const float SPEED_MIN = 50f;
	public const float ANGLE_MIN = 15f;
	public const float DISPLAY_DELAY = 2f;
	public const float COMBO_DELAY = 1f;
	public const float AUTO_UPDATE_INTERVAL = 0.2f;
	public const int COMBO_SOUND_THES = 1000;
	public const bool LOSE_POINT_RB_HIT = false;

	//Camera: 0 low, 1 normal, 2 high
	public static int CAMERA_LEVEL = 1;

	public static void InitCameraProperty(int index)
	{
		CAMERA_LEVEL = index;
	}

	//Screen: layouts are drawn for a 480x320 phone and a 1024x768 tablet
	public static float WIDTH_FACTOR
	{
		get{ return Screen.width / 480f; }
	}

	public static float HEIGHT_FACTOR
	{
		get{ return Screen.height / 320f; }
	}

	public static bool IS_IPAD
	{
		get{ return Screen.width == 1024 && Screen.height == 768; }
	}

	public static float SCREEN_RESOLUTION_RATIO
	{
		get{ return (float)Screen.width / Screen.height; }
	}

	public static float SCREEN_WIDTH_DIFFERENCE_RATIO
	{
		get{ return SCREEN_RESOLUTION_RATIO / (480f / 320f); }
	}
}
