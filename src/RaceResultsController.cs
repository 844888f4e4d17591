/*
 * Shows the post-race results screen and runs the reward and leaderboard sequence that follows it.
 * Awake reads the finished race's values from PlayerPrefs and keeps only the text set for the
 * current drift type. Start fills those texts and writes the race total and the per-difficulty
 * career total back to PlayerPrefs. For DRIFT_TYPE1 with time left, Update first counts the time
 * down before the totals appear. UnlockItems is then a step machine, re-entered from popup
 * callbacks and from UnlockCar and UnlockTrack, which ends in a leaderboard prompt. FixedUpdate
 * handles the on-screen name keyboard, and the buttons stay locked until UnlockItems first runs.
 */
using UnityEngine;
using System.Text.RegularExpressions;

//*******************************************************************************
// RaceResultsController																 
//*******************************************************************************
public class RaceResultsController : UIController 
{
	/// <summary>
	/// Folder under Resources; Start appends the drift type or track name to it to load the
	/// background and header textures.
	/// </summary>
	private const string ASSETS_PATH = "Images/race_results/";
	public GameObject leaderBoardPopUp;
	public GUIText leaderBoardName;
	public GUIText leaderBoardScore;
	private string _trackName;
	private string _driftType;
	private float _raceScore;
	private float _raceTimeLeft;
	private float _raceBestCombo;
	private float _raceTopSpeed;
	private float _raceStartTime;
	private float _raceEndTime;
	/// <summary>
	/// Read from a float pref and truncated to long, so any fractional part of the stored career
	/// total is dropped.
	/// </summary>
	private long _careerTotal;
	/// <summary>
	/// Set only in the DRIFT_TYPE1 branch of Start; for other drift types it stays 0, which
	/// UnlockItems then compares against the cup thresholds.
	/// </summary>
	private float _raceTotal;
	private int _diffLevel;
	private GameObject driftModeTexts;
	private GameObject practiceModeTexts;
	// accelaration texts
	private GUIText _bronzeCupText;
	private GUIText _currentTotalText;
	private GUIText _goldenCupText;
	private GUIText _raceTotalText;
	private GUIText _scoreText;
	private GUIText _silverCupText;
	private GUIText _timeLeftText;
	// practice texts
	private GUIText _comboText;
	private GUIText _timeText;
	private GUIText _topSpeedText;
	/// <summary>
	/// True while Update counts the remaining time down; the totals texts stay blank until it turns
	/// false.
	/// </summary>
	private bool _doTimerSimulation;
	// to make sure user presses a button, as buttons are locked until rolling sound is over.
	private bool _buttonLocked = true;
	private UnlockManager _unlockManager;
	private GameObject _rollingSound;
	// keyboard
	private bool openKeyBoard;
	private iPhoneKeyboard keyboard;
	private string textInput = "Enter Name";
	/// <summary>
	/// Current position in the UnlockItems sequence; each call that reaches a step advances it by
	/// one, so every step runs once.
	/// </summary>
	private int unlockStep;
	
