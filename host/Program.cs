// Starts the game: builds the Main scene and reads one command a line until quit, the end of
// input or Application.Quit.
using System;

public static class Program
{
	public static void Main()
	{
		Game game = new Game();
		Console.WriteLine(Game.Help);
		Console.WriteLine(Game.Show());
		string line;
		while (!game.Over && (line = Console.ReadLine()) != null)
		{
			string output = game.Run(line);
			if (output.Length > 0) Console.WriteLine(output);
		}
	}
}
