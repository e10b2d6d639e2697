// The start: does the engine's part (the scenes and the frame loop) and reads commands, one a line.
using System;

public static class Program
{
	public static void Main(string[] args)
	{
		Host.RealTime = Server.FromSetting();
		Host.Start();
		string line;
		while (!UnityEngine.Engine.quit && (line = Console.ReadLine()) != null)
		{
			if (line.Trim() == "quit")
				break;
			Host.Run(line);
		}
		Host.Stop();
		Server.Stop();
	}
}