	//--------------------------------------
	// INITIALIZE
	//--------------------------------------
	public override void Awake()
	{
		base.Awake();
		
		// find GUI text objects in scene and adjust to mobile resolution.
		GameUtil.AdjustGUIText( FindObjectsOfType( typeof( GUIText ) ) );
		// find GUI texture objects in scene and adjust to mobile resolution.
		GameUtil.AdjustGUITexture( FindObjectsOfType( typeof( GUITexture ) ) );
		
		// All race values come from PlayerPrefs written before this scene loads, and the defaults
		// apply when a key is missing.
		_trackName = PlayerPrefs.GetString( CONST.KEY_TRACK_NAME, CONST.DEFAULT_TRACK );
		_driftType = PlayerPrefs.GetString( CONST.KEY_DRIFT_TYPE, CONST.DEFAULT_DRIFT_TYPE );
		_diffLevel = PlayerPrefs.GetInt( CONST.KEY_DIFFICULTY_LEVEL, 0 );
		_raceScore = PlayerPrefs.GetFloat( CONST.KEY_RACE_SCORE, 0 );
		_raceTimeLeft = PlayerPrefs.GetFloat( CONST.KEY_RACE_TIME_LEFT, 0 );
		_raceBestCombo = PlayerPrefs.GetFloat( CONST.KEY_RACE_BEST_COMBO, 0 );
		// Top speed is stored as an int and widened to float here.
		_raceTopSpeed = PlayerPrefs.GetInt( CONST.KEY_RACE_TOP_SPEED, 0 );
		_raceStartTime = PlayerPrefs.GetFloat( CONST.KEY_RACE_START_TIME, 0 );
		_raceEndTime = PlayerPrefs.GetFloat( CONST.KEY_RACE_END_TIME, 0 );
		// Career total is kept separately for each difficulty by appending the level number to the
		// key.
		_careerTotal = (long) PlayerPrefs.GetFloat( CONST.KEY_CAREER_TOTAL + _diffLevel.ToString(), 0 );
		
		// Both containers are looked up before either is deactivated, because GameObject.Find does
		// not return inactive objects.
		driftModeTexts = GameObject.Find( "drift_result_text" );		
		practiceModeTexts = GameObject.Find( "practice_result_text" );
		GUIText textElement = null;
		// create and initialize race results accelaration text fields
		if( _driftType == CONST.DRIFT_TYPE1 )
		{
			// These lookups assume the named objects exist in the scene; a missing one throws when
			// .guiText is read.
			_bronzeCupText = GameObject.Find( "bronze_cup_text" ).guiText;
			_currentTotalText = GameObject.Find( "current_total_text" ).guiText;
			_goldenCupText = GameObject.Find( "golden_cup_text" ).guiText;
			_raceTotalText = GameObject.Find( "race_total_text" ).guiText;
			_scoreText = GameObject.Find( "score_text" ).guiText;
			_silverCupText = GameObject.Find( "silver_cup_text" ).guiText;
			_timeLeftText = GameObject.Find( "time_left_text" ).guiText;
			// On iPad each text is nudged up by its own fixed offset in viewport units; x and z
			// are unchanged.
			if( CONST.IS_IPAD )
			{
				textElement = _bronzeCupText;
				textElement.transform.localPosition = new Vector3( textElement.transform.localPosition.x, textElement.transform.localPosition.y + 0.079f, textElement.transform.localPosition.z );
				textElement = _currentTotalText;
				textElement.transform.localPosition = new Vector3( textElement.transform.localPosition.x, textElement.transform.localPosition.y + 0.072f, textElement.transform.localPosition.z );
				textElement = _goldenCupText;
				textElement.transform.localPosition = new Vector3( textElement.transform.localPosition.x, textElement.transform.localPosition.y + 0.047f, textElement.transform.localPosition.z );
				textElement = _raceTotalText;
				textElement.transform.localPosition = new Vector3( textElement.transform.localPosition.x, textElement.transform.localPosition.y + 0.064f, textElement.transform.localPosition.z );
				textElement = _scoreText;
				textElement.transform.localPosition = new Vector3( textElement.transform.localPosition.x, textElement.transform.localPosition.y + 0.045f, textElement.transform.localPosition.z );
				textElement = _silverCupText;
				textElement.transform.localPosition = new Vector3( textElement.transform.localPosition.x, textElement.transform.localPosition.y + 0.058f, textElement.transform.localPosition.z );
				textElement = _timeLeftText;
				textElement.transform.localPosition = new Vector3( textElement.transform.localPosition.x, textElement.transform.localPosition.y + 0.052f, textElement.transform.localPosition.z );
			}
			// deactivate practice mode texts
			practiceModeTexts.SetActiveRecursively( false );
		}
		// create and initialize race results practice texts
		else
		{
			_comboText = GameObject.Find( "combo_text" ).guiText;
			_timeText = GameObject.Find( "time_text" ).guiText;
			_topSpeedText = GameObject.Find( "top_speed_text" ).guiText;
			if( CONST.IS_IPAD )
			{
				textElement = _comboText;
				textElement.transform.localPosition = new Vector3( textElement.transform.localPosition.x, textElement.transform.localPosition.y + 0.039f, textElement.transform.localPosition.z );
				textElement = _timeText;
				textElement.transform.localPosition = new Vector3( textElement.transform.localPosition.x, textElement.transform.localPosition.y + 0.055f, textElement.transform.localPosition.z );
				textElement = _topSpeedText;
				textElement.transform.localPosition = new Vector3( textElement.transform.localPosition.x, textElement.transform.localPosition.y + 0.046f, textElement.transform.localPosition.z );
			}
			// deactivate drift mode texts
			driftModeTexts.SetActiveRecursively( false );
		}
		
		// The leaderboard popup texts get the same iPad shift whichever drift type is active.
		if( CONST.IS_IPAD )
		{
			textElement = leaderBoardName;
			textElement.transform.localPosition = new Vector3( textElement.transform.localPosition.x, textElement.transform.localPosition.y + 0.045f, textElement.transform.localPosition.z );
			textElement = leaderBoardScore;
			textElement.transform.localPosition = new Vector3( textElement.transform.localPosition.x, textElement.transform.localPosition.y + 0.048f, textElement.transform.localPosition.z );
		}
		
		_unlockManager = UnlockManager.GetInstance();
		
		// hide name entry/input box. 
		leaderBoardPopUp.SetActiveRecursively( false );
		// A full-screen ad is requested while the results scene initialises.
		RRAdviewController.RequestForFullScreenAd();
	}
	
