// Drives the game through the host's own scene set-up and typed commands, with a fresh
// preferences file per test; the engine is one per process, so tests run one at a time.
using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public abstract class HostTest : IDisposable
{
	protected readonly StringWriter output = new StringWriter();
	protected readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));

	protected HostTest()
	{
		Engine.Out = output;
		Screen.width = 800;
		Screen.height = 480;
	}

	protected void Start(int scene)
	{
		Game.Start(scene, prefs);
	}

	/// <summary>Runs the commands and returns what they printed.</summary>
	protected string Run(params string[] commands)
	{
		int from = output.GetStringBuilder().Length;
		foreach (string c in commands)
			Game.Run(c);
		return output.ToString().Substring(from);
	}

	protected static T Find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	public void Dispose()
	{
		Engine.Out = Console.Out;
		File.Delete(prefs);
	}
}
