using System;
using System.IO;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh stand-in world for each test: the repository's Assets folder as data path.</summary>
public abstract class World : IDisposable
{
	public static readonly string Root = FindRoot();

	protected World()
	{
		Engine.Reset();
		Engine.SetDataPath(Path.Combine(Root, "Assets"));
		Engine.Seed(1);
	}

	public void Dispose() => Engine.Reset();

	static string FindRoot()
	{
		string dir = AppContext.BaseDirectory;
		while (dir != null && !File.Exists(Path.Combine(dir, "FrogGame.slnx"))) dir = Path.GetDirectoryName(dir);
		return dir;
	}

	/// <summary>Whether a printed line contains the text.</summary>
	protected static bool Logged(string text) => Engine.LogLines.Any(l => l.Contains(text));
}