	//--------------------------------------
	// START
	//--------------------------------------
	public override void Start()
	{  
		base.Start();
		
		// The loading screen is hidden one second after Start so the results have time to be laid
		// out.
		Invoke( "HideLoadingScreen", 1 );	
		
		// set background by drift type
		string texturePath = ASSETS_PATH;
		GameObject bg = GameObject.Find( "bg" );
		// The background texture name depends on the drift type, e.g. ASSETS_PATH +
		// "raceresults_background_" + _driftType.
		texturePath = ASSETS_PATH + "raceresults_background_" + _driftType;
		bg.guiTexture.texture = (Texture) Resources.Load( texturePath , typeof( Texture ) );
		// set track name header by track name
		bg = GameObject.Find( "track_name" );
		texturePath = ASSETS_PATH + "raceresults_" + _trackName;
		bg.guiTexture.texture = (Texture) Resources.Load( texturePath, typeof( Texture ) );
		// get previous scene name to check if we are coming from leader board scene.
		string previousScene  = PlayerPrefs.GetString( CONST.KEY_PREV_SCENE, CONST.MAIN_MENU );
		// set race results texts
		if( _driftType == CONST.DRIFT_TYPE1 )
		{
			_scoreText.text = _raceScore.ToString();
			_timeLeftText.text = GameUtil.getFormattedTime( _raceTimeLeft );
			_goldenCupText.text = CONST.GOLDEN_CUP_PTS.ToString() + " pts";
			_silverCupText.text = CONST.SILVER_CUP_PTS.ToString() + " pts";
			// The race total computed next adds 100 points per whole second left, e.g. score 5000
			// with 12.7 s left gives 5000 + 12 * 100 = 6200.
			_bronzeCupText.text = CONST.BRONZE_CUP_PTS.ToString() + " pts";
			// acceleration is scored by score and time left
			_raceTotal = _raceScore + ( (int)_raceTimeLeft * 100 );
			// initialize texts
			if( _raceTimeLeft > 0 )
			{
				// With time left, the totals wait for the countdown in Update, and the rolling
				// sound plays until Update destroys it.
				_doTimerSimulation = true;
				_raceTotalText.text = string.Empty;
				_currentTotalText.text = string.Empty;
				// create rolling sound
				_rollingSound = Instantiate( Resources.Load( "Prefabs/UI/RollingSoundPref" ) ) as GameObject;
			}
			else
			{
				// Back from the leaderboard the saved career total already holds this race.
				long careerTotal = (long)( previousScene != CONST.LEADER_BOARD ? _careerTotal + _raceTotal : _careerTotal );
				// time bonus is zero because player could not fininish the race in time to collect time bonus seconds award
				_raceTotalText.text = _raceTotal.ToString();
				_currentTotalText.text = careerTotal.ToString();
				
				// Returning from the leaderboard, KEY_RACE_TIME_LEFT was already cleared and
				// KEY_RACE_SCORE holds the earlier total, so this branch runs and recomputes the
				// same total without repeating the rewards.
				if( previousScene != CONST.LEADER_BOARD )
				{
					Invoke( "UnlockItems", 2.0f ); // unlock is done after 2 seconds because show missing time timer waits for 2 second before unlocking the scene
				}
				else
				{
					// No reward sequence runs on the return visit, so the buttons are released at
					// once.
					_buttonLocked = false;
				}
		
			}
		}
		else // drift mode
		{
			// Elapsed race time is the difference of the stored start and end timestamps.
			float raceTimeTotal = _raceEndTime - _raceStartTime;
			// get result texts
			_comboText.text = _raceBestCombo.ToString() + " PTS";
			_timeText.text = GameUtil.getFormattedTime( raceTimeTotal );
			_topSpeedText.text = _raceTopSpeed.ToString() + " MPH";
			
			if( previousScene != CONST.LEADER_BOARD )
			{
				// In this mode the reward sequence starts after four seconds rather than two.
				Invoke( "UnlockItems", 4.0f );
			}
			else
			{
				_buttonLocked = false;
			}
		}
		
		// Clears the submit flag that OnSubmit sets before it opens the leaderboard.
		PlayerPrefs.SetInt( CONST.KEY_SUBMIT_SCORE, 0 );
		// Zeroing the time left means a later return to this scene skips the countdown and the
		// time bonus.
		PlayerPrefs.SetFloat( CONST.KEY_RACE_TIME_LEFT, 0 );
		// The totals are saved only on a fresh arrival, so a trip to the leaderboard and back does
		// not add the race to the career total twice.
		if( previousScene != CONST.LEADER_BOARD )
		{
			PlayerPrefs.SetFloat( CONST.KEY_RACE_SCORE, _raceTotal );
			PlayerPrefs.SetFloat( CONST.KEY_CAREER_TOTAL + _diffLevel.ToString(), _careerTotal + _raceTotal );
		}
	}
	
