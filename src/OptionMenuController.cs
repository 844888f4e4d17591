/*
 * Drives a two-tab options screen (game settings and audio settings) whose widgets are scene
 * objects found by name in Start and driven through SendMessage calls such as SetState and
 * AdjustSliderPosition. Each change the player makes is written to PlayerPrefs at once, so the
 * stored values are the live settings. SyncUI snapshots the stored values into the old* fields;
 * OnCancelPopup writes those snapshots back before leaving, while OnContinue leaves with the new
 * values. Yes/no and info popups are raised through the PopUpManager singleton, which answers by
 * sending a named callback back to this object.
 */
using UnityEngine;

public class OptionMenuController : UIController {
	
	/// <summary>
	/// Selects which panel SyncTab shows; defaultTab can be set in the inspector for the first view
	/// and is overwritten by the two tab handlers.
	/// </summary>
	public enum OptionControllerTab{GameSettings,AudioSettings};
	public OptionControllerTab defaultTab=OptionControllerTab.GameSettings;
	
	/// <summary>
	/// Widget objects looked up by scene name in Start; if a name is not found the field stays null
	/// and the first SendMessage on it throws a NullReferenceException.
	/// </summary>
	private GameObject musicLib,musicSlider,sfxSlider;
	private GameObject steeringSlider,camLow,camNormal,camHigh,diffEasy,diffNormal,diffHard;
	private GameObject backgroundGo,audioSettings,gameSettings,padelState,throttleState,audioState,gameState;
	private GameObject netOnline,netLocal,netEvent;
	
	//Crowd Implementation
	private GameObject crowdEnable,crowdDisEnable;
	
	private GameObject stabilizerGameObject;
	
	
	/// <summary>
	/// Snapshots taken in SyncUI and written back by OnCancelPopup, so a confirmed cancel restores
	/// what was stored when the screen opened or when the career was last erased.
	/// </summary>
	private int oldLibUse=0,oldDiffValue,oldCamValue,oldLeaderBoardValue,oldCrowdSoundValue,oldStabilizerValue;
	private int oldGasType,oldCrowdValue;
	private float oldMusicValue,oldSFXValue,oldSteeringValue;
	
	/// <summary>
	/// Passes every GUITexture in the scene to GameUtil.AdjustGUITexture before any Start runs.
	/// </summary>
	public void Awake(){
		GameUtil.AdjustGUITexture(FindObjectsOfType(typeof(GUITexture)));
	}
	
	override public void Start () {
		base.Start ();
		// HideLoadingScreen is called by name one second later.
		Invoke("HideLoadingScreen",1f);
		
		// These lookups must finish before SyncUI, because SyncUI and the Set* helpers message
		// these objects.
		musicLib = GameObject.Find("btn_your_library_OFF");
		musicSlider = GameObject.Find("slider_knob_music");	
		sfxSlider= GameObject.Find("slider_knob_sfx");	
				
		crowdEnable = GameObject.Find("enabled_OFF");
		crowdDisEnable = GameObject.Find("disabled_OFF");
		
		padelState = GameObject.Find ("padel_OFF");
		throttleState = GameObject.Find ("throttle_OFF");
		
		steeringSlider = GameObject.Find ("slider_knob_steering");
		camLow = GameObject.Find ("camera_low_OFF");
		camNormal = GameObject.Find ("camera_normal_OFF");
		camHigh = GameObject.Find ("camera_high_OFF");
		
		diffEasy = GameObject.Find ("diff_easy_OFF");
		diffNormal = GameObject.Find ("diff_normal_OFF");
		diffHard = GameObject.Find ("diff_hard_OFF");
		
		netOnline =  GameObject.Find ("online_OFF");
		netLocal = GameObject.Find ("local_OFF");
		netEvent = GameObject.Find ("events_OFF");
		
		stabilizerGameObject = GameObject.Find("options_settings_stabilizer_OFF");
		
		backgroundGo = GameObject.Find ("backGround");
		
		audioSettings = GameObject.Find ("audio_settings");
		gameSettings = GameObject.Find ("game_settings");
		
		audioState = GameObject.Find ("nav_audio_OFF");
		gameState = GameObject.Find ("nav_settings_OFF");
		
		print ("Internet Connection: "+iPhoneSettings.internetReachability);
		// With no network reachability the leaderboard type is forced to 1, the netLocal choice in
		// SetLeaderBoardType, before SyncUI reads it, so both the snapshot and the buttons show
		// local.
		if(iPhoneSettings.internetReachability == iPhoneNetworkReachability.NotReachable)
		{
			PlayerPrefs.SetInt(CONST.KEY_LEADER_BOARD_TYPE,1);
		}
		
		
		SyncUI();
	}
	override public void Update () {
		
		
	}
	
