// Keys of the HUD's message sprites. The countdown keys are built by name in HUDController, and the
// three bonus keys are the names of carController's ComboType values.
public static class HUDMessages {
	public static string CountDown3 = "CountDown3";
	public static string CountDown2 = "CountDown2";
	public static string CountDown1 = "CountDown1";
	public static string CountDown0 = "CountDown0";
	public static string SpeedBonus = "SpeedBonus";
	public static string StyleBonus = "AngleBonus";
	public static string BonusZone = "ZoneBonus";
	public static string Combo = "Combo";
	public static string TapToStart = "TapToStart";
	public static string TimesUp = "TimesUp";
	public static string TimeLeft = "TimeLeft";
	public static string FinalLap = "FinalLap";
	public static string RaceFinished = "RaceFinished";
	public static string OffTrack = "OffTrack";
	public static string PointsLost = "PointsLost";
	public static string CleanSection = "CleanSection";
	public static string Reverse = "Reverse";
	public static string WrongWay = "WrongWay";
	public static string Replay = "Replay";
}
