// The start: plays Unity's part for the game's scripts. It builds the scene, then turns each line
// of standard input into the player's action or the passing of time (see Scene.Commands).
using System;

Scene scene = new Scene();
for (string line; (line = Console.ReadLine()) != null;)
{
	Console.WriteLine("> " + line);
	try
	{
		scene.Do(line);
	}
	catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
	{
		Console.WriteLine(e.Message + "\n" + Scene.Commands);
	}
}
