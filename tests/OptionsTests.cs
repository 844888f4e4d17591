/*
 * Drives the options scene through Play's typed lines, then checks what the screen shows and what
 * PlayerPrefs holds. Each test starts from Play.Load, which resets the device, applies any saved
 * values and loads the scene, then runs one frame before the first look. Controls are reached by
 * sending OptionMenu handlers a toggle state or slider value, and pop-ups are answered through
 * PopUpManager, so the order of sends follows a player's taps.
 */
using UnityEngine;
using Xunit;

public class OptionsTests {

	/// <summary>
	/// Saved values as the first test reads them: difficulty 2 lights diff_hard_OFF, camera 0
	/// lights camera_low_OFF, leaderboard 1 lights local_OFF, gas source 0 lights padel_OFF and
	/// crowd 0 lights disabled_OFF. Stabilizer 0 leaves its toggle unlit, and 7, 3 and 6 come back
	/// as the steering, music and sfx sliders.
	/// </summary>
	static string[] Saved = { "pref KEY_DIFFICULTY_LEVEL 2", "pref KEY_CAMERA_LEVEL 0", "pref KEY_LEADER_BOARD_TYPE 1", "pref KEY_GAS_SOURCE 0", "pref KEY_CAMERA_STABILIZER_STATE 0", "pref KEY_STEERING_SENSITIVITY 7", "pref KEY_MUSIC_VOLUME_LEVEL 3", "pref KEY_SFX_VOLUME_LEVEL 6", "pref KEY_CROWD_SOUND_STATE 0" };

	static string Toggle(string name, bool on)
	{
		return "toggle " + name + ": " + (on ? "ToggleActive" : "ToggleInactive");
	}

	/// <summary>
	/// Toggles default to ToggleActive; sliders pass their number as the argument instead.
	/// </summary>
	static void Send(string method, string arg = "ToggleActive")
	{
		Play.Run("send OptionMenu " + method + " " + arg);
	}

	[Fact]
	public void TheScreenShowsTheSavedSettingsOnTheGameTabThenTheAudioTab()
	{
		Play.Load("options", Saved);
		Play.Run("frames 1");
		string game = Play.Show();
		Assert.Contains("image backGround: Images/option_menu/game_option/game_background", game);
		Assert.Contains("image loading_screen", game);
		foreach (string on in new string[] { "diff_hard_OFF", "camera_low_OFF", "local_OFF", "padel_OFF" })
		{
			Assert.Contains(Toggle(on, true), game);
		}
		Assert.Contains(Toggle("diff_normal_OFF", false), game);
		Assert.Contains(Toggle("throttle_OFF", false), game);
		Assert.Contains(Toggle("options_settings_stabilizer_OFF", false), game);
		Assert.Contains("slider slider_knob_steering: 7", game);
		Assert.DoesNotContain("btn_your_library_OFF", game);
		// The loading overlay seen at the first frame is gone 50 frames later.
		Play.Run("frames 50");
		Assert.DoesNotContain("loading_screen", Play.Show());

		Send("OnAudioSettingsToggle");
		string audio = Play.Show();
		Assert.Contains("image backGround: Images/option_menu/audio_option/audio_background", audio);
		Assert.Contains(Toggle("nav_audio_OFF", true), audio);
		Assert.Contains(Toggle("disabled_OFF", true), audio);
		Assert.Contains("slider slider_knob_music: 3", audio);
		Assert.Contains("slider slider_knob_sfx: 6", audio);
		// Switching tabs removes the game tab's controls from the screen.
		Assert.DoesNotContain("diff_hard_OFF", audio);
	}

