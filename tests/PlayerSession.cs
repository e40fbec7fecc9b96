using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Runs the player as a user does: a child process with commands on standard input, and its own
// saved-data folder (GAME_DATA) kept across the runs of one session.
public sealed class PlayerSession
{
	public readonly string Data = Directory.CreateTempSubdirectory("game-data-").FullName;
	public string Language; // the device's locale (LC_ALL), e.g. "fr_FR.UTF-8"

	// A first start with this saved data: prefs file lines `key<TAB>type<TAB>value` (see Pref).
	public PlayerSession(string prefs = null)
	{
		if (prefs != null)
			File.WriteAllText(Path.Combine(Data, "prefs.txt"), prefs);
	}

	// One saved string, escaped as the engine's prefs file keeps it.
	public static string Pref(string key, string value)
	{
		return key + "\tstring\t" + value.Replace("\t", "\\t").Replace("\n", "\\n") + "\n";
	}

	public static int Count(string text, string part) { return text.Split(part).Length - 1; }

	public string Run(string script, params string[] args)
	{
		var info = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
		info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Player.dll"));
		foreach (string a in args)
			info.ArgumentList.Add(a);
		info.Environment["GAME_DATA"] = Data;
		if (Language != null)
			info.Environment["LC_ALL"] = Language;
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

	// A fresh engine in this process on this session's folder, as a start of the player finds it: the device's
	// key and the edition its saved licence gives, the editor's state cleared, the player's scenes.
	public PlayerSession Here()
	{
		Environment.SetEnvironmentVariable("GAME_DATA", Data);
		Host.Reset();
		SecurePrefs.reloadKey();
		MyInApp.Instance.checkL();
		GlobalVars.Instance.reset();
		Scenes.RegisterAll();
		return this;
	}

	// The same on a new, empty folder.
	public static PlayerSession Fresh() { return new PlayerSession().Here(); }

	// The player's start in this process: then MenuScene opens.
	public PlayerSession StartHere()
	{
		Here();
		Host.LoadScene("MenuScene");
		Host.Frames(2);
		return this;
	}

	// What an action run in this process prints.
	public static string Capture(Action act)
	{
		TextWriter console = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try { act(); }
		finally { Console.SetOut(console); }
		return output.ToString();
	}

	// The player's commands, run in this process; returns what they printed.
	public static string RunHere(string script)
	{
		return Capture(() => { foreach (string line in script.Split('\n')) Commands.Run(line); });
	}

	// What the nth run of a command printed (the player echoes each command as "> command").
	public static string After(string output, string command, int nth = 0)
	{
		string[] blocks = ("\n" + output).Split("\n> ");
		string[] found = blocks.Where(b => b == command || b.StartsWith(command + "\n", StringComparison.Ordinal)).ToArray();
		Assert.True(found.Length > nth, "no command " + command + " in:\n" + output);
		return found[nth].Substring(command.Length);
	}
}
