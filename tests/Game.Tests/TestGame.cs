using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the server stand-in once on loopback, and a fresh player (new prefs, new device) for each test.
public static class TestGame
{
	public static readonly int Port = StartServer();

	private static int StartServer()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		GameServer.Start(port, 1);
		return port;
	}

	// prefs: the settings file of an earlier run (the same device), else a new one.
	public static string Boot(int port = -1, string prefs = null)
	{
		EngineLoop.Reset();
		// A new process: the game's plain singletons (Role, TaskInfor, MatchInfo...) start over.
		foreach (Type t in typeof(Role).Assembly.GetTypes())
		{
			FieldInfo f = t.ContainsGenericParameters ? null : t.GetField("instance", BindingFlags.Static | BindingFlags.NonPublic);
			if (f != null && !typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
		}
		PlayerPrefs.FilePath = prefs ?? Path.GetTempFileName();
		Player.Start(new[] { "--pref", "ServerHost=127.0.0.1", "--pref", "ServerPort=" + (port < 0 ? Port : port) });
		return Player.Screen();
	}

	public static string Do(string command)
	{
		string screen = Player.Command(command);
		Assert.False(screen.StartsWith("no object"), screen);
		return screen;
	}

	// A new guest account through create role, the server window and the story, into the city's top bar and house.
	public static string EnterCity()
	{
		Boot();
		Do("click UILoginMenu/Center/Btn_Youke");
		Do("click UICreateRole/RightAnchor/BtnLevel");
		Do("click UIServer/Center/Sprite/Server/ServerName");
		return Do("click UIStory/Center/Sprite/Skip");
	}
}
