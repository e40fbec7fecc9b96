using System;
using System.Diagnostics;
using System.IO;

// Runs the player as a user does: a child process with commands on standard input, and its own
// saved-data folder (GAME_DATA) kept across the runs of one session.
public sealed class PlayerSession
{
	public readonly string Data = Directory.CreateTempSubdirectory("game-data-").FullName;

	public string Run(string script, params string[] args)
	{
		var info = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
		info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Player.dll"));
		foreach (string a in args)
			info.ArgumentList.Add(a);
		info.Environment["GAME_DATA"] = Data;
		using (Process p = Process.Start(info))
		{
			p.StandardInput.Write(script);
			p.StandardInput.Close();
			var error = p.StandardError.ReadToEndAsync();
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			return output + error.Result;
		}
	}
}
