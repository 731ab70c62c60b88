using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh stand-in world for each test, printing into Output; Play runs a scene file of tests/
/// through the player.</summary>
public abstract class World : IDisposable
{
	public static readonly string Root = FindRoot();
	protected readonly List<string> Output = new List<string>();

	protected World()
	{
		Engine.Reset();
		Engine.Output = Output.Add;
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

	/// <summary>Builds and runs a scene file (a path under tests/); fails on the player's error exit.</summary>
	protected void Play(string scene) => Xunit.Assert.Equal(0, Player.Program.Play(Path.Combine(Root, "tests", scene)));

	/// <summary>Whether a printed line contains the text.</summary>
	protected bool Printed(string text) => Output.Any(l => l.Contains(text));

	/// <summary>Plays the shared frog (Frog/frog.scene), then a scene that uses it.</summary>
	protected void PlayFrog(string scene) { Play("Frog/frog.scene"); Play(scene); }

	/// <summary>The values of the printed `NAME MEMBER = value` lines, in order; Values joins them with blanks.</summary>
	protected string[] Vals => Output.Where(l => l.Contains(" = ")).Select(l => l.Split(" = ")[1]).ToArray();
	protected string Values => string.Join(" ", Vals);

	/// <summary>The values printed for a print line that ends with WHAT (object and member), in order.</summary>
	protected string[] ValuesOf(string what) => Output.Where(l => l.Contains(what + " = ")).Select(l => l.Split(" = ")[1]).ToArray();

	/// <summary>A printed vector "(x, y, z)" read back.</summary>
	protected static Vector3 Vec(string printed)
	{
		float[] n = printed.Trim('(', ')').Split(", ").Select(x => float.Parse(x, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
		return new Vector3(n[0], n[1], n[2]);
	}

	/// <summary>A scene object by name (GameObject.Find, active objects).</summary>
	protected static GameObject Obj(string name) => GameObject.Find(name);
}
