using System;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Every test starts the program on an empty PlayerPrefs file of its own.
public abstract class Base : IDisposable
{
	protected string Shown;
	/// <summary>
	/// Each test gets its own file, named by a new Guid. PLAYERPREFS is process-wide, and Host and
	/// GameData are static, which is why the assembly runs tests one at a time.
	/// </summary>
	readonly string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");

	protected Base()
	{
		// Set before GameData.Load, so the load sees the new empty file.
		Environment.SetEnvironmentVariable("PLAYERPREFS", file);
		GameData.Load();
		Shown = Host.Start();
	}

	public void Dispose() => System.IO.File.Delete(file);

	// Runs the lines; Shown keeps what they printed.
	protected string Run(params string[] lines) => Shown = string.Concat(lines.Select(Host.Run));
	/// <summary>
	/// Escapes newlines the same way Host does before matching.
	/// </summary>
	protected void Saw(string text) => Assert.Contains(text.Replace("\n", "\\n"), Shown);
	protected static string S(int id) => LanguageBase.GetString(id);
	protected static string T(string path) => Host.Text(path);
	protected static string Json(object o) => JsonSerializer.Serialize(o, new JsonSerializerOptions { IncludeFields = true });
	protected static GameObject Go(string path) => Runtime.Objects().First(o => Path(o) == path);
	protected static bool Active(string path) => Runtime.Objects().Any(o => o.activeInHierarchy && Path(o) == path);
	/// <summary>
	/// This path has no [n] suffix, unlike Host's. Among same-named siblings, Go takes the first
	/// and Active accepts any.
	/// </summary>
	static string Path(GameObject o) => o.transform.parent == null ? o.name : Path(o.transform.parent.gameObject) + "/" + o.name;

	// Runs time until the object at that path is shown.
	protected void Until(string path)
	{
		// Gives up after 400 waits of 0.2 s, which is 80 s of game time, and then fails.
		for (int i = 0; i < 400 && !Active(path); i++)
			Run("wait 0.2");
		Assert.True(Active(path), path);
	}

	// A new studio enters the game scene and closes the new player tip.
	protected void Enter(string name = "Moon")
	{
		Run("Menu.OpenNewGameUI", "type Canvas/newgameUI/nameUI/input/Text \"" + name + "\"",
			"Menu.CreateName Canvas/newgameUI/nameUI/input/Text", "Menu.SelectRole 0", "wait 1.2",
			"GameLogic.CloseNewPlayerTip", "GameLogic.WorldTimeContinue2");
	}

	// Plans, makes (art in-house) and publishes one game.
	protected void Publish()
	{
		Run("ChooseGameType.OpenWindow 0", "ChooseGameType.StartMaking");
		Until("Canvas/designResult");
		Run("ShowDesignResult.CloseWindow");
		Until("Canvas/devResult");
		Run("ShowDevResult.CloseWindow", "GameLogic.ChooseArttype -1");
		Until("Canvas/devFinish");
		Run("DevFinish.CloseWindow", "ShowGrade.OpenWindow", "GameLogic.StartPublish", "ShowGrade.CloseWindow");
	}

	// Back to the first tick of game 1's publish day: its next sale is 14 ticks away.
	protected static void Dawn()
	{
		// Time is year, month, week, day, tick. This sets game 1's publish day with tick 1.
		GameData.World.Time = GameData.GamePublishTime(1);
		GameData.World.Time[4] = 1;
	}

	// The program closed and started again: PlayerPrefs re-read from the file.
	protected void Reopen()
	{
		// Touching PlayerPrefs under another file name moves it off this file, so switching back
		// reads the file anew.
		Environment.SetEnvironmentVariable("PLAYERPREFS", file + ".other");
		PlayerPrefs.HasKey("x");
		Environment.SetEnvironmentVariable("PLAYERPREFS", file);
		GameData.Load();
		Shown = Host.Start();
	}
}