	//--------------------------------------
	// FIXED UPDATE
	//--------------------------------------
	public void FixedUpdate()
	{
		// The keyboard is opened here from a flag rather than directly in the popup callback, and
		// it opens at most once per request.
		if( openKeyBoard )
		{
			openKeyBoard = false;
			iPhoneKeyboard.autorotateToLandscapeRight = true;
			// The last saved player name prefills the keyboard; "Enter Name" is used when none is
			// stored.
			textInput = PlayerPrefs.GetString( CONST.KEY_PLAYER_NAME, "Enter Name" );
			keyboard = iPhoneKeyboard.Open( textInput, iPhoneKeyboardType.ASCIICapable );		
		}
		// Polled each fixed step until the user finishes entering text.
		if( keyboard != null && keyboard.done )  
		{
			textInput = keyboard.text;  
			print( "Keyboard Text: " + textInput );
			leaderBoardPopUp.SetActiveRecursively( true );
			string newTextInput = string.Empty;
			// Splitting on runs of non-word characters and joining the pieces strips spaces and
			// punctuation, e.g. "Top Racer 1!" gives "TopRacer1"; the empty pieces the split can
			// produce are skipped.
			string[] strings = Regex.Split( textInput, @"\W+" );
			foreach( string word in strings ) 
			{ 
        		print ( word );
        		if( word.Length > 0 )
				{
					newTextInput += word;
				}
			}
			// If nothing survives the filter, the placeholder "Not_Valid_Name" is shown and saved
			// instead.
			if( newTextInput.Length > 0 ) 
			{
				textInput = newTextInput;
			}
			else 
			{
				textInput = "Not_Valid_Name";
			} 
			leaderBoardName.text = textInput;
			// The leaderboard score is the race total for DRIFT_TYPE1 and the best combo for the
			// other drift types.
			if( _driftType == CONST.DRIFT_TYPE1 )
			{
				leaderBoardScore.text = _raceTotal.ToString();
			}
			else
			{
				leaderBoardScore.text = _raceBestCombo.ToString();
			}

			// Clearing the reference stops this block from running again on later fixed steps.
			keyboard = null;	// get rid of keyboard reference
			PlayerPrefs.SetString( CONST.KEY_PLAYER_NAME, textInput );
		}
	}
	
