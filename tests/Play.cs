using UnityEngine;
using Xunit;

// The engine stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the example as a player does: typed lines, then what the screen shows.
static class Play {

	// Sheet rectangles of the phone HUD's sprites, as show prints them.
	public const string SpeedBonus = "sprite 190,328,129,19";
	public const string Combo = "sprite 442,442,68,19";
	public const string PointsLost = "sprite 208,349,122,19";
	public const string OffTrack = "sprite 208,370,105,19";
	public const string WrongWay = "sprite 80,307,107,19";
	public const string RaceFinished = "sprite 189,307,139,19";
	public const string TimesUp = "sprite 418,490,93,19";
	public const string Marker = "sprite 305,385,16,13";

	// Full throttle, then the brake held while the car is flicked right and caught: a slide past
	// the cutoff at speed, with the speed bonus.
	public static readonly string[] Drift = { "touch 1 began 400 300", "frames 50", "touch 2 began 50 50", "tilt -1", "frames 17", "tilt 1", "frames 21", "tilt 0", "frames 12" };

	public static string Run(params string[] lines)
	{
		string output = string.Empty;
		foreach (string line in lines)
		{
			output += Commands.Run(line);
		}
		return output;
	}

	// A fresh device: the lines (saved values), then the scene loads.
	public static void Load(string scene, params string[] lines)
	{
		Commands.Start("empty");
		Run(lines);
		Run("load " + scene);
	}

	// The race scene run past the countdown.
	public static void Race(params string[] lines)
	{
		Load("race", lines);
		Run("frames 225");
	}

	public static string Show()
	{
		return Commands.Run("show");
	}

	public static string Text(string name)
	{
		return GameObject.Find(name).guiText.text;
	}

	public static string Body
	{
		get { return Text("popup_body"); }
	}

	public static string Scene
	{
		get { return Application.loadedLevelName; }
	}

	public static Rigidbody Car
	{
		get { return GameObject.Find("car").GetComponent<Rigidbody>(); }
	}

	public static int Total
	{
		get { return GameController.GetInstance().TotalScore; }
	}
}
