// The host's part, as Unity would do it: the scene root with VirusGameContext on it, then frames.
// Scenes and prefabs are not in the repository, so pages show as "X, not found" objects.
using System.Globalization;
using UnityEngine;
using fenlaro.virusgame;

public static class Program
{
	public static void Main(string[] args)
	{
		float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 3;
		EngineHost.Reset();
		new GameObject("Context").AddComponent<VirusGameContext>();
		EngineHost.Run(seconds);
	}
}