	//--------------------------------------
	// UPDATE
	//--------------------------------------
	public override void Update()
	{
		// timer simulation
		if( _doTimerSimulation )
		{
			// The countdown runs at ten times real time, so 12.7 s left takes about 1.27 s to
			// reach zero.
			_raceTimeLeft -= Time.deltaTime * 10f;
			if( _raceTimeLeft >= 0 )
			{
				_timeLeftText.text = GameUtil.getFormattedTime( _raceTimeLeft );
			}
			else
			{
				// Reached once, on the first frame the remaining time goes negative; the totals
				// are shown and the sequence is scheduled two seconds later.
				long careerTotal = (long)( _careerTotal + _raceTotal );
				_raceTotalText.text = _raceTotal.ToString();
				_currentTotalText.text = careerTotal.ToString();
				_doTimerSimulation = false;
				// collecting time points is over, unlock the screen.
				Invoke( "UnlockItems", 2.0f );
				// The rolling sound object lives only for the length of the countdown.
				Destroy( _rollingSound );
			}
		}
	}
	
	//--------------------------------------
	// UNLOCK ITEMS
	//--------------------------------------
	private void UnlockItems()
	{
		// unlock button
		_buttonLocked = false;
		
		// When the "wifi" pref is 1, the buttons are freed but no reward popups are shown.
		if( PlayerPrefs.GetInt( "wifi", 0 ) == 1 )
		{
			return;
		}
		
		// Gold order is position popup, car unlock, then either the one-time bonus flag or a track
		// unlock, then the submit prompt.
		if( _raceTotal >= CONST.GOLDEN_CUP_PTS )
		{
			if( unlockStep == 0 )
			{
				unlockStep++;
				// OnPopUpDone calls back into UnlockItems, which moves on to the next step.
				PopUpManager.GetInstance().ShowInfoPopUp( PopUpBodyText.FirstPlace, gameObject, "OnPopUpDone", PopUpTitleId.PopUp_Title_Position );
			}
			else if( unlockStep == 1 )
			{
				unlockStep++;
				UnlockCar();
			}
			else if( unlockStep == 2 )
			{
				unlockStep++;
				// When the bonus applies, the congrats flag is set and the next call jumps
				// straight to the submit step, skipping the track unlock.
				if( CanUnlockBonusCar() )
				{
					PlayerPrefs.SetInt( CONST.KEY_SHOW_CONGRATS + _diffLevel, 1 );
					UnlockItems();
				}
				else
				{
					UnlockTrack();
				}
			}
			else if( unlockStep == 3 )
			{
				unlockStep++;
				PopUpManager.GetInstance().ShowYesNoPopUp( PopUpBodyText.SubmitScore, gameObject, "OnPopUpLeaderBoard", PopUpTitleId.PopUp_Title_LeaderBoard );
			}
		}
		// The Silver and Bronze Results
		else if( _raceTotal >= CONST.SILVER_CUP_PTS || _raceTotal >= CONST.BRONZE_CUP_PTS )
		{
			// Reached when the total is below gold but meets at least one of the silver or bronze
			// thresholds; this path has no car unlock.
			if( unlockStep == 0 )
			{
				unlockStep++;
				// A total below silver here can only have met bronze, so the third-place text is
				// shown.
				if( _raceTotal < CONST.SILVER_CUP_PTS )
				{
					PopUpManager.GetInstance().ShowInfoPopUp( PopUpBodyText.ThirdPlace, gameObject, "OnPopUpDone", PopUpTitleId.PopUp_Title_Position );
				}
				else
				{
					PopUpManager.GetInstance().ShowInfoPopUp( PopUpBodyText.SecondPlace, gameObject, "OnPopUpDone", PopUpTitleId.PopUp_Title_Position );
				}
			}
			else if( unlockStep == 1 )
			{
				unlockStep++;
				UnlockTrack();
			}
			else if( unlockStep == 2 )
			{
				unlockStep++;
				PopUpManager.GetInstance().ShowYesNoPopUp( PopUpBodyText.SubmitScore, gameObject, "OnPopUpLeaderBoard", PopUpTitleId.PopUp_Title_LeaderBoard );
			}
		}
		// user is not able to win the race, ask if user wants to submit the score
		else 
		{
			// This branch does not use unlockStep, so each call shows a popup again.
			int raceFinishType = PlayerPrefs.GetInt( CONST.KEY_RACE_FINISH_TYPE, 0 );
			// check if race is finished
			if( raceFinishType == 0 )
			{
				// race is is not finished yet, show would you like to submit message.
				if( _driftType == CONST.DRIFT_TYPE1 )
				{
					PopUpManager.GetInstance().ShowYesNoPopUp( PopUpBodyText.RaceNotFinished, gameObject, "OnPopUpTryAgain", PopUpTitleId.PopUp_Title_Position );
				}
				else
				{
					PopUpManager.GetInstance().ShowYesNoPopUp( PopUpBodyText.SubmitBestCombo, gameObject, "OnPopUpLeaderBoard", PopUpTitleId.PopUp_Title_LeaderBoard );
				}
			}
			else
			{
				// race is finished, but user could not finish in time. show try again message.
				PopUpManager.GetInstance().ShowYesNoPopUp( PopUpBodyText.PositionFail, gameObject, "OnPopUpTryAgain", PopUpTitleId.PopUp_Title_Position );
			}
		}
	}
	
