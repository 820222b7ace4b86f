using System;

/// <summary>
/// The start: builds the scene and runs one command a line from standard input, printing a line after each.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scene scene = Scene.Build();
		string line;
		while((line = Console.ReadLine()) != null)
			Console.WriteLine(scene.Execute(line));
	}
}