	/// <summary>
	/// Reads each stored setting with its default, keeps it as the cancel snapshot and pushes it to
	/// the widgets. SetDifficulty, SetCameraLevel and SetLeaderBoardType also write the value back,
	/// so a missing key gets stored with its default; for example, with no difficulty key, 1 is
	/// stored and diffNormal becomes the active button. Also called after a career erase to re-read
	/// and re-snapshot.
	/// </summary>
	private void SyncUI()
	{
		oldLibUse = PlayerPrefs.GetInt(CONST.KEY_MUSIC_LIBRARY_USE,0);
		// Library use 0 shows the library button inactive; any other value shows it active.
		ButtonToggleState state = (oldLibUse==0)? ButtonToggleState.ToggleInactive:ButtonToggleState.ToggleActive;
		musicLib.SendMessage("SetState",state);
		
		oldMusicValue = PlayerPrefs.GetFloat(CONST.KEY_MUSIC_VOLUME_LEVEL,8);
		oldSFXValue = PlayerPrefs.GetFloat(CONST.KEY_SFX_VOLUME_LEVEL,8);
		
		musicSlider.SendMessage("AdjustSliderPosition",oldMusicValue);
		sfxSlider.SendMessage("AdjustSliderPosition",oldSFXValue);
		
		//Disable / enable
		state = (oldLibUse==0)? ButtonToggleState.ToggleActive:ButtonToggleState.ToggleInactive;
		// The music slider's state is the inverse of the library toggle: with the library off (0)
		// the slider is active, and with it on the slider is inactive.
		musicSlider.SendMessage("SetState",state);
		
		oldCrowdSoundValue = PlayerPrefs.GetInt(CONST.KEY_CROWD_SOUND_STATE,1);
		
		oldStabilizerValue = PlayerPrefs.GetInt(CONST.KEY_CAMERA_STABILIZER_STATE,1);
		
		oldDiffValue = PlayerPrefs.GetInt(CONST.KEY_DIFFICULTY_LEVEL,1);
		SetDifficulty(oldDiffValue);
		
		oldCamValue = PlayerPrefs.GetInt(CONST.KEY_CAMERA_LEVEL,1);
		SetCameraLevel(oldCamValue);
		
		oldLeaderBoardValue = PlayerPrefs.GetInt(CONST.KEY_LEADER_BOARD_TYPE,0);
		SetLeaderBoardType(oldLeaderBoardValue);
		
		oldSteeringValue = PlayerPrefs.GetFloat(CONST.KEY_STEERING_SENSITIVITY,5);
		
		oldGasType = PlayerPrefs.GetInt(CONST.KEY_GAS_SOURCE,1);
		
		oldCrowdValue = PlayerPrefs.GetInt(CONST.KEY_CROWD_SOUND_STATE,1);
		
		// SyncTab re-reads the same keys for whichever panel defaultTab selects.
		SyncTab();
	}
	
