using System;

namespace Fillwords.Example
{
	/// <summary>
	/// Starts the game: builds the scene, then takes one command a line from standard input.
	/// </summary>
	public static class Program
	{
		public static void Main()
		{
			GameScene scene = GameScene.Build();
			Console.Write(scene.Screen());
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				Console.WriteLine("> " + line);
				Console.Write(scene.Run(line));
			}
		}
	}
}