	//--------------------------------------
	// CAN UNLOCK BONUS CAR
	//--------------------------------------
	private bool CanUnlockBonusCar()
	{
		// check if user won both races
		if( PlayerPrefs.GetInt( CONST.TRACK1 + _diffLevel + "_1", 0 ) == 1 && 
		    PlayerPrefs.GetInt( CONST.TRACK2 + _diffLevel + "_1", 0 ) == 1 &&
		    PlayerPrefs.GetInt( CONST.KEY_SHOW_CONGRATS + _diffLevel, 0 ) == 0 )
		{
			// True only when both tracks are marked won at this difficulty and the congrats flag
			// for it is still 0, so the bonus is granted once per difficulty.
			return( true );
		}
		return( false );
	}
	
	//--------------------------------------
	// UNLOCK CAR
	//--------------------------------------
	private void UnlockCar()
	{
		// At most one of the two checks can match, because _trackName names a single track.
		bool win = false;
		// track 1, car 3 is unlocked
		if( _trackName == CONST.TRACK1 && _unlockManager.IsLocked( UnlockKey.Unlock_Car3, _diffLevel ) ) 
		{
			win = true;
			_unlockManager.UnlockItem( UnlockKey.Unlock_Car3, _diffLevel );
			// track 1 won
			PlayerPrefs.SetInt( CONST.TRACK1 + _diffLevel + "_1", 1 );
		}
		
		// track 2, car 4 is unlocked
		if( _trackName == CONST.TRACK2 && _unlockManager.IsLocked( UnlockKey.Unlock_Car4, _diffLevel ) ) 
		{
			win = true;
			_unlockManager.UnlockItem( UnlockKey.Unlock_Car4, _diffLevel );
			// track 2 won
			PlayerPrefs.SetInt( CONST.TRACK2 + _diffLevel + "_1", 1 );
		}
		
		// if user won, then show popup
		if( win ) 
		{
			PopUpManager.GetInstance().ShowInfoPopUp( PopUpBodyText.UnlockedCar, gameObject, "OnPopUpDone", PopUpTitleId.PopUp_Title_Unlocked );
		}
		else
		{
			// When nothing was unlocked, no popup is shown, so the sequence continues directly.
			UnlockItems();
		}
	}
	
	//--------------------------------------
	// UNLOCK TRACK
	//--------------------------------------
	private void UnlockTrack()
	{
		bool win = false;
		// Only winning on TRACK1 can unlock Track2; any other track, or a Track2 already unlocked,
		// goes straight back to UnlockItems.
		if( _trackName == CONST.TRACK1 && _unlockManager.IsLocked( UnlockKey.Unlock_Track2, _diffLevel ) ) 
		{
			win = true;
			PlayerPrefs.SetInt( CONST.KEY_UNLOCKED_TRACK, 1 );
			// unlock track2
			_unlockManager.UnlockItem( UnlockKey.Unlock_Track2, _diffLevel );
		}
		if( win ) 
		{
			PopUpManager.GetInstance().ShowInfoPopUp( PopUpBodyText.UnlockedTrack, gameObject, "OnPopUpDone", PopUpTitleId.PopUp_Title_Unlocked );
		}
		else
		{
			UnlockItems();
		}
	}

	private void OnBackButtonTouch()
	{
		// Each button handler checks the lock first, so a press during the reward sequence only
		// plays the locked sound.
		if( _buttonLocked )
		{
			PlaySoundById( UISound.LOCKED_SOUND );
		}
		else
		{
			PlaySoundById( UISound.SELECT_SOUND );
			// The back and continue buttons both lead to the same scene.
			StartCoroutine( LoadLevelByName( CONST.BUY_NOW_SCENE ) );
		}
	}
	
