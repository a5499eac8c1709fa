// Drives host/'s scenes through the engine stand-in as a player would: taps in screen pixels,
// frames, pause and resume. Each test gets a fresh save file and a fixed seed.
using System;
using System.IO;
using System.Reflection;
using GameHost;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	public static string Prefs;
	public static StringWriter Log;

	/// <summary>A fresh save (before may set saved values), then the scene.</summary>
	public static void Start(string scene, Action before = null, int seed = 1)
	{
		if (Prefs != null) File.Delete(Prefs);
		Prefs = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".prefs");
		Log = new StringWriter();
		Engine.Output = Log;
		Scenes.Setup(seed, Prefs);
		if (before != null) before();
		Engine.LoadScene(scene);
		Engine.Step();
	}

	/// <summary>A finished run handed over as MainController does: through the ScoreHolder.</summary>
	public static void Result(int score, int stage, Action before = null)
	{
		Start("MainScene", before);
		ScoreHolder holder = Get<ScoreHolder>("ScoreHolder");
		holder.setScore(score);
		holder.setStage(stage);
		Engine.LoadScene("ResultScene");
		Frames(1);
	}

	public static void Frames(int n) { Engine.Run(n); }

	/// <summary>A date as TimeManager stores it.</summary>
	public static string Stamp(DateTime t) { return t.ToString("yyyy.MM.dd_HH:mm:ss"); }

	/// <summary>Steps until the scene is the given one and has started, failing after the limit.</summary>
	public static void Until(string scene, int limit = 2000)
	{
		for (int i = 0; i < limit && Engine.SceneName != scene; i++) Engine.Step();
		Assert.Equal(scene, Engine.SceneName);
		Engine.Step();
	}

	public static void Down(float x, float y) { Engine.Touch(TouchPhase.Began, (x + 3.2f) * 100f, (y + 5.68f) * 100f); }
	public static void Up(float x, float y) { Engine.Touch(TouchPhase.Ended, (x + 3.2f) * 100f, (y + 5.68f) * 100f); }

	/// <summary>A tap at a world point: down, held a few frames, up.</summary>
	public static void Tap(float x, float y, int hold = 3)
	{
		Down(x, y);
		Frames(hold);
		Up(x, y);
		Frames(1);
	}

	public static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

	/// <summary>A private field of a script, for state that shows nowhere else.</summary>
	public static T Field<T>(object o, string field)
	{
		for (Type t = o.GetType(); t != null; t = t.BaseType) {
			FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
			if (f != null) return (T)f.GetValue(o);
		}
		throw new MissingFieldException(field);
	}

	public static string Saved() { return File.Exists(Prefs) ? File.ReadAllText(Prefs) : ""; }
}
