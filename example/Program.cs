// The start: does the engine's part for the boot scene and no more. It builds the boot scene's
// objects, runs frames until Init has loaded HomeScreen, and prints what came of it.
// Usage: dotnet run --project example -- [screen width] [screen height]
using System;
using UnityEngine;

public static class Program {
	public static int Main(string[] args) {
		Screen.width = args.Length > 0 ? int.Parse(args[0]) : 1080;
		Screen.height = args.Length > 1 ? int.Parse(args[1]) : 1920;
		Application.systemLanguage = SystemLanguage.English;

		Host.SceneLoaded = level => {
			if (level == "Init") {
				new GameObject("MoPubManager").AddComponent<MoPubManager>();
				new GameObject("GameManager").AddComponent<GameManager>();
				new GameObject("UserData").AddComponent<UserData>();
				new GameObject("SoundManager").AddComponent<SoundManagerScript>();
				new GameObject("StoreOpenIAB").AddComponent<StoreOpenIAB>();
				new GameObject("Init").AddComponent<Init>();
			}
		};
		Application.LoadLevel("Init");
		Host.RunUntil(() => Application.loadedLevelName == "HomeScreen", 100);

		Console.WriteLine("level loaded: " + Application.loadedLevelName);
		Console.WriteLine("sprite platform: " + tk2dSystem.CurrentPlatform);
		Console.WriteLine("language: " + UserData.instance.Language);
		Console.WriteLine("lives: " + UserData.instance.LifeCount);
		Console.WriteLine("incentives known: " + (RemoteConfigHelper.Incentives == null ? 0 : RemoteConfigHelper.Incentives.Count));
		Console.WriteLine("saved in: " + Application.persistentDataPath);
		return Application.loadedLevelName == "HomeScreen" ? 0 : 1;
	}
}
