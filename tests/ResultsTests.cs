/*
 * Loads the results scene with the race outcome given as saved prefs, then checks the text fields,
 * the pop-up chain that follows, the unlocks and the scene each answer leads to. The first pop-up
 * is read after 101 frames, and each Done, Yes or No then moves on to the next one, ending in the
 * offer to submit a score. Finished marks a race as completed; without it the not-finished pop-up
 * comes instead of a placing.
 */
using UnityEngine;
using Xunit;

public class ResultsTests {

	const string Finished = "pref KEY_RACE_FINISH_TYPE 1";

	static string Sound
	{
		get { return GameObject.Find("RaceResults").GetComponent<AudioSource>().clip.name; }
	}

	[Fact]
	public void TheTimeBonusCountsDownIntoTheTotalsAndTheCareerTotalIsSavedOnce()
	{
		Play.Load("results", "pref KEY_RACE_SCORE 20000", "pref KEY_RACE_TIME_LEFT 30.5", Finished, "pref career_total_0 1000");
		Play.Run("frames 1");
		Assert.Equal("20000", Play.Text("score_text"));
		// 30.5 seconds left shows as 0:30, and the race total is empty at first.
		Assert.Equal("0:30", Play.Text("time_left_text"));
		Assert.Equal("50000 pts", Play.Text("golden_cup_text"));
		Assert.Equal(string.Empty, Play.Text("race_total_text"));
		Play.Run("frames 60");
		Assert.Equal("0:18", Play.Text("time_left_text"));
		Play.Run("frames 100");
		// Race total 23000 is the score 20000 plus 3000 of bonus; the current total adds the saved
		// career total of 1000 to give 24000, which is also saved.
		Assert.Equal("23000", Play.Text("race_total_text"));
		Assert.Equal("24000", Play.Text("current_total_text"));
		Assert.Equal(24000f, PlayerPrefs.GetFloat(CONST.KEY_CAREER_TOTAL + "0", 0));

		// Coming back from the leaderboard shows the same totals without adding the race again.
		Play.Run("pref KEY_PREV_SCENE LEADER_BOARD", "load results", "frames 1");
		Assert.Equal("23000", Play.Text("race_total_text"));
		Assert.Equal("24000", Play.Text("current_total_text"));
		Assert.Equal(24000f, PlayerPrefs.GetFloat(CONST.KEY_CAREER_TOTAL + "0", 0));
		Play.Run("send RaceResults OnLeaderBoardButtonTouch", "frames 1");
		Assert.Equal(CONST.LEADER_BOARD, Play.Scene);
	}

	[Fact]
	public void ButtonsPlayTheLockedSoundAndStayUntilTheUnlocksHaveRun()
	{
		Play.Load("results", "pref KEY_RACE_SCORE 100", Finished);
		Play.Run("frames 50");
		foreach (string button in new string[] { "OnBackButtonTouch", "OnContinueButtonTouch", "OnLeaderBoardButtonTouch" })
		{
			Play.Run("send RaceResults " + button, "frames 2");
			Assert.Equal("Audio/UI/locked_sound", Sound);
			Assert.Equal(CONST.RACE_RESULTS, Play.Scene);
		}
		// At 106 frames in, past the 101 at which the first pop-up shows, Continue plays the
		// select sound and shows the loading screen. The buy-now scene then loads a frame later.
		Play.Run("frames 50", "send RaceResults OnContinueButtonTouch");
		Assert.Equal("Audio/UI/select_sound", Sound);
		Assert.Contains("image loading_screen", Play.Show());
		Play.Run("frames 1");
		Assert.Equal(CONST.BUY_NOW_SCENE, Play.Scene);
		Assert.Equal(CONST.RACE_RESULTS, PlayerPrefs.GetString(CONST.KEY_PREV_SCENE));
	}

	[Fact]
	public void GoldOnTheFirstTrackUnlocksCarThreeAndTheSecondTrackThenOffersTheLeaderboard()
	{
		// 52000 gives first place; Done then steps through car three, track two and the submit
		// offer.
		Play.Load("results", "pref KEY_RACE_SCORE 52000", Finished, "pref KEY_TRACK_NAME TRACK1");
		Play.Run("frames 101");
		Assert.Equal(PopUpBodyText.FirstPlace, Play.Body);
		Assert.Contains("image popup_title: Images/popups/popup_title_position", Play.Show());
		Play.Run("send PopUpManager OnDone");
		Assert.Equal(PopUpBodyText.UnlockedCar, Play.Body);
		Assert.False(UnlockManager.GetInstance().IsLocked(UnlockKey.Unlock_Car3, 0));
		Play.Run("send PopUpManager OnDone");
		Assert.Equal(PopUpBodyText.UnlockedTrack, Play.Body);
		Assert.False(UnlockManager.GetInstance().IsLocked(UnlockKey.Unlock_Track2, 0));
		Play.Run("send PopUpManager OnDone");
		Assert.Equal(PopUpBodyText.SubmitScore, Play.Body);
		Assert.Contains("image popup_yes", Play.Show());
	}

	[Fact]
	public void GoldWithBothTracksWonGivesTheBonusCarAndNoThenLoadsTheCongratulations()
	{
		// A flag under the TRACK1-based key is set, so gold on TRACK2 unlocks car four and sets
		// the congratulations flag. Track two's unlock is not given on this path.
		Play.Load("results", "pref KEY_RACE_SCORE 52000", Finished, "pref KEY_TRACK_NAME TRACK2", "pref " + CONST.TRACK1 + "0_1 1");
		Play.Run("frames 101", "send PopUpManager OnDone", "send PopUpManager OnDone");
		Assert.False(UnlockManager.GetInstance().IsLocked(UnlockKey.Unlock_Car4, 0));
		Assert.Equal(1, PlayerPrefs.GetInt(CONST.KEY_SHOW_CONGRATS + "0", 0));
		Assert.True(UnlockManager.GetInstance().IsLocked(UnlockKey.Unlock_Track2, 0));
		Assert.Equal(PopUpBodyText.SubmitScore, Play.Body);
		Play.Run("send PopUpManager OnNo", "frames 1");
		Assert.Equal(CONST.CONGRATS_PAGE, Play.Scene);
	}