	/// <summary>
	/// Activates one panel root, deactivates the other, swaps the background texture, then re-reads
	/// stored values into the visible panel's widgets only. Because this refresh runs on every tab
	/// switch, the shown widgets reflect values stored while the panel was hidden.
	/// </summary>
	private void SyncTab()
	{
		ButtonToggleState state;
		if(defaultTab == OptionControllerTab.GameSettings){
			gameSettings.SetActiveRecursively(true);
			audioSettings.SetActiveRecursively(false);
			// The path is relative to a Resources folder; LoadTexture adds no prefix.
			backgroundGo.guiTexture.texture = LoadTexture("Images/option_menu/game_option/game_background");
			
			int diffValue =  PlayerPrefs.GetInt(CONST.KEY_DIFFICULTY_LEVEL,1);
			SetDifficulty(diffValue);
			
			int camValue =  PlayerPrefs.GetInt(CONST.KEY_CAMERA_LEVEL,1);
			SetCameraLevel(camValue);
			int leaderBoard = PlayerPrefs.GetInt(CONST.KEY_LEADER_BOARD_TYPE,0);
			SetLeaderBoardType(leaderBoard);
			
			float steerValue = PlayerPrefs.GetFloat(CONST.KEY_STEERING_SENSITIVITY,5);
			steeringSlider.SendMessage("AdjustSliderPosition",steerValue);
			
			int gasType = PlayerPrefs.GetInt(CONST.KEY_GAS_SOURCE,1);
			SetGasType(gasType);
			int stabilizermode = PlayerPrefs.GetInt(CONST.KEY_CAMERA_STABILIZER_STATE,1);
			SetStabilizer(stabilizermode);
							
		}else{
			gameSettings.SetActiveRecursively(false);
			audioSettings.SetActiveRecursively(true);
			backgroundGo.guiTexture.texture = LoadTexture("Images/option_menu/audio_option/audio_background");
			
			int libraryState =  PlayerPrefs.GetInt(CONST.KEY_MUSIC_LIBRARY_USE,0);
			 state = (libraryState==0)? ButtonToggleState.ToggleInactive:ButtonToggleState.ToggleActive;
			musicLib.SendMessage("SetState",state);
			
			
			float musicVal = PlayerPrefs.GetFloat(CONST.KEY_MUSIC_VOLUME_LEVEL,8);
			float sfxVal =PlayerPrefs.GetFloat(CONST.KEY_SFX_VOLUME_LEVEL,8);
			
			musicSlider.SendMessage("AdjustSliderPosition",musicVal);
			sfxSlider.SendMessage("AdjustSliderPosition",sfxVal);
			//Disable / enable
			state = (libraryState==0)? ButtonToggleState.ToggleActive:ButtonToggleState.ToggleInactive;
			musicSlider.SendMessage("SetState",state);
			
			int crowdMode = PlayerPrefs.GetInt(CONST.KEY_CROWD_SOUND_STATE,1);
			SetCrowdSound(crowdMode);
		}
	}
	
	
	/// <summary>
	/// Stores the index, then makes exactly one of the three difficulty buttons active. An index
	/// outside 0..2 is still stored, but no button state is changed.
	/// </summary>
	private void SetDifficulty(int index)
	{
		print ("New Value: "+index);
		PlayerPrefs.SetInt(CONST.KEY_DIFFICULTY_LEVEL,index);
		
		if(index ==0){
			diffEasy.SendMessage("SetState",ButtonToggleState.ToggleActive);
			diffHard.SendMessage("SetState",ButtonToggleState.ToggleInactive);
			diffNormal.SendMessage("SetState",ButtonToggleState.ToggleInactive);
		}
		else if(index ==1){
			diffNormal.SendMessage("SetState",ButtonToggleState.ToggleActive);
			diffHard.SendMessage("SetState",ButtonToggleState.ToggleInactive);
			diffEasy.SendMessage("SetState",ButtonToggleState.ToggleInactive);
		}
		else if(index ==2){
			diffHard.SendMessage("SetState",ButtonToggleState.ToggleActive);
			diffEasy.SendMessage("SetState",ButtonToggleState.ToggleInactive);
			diffNormal.SendMessage("SetState",ButtonToggleState.ToggleInactive);
		}
		
	}
	
	/// <summary>
	/// Same pattern as SetDifficulty, with the level passed to CONST.InitCameraProperty before it
	/// is stored; 0, 1 and 2 select camLow, camNormal and camHigh.
	/// </summary>
	private void SetCameraLevel( int index)
	{
		CONST.InitCameraProperty(index);
		PlayerPrefs.SetInt(CONST.KEY_CAMERA_LEVEL,index);
		if(index == 0 )
		{
			camLow.SendMessage("SetState",ButtonToggleState.ToggleActive);
			camNormal.SendMessage("SetState",ButtonToggleState.ToggleInactive);
			camHigh.SendMessage("SetState",ButtonToggleState.ToggleInactive);
		}
		else if(index == 1)
		{
			camNormal.SendMessage("SetState",ButtonToggleState.ToggleActive);
			camLow.SendMessage("SetState",ButtonToggleState.ToggleInactive);
			camHigh.SendMessage("SetState",ButtonToggleState.ToggleInactive);
		}
		else if(index == 2)
		{
			camHigh.SendMessage("SetState",ButtonToggleState.ToggleActive);
			camLow.SendMessage("SetState",ButtonToggleState.ToggleInactive);
			camNormal.SendMessage("SetState",ButtonToggleState.ToggleInactive);
		}
	}
	
