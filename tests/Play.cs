using UnityEngine;
using Xunit;

// The engine stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the example as a player does: typed lines, then what the screen shows.
static class Play {

	public static string Run(params string[] lines)
	{
		string output = string.Empty;
		foreach (string line in lines)
		{
			output += Commands.Run(line);
		}
		return output;
	}

	public static string Show()
	{
		return Commands.Run("show");
	}

	public static string Text(string name)
	{
		return GameObject.Find(name).guiText.text;
	}
}
