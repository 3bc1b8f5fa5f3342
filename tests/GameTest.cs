/*
 * Gives each test a fresh game. The constructor restores the scripts' non-const, non-readonly
 * statics from a snapshot taken on first use, points PlayerPrefs at an empty temp file, resets the
 * engine, and starts the stub servers behind http_proxy before making the Host. Dispose stops the
 * servers and deletes the file. Tests run one at a time because they share these statics and
 * environment variables.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a fresh game: the engine reset, the scripts' statics as at load, fresh
/// PlayerPrefs, and the stand-in servers reached through http_proxy.
/// </summary>
public abstract class GameTest : IDisposable
{
	static List<(FieldInfo, object)> sInitial;
	protected readonly Host Host;
	protected StubServers Servers;
	readonly string mPrefs = Path.GetTempFileName();

	protected GameTest()
	{
		RestoreStatics();
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", mPrefs);
		// GetTempFileName has already created the file, so it is deleted to start with no saved
		// prefs.
		File.Delete(mPrefs);
		Engine.Reset();
		Engine.Printer = null;
		Servers = new StubServers(Path.Combine(AppContext.BaseDirectory, "data"));
		// The port is read back from Servers.Port once the servers have started.
		Servers.Start(0);
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + Servers.Port);
		Host = new Host();
	}

	public void Dispose()
	{
		Servers.Stop();
		File.Delete(mPrefs);
	}

	/// <summary>Points the game at a closed port, so that no server answers.</summary>
	protected void NoServers()
	{
		TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
		closed.Start();
		int port = ((IPEndPoint)closed.LocalEndpoint).Port;
		// The port is bound only long enough to learn its number, so nothing listens there
		// afterwards.
		closed.Stop();
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
	}

	static object Copy(object value)
	{
		// The value is copied so that a test changing an array or list cannot change the snapshot.
		if (value is ICloneable c) return c.Clone();
		if (value != null && value.GetType().IsGenericType && value is IEnumerable)
			return Activator.CreateInstance(value.GetType(), value);
		return value;
	}

	static void RestoreStatics()
	{
		if (sInitial == null)
		{
			sInitial = new List<(FieldInfo, object)>();
			foreach (Type t in new[] { typeof(GameModel).Assembly, typeof(InitializeAddHandler).Assembly }.SelectMany(a => a.GetTypes()))
			{
				if (t.Name.Contains('<') || t.IsGenericTypeDefinition) continue;
				// The class constructor runs first, so the snapshot holds the initializer values.
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly)
						sInitial.Add((f, Copy(f.GetValue(null))));
			}
		}
		// Each restore sets a new copy, so the snapshot keeps its load-time values.
		foreach ((FieldInfo f, object value) in sInitial)
			f.SetValue(null, Copy(value));
	}

	/// <summary>Runs the commands through the host, as typed.</summary>
	protected void Run(params string[] commands)
	{
		foreach (string c in commands) Host.Run(c);
	}

	/// <summary>Starts the game and answers the start dialog.</summary>
	protected void StartToMenu(bool sound = true)
	{
		Host.Start();
		Run("frames 3", sound ? "click YesButton" : "click NoButton");
	}

	protected bool Printed(string text) { return Engine.Output.Any(l => l.Contains(text)); }

	protected IEnumerable<string> Drawn() { return GUI.Frame.Select(d => d.ToString()); }

	protected void NothingThrown() { Assert.Empty(Engine.Exceptions); }
}