	/// <summary>
	/// Stores the type and lights one button: 0 selects netOnline, 1 netLocal and 2 netEvent; other
	/// values are stored with no button change.
	/// </summary>
	private void SetLeaderBoardType(int index)
	{
		PlayerPrefs.SetInt(CONST.KEY_LEADER_BOARD_TYPE,index);
		if(index == 0)
		{
			netOnline.SendMessage("SetState",ButtonToggleState.ToggleActive);
			netLocal.SendMessage("SetState",ButtonToggleState.ToggleInactive);
			netEvent.SendMessage("SetState",ButtonToggleState.ToggleInactive);
		}
		else if(index == 1)
		{
			netOnline.SendMessage("SetState",ButtonToggleState.ToggleInactive);
			netLocal.SendMessage("SetState",ButtonToggleState.ToggleActive);
			netEvent.SendMessage("SetState",ButtonToggleState.ToggleInactive);
		}
		else if(index == 2)
		{
			netOnline.SendMessage("SetState",ButtonToggleState.ToggleInactive);
			netLocal.SendMessage("SetState",ButtonToggleState.ToggleInactive);
			netEvent.SendMessage("SetState",ButtonToggleState.ToggleActive);
		}
	}
	
	/// <summary>
	/// Two-way choice: 0 activates padelState and 1 activates throttleState, always switching the
	/// other one off.
	/// </summary>
	private void SetGasType(int index)
	{
		PlayerPrefs.SetInt(CONST.KEY_GAS_SOURCE,index);
		if(index == 0)
		{
			padelState.SendMessage("SetState",ButtonToggleState.ToggleActive);
			throttleState.SendMessage("SetState",ButtonToggleState.ToggleInactive);
		}else if (index == 1)
		{
			padelState.SendMessage("SetState",ButtonToggleState.ToggleInactive);
			throttleState.SendMessage("SetState",ButtonToggleState.ToggleActive);
		}
	}
	
	
	/// <summary>
	/// 1 activates crowdEnable and 0 activates crowdDisEnable; other values are stored without
	/// touching either button.
	/// </summary>
	private void SetCrowdSound(int index)
	{
		PlayerPrefs.SetInt(CONST.KEY_CROWD_SOUND_STATE,index);
		
		if(index == 0){
			crowdEnable.SendMessage("SetState",ButtonToggleState.ToggleInactive);
			crowdDisEnable.SendMessage("SetState",ButtonToggleState.ToggleActive);
		}else if(index == 1){
			crowdEnable.SendMessage("SetState",ButtonToggleState.ToggleActive);
			crowdDisEnable.SendMessage("SetState",ButtonToggleState.ToggleInactive);
		}
		
	}
	
	/// <summary>
	/// A single toggle rather than a group: 1 shows it active, 0 inactive.
	/// </summary>
	private void SetStabilizer(int index)
	{
		PlayerPrefs.SetInt(CONST.KEY_CAMERA_STABILIZER_STATE,index);
		if(index == 0)
		{
			stabilizerGameObject.SendMessage("SetState",ButtonToggleState.ToggleInactive);
		}else if (index == 1)
		{
			stabilizerGameObject.SendMessage("SetState",ButtonToggleState.ToggleActive);
		}
	}
	
	//callbacks from popup
	void OnCancelPopup(PopUpResponse pType)
	{
		// Only a Yes reply acts; on No the screen stays open and the edits remain stored. Every
		// snapshot is written back before the scene change.
		if(pType == PopUpResponse.PopUp_Yes)
		{
			//restore old setting on esc
			PlayerPrefs.SetInt(CONST.KEY_MUSIC_LIBRARY_USE,oldLibUse);
			
			
			PlayerPrefs.SetInt(CONST.KEY_DIFFICULTY_LEVEL,oldDiffValue);
			PlayerPrefs.SetInt(CONST.KEY_CAMERA_LEVEL,oldCamValue);
			PlayerPrefs.SetInt(CONST.KEY_LEADER_BOARD_TYPE,oldLeaderBoardValue);
			
			
			PlayerPrefs.SetInt(CONST.KEY_CROWD_SOUND_STATE,oldCrowdSoundValue);
			
			PlayerPrefs.SetInt(CONST.KEY_CAMERA_STABILIZER_STATE,oldStabilizerValue);
			
			
			PlayerPrefs.SetInt(CONST.KEY_GAS_SOURCE,oldGasType);
			PlayerPrefs.SetInt(CONST.KEY_CROWD_SOUND_STATE,oldCrowdValue);
			
			PlayerPrefs.SetFloat(CONST.KEY_MUSIC_VOLUME_LEVEL,oldMusicValue);
			PlayerPrefs.SetFloat(CONST.KEY_SFX_VOLUME_LEVEL,oldSFXValue);
			PlayerPrefs.SetFloat(CONST.KEY_STEERING_SENSITIVITY,oldSteeringValue);
			
				
			// LoadLevelByName is a coroutine, so it must be started with StartCoroutine rather
			// than called directly.
			StartCoroutine(LoadLevelByName(CONST.MAIN_MENU));
		}
	}
	