	[Fact]
	public void EachControlSavesAtOnceAndLightsItsToggle()
	{
		Play.Load("options");
		Play.Run("frames 1");
		Assert.Contains(Toggle("diff_normal_OFF", true), Play.Show());
		Send("OnDiffEasyToggle");
		Send("OnCameraHighToggle");
		Send("OnLocalToggle");
		Send("OnPadleToggle");
		Send("OnStabilizerToggle", "ToggleInactive");
		Send("OnSensetivitySlider", "9");
		string game = Play.Show();
		Assert.Contains(Toggle("diff_easy_OFF", true), game);
		Assert.Contains(Toggle("diff_normal_OFF", false), game);
		Assert.Contains(Toggle("camera_high_OFF", true), game);
		Assert.Contains(Toggle("online_OFF", false), game);
		Assert.Contains(Toggle("padel_OFF", true), game);
		Assert.Contains(Toggle("options_settings_stabilizer_OFF", false), game);
		// Each send saves at once: easy is 0, camera high is 2 and is also copied into
		// CONST.CAMERA_LEVEL, local leaderboard is 1, the padle is 0, and sensitivity 9 is stored
		// as a float.
		Assert.Equal(0, PlayerPrefs.GetInt(CONST.KEY_DIFFICULTY_LEVEL, -1));
		Assert.Equal(2, PlayerPrefs.GetInt(CONST.KEY_CAMERA_LEVEL, -1));
		Assert.Equal(2, CONST.CAMERA_LEVEL);
		Assert.Equal(1, PlayerPrefs.GetInt(CONST.KEY_LEADER_BOARD_TYPE, -1));
		Assert.Equal(0, PlayerPrefs.GetInt(CONST.KEY_GAS_SOURCE, -1));
		Assert.Equal(0, PlayerPrefs.GetInt(CONST.KEY_CAMERA_STABILIZER_STATE, -1));
		Assert.Equal(9f, PlayerPrefs.GetFloat(CONST.KEY_STEERING_SENSITIVITY, -1));

		Send("OnAudioSettingsToggle");
		Send("OnMusicSlider", "2");
		Send("OnSfxSlider", "4");
		Send("OnCrowdDisabledToggle");
		Assert.Contains(Toggle("disabled_OFF", true), Play.Show());
		// Music slider 2 gives the UI music source a volume of 0.2, one tenth of the slider,
		// checked to three places.
		Assert.Equal(0.2f, UIMusicController.GetInstance().audio.volume, 3);
		Assert.Equal(4f, PlayerPrefs.GetFloat(CONST.KEY_SFX_VOLUME_LEVEL, -1));
		Assert.Equal(0, PlayerPrefs.GetInt(CONST.KEY_CROWD_SOUND_STATE, -1));
		Send("OnGameSettingsToggle");
		Assert.Contains("slider slider_knob_steering: 9", Play.Show());
	}

	[Fact]
	public void CancelThenYesWritesBackTheSettingsOfTheLoadAndNoKeepsTheEdits()
	{
		Play.Load("options", Saved);
		Play.Run("frames 1");
		Send("OnDiffEasyToggle");
		Send("OnSfxSlider", "1");
		// Cancel asks first, yet the edits to difficulty and sfx are already saved.
		Play.Run("send OptionMenu OnCancel");
		Assert.Equal(PopUpBodyText.CancelOpt, Play.Body);
		Play.Run("send PopUpManager OnNo");
		Assert.Equal(0, PlayerPrefs.GetInt(CONST.KEY_DIFFICULTY_LEVEL, -1));
		// Yes writes back the values from the load (difficulty 2, sfx 6, gas source 0), and the
		// main menu loads one frame later.
		Play.Run("send OptionMenu OnCancel", "send PopUpManager OnYes");
		Assert.Equal(2, PlayerPrefs.GetInt(CONST.KEY_DIFFICULTY_LEVEL, -1));
		Assert.Equal(6f, PlayerPrefs.GetFloat(CONST.KEY_SFX_VOLUME_LEVEL, -1));
		Assert.Equal(0, PlayerPrefs.GetInt(CONST.KEY_GAS_SOURCE, -1));
		Play.Run("frames 1");
		Assert.Equal(CONST.MAIN_MENU, Play.Scene);
	}

	[Fact]
	public void EraseThenYesErasesAllProgressAndShowsTheDefaults()
	{
		// The Unlock_Car3_0 flag sits beside hard difficulty, so the erase can be seen to clear
		// both.
		Play.Load("options", "pref KEY_DIFFICULTY_LEVEL 2", "pref Unlock_Car3_0 1");
		Play.Run("frames 1", "send OptionMenu OnEraseCareer");
		Assert.Equal(PopUpBodyText.EraseOpt, Play.Body);
		Play.Run("send PopUpManager OnYes");
		Assert.True(UnlockManager.GetInstance().IsLocked(UnlockKey.Unlock_Car3, 0));
		Assert.Contains(Toggle("diff_normal_OFF", true), Play.Show());
		// Difficulty returns to 1, the default that the screen shows as normal.
		Assert.Equal(1, PlayerPrefs.GetInt(CONST.KEY_DIFFICULTY_LEVEL, -1));
	}

