// Stand-in for the game's network client library (Net, NetWriter, NetReader, BaseAction, ActionParam, ActionResult): actions go over HTTP to the game server.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

public class Net
{
	public static readonly Net Instance = new Net();
	static readonly HttpClient http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });
	static readonly Queue<Action> replies = new Queue<Action>();
	static readonly Dictionary<int, Action<ActionResult>> pushes = new Dictionary<int, Action<ActionResult>>();
	static int inFlight, frames;

	// True while a request is on its way or a reply waits for the next frame.
	public static bool Pending { get { lock (replies) return inFlight > 0 || replies.Count > 0; } }

	// True while a request is on its way (its reply not yet queued).
	static bool InFlight { get { lock (replies) return inFlight > 0; } }

	public static bool TestConnection(string host, int port, int ms)
	{
		using (TcpClient c = new TcpClient())
		{
			try { return c.ConnectAsync(host, port).Wait(ms) && c.Connected; }
			catch (Exception) { return false; }
		}
	}

	// Writes the request on the calling thread, posts it in the background, and decodes the reply and runs the callback
	// on the main thread at the start of the next frame.
	public void Send(int actionId, Action<ActionResult> callback, ActionParam param, bool showLoading = true)
	{
		Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType("Action" + actionId)).First(t => t != null);
		BaseAction action = (BaseAction)Activator.CreateInstance(type);
		NetWriter writer = new NetWriter();
		action.Write(writer, param);
		string url = "http://" + NetWriter.url + "/";
		lock (replies) inFlight++;
		EngineLoop.BeforeFrame -= Pump;
		EngineLoop.BeforeFrame += Pump;
		Task.Run(async () =>
		{
			byte[] data = null;
			string error = null;
			try
			{
				HttpResponseMessage r = await http.PostAsync(url, new FormUrlEncodedContent(writer.fields));
				if (r.IsSuccessStatusCode) data = await r.Content.ReadAsByteArrayAsync();
				else error = "HTTP " + (int)r.StatusCode;
			}
			catch (Exception e) { error = e.Message; }
			lock (replies)
			{
				inFlight--;
				replies.Enqueue(() =>
				{
					action.Read(new NetReader(actionId, data, error));
					if (callback != null) callback(action.GetResponseData());
				});
			}
		});
	}

	// What the server pushes under actionId goes to callback, on the main thread; a callback whose object is destroyed is
	// dropped.
	public void RegisterPush(int actionId, Action<ActionResult> callback)
	{
		pushes[actionId] = callback;
		EngineLoop.BeforeFrame -= Pump;
		EngineLoop.BeforeFrame += Pump;
	}

	// Asks the server (action 0) for what it keeps to push: a count, then each an action id and its named string fields.
	// Each push is queued with the replies, for the frame's pump to hand over.
	static void Poll()
	{
		HttpContent form = new FormUrlEncodedContent(new[] { new KeyValuePair<string, string>("ActionId", "0") });
		NetReader r;
		try { r = new NetReader(0, http.PostAsync("http://" + NetWriter.url + "/", form).Result.Content.ReadAsByteArrayAsync().Result, null); }
		catch (Exception) { return; }
		for (int n = r.Success ? r.getInt() : 0; n > 0; n--)
		{
			int id = r.getInt();
			ActionResult result = new ActionResult();
			for (int f = r.getInt(); f > 0; f--) result[r.readString()] = r.readString();
			Action<ActionResult> callback;
			if (pushes.TryGetValue(id, out callback))
				lock (replies) replies.Enqueue(() => callback(result));
		}
	}

	// A frame waits for the requests on their way, so each reply is handled at the next frame whatever the server's speed.
	// Once a second of frames, with a push callback registered, it asks for the server's pushes.
	static void Pump()
	{
		foreach (int id in pushes.Keys.Where(k => pushes[k].Target is UnityEngine.Object o && !o).ToList()) pushes.Remove(id);
		if (pushes.Count > 0 && ++frames % 50 == 0) Poll();
		for (int i = 0; i < 20000 && InFlight; i++) System.Threading.Thread.Sleep(1);
		while (true)
		{
			Action reply;
			lock (replies)
			{
				if (replies.Count == 0) return;
				reply = replies.Dequeue();
			}
			// As in Unity, an exception in a reply's handling is logged and the frame goes on.
			try { reply(); }
			catch (Exception e) { Debug.LogException(e); }
		}
	}
}

public class NetWriter
{
	internal static string url;
	internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

	public static void SetUrl(string hostAndPort) { url = hostAndPort; }

	public void writeInt32(string name, int value) { fields.Add(new KeyValuePair<string, string>(name, value.ToString(CultureInfo.InvariantCulture))); }

	public void writeFloat(string name, float value) { fields.Add(new KeyValuePair<string, string>(name, value.ToString("R", CultureInfo.InvariantCulture))); }

	public void writeString(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value)); }
}

// Reply: int status (0 ok), string description, int action id, then the action's fields; little-endian, strings as an
// int byte length and UTF-8. A failed request gives Success false.
public class NetReader
{
	readonly BinaryReader r;
	long recordEndAt;
	public bool Success;
	public int ActionId;
	public int StatusCode = -1;
	public string Description;

	internal NetReader(int actionId, byte[] data, string error)
	{
		ActionId = actionId;
		Description = error;
		if (data == null) return;
		r = new BinaryReader(new MemoryStream(data));
		StatusCode = getInt();
		Description = readString();
		ActionId = getInt();
		Success = StatusCode == 0;
	}

	public int getInt() { return r.ReadInt32(); }
	public short getShort() { return r.ReadInt16(); }
	public long getLong() { return r.ReadInt64(); }
	public float getFloat() { return r.ReadSingle(); }
	public byte getByte() { return r.ReadByte(); }
	public string readString() { return Encoding.UTF8.GetString(r.ReadBytes(r.ReadInt32())); }

	// A record block starts with its byte length; recordEnd moves past the block's end.
	public void recordBegin() { int length = getInt(); recordEndAt = r.BaseStream.Position + length; }
	public void recordEnd() { r.BaseStream.Position = recordEndAt; }
}

public abstract class BaseAction
{
	readonly int actionId;

	protected BaseAction(int actionId) { this.actionId = actionId; }

	protected abstract void SendParameter(NetWriter writer, ActionParam actionParam);
	protected abstract void DecodePackage(NetReader reader);
	public abstract ActionResult GetResponseData();

	internal void Write(NetWriter writer, ActionParam param)
	{
		writer.writeInt32("ActionId", actionId);
		SendParameter(writer, param);
	}

	internal void Read(NetReader reader) { DecodePackage(reader); }
}

// Named values of a request or a reply; Get<T> converts a stored value (a string "12", a byte) to T.
public class ActionData
{
	readonly Dictionary<string, object> values = new Dictionary<string, object>();

	public object this[string key]
	{
		get { object v; values.TryGetValue(key, out v); return v; }
		set { values[key] = value; }
	}

	public T Get<T>(string key)
	{
		object v = this[key];
		if (v is T) return (T)v;
		return v == null ? default(T) : (T)Convert.ChangeType(v, typeof(T), CultureInfo.InvariantCulture);
	}
}

public class ActionParam : ActionData { }

public class ActionResult : ActionData { }