	void OnErasePopup(PopUpResponse pType)
	{
		if(pType == PopUpResponse.PopUp_Yes)
		{
			// After UnlockManager handles SyncForFreshCareer, SyncUI re-reads the stored values
			// and retakes the snapshot, so a later cancel restores the post-erase values.
			UnlockManager.GetInstance().SendMessage("SyncForFreshCareer");
			SyncUI();
		}
	}
	
	//Btns
	void OnCancel(){
		PlaySoundById(UISound.SELECT_SOUND);
		// The popup replies by sending OnCancelPopup to this gameObject with the PopUpResponse of
		// the button pressed.
		PopUpManager.GetInstance().ShowYesNoPopUp(PopUpBodyText.CancelOpt,gameObject,"OnCancelPopup",
			PopUpTitleId.PopUp_Title_Return);
	}
	
	void OnEraseCareer(){
		PlaySoundById(UISound.LOCKED_SOUND);
		PopUpManager.GetInstance().ShowYesNoPopUp(PopUpBodyText.EraseOpt,gameObject,"OnErasePopup",
			PopUpTitleId.PopUp_Title_Erase);
	}
	
	void OnContinue(){
		PlaySoundById(UISound.SELECT_SOUND);
		// No saving is needed here because every change was already written to PlayerPrefs when it
		// was made.
		StartCoroutine  (LoadLevelByName(CONST.MAIN_MENU));
	}
	
	void OnHowToPlay(){
		PlaySoundById(UISound.SELECT_SOUND);
		StartCoroutine(LoadLevelByName(CONST.TUTORIAL));
	}
	
	/// <summary>
	/// Turning the library on stores the toggle's integer value, raises the _pick_music flag and
	/// resets _using_picker_music to -1, which SetMusicLibState treats as not yet answered. Turning
	/// it off raises _stop_musicplayer, stores 0 and re-enables the music slider.
	/// </summary>
	void OnMusicLibToggle(ButtonToggleState state){
		PlaySoundById(UISound.LOCKED_SOUND);
		if( state == ButtonToggleState.ToggleActive)
		{
			
			int value = (int)state;
			PlayerPrefs.SetInt(CONST.KEY_MUSIC_LIBRARY_USE,value);
			PlayerPrefs.SetInt("_pick_music",1); //when on set this var to 1 to get music from i-pod
			PlayerPrefs.SetInt("_using_picker_music",-1);
			
			Invoke("SetMusicLibState",0.5f);
		}else{
			PlayerPrefs.SetInt("_stop_musicplayer",1);
			PlayerPrefs.SetInt(CONST.KEY_MUSIC_LIBRARY_USE,0);
			musicSlider.SendMessage("SetState",ButtonToggleState.ToggleActive);
		}
	}
	
	/// <summary>
	/// Polls every 0.5 seconds until _using_picker_music becomes non-negative. A value of 1
	/// disables the music slider while the library is in use; any other non-negative value, such as
	/// 0, turns the library button back off and stores library use 0.
	/// </summary>
	private void SetMusicLibState()
	{
		ButtonToggleState state;
		
		int value = PlayerPrefs.GetInt("_using_picker_music",-1);
		if(value >=0)
		{
			print ("_using_picker_music.."+value);
			if(value == 1)
			{
				state = ButtonToggleState.ToggleInactive;
				//disable music 
				musicSlider.SendMessage("SetState",state);
			}else{
				state = ButtonToggleState.ToggleInactive;
				musicLib.SendMessage("SetState",state);
				PlayerPrefs.SetInt(CONST.KEY_MUSIC_LIBRARY_USE,0);
				
			}
		}else{
			Invoke("SetMusicLibState",0.5f);
		}
		
	}
	
	
	/// <summary>
	/// The difficulty, camera, gas, leaderboard and crowd handlers ignore the incoming state and
	/// always select a fixed index, so tapping the already chosen button keeps it chosen.
	/// </summary>
	void OnDiffEasyToggle(ButtonToggleState state){
		PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
		SetDifficulty(0);
	}
	
