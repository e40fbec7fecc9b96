// The start: registers a builder for each scene the game loads, opens MenuScene, then runs the
// commands read from standard input (one a line, '#' starts a comment). See README.md.
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		for (int i = 0; i + 1 < args.Length; i++)
			if (args[i] == "--api")
				GlobalVars.Instance.urlApi = args[i + 1];
			else if (args[i] == "--ads") // the ad service's answer; none: no ad ready
			{
				Host.AdsReady = args[i + 1] != "none";
				if (Host.AdsReady)
					Host.AdResult = Enum.Parse<UnityEngine.Advertisements.ShowResult>(args[i + 1], true);
			}
			else if (args[i] == "--icons")
				Scenes.Icons = args[i + 1];
		Scenes.RegisterAll();
		Host.LoadScene("MenuScene");
		Host.Frames(2);
		string line;
		while ((line = Console.In.ReadLine()) != null)
			Commands.Run(line);
		PlayerPrefs.Save(); // as Unity does when the application quits
		return 0;
	}
}