	//--------------------------------------
	// BUTTON EVENT HANDLERS
	//--------------------------------------
	private void OnContinueButtonTouch()
	{
		if( _buttonLocked )
		{
			PlaySoundById( UISound.LOCKED_SOUND );
		}
		else
		{
			PlaySoundById( UISound.SELECT_SOUND );
			StartCoroutine( LoadLevelByName( CONST.BUY_NOW_SCENE ) );
		}
	}

	private void OnLeaderBoardButtonTouch()
	{
		if( _buttonLocked )
		{
			PlaySoundById( UISound.LOCKED_SOUND );
		}
		else
		{
			PlaySoundById( UISound.SELECT_SOUND );
			// Goes to the leaderboard without setting the submit flag that OnSubmit sets.
			StartCoroutine( LoadLevelByName( CONST.LEADER_BOARD ) );
		}
	}

	//--------------------------------------
	// POPUP HANDLERS
	//--------------------------------------
	private void OnPopUpDone( PopUpResponse pType )
	{
		print( pType.ToString() );
		UnlockItems();
	}
	
	/// <summary>
	/// Behaves like OnPopUpDone, moving the step machine forward.
	/// </summary>
	private void OnPopUpDoneForGameEnd( PopUpResponse pType )
	{
		print( pType.ToString() );
		UnlockItems();
	}
	
	private void OnPopUpTryAgain( PopUpResponse pType )
	{
		print( pType.ToString() );
		// Yes replays the race: music is stopped and the track scene saved under KEY_LOADED_TRACK
		// is loaded.
		if( pType == PopUpResponse.PopUp_Yes )
		{
			PlayerPrefs.SetInt( "_stop_music", 1 );
			UIMusicController.GetInstance().StopAudio();
			string trackScene = PlayerPrefs.GetString( CONST.KEY_LOADED_TRACK );
			StartCoroutine( LoadLevelByName( trackScene ) );
		}
		else
		{
			// No leads to the submit prompt only for a finished race; otherwise nothing more is
			// shown and the unlocked buttons remain.
			int raceFinishType = PlayerPrefs.GetInt( CONST.KEY_RACE_FINISH_TYPE, 0 );
			if( raceFinishType != 0 )
			{
				PopUpManager.GetInstance().ShowYesNoPopUp( PopUpBodyText.SubmitScore, gameObject, "OnPopUpLeaderBoard", PopUpTitleId.PopUp_Title_LeaderBoard );
			}
		}
	}
	
	//--------------------------------------
	// POPUP LEADER BOARD
	//--------------------------------------
	private void OnPopUpLeaderBoard( PopUpResponse pType )
	{
		print( pType.ToString() );
		// Yes opens the name keyboard on the next FixedUpdate; the name popup then offers edit or
		// submit.
		if( pType == PopUpResponse.PopUp_Yes )
		{
			openKeyBoard= true;			
		}
		else
		{
			// Declining still leads to the congrats page when the bonus flag for this difficulty
			// was set during the sequence.
			if( PlayerPrefs.GetInt( CONST.KEY_SHOW_CONGRATS + _diffLevel, 0 ) == 1 )
			{
				StartCoroutine( LoadLevelByName( CONST.CONGRATS_PAGE ) );
			}
		}
	}
	
	//--------------------------------------
	// ON EDIT
	//--------------------------------------
	private void OnEdit()
	{
		// Hiding the popup and setting the flag makes FixedUpdate reopen the keyboard, prefilled
		// with the saved name.
		PlaySoundById( UISound.SELECT_SOUND );
		leaderBoardPopUp.SetActiveRecursively( false );
		openKeyBoard= true;
	}
	
	//--------------------------------------
	// ON SUBMIT
	//--------------------------------------
	private void OnSubmit()
	{
		PlaySoundById( UISound.SELECT_SOUND );
		// The flag tells the leaderboard scene to submit; Start clears it on the next visit here.
		PlayerPrefs.SetInt( CONST.KEY_SUBMIT_SCORE, 1 );
		StartCoroutine( LoadLevelByName( CONST.LEADER_BOARD ) );
	}
}