	[Fact]
	public void SilverAndBronzeShowTheirPlaceThenTheTrackUnlockAndTheOffer()
	{
		// 30000 places second and 15000 third, and the third-place chain then goes through the
		// track unlock to the submit offer.
		Play.Load("results", "pref KEY_RACE_SCORE 30000", Finished);
		Play.Run("frames 101");
		Assert.Equal(PopUpBodyText.SecondPlace, Play.Body);

		Play.Load("results", "pref KEY_RACE_SCORE 15000", Finished);
		Play.Run("frames 101");
		Assert.Equal(PopUpBodyText.ThirdPlace, Play.Body);
		Play.Run("send PopUpManager OnDone");
		Assert.Equal(PopUpBodyText.UnlockedTrack, Play.Body);
		Play.Run("send PopUpManager OnDone");
		Assert.Equal(PopUpBodyText.SubmitScore, Play.Body);
	}

	[Fact]
	public void BelowBronzeOffersTryAgainWhichLoadsTheRaceOrTheLeaderboardOffer()
	{
		// 100 is below third place and gives the try-again pop-up; No moves on to the submit
		// offer.
		Play.Load("results", "pref KEY_RACE_SCORE 100", Finished);
		Play.Run("frames 101");
		Assert.Equal(PopUpBodyText.PositionFail, Play.Body);
		Play.Run("send PopUpManager OnNo");
		Assert.Equal(PopUpBodyText.SubmitScore, Play.Body);

		// Without the finished flag the race-not-finished pop-up shows. No just closes it, while
		// Yes loads the track saved under KEY_LOADED_TRACK and stops the UI music.
		Play.Load("results", "pref KEY_RACE_SCORE 100", "pref KEY_LOADED_TRACK race");
		Play.Run("frames 101");
		Assert.Equal(PopUpBodyText.RaceNotFinished, Play.Body);
		Play.Run("send PopUpManager OnNo");
		Assert.DoesNotContain("popup_body", Play.Show());
		Play.Run("load results", "frames 101", "send PopUpManager OnYes", "frames 1");
		Assert.Equal("race", Play.Scene);
		Assert.False(UIMusicController.GetInstance().audio.isPlaying);
	}

	[Fact]
	public void TheLeaderboardNameIsTypedCleanedSavedAndSubmitted()
	{
		Play.Load("results", "pref KEY_RACE_SCORE 30000", Finished, "pref KEY_PLAYER_NAME Ann");
		// 30000 is second place: Done, Done, then Yes to the submit offer opens the keyboard with
		// the saved name.
		Play.Run("frames 101", "send PopUpManager OnDone", "send PopUpManager OnDone", "send PopUpManager OnYes", "frames 1");
		Assert.Contains("keyboard: Ann", Play.Show());
		Play.Run("type Jo Doe!", "frames 1");
		// The space and ! are dropped, so 'Jo Doe!' becomes JoDoe, which is also saved as the
		// player name.
		Assert.Equal("JoDoe", Play.Text("leaderboard_name"));
		Assert.Equal("30000", Play.Text("leaderboard_score"));
		Assert.Equal("JoDoe", PlayerPrefs.GetString(CONST.KEY_PLAYER_NAME));
		Play.Run("send RaceResults OnEdit", "frames 1");
		Assert.DoesNotContain("leaderboard_name", Play.Show());
		Assert.Contains("keyboard: JoDoe", Play.Show());
		Play.Run("type !?", "frames 1");
		// Input with nothing left after cleaning, such as '!?', is shown as Not_Valid_Name.
		Assert.Equal("Not_Valid_Name", Play.Text("leaderboard_name"));
		Play.Run("send RaceResults OnSubmit", "frames 1");
		Assert.Equal(1, PlayerPrefs.GetInt(CONST.KEY_SUBMIT_SCORE, 0));
		Assert.Equal(CONST.LEADER_BOARD, Play.Scene);
	}

	[Fact]
	public void PracticeShowsTheBestComboTimeAndTopSpeedThenOffersTheBestCombo()
	{
		Play.Load("results", "pref KEY_DRIFT_TYPE DRIFT_TYPE2", "pref KEY_RACE_BEST_COMBO 1234", "pref KEY_RACE_START_TIME 8.5", "pref KEY_RACE_END_TIME 83.5", "pref KEY_RACE_TOP_SPEED 97");
		Play.Run("frames 1");
		Assert.Equal("1234 PTS", Play.Text("combo_text"));
		// Practice time is end minus start: 83.5 - 8.5 = 75 seconds, shown as 1:15, and the score
		// field is absent.
		Assert.Equal("1:15", Play.Text("time_text"));
		Assert.Equal("97 MPH", Play.Text("top_speed_text"));
		Assert.DoesNotContain("score_text", Play.Show());
		Assert.Contains("image bg: Images/race_results/raceresults_background_practice", Play.Show());
		Play.Run("frames 200");
		// The practice offer submits the best combo, 1234, as the leaderboard score.
		Assert.Equal(PopUpBodyText.SubmitBestCombo, Play.Body);
		Play.Run("send PopUpManager OnYes", "frames 1", "type Ann", "frames 1");
		Assert.Equal("1234", Play.Text("leaderboard_score"));
	}
}