	void OnDiffNormalToggle(ButtonToggleState state)
	{
		PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
		SetDifficulty(1);
	}
	
	void OnDiffHardToggle(ButtonToggleState state)
	{
		PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
		SetDifficulty(2);
	}
	
	void OnCameraLowToggle(ButtonToggleState state){
		PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
		SetCameraLevel(0);
	}
	
	void OnCameraNormalToggle(ButtonToggleState state){
		PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
		SetCameraLevel(1);
	}
	
	void OnCameraHighToggle(ButtonToggleState state){
		PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
		SetCameraLevel(2);
	}
	
	void OnSfxSlider(float value){
		PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
		// The slider value is stored as given, with no range check here.
		PlayerPrefs.SetFloat(CONST.KEY_SFX_VOLUME_LEVEL,value);
		
	}
	
	void OnMusicSlider(float value){
		PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
		PlayerPrefs.SetFloat(CONST.KEY_MUSIC_VOLUME_LEVEL,value);
		// Music volume is applied immediately through UIMusicController; the SFX slider only
		// stores its value.
		UIMusicController.GetInstance().SetVolume();
	}
	
	//modes
	void OnGameSettingsToggle(ButtonToggleState state)
	{
		PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
		// Must be set before SyncTab, which branches on defaultTab.
		defaultTab = OptionControllerTab.GameSettings;
		gameState.SendMessage("SetState",ButtonToggleState.ToggleActive);
		audioState.SendMessage("SetState",ButtonToggleState.ToggleInactive);
		SyncTab();
	}
	
	void OnAudioSettingsToggle(ButtonToggleState state){
		PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
		defaultTab = OptionControllerTab.AudioSettings;
		gameState.SendMessage("SetState",ButtonToggleState.ToggleInactive);
		audioState.SendMessage("SetState",ButtonToggleState.ToggleActive);
		SyncTab();
	}
	
	void OnPadleToggle(ButtonToggleState state)
	{
		PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
		SetGasType(0);
	}
	
	void OnThrottleBarToggle(ButtonToggleState state)
	{
		PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
		SetGasType(1);
	}
	
	void OnOnlineToggle(ButtonToggleState state)
	{ 
		PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
		SetLeaderBoardType(0);
	}
	void OnLocalToggle(ButtonToggleState state)
	{
		PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
		SetLeaderBoardType(1);
	}
	
	void OnEvetnToggle(ButtonToggleState state)
	{
		PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
		SetLeaderBoardType(2);
		// Choosing events stores type 2 first, then shows an info popup whose reply only reaches
		// OnPopUpDone.
		PopUpManager.GetInstance().ShowInfoPopUp(PopUpBodyText.EventWarning,gameObject,"OnPopUpDone",PopUpTitleId.PopUp_Title_Warning);
	}
	
	void OnPopUpDone(PopUpResponse pType){
		print (pType.ToString());
	}
	
	/// <summary>
	/// Stores the sensitivity as given; the value is also printed to the log.
	/// </summary>
	void OnSensetivitySlider(float value)
	{
		print (value);
		PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
		PlayerPrefs.SetFloat(CONST.KEY_STEERING_SENSITIVITY,value);
	}
	
	//crowd new
	void OnCrowdEnabledToggle(ButtonToggleState state)
	{
		PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
		SetCrowdSound(1);
	}
	
	void OnCrowdDisabledToggle(ButtonToggleState state)
	{
		PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
		SetCrowdSound(0);
	}
	
	//new stabilizer
	void OnStabilizerToggle(ButtonToggleState state)
	{
		PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
		// Unlike the other toggles, this handler uses the incoming state, so pressing it again
		// switches the stabilizer off.
		if(state == ButtonToggleState.ToggleActive)
		{
			SetStabilizer(1);
		}else{
			SetStabilizer(0);
		}
	}
	
	/// <summary>
	/// Resources.Load returns null when no asset matches, so the assigned texture can be null.
	/// </summary>
	Texture LoadTexture(string fileName)
	{
		return (Texture)Resources.Load (fileName,typeof(Texture));
	}
}
