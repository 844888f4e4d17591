using System;

// Starts the named scene (race by default), then takes the typed lines from standard input.
// What the scripts log goes to standard error, the device log.
public static class Program {

	public static void Main(string[] args)
	{
		Commands.Start(args.Length > 0 ? args[0] : Scenes.RACE);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.Write(Commands.Run(line));
		}
	}
}
