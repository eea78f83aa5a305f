// The host: plays the Unity player's part. Scenes are not written, so it creates what the first scene holds
// (the starter, the splash screen, the enter-frame dispatcher and the main camera) and registers the scene parts that
// fill each later scene, then runs the stand-in's frame loop, paced at 60 frames a second, until Application.Quit or
// the number of frames given on the command line. Lines on standard input are the player's input (PlayerInput).
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using RaltaVan;
using RaltaVan.Starling;
using RaltaVan.Screen.Splash;
using Seldevex;

public static class Program
{
	public static int Main(string[] args)
	{
		int frames = args.Length > 0 ? int.Parse(args[0]) : int.MaxValue;
		StartUpScene.Add();
		LocationScene.Add();
		CreditsScene.Add();
		CreateFirstScene();
		ConcurrentQueue<string> lines = ReadLines(Console.In);
		int wait = 0;
		Stopwatch clock = Stopwatch.StartNew();
		for (int frame = 1; frame <= frames && !UnityPlayer.QuitRequested; frame++)
		{
			if (wait > 0)
			{
				wait--;
			}
			else if (lines.TryDequeue(out string line))
			{
				try
				{
					wait = PlayerInput.Apply(line, Console.Out);
				}
				catch (Exception e) when (e is FormatException || e is ArgumentException || e is NullReferenceException)
				{
					Console.WriteLine("Can't apply \"" + line + "\" here: " + e.Message);
				}
			}
			UnityPlayer.RunFrame();
			PlayerInput.EndFrame();
			int ahead = (int)(frame * 1000 / 60 - clock.ElapsedMilliseconds);
			if (ahead > 0)
			{
				Thread.Sleep(ahead);
			}
		}
		return 0;
	}

	/// <summary>
	/// The player's input lines, queued as they come in while the frames run.
	/// </summary>
	static ConcurrentQueue<string> ReadLines(TextReader gInput)
	{
		ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
		Thread reader = new Thread(() =>
		{
			for (string line = gInput.ReadLine(); line != null; line = gInput.ReadLine())
			{
				lines.Enqueue(line);
			}
		});
		reader.IsBackground = true;
		reader.Start();
		return lines;
	}

	/// <summary>
	/// What the first scene holds; the starter comes last, as its Awake starts the boot.
	/// </summary>
	public static void CreateFirstScene()
	{
		new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
		new GameObject("EnterFrameDispatcher") { tag = "EnterFrameDispatcher" }.AddComponent<DispatchEnterFrame>();

		GameObject logo = new GameObject("Logo");
		StarlingImage img = new GameObject("LogoImage").AddComponent<StarlingImage>();
		img.SetTexture(ScriptableObject.CreateInstance<StarlingImageSO>());
		img.transform.SetParent(logo.transform);
		ImageSplashScreen splashScreen = logo.AddComponent<ImageSplashScreen>();
		splashScreen.Img = img;
		splashScreen.Duration = 2f;
		SplashScreenManager splash = new GameObject("SplashScreen") { tag = "SplashScreen" }.AddComponent<SplashScreenManager>();
		splash.InitContainer();
		typeof(SplashScreenManager).GetField("SplashScreenArray", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(splash, new[] { splashScreen });

		new GameObject("SeldevexStarter").AddComponent<SeldevexStarter>();
	}
}
