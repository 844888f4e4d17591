/*
 * Runs the race scene through touches, tilts, triggers and hits, then checks the HUD sprites, text
 * fields, car body and saved prefs. Most tests start with Play.Race, which loads a fresh device
 * and runs past the countdown. The countdown and pause-timing tests start the scene directly with
 * Commands.Start instead. A drift builds a pending score while the brake is held and reaches the
 * total only when it is banked, on release of the brake or at the race end. For that reason many
 * checks compare the total before and after the brake touch ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class RaceTests {

	// Sheet rectangles of the phone HUD's countdown images 3, 2, 1 and GO.
	static readonly string[] CountDown = { "sprite 380,408,17,24", "sprite 380,434,17,24", "sprite 380,460,17,24", "sprite 464,469,46,24" };

	/// <summary>
	/// Sprite line of the throttle bar at a step from 0 to 6: step 0 is at x 442 and each step
	/// moves 73 left, so step 6 is at 442 - 438 = 4.
	/// </summary>
	static string ThrottleFrame(int step)
	{
		return "sprite " + (442 - 73 * step) + ",286,70,286";
	}

	[Fact]
	public void CountdownShowsEachImageTwoSecondsApartThenTheRaceRuns()
	{
		Commands.Start("race");
		List<int> shown = new List<int>();
		// frame counts the frames run; a frame is recorded the first time the next expected
		// countdown sprite shows, so the images are matched only in order.
		for (int frame = 1; !Play.Show().Contains("state GameRunning"); frame++)
		{
			Play.Run("frames 1");
			if (shown.Count < CountDown.Length && Play.Show().Contains(CountDown[shown.Count]))
			{
				shown.Add(frame);
			}
		}
		Assert.Equal(4, shown.Count);
		// Two seconds of the race's time, which runs at twice real time: 50 frames.
		for (int i = 1; i < shown.Count; i++)
		{
			Assert.Equal(50, shown[i] - shown[i - 1]);
		}
		Assert.DoesNotContain(CountDown[3], Play.Show());
		Play.Run("frames 38");
		Assert.Equal("1:58", Play.Text("timerText"));
		Assert.Equal("1/2", Play.Text("lapText"));
	}

	[Fact]
	public void TheThrottleBarSpeedsTheCarUpAndReleaseLetsItCoast()
	{
		Play.Race();
		Play.Run("touch 1 began 400 300", "frames 25");
		Assert.Contains(ThrottleFrame(6), Play.Show());
		int speed = int.Parse(Play.Text("speedText"));
		Play.Run("frames 25");
		Assert.True(int.Parse(Play.Text("speedText")) > speed && speed > 0);
		Play.Run("touch 1 ended 400 300", "frames 1");
		Assert.Contains(ThrottleFrame(0), Play.Show());
		// Released, the bar drops to step 0, and forward speed then holds to three places instead
		// of falling.
		float coasting = Play.Car.velocity.z;
		Play.Run("frames 25");
		Assert.Equal(coasting, Play.Car.velocity.z, 3);
	}

	[Fact]
	public void EachThrottleBandGivesItsStepAndASlidingFingerFollows()
	{
		// Touch heights in the middle of each of the seven bands, in step order 0 to 6.
		int[] bandMiddles = { 19, 60, 104, 150, 198, 245, 295 };
		Play.Race();
		Play.Run("touch 1 began 400 " + bandMiddles[0], "frames 1");
		for (int step = 0; step < bandMiddles.Length; step++)
		{
			Play.Run("touch 1 moved 400 " + bandMiddles[step], "frames 1");
			Assert.Contains(ThrottleFrame(step), Play.Show());
		}
		float fast = Play.Car.velocity.z;
		Play.Run("frames 5");
		Play.Run("touch 1 moved 400 60", "frames 5");
		Assert.True(Play.Car.velocity.z - fast > 0);
	}

	[Fact]
	public void TheGasPedalRampsWhileHeldAndResumesFromWhereItRampedDownTo()
	{
		Play.Race("pref KEY_GAS_SOURCE 0");
		// With the pedal as gas source, the pedal sprite replaces the throttle bar, and a touch on
		// it swaps in the pressed sprite.
		Assert.Contains("sprite 399,421,54,68", Play.Show());
		Assert.DoesNotContain(ThrottleFrame(0), Play.Show());
		Play.Run("touch 1 began 420 60", "frames 1");
		Assert.Contains("sprite 456,421,54,68", Play.Show());
		float first = Play.Car.velocity.z;
		Play.Run("frames 5");
		float gainEarly = Play.Car.velocity.z - first;
		Play.Run("frames 30");
		float late = Play.Car.velocity.z;
		Play.Run("frames 5");
		// Gain over the same 5 frames is larger after 30 frames held, so the pedal ramps up.
		Assert.True(Play.Car.velocity.z - late > gainEarly);
		Play.Run("touch 1 ended 420 60", "frames 15");
		float coasting = Play.Car.velocity.z;
		Play.Run("frames 5");
		Assert.Equal(coasting, Play.Car.velocity.z, 3);
		Play.Run("touch 1 began 420 60", "frames 5");
		// After 15 frames released, a new press gains more in 5 frames than the very first 5 did,
		// so the ramp resumes part way up rather than from zero.
		Assert.True(Play.Car.velocity.z - coasting > gainEarly);
	}

	[Fact]
	public void ReverseDrivesBackwardAndTheBrakeShowsItIsHeld()
	{
		Play.Race();
		Play.Run("touch 1 began 400 20", "frames 25");
		Assert.True(Play.Car.velocity.z < -1f);
		Play.Run("touch 1 ended 400 20", "frames 1");
		float coasting = Play.Car.velocity.z;
		Play.Run("frames 5");
		Assert.Equal(coasting, Play.Car.velocity.z, 3);
		// Touch 2 at (50, 50) is the brake; its sprite changes while it is held and changes back
		// when it is released.
		Play.Run("touch 2 began 50 50", "frames 1");
		Assert.Contains("sprite 3,408,65,98", Play.Show());
		Play.Run("touch 2 ended 50 50", "frames 1");
		Assert.Contains("sprite 3,509,65,98", Play.Show());
	}

	[Fact]
	public void DuringTheCountdownTheThrottleRevsButTheCarStays()
	{
		Commands.Start("race");
		Play.Run("frames 5", "touch 1 began 400 300", "frames 50");
		Assert.Contains(ThrottleFrame(6), Play.Show());
		Assert.Equal(Vector3.zero.z, Play.Car.transform.position.z);
	}

	[Fact]
	public void TiltTurnsTheCarAndASlideIsBankedAsACombo()
	{
		Play.Race();
		string before = Play.Show();
		Play.Run(Play.Drift);
		Assert.True(Play.Car.transform.eulerAngles.y > 10f);
		string drifting = Play.Show();
		Assert.Contains(Play.SpeedBonus, drifting);
		Assert.Matches("^x[0-9]+ MULTIPLIER$", Play.Text("driftText"));
		// The track marker line from before the drift is no longer on screen, so the marker has
		// moved.
		Assert.DoesNotContain(before.Substring(before.IndexOf(Play.Marker)).Split('\n')[0], drifting);
		Assert.Equal(0, Play.Total);
		Play.Run("touch 2 ended 50 50", "frames 30");
		Assert.True(Play.Total > 0);
		Assert.Equal(Play.Total.ToString(), Play.Text("totalScoreText"));
		Assert.Contains(Play.Combo, Play.Show());

		int first = Play.Total;
		// A second slide, right then left with the brake released straight away, also shows the
		// combo sprite and raises the total 30 frames later.
		Play.Run("touch 2 began 50 50", "tilt 1", "frames 6", "tilt -1", "frames 12", "tilt 0", "touch 2 ended 50 50");
		Assert.Contains(Play.Combo, Play.Show());
		Play.Run("frames 30");
		Assert.True(Play.Total > first);
	}

	[Fact]
	public void AtSpeedTiltTurnsTheCarAsHardEitherWay()
	{
		float[] turn = new float[2];
		for (int side = 0; side < 2; side++)
		{
			// Each side reloads the race so both turns start from the same state; the yaw rates
			// must be equal and opposite to four places.
			Play.Race();
			Play.Run("touch 1 began 400 300", "frames 50", side == 0 ? "tilt 1" : "tilt -1", "frames 3");
			turn[side] = Play.Car.angularVelocity.y;
		}
		Assert.Equal(-turn[0], turn[1], 4);
	}

	[Fact]
	public void APlainDriftIsBankedOnceAndTheNextStartsFromNothing()
	{
		Play.Race();
		Play.Run("touch 1 began 400 300", "frames 40", "touch 1 ended 400 300");
		string[] flick = { "touch 2 began 50 50", "tilt -1", "frames 22", "tilt 1", "frames 4" };
		string[] caught = { "frames 18", "tilt 0", "frames 16", "touch 2 ended 50 50", "frames 40" };
		Play.Run(flick);
		Play.Run(caught);
		Play.Run("frames 40");
		int first = Play.Total;
		Assert.True(first > 0);
		Assert.DoesNotContain(Play.SpeedBonus, Play.Show());
		Play.Run(flick);
		// The second drift's pending score starts from zero, so part way through it is at least 1
		// and below the whole first drift.
		Assert.InRange(int.Parse(Play.Text("currentScoreText")), 1, first - 1);
		Play.Run(caught);
		int second = int.Parse(Play.Text("currentScoreText"));
		Play.Run("frames 40");
		Assert.Equal(first + second, Play.Total);
	}

	static carController Driver
	{
		get { return GameObject.Find("car").GetComponent<carController>(); }
	}

	[Fact]
	public void AHitOnTheWallLosesTheComboButTheLooseObjectDoesNot()
	{
		Play.Race();
		Play.Run(Play.Drift);
		Play.Run("hit loose_object");
		Assert.Contains(Play.SpeedBonus, Play.Show());
		// The pending amount is driftScore × driftCombo, taken after the loose object hit and
		// before the wall hit; the wall hit then shows exactly this amount as points lost.
		int lost = Driver.driftScore * Driver.driftCombo;
		Play.Run("hit wall");
		Assert.Contains(Play.PointsLost, Play.Show());
		Assert.Equal(lost.ToString(), Play.Text("scoreText"));
		Play.Run("touch 2 ended 50 50", "frames 30");
		Assert.Equal(0, Play.Total);
	}

	[Fact]
	public void OffTrackStopsTheDriftAndOutranksTheBonus()
	{
		Play.Race();
		Play.Run(Play.Drift);
		Play.Run("trigger off_track", "frames 3");
		string screen = Play.Show();
		Assert.Contains(Play.OffTrack, screen);
		// The off-track sprite is shown instead of the speed bonus, and the drift score is
		// cleared.
		Assert.DoesNotContain(Play.SpeedBonus, screen);
		Assert.Equal(0, Driver.driftScore);
		Play.Run("touch 2 ended 50 50", "frames 30");
		Assert.Equal(0, Play.Total);
	}

	[Fact]
	public void TurnedAroundTheCarIsWrongWayScoresNothingAndCountsNoLap()
	{
		Play.Race();
		Play.Run("touch 1 began 400 300", "frames 50", "tilt -1");
		// Full throttle with left tilt is held until the wrong-way sprite shows, giving up after
		// 500 frames.
		for (int i = 0; i < 500 && !Play.Show().Contains(Play.WrongWay); i++)
		{
			Play.Run("frames 1");
		}
		Assert.Contains(Play.WrongWay, Play.Show());
		Assert.Equal(0, Driver.driftScore);
		Play.Run("trigger lap_gate_1", "trigger lap_gate_2", "trigger lap_gate_3", "trigger lap_gate_1");
		Assert.Equal("1/2", Play.Text("lapText"));
	}

	static readonly string[] Lap = { "trigger lap_gate_1", "trigger lap_gate_2", "trigger lap_gate_3" };

	[Fact]
	public void GatesInOrderCountLapsAndTheLastEndsTheRaceFinished()
	{
		Play.Race();
		Play.Run(Lap);
		Play.Run("trigger lap_gate_1");
		Assert.Equal("2/2", Play.Text("lapText"));
		Play.Run("trigger lap_gate_2", "trigger lap_gate_3");
		Assert.Contains("state GameRunning", Play.Show());
		// Console.Error is swapped for a StringWriter over the finish and the scene change, then
		// put back before its text is checked for exceptions.
		StringWriter log = new StringWriter();
		TextWriter deviceLog = Console.Error;
		Console.SetError(log);
		Play.Run("trigger lap_gate_1");
		Assert.Contains("state GameFinished", Play.Show());
		Assert.Contains(Play.RaceFinished, Play.Show());
		// The lap text stays 2/2 at the finish, and the finish type 1, the previous scene and more
		// than 110 seconds left are saved at once.
		Assert.Equal("2/2", Play.Text("lapText"));
		Assert.Equal(1, PlayerPrefs.GetInt(CONST.KEY_RACE_FINISH_TYPE, -1));
		Assert.Equal("race", PlayerPrefs.GetString(CONST.KEY_PREV_SCENE));
		Assert.True(PlayerPrefs.GetFloat(CONST.KEY_RACE_TIME_LEFT, 0) > 110f);
		// The results scene loads on the 75th frame after the finish, as in the timeout test.
		Play.Run("frames 74");
		Assert.Equal("race", Application.loadedLevelName);
		Play.Run("frames 1");
		Console.SetError(deviceLog);
		Assert.Equal(CONST.RACE_RESULTS, Application.loadedLevelName);
		Assert.DoesNotContain("Exception", log.ToString());
	}

	[Fact]
	public void GatesOutOfOrderCountNothingAndPracticeNeverEnds()
	{
		Play.Race();
		// Gate 3 before gate 2 breaks the order, so the lap count stays at 1.
		Play.Run("trigger lap_gate_1", "trigger lap_gate_3", "trigger lap_gate_2", "trigger lap_gate_1");
		Assert.Equal("1/2", Play.Text("lapText"));

		Play.Race("pref KEY_DRIFT_TYPE DRIFT_TYPE2");
		Assert.Equal("Lap 1", Play.Text("lapText"));
		for (int lap = 2; lap <= 4; lap++)
		{
			Play.Run(Lap);
			Play.Run("trigger lap_gate_1");
			Assert.Equal("Lap " + lap, Play.Text("lapText"));
		}
		Assert.Contains("state GameRunning", Play.Show());
	}

	[Fact]
	public void WhenTheClockRunsOutTheRaceEndsNotFinished()
	{
		Play.Race();
		// 2975 frames leave the race running, and 25 more, one race second at 50 frames per two,
		// run the clock out.
		Play.Run("frames 2975");
		Assert.Contains("state GameRunning", Play.Show());
		Play.Run("frames 25");
		Assert.Contains("state GameFinished", Play.Show());
		Assert.Contains(Play.TimesUp, Play.Show());
		Assert.Equal("0:00", Play.Text("timerText"));
		Assert.Equal(0, PlayerPrefs.GetInt(CONST.KEY_RACE_FINISH_TYPE, -1));
		Assert.Equal(0f, PlayerPrefs.GetFloat(CONST.KEY_RACE_TIME_LEFT, -1));
		Play.Run("frames 75");
		Assert.Equal(CONST.RACE_RESULTS, Application.loadedLevelName);
	}

	[Fact]
	public void TheRaceEndBanksADriftInProgressAndSavesTheResults()
	{
		Play.Race();
		Play.Run(Play.Drift);
		int drift = Driver.driftScore * Driver.driftCombo;
		Assert.True(drift > 0);
		Play.Run(Lap);
		Play.Run(Lap);
		Play.Run("trigger lap_gate_1");
		// Finishing while the brake is still held banks the pending drift into the total and saves
		// it as the race score, a float.
		Assert.Equal(drift, Play.Total);
		Assert.Equal(drift.ToString(), Play.Text("totalScoreText"));
		Assert.Equal(drift, PlayerPrefs.GetFloat(CONST.KEY_RACE_SCORE, 0));
		Assert.Equal(Driver.topSpeed, PlayerPrefs.GetInt(CONST.KEY_RACE_TOP_SPEED, 0));
		Assert.True(Driver.topSpeed > 0);
	}

	[Fact]
	public void TheResetStripPutsTheCarOnTheNearestSpawnPointAtRest()
	{
		Play.Race();
		Play.Run("touch 1 began 400 300", "frames 25", "trigger reset_strip");
		Assert.Equal(0f, Play.Car.transform.position.z);
		Assert.Equal(0f, Play.Car.velocity.magnitude);

		Play.Car.transform.position = new Vector3(390, 0, 250);
		Play.Run("trigger reset_strip");
		// From (390, 0, 250) the nearest spawn point is at x 400, facing yaw 180.
		Assert.Equal(400f, Play.Car.transform.position.x);
		Assert.Equal(180f, Play.Car.transform.eulerAngles.y, 2);
	}

	static int ClockSeconds
	{
		get
		{
			// Reads timerText m:ss as whole seconds, so 1:58 is 60 + 58 = 118.
			string[] clock = Play.Text("timerText").Split(':');
			return int.Parse(clock[0]) * 60 + int.Parse(clock[1]);
		}
	}

	[Fact]
	public void PauseStopsTimeAndMutesTheCarAndResumeBringsThemBack()
	{
		Play.Race();
		int start = ClockSeconds;
		Play.Run("frames 50");
		int runBeforePause = start - ClockSeconds;
		// Touch 2 at (250, 300) is the pause button, not the brake at (50, 50).
		Play.Run("touch 2 began 250 300", "frames 1", "touch 2 ended 250 300", "frames 1");
		Assert.Contains("image pause_background", Play.Show());
		float paused = Time.time;
		Play.Run("frames 25");
		Assert.Equal(paused, Time.time);
		Assert.Equal(0f, Play.Car.GetComponent<AudioSource>().volume);
		Play.Run("send PauseMenu OnResume", "frames 1");
		Assert.DoesNotContain("image pause_background", Play.Show());
		Assert.Equal(0.8f, Play.Car.GetComponent<AudioSource>().volume, 3);
		int resumed = ClockSeconds;
		Play.Run("frames 50");
		// After resume the clock loses as many seconds over 50 frames as it did before the pause.
		Assert.Equal(runBeforePause, resumed - ClockSeconds);
	}

	[Fact]
	public void PauseDoesNothingDuringTheCountdown()
	{
		Commands.Start("race");
		Play.Run("frames 5", "touch 2 began 250 300", "frames 1");
		Assert.DoesNotContain("image pause_background", Play.Show());
		// The countdown keeps the race's doubled time scale and ignores the pause touch.
		Assert.Equal(2f, Time.timeScale);
	}
}