	[Fact]
	public void TheMusicLibraryWaitsForTheDevicesAnswer()
	{
		Play.Load("options");
		Play.Run("frames 1");
		Send("OnAudioSettingsToggle");
		Send("OnMusicLibToggle");
		// The library setting is saved as 1 before the device answers.
		Assert.Equal(1, PlayerPrefs.GetInt(CONST.KEY_MUSIC_LIBRARY_USE, -1));
		Play.Run("frames 100");
		// With no answer the slider stays enabled; the newline rules out a (disabled) suffix on
		// that line.
		Assert.Contains("slider slider_knob_music: 8\n", Play.Show());
		// The device's answer arrives as the _using_picker_music pref and is acted on within 25
		// frames.
		Play.Run("pref _using_picker_music 1", "frames 25");
		Assert.Contains("slider slider_knob_music: 8 (disabled)", Play.Show());
		Assert.Equal(1, PlayerPrefs.GetInt(CONST.KEY_MUSIC_LIBRARY_USE, -1));

		Send("OnMusicLibToggle", "ToggleInactive");
		Assert.Contains("slider slider_knob_music: 8\n", Play.Show());
		Send("OnMusicLibToggle");
		// An answer of 0 turns the toggle back off and saves 0.
		Play.Run("pref _using_picker_music 0", "frames 25");
		Assert.Contains(Toggle("btn_your_library_OFF", false), Play.Show());
		Assert.Equal(0, PlayerPrefs.GetInt(CONST.KEY_MUSIC_LIBRARY_USE, -1));
	}

	[Fact]
	public void OfflineForcesTheLocalLeaderboardAndEventsOnlyWarn()
	{
		Play.Load("options", "online no");
		Play.Run("frames 1");
		Assert.Contains(Toggle("local_OFF", true), Play.Show());
		Send("OnEvetnToggle");
		Assert.Equal(PopUpBodyText.EventWarning, Play.Body);
		// The event toggle only warns, but it still writes 2 to the leaderboard type.
		Assert.Equal(2, PlayerPrefs.GetInt(CONST.KEY_LEADER_BOARD_TYPE, -1));
		Play.Run("send PopUpManager OnDone");
		Assert.DoesNotContain("popup_body", Play.Show());
		Assert.Equal("options", Play.Scene);
	}

	[Fact]
	public void ContinueAndHowToPlayLoadTheirScenes()
	{
		Play.Load("options");
		Play.Run("frames 1", "send OptionMenu OnContinue", "frames 1");
		Assert.Equal(CONST.MAIN_MENU, Play.Scene);
		Assert.Equal("options", PlayerPrefs.GetString(CONST.KEY_PREV_SCENE));
		Play.Run("load options", "frames 1", "send OptionMenu OnHowToPlay", "frames 1");
		Assert.Equal(CONST.TUTORIAL, Play.Scene);
	}

	[Fact]
	public void AnInfoPopupAnswersOnlyDoneAndAYesNoPopupIgnoresDone()
	{
		Play.Load("options");
		Play.Run("frames 1", "send OptionMenu OnEvetnToggle");
		string info = Play.Show();
		// The event warning is an info pop-up: a warning title and Done, with no Yes and no locked
		// image.
		Assert.Contains("image popup_title: Images/popups/popup_title_warning", info);
		Assert.Contains("image popup_done", info);
		Assert.DoesNotContain("popup_yes", info);
		Assert.DoesNotContain("popup_locked", info);

		Play.Run("send PopUpManager OnDone", "send OptionMenu OnCancel");
		string yesNo = Play.Show();
		Assert.Contains("image popup_yes", yesNo);
		Assert.DoesNotContain("popup_done", yesNo);
		// Done does not answer the yes/no Cancel pop-up, so its body text stays.
		Play.Run("send PopUpManager OnDone");
		Assert.Equal(PopUpBodyText.CancelOpt, Play.Body);
	}

	[Fact]
	public void TheLockedImageIsPlacedAtAScreenFractionAndPutBack()
	{
		Play.Load("options", "screen 960 640");
		Play.Run("frames 1");
		GUITexture locked = GameObject.Find("PopUpManager").GetComponent<PopUpManager>().lockedGO.guiTexture;
		// At rest the 160-pixel image is centred: 960/2 - 80 = 400 and 640/2 - 80 = 240.
		Assert.Equal(new Rect(400, 240, 160, 160), locked.pixelInset);
		PopUpManager.GetInstance().ShowLockedPopUp(new Vector3(0.5f, 0.25f, 0f), true);
		// At (0.5, 0.25) the inset corner is 0.5 × 960 = 480 and 0.25 × 640 = 160; the size stays
		// 160.
		Assert.Equal(new Rect(480, 160, 160, 160), locked.pixelInset);
		Assert.Contains("image popup_locked", Play.Show());
		Assert.DoesNotContain("popup_body", Play.Show());
		PopUpManager.GetInstance().HideLockedPopUp();
		Assert.Equal(new Rect(400, 240, 160, 160), locked.pixelInset);
		Assert.DoesNotContain("popup_locked", Play.Show());
	}
}
