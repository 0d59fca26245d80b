using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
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

	public static string Boot(int port = -1)
	{
		EngineLoop.Reset();
		// A new start of the app: the game's data singletons begin empty again.
		foreach (Type t in new[] { typeof(Role), typeof(TaskInfor), typeof(BriroFen.MatchInfo), typeof(BriroFen.GameSetting) })
			t.GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
		PlayerPrefs.FilePath = Path.GetTempFileName();
		Player.Start(new[] { "--pref", "ServerHost=127.0.0.1", "--pref", "ServerPort=" + (port < 0 ? Port : port) });
		return Player.Screen();
	}

	public static string Do(string command)
	{
		return Player.Command(command);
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
