// The start: stands in for the Unity player.
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		Console.WriteLine("player: no scene yet");
		return 0;
	}
}
