using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the game as the start does: a fresh save folder, the boot objects, frames and
/// the start's typed commands. The backend stand-in runs for the whole test run and the game
/// reaches it as its HTTP proxy, as the README starts them.
/// </summary>
public abstract class GameTest : IDisposable
{
	static readonly Process backend;

	static GameTest() => backend = StartBackend();

	protected GameTest()
	{
		Engine.Reset();
		Engine.DataPath = Directory.CreateTempSubdirectory("game-test").FullName;
		GoogleIAB.testApprovePurchases = false;
		UnityEngine.Random.seed = 1; // the same rooms every time (the coon, which comes to room 1 one time in ten, stays away)
	}

	public virtual void Dispose() => Engine.Reset();

	/// <summary>Boots the game (again, on the same save folder: a restart) and lands on the menu.</summary>
	protected void Boot()
	{
		Engine.Reset();
		FreshStatics();
		Program.Boot();
		Engine.Run(1f);
	}

	/// <summary>Boots, taps Play and waits until room 1 is being played.</summary>
	protected void StartRun()
	{
		Boot();
		Play();
	}

	/// <summary>Taps Play on the menu already booted and waits until room 1 is being played.</summary>
	protected void Play()
	{
		Do("click PlayButton");
		RunUntil(() => Managers.Game.isInGame());
		Engine.Run(1f);
	}

	/// <summary>A shot with the finger: down on the slingshot (a third up the screen), pulled by
	/// (dx, dy) pixels, held, released.</summary>
	protected void Shoot(int dx = 0, int dy = -90, float hold = 0.5f)
	{
		Do("touch 640 240");
		Do($"drag {640 + dx} {240 + dy}");
		Engine.Run(hold);
		Do("release");
		Engine.Step();
	}

	/// <summary>One of the start's typed commands.</summary>
	protected string Do(string command) => Program.Command(command.Split(' '));

	protected static string Screen => Program.Screen();

	protected static T Find<T>(string path) where T : Component => Program.Find(path).GetComponent<T>();

	/// <summary>The one shot fired and still flying.</summary>
	protected static baseProjectile InFlight() =>
		UnityEngine.Object.FindSceneObjectsOfType(typeof(baseProjectile)).Cast<baseProjectile>().Single(p => p.launched);

	protected static float Watch(GameWatches.GameWatch watch) => Managers.GameWatches.getWatch(watch, true);

	/// <summary>Runs frames until the condition holds (frames wait a little for the network), or fails after 20 s.</summary>
	protected static void RunUntil(Func<bool> done)
	{
		for (var clock = Stopwatch.StartNew(); !done(); Thread.Sleep(2))
		{
			Assert.True(clock.Elapsed.TotalSeconds < 20, "timed out");
			Engine.Step();
		}
	}

	/// <summary>Plays on (frames only, no waits for the network) until the condition holds, or fails after the given game time.</summary>
	protected static void PlayUntil(Func<bool> done, float seconds = 60f)
	{
		for (float t = 0f; !done(); t += 0.02f)
		{
			Assert.True(t < seconds, "not within " + seconds + " s of play");
			Engine.Step();
		}
	}

	protected static void NoExceptions() => Assert.Empty(Engine.Exceptions.Select(e => e.ToString()));

	/// <summary>A new process starts with the game's and the plug-ins' statics as first loaded (the
	/// engine stand-in resets its own): empties them and runs their initializers again (a type
	/// initializer cannot be invoked through reflection, so it is called by its address).</summary>
	static unsafe void FreshStatics()
	{
		foreach (var type in typeof(Managers).Assembly.GetTypes().Concat(typeof(UICamera).Assembly.GetTypes()))
		{
			if (type.Namespace == "UnityEngine" || type.ContainsGenericParameters)
				continue;
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!field.IsLiteral && !field.IsInitOnly)
					field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
			if (type.TypeInitializer != null)
				((delegate*<void>)type.TypeInitializer.MethodHandle.GetFunctionPointer())();
		}
	}

	static Process StartBackend()
	{
		string root = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(root, "Game.sln")))
			root = Path.GetDirectoryName(root);
		string dll = Directory.GetFiles(Path.Combine(root, "stubs/Backend/bin"), "Backend.dll", SearchOption.AllDirectories)
			.OrderByDescending(File.GetLastWriteTimeUtc).First();
		var free = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		var start = new ProcessStartInfo("dotnet", $"\"{dll}\" --BACKEND_PORT={port} --BACKEND_DATA_PATH=\"{Directory.CreateTempSubdirectory("backend").FullName}\"")
		{
			WorkingDirectory = Path.GetDirectoryName(dll),
			RedirectStandardOutput = true,
		};
		Process process = Process.Start(start);
		AppDomain.CurrentDomain.ProcessExit += (s, e) => process.Kill();
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
		using var probe = new HttpClient();
		for (int i = 0; i < 100; i++)
		{
			try { probe.GetAsync("http://game-backend.example/core/virtualshop/prod/seltavio/pricesv2.plist").Wait(); break; }
			catch (AggregateException) { Thread.Sleep(100); }
		}
		return process;
	}
}
