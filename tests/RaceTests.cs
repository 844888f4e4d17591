using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RaceTests {

	// Sheet rectangles of the phone HUD's countdown images 3, 2, 1 and GO.
	static readonly string[] CountDown = { "sprite 380,408,17,24", "sprite 380,434,17,24", "sprite 380,460,17,24", "sprite 464,469,46,24" };

	[Fact]
	public void CountdownShowsEachImageTwoSecondsApartThenTheRaceRuns()
	{
		Commands.Start("race");
		List<float> shown = new List<float>();
		while (!Play.Show().Contains("state GameRunning"))
		{
			Play.Run("frames 1");
			if (shown.Count < CountDown.Length && Play.Show().Contains(CountDown[shown.Count]))
			{
				shown.Add(Time.time);
			}
		}
		Assert.Equal(4, shown.Count);
		for (int i = 1; i < shown.Count; i++)
		{
			Assert.Equal(2f, shown[i] - shown[i - 1], 3);
		}
		Assert.DoesNotContain(CountDown[3], Play.Show());
		Play.Run("frames 75");
		Assert.Equal("1:58", Play.Text("timerText"));
		Assert.Equal("1/2", Play.Text("lapText"));
	}
}
