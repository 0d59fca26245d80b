// Stand-in for the game server: answers the client's actions over HTTP on 127.0.0.1 (a form in, a little-endian reply
// out), with accounts and roles kept in memory and new roles made from seed.txt.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

public class Hero
{
	public int Id;
	public string Job, Name, Icon;
	public int[] Skills;
	public int[] Ab = new int[9], Lv = new int[9], Type = new int[9];
	public float[] Up = new float[9];
	public List<int> Unlocked = new List<int>(), Combos = new List<int>();
}

public class Weapon
{
	public long Id;
	public short Lv, MaxLv;
	public int Hero;
}

public class Account
{
	public int Id, Gold, Match1, Match2, MainTask;
	public string Pid, Password, Code, Device, Name, Icon, Session, LastDevice;
	public float MainProcess;
	public int[] Skills = { -1, -1, -1, -1 };
	public List<Hero> Heroes;
	public List<Weapon> Weapons;
	public List<string[]> Search = new List<string[]>(), Enemies = new List<string[]>(), Events = new List<string[]>();
	public HashSet<string> Rewarded = new HashSet<string>();
	public Dictionary<string, float> Tasks = new Dictionary<string, float>();
	public Dictionary<string, int> Bag = new Dictionary<string, int>();
	public List<int> Invites = new List<int>(), Friends = new List<int>();
	public List<string[]> Inbox = new List<string[]>();
}

// A reply being written: ints, shorts, longs and floats little-endian, a byte, a string as int length + UTF-8, and
// records framed by their byte length.
public class Reply
{
	readonly MemoryStream ms = new MemoryStream();
	readonly BinaryWriter w;
	public Reply() { w = new BinaryWriter(ms); }
	public Reply I(int v) { w.Write(v); return this; }
	public Reply H(short v) { w.Write(v); return this; }
	public Reply L(long v) { w.Write(v); return this; }
	public Reply F(float v) { w.Write(v); return this; }
	public Reply B(bool v) { w.Write((byte)(v ? 1 : 0)); return this; }
	public Reply S(string v) { byte[] b = Encoding.UTF8.GetBytes(v); w.Write(b.Length); w.Write(b); return this; }
	public Reply Rec(Action<Reply> body) { Reply r = new Reply(); body(r); byte[] b = r.Bytes(); w.Write(b.Length); w.Write(b); return this; }
	public byte[] Bytes() { w.Flush(); return ms.ToArray(); }
}

public static class GameServer
{
	static readonly CultureInfo CI = CultureInfo.InvariantCulture;
	static List<string[]> seed;
	static readonly List<Account> accounts = new List<Account>();
	static Random rnd;

	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 9001;
		Start(port, args.Length > 1 ? int.Parse(args[1]) : Environment.TickCount);
		Console.WriteLine("game server on 127.0.0.1:" + port);
		Thread.Sleep(Timeout.Infinite);
	}

	// Serves in the background; the random seed makes the draws of a run repeatable.
	public static void Start(int port, int randomSeed)
	{
		rnd = new Random(randomSeed);
		seed = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "seed.txt"))
			.Where(l => l.Trim() != "" && !l.StartsWith("#")).Select(l => l.Split('|')).ToList();
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		new Thread(() => { while (true) Serve(listener.GetContext()); }) { IsBackground = true }.Start();
	}

	static IEnumerable<string[]> Seed(string kind) { return seed.Where(s => s[0] == kind); }

	static int N(string s) { return int.Parse(s, CI); }

	static void Serve(HttpListenerContext ctx)
	{
		NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(ctx.Request.InputStream).ReadToEnd());
		int id = N(form["ActionId"]);
		Cookie sid = ctx.Request.Cookies["sid"];
		Account a = sid == null ? null : accounts.Find(x => x.Session == sid.Value);
		Reply body = new Reply();
		string error;
		try { error = a == null && id != 1002 && id != 1004 ? "not logged in" : Answer(id, form, a, body, ctx.Response); }
		catch (Exception e) { error = e.Message; }
		Reply head = new Reply().I(error == null ? 0 : 1).S(error ?? "").I(id);
		// One write with its length given: the reply goes out as one piece, not held back waiting for an acknowledgement.
		byte[] reply = head.Bytes().Concat(error == null ? body.Bytes() : new byte[0]).ToArray();
		ctx.Response.ContentLength64 = reply.Length;
		ctx.Response.OutputStream.Write(reply, 0, reply.Length);
		ctx.Response.Close();
	}

	static Account NewRole(Account a)
	{
		string[] start = Seed("start").First();
		a.Gold = N(start[1]);
		a.Match1 = N(start[2]);
		a.Match2 = N(start[3]);
		a.Heroes = Seed("hero").Select(s =>
		{
			Hero h = new Hero { Id = N(s[1]), Job = s[2], Name = s[3], Icon = s[4], Skills = new[] { N(s[5]), N(s[6]), N(s[7]) } };
			string[] abs = s[8].Split(',');
			for (int j = 0; j < 9; j++)
			{
				string[] p = abs[j].Split(':');
				h.Ab[j] = N(p[0]);
				h.Lv[j] = N(p[1]);
				h.Type[j] = N(Seed("ability").First(x => x[1] == p[0])[5]);
			}
			return h;
		}).ToList();
		a.Weapons = Seed("weapon").Select(s => new Weapon { Id = N(s[1]), Lv = short.Parse(s[2]), Hero = N(s[3]), MaxLv = short.Parse(s[4]) }).ToList();
		foreach (string[] s in Seed("item")) a.Bag[s[1]] = N(s[5]);
		a.Name = "玩家" + a.Id;
		a.Icon = a.Heroes[0].Icon;
		return a;
	}

	static void FriendList(Reply o, List<int> ids)
	{
		o.S(ids.Count.ToString(CI));
		if (ids.Count > 0)
			o.Rec(r => ids.ForEach(i => { Account f = accounts.Find(x => x.Id == i); r.I(f.Id).S(f.Name).S(f.Icon); }));
	}

	// Writes the fields of action id in the order its Action class reads them; returns an error text or null.
	static string Answer(int id, NameValueCollection q, Account a, Reply o, HttpListenerResponse response)
	{
		switch (id)
		{
			case 0:
				// The pushes kept for this account, each an action id and its named fields, handed over once.
				o.I(a.Inbox.Count);
				a.Inbox.ForEach(m => o.I(4001).I(2).S("FromUserID").S(m[0]).S("Text").S(m[1]));
				a.Inbox.Clear();
				return null;
			case 1002:
			{
				// A guest account belongs to its device, a chat-app one to its code; either is made on first ask. A code
				// that is not of the chat app's form (16 hex digits) is refused.
				string code = q["WeixinCode"], device = q["DeviceID"];
				if (code == "" ? device == "" : code.Length != 16 || !code.All(Uri.IsHexDigit))
				{
					o.B(false).S("").S("");
					return null;
				}
				Account acc = accounts.Find(x => code != "" ? x.Code == code : x.Code == "" && x.Device == device);
				if (acc == null)
				{
					acc = new Account { Id = 10001 + accounts.Count, Code = code, Device = code == "" ? device : "", Password = rnd.Next().ToString("x8") };
					acc.Pid = acc.Id.ToString(CI);
					accounts.Add(acc);
				}
				// A device is in one account at a time: another account last signed in from it is now offline.
				accounts.ForEach(x => { if (x != acc && x.LastDevice == device) x.Session = null; });
				acc.LastDevice = device;
				o.B(true).S(acc.Pid).S(acc.Password);
				return null;
			}
			case 1004:
			{
				// The session cookie names the account; an account without a role gets one now and GuideID 1005.
				Account acc = accounts.Find(x => x.Pid == q["Pid"] && x.Password == q["Password"]);
				if (acc == null) return "wrong passport or password";
				acc.Session = Guid.NewGuid().ToString("N");
				response.SetCookie(new Cookie("sid", acc.Session, "/"));
				o.I(acc.Heroes == null ? 1005 : 0);
				if (acc.Heroes == null) NewRole(acc);
				return null;
			}
			case 1008:
			{
				string[] st = Seed("start").First();
				o.I(a.Id).I(a.Id).I(a.Gold).I(N(st[4])).S(a.Name).S(a.Icon).S(st[5]).S(st[6]);
				for (int i = 7; i < 15; i++) o.I(N(st[i]));
				for (int i = 0; i < 10; i++) o.I(0);
				foreach (int s in a.Skills) o.I(s);
				o.I(a.MainTask);
				return null;
			}
			case 1011:
			{
				// A finished task pays the gold of its own reward once: a main task's reward row, an event's reward text.
				string key = q["TaskType"] + ":" + q["TaskID"];
				IEnumerable<string> pay = (q["TaskType"] == "2" ? Seed("event").Where(s => s[1] == q["TaskID"]).Select(s => s[5])
					: Seed("reward").Where(s => s[1] == q["TaskType"] && s[2] == q["TaskID"]).Select(s => s[3])).SelectMany(r => r.Split(','));
				if (a.Rewarded.Add(key)) a.Gold += pay.Where(w => w.StartsWith("金币x")).Sum(w => N(w.Substring(3)));
				o.I(N(q["TaskType"])).I(N(q["TaskID"])).I(a.Gold);
				return null;
			}
			case 1013:
			{
				List<string[]> items = Seed("item").Where(s => a.Bag.ContainsKey(s[1]) && a.Bag[s[1]] > 0).ToList();
				o.I(items.Count).Rec(r => items.ForEach(s => r.S(s[1]).S(s[2]).I(a.Bag[s[1]]).S(s[3]).S(s[4])));
				return null;
			}
			case 1015:
				if (q["HeroID"] != null)
				{
					// Combo slots take only combo skills this hero has unlocked; 0 is an empty slot.
					Hero h = a.Heroes.Find(x => x.Id == N(q["HeroID"]));
					List<int> combos = new[] { q["ComboSkill1"], q["ComboSkill2"], q["ComboSkill3"] }.Select(N).Where(c => c != 0).ToList();
					if (h == null || !combos.All(h.Unlocked.Contains)) return "skill not unlocked";
					h.Combos = combos;
				}
				else a.Skills = new[] { q["Skill1"], q["Skill2"], q["Skill3"], q["Skill4"] }.Select(N).ToArray();
				return null;
			case 1016:
				o.I(a.Match1).I(a.Match2).I(a.Heroes.Count).Rec(r =>
				{
					foreach (Hero h in a.Heroes)
					{
						r.I(h.Id).S(h.Job).S(h.Name).S(h.Icon).I(h.Skills[0]).I(h.Skills[1]).I(h.Skills[2]);
						for (int j = 0; j < 9; j++) r.I(h.Ab[j]).I(h.Lv[j]).I(h.Type[j]).F(h.Up[j]);
						r.I(h.Unlocked.Count);
						foreach (int s in h.Unlocked) r.I(s).B(h.Combos.Contains(s));
					}
				});
				return null;
			case 1017:
			{
				int m1 = N(q["MatchHero1"]), m2 = N(q["MatchHero2"]), n = a.Heroes.Count;
				if (m1 < -1 || m1 >= n || m2 < -1 || m2 >= n || m1 == m2 && m1 != -1) return "no such hero";
				a.Match1 = m1;
				a.Match2 = m2;
				o.I(a.Id).I(m1).I(m2);
				return null;
			}
			case 1018:
			{
				Hero h = a.Heroes.Find(x => x.Id == N(q["HeroID"]));
				int sid = N(q["SkillID"]);
				string[] sk = Seed("skill").FirstOrDefault(s => N(s[1]) == sid);
				bool ok = h != null && sk != null && h.Skills.Contains(N(sk[2])) && !h.Unlocked.Contains(sid) && a.Gold >= N(sk[3]);
				if (ok)
				{
					a.Gold -= N(sk[3]);
					h.Unlocked.Add(sid);
				}
				o.B(ok);
				return null;
			}
			case 1019:
			{
				Hero h = a.Heroes.Find(x => x.Id == N(q["HeroID"]));
				string[] t = Seed("train").FirstOrDefault(s => s[1] == q["TrainID"]);
				if (h == null || t == null) return "no such hero or training";
				int type = N(t[2]), cost = N(q["CostGold"]), k = -1, result = 0;
				if (a.Gold < cost)
				{
					o.I(-1);
					return null;
				}
				// The lowest ability of that type below level 5 is trained; with all at 5 nothing is trained or spent.
				for (int j = 0; j < 9; j++)
					if (h.Type[j] == type && h.Lv[j] < 5 && (k < 0 || h.Lv[j] < h.Lv[k])) k = j;
				if (k < 0) k = Array.IndexOf(h.Type, type);
				else
				{
					a.Gold -= cost;
					h.Up[k] += float.Parse(t[3], CI) * (1 + float.Parse(q["TrainBUFF"], CI) / 100);
					result = 1;
					if (h.Up[k] >= 1)
					{
						h.Lv[k]++;
						h.Up[k] = h.Lv[k] == 5 ? 0 : h.Up[k] - 1;
						result = 2;
					}
				}
				o.I(result).I(h.Ab[k]).I(h.Lv[k]).I(h.Type[k]).F(h.Up[k]);
				return null;
			}
			case 1020:
				o.I(a.Id).I(a.Weapons.Count).Rec(r => a.Weapons.ForEach(w => r.L(w.Id).H(w.Lv).I(w.Hero)));
				return null;
			case 1021:
			{
				Weapon w = a.Weapons.Find(x => x.Id == N(q["WeaponID"]));
				int need = N(q["NeedGold"]);
				int result = w == null || w.Lv != N(q["WeaponLv"]) ? 0 : w.Lv >= w.MaxLv ? 2 : a.Gold < need ? -1 : 1;
				if (result == 1)
				{
					a.Gold -= need;
					w.Lv++;
				}
				o.I(result);
				return null;
			}
			case 1022:
			{
				Weapon w = a.Weapons.Find(x => x.Id == N(q["WeaponID"]));
				int hero = N(q["HeroID"]);
				bool ok = w != null && (hero == -1 || a.Heroes.Exists(x => x.Id == hero));
				if (ok)
				{
					if (hero != -1) a.Weapons.ForEach(x => { if (x.Hero == hero) x.Hero = -1; });
					w.Hero = hero;
				}
				o.B(ok).I(N(q["WeaponID"])).I(hero);
				return null;
			}
			case 1023:
			{
				string key = q["TaskType"] + ":" + q["TaskID"];
				float v;
				if (float.TryParse(q["Process"], NumberStyles.Float, CI, out v)) a.Tasks[key] = v;
				o.I(N(q["TaskType"])).I(N(q["TaskID"])).F(a.Tasks.TryGetValue(key, out v) ? v : 0);
				return null;
			}
			case 1024:
			{
				float v;
				a.MainTask = N(q["MainTaskID"]);
				if (float.TryParse(q["Process"], NumberStyles.Float, CI, out v)) a.MainProcess = v;
				o.I(a.MainTask).F(a.MainProcess);
				return null;
			}
			case 1025:
			{
				// A common (通用) ability is listed once under each job of the role's heroes.
				List<string[]> abs = a.Heroes.Select(h => h.Job).Distinct().SelectMany(j => Seed("ability").Where(s => s[2] == "通用" || s[2] == j)
					.Select(s => s.Select((f, i) => i == 2 ? j : f).ToArray())).ToList();
				o.I(abs.Count).Rec(r => abs.ForEach(s => r.I(N(s[1])).S(s[2]).S(s[3]).S(s[4]).I(N(s[5])).S(s[6]).S(s[7]).S(s[8]).S(s[9]).S(s[10])));
				return null;
			}
			case 1026:
				return Search(q, a, o);
			case 1027:
				FriendList(o, a.Invites);
				FriendList(o, a.Friends);
				return null;
			case 1028:
			{
				int uid;
				Account t = int.TryParse(q["UserID"], out uid) ? accounts.Find(x => x.Id == uid && x.Heroes != null) : null;
				string result = q["Type"] != "Send" || t == null ? "fail" : t == a ? "self"
					: t.Invites.Contains(a.Id) || t.Friends.Contains(a.Id) ? "already" : "success";
				if (result == "success") t.Invites.Add(a.Id);
				o.S(result);
				return null;
			}
			case 1029:
			{
				int tid = N(q["TargetUserID"]);
				Account t = accounts.Find(x => x.Id == tid);
				bool ok = t != null && (q["Type"] == "Accept" || q["Type"] == "Refuse") && a.Invites.Remove(tid);
				if (ok && q["Type"] == "Accept")
				{
					a.Friends.Add(tid);
					t.Friends.Add(a.Id);
					t.Invites.Remove(a.Id);
				}
				o.S(ok ? "success" : "fail");
				return null;
			}
			case 1030:
			{
				List<string[]> lines = Seed("story").Where(s => s[2] == q["Class"] && s[3] == q["Chapter"]).ToList();
				o.I(lines.Count).Rec(r => lines.ForEach(s => r.I(N(s[1])).I(N(s[2])).I(N(s[3])).S(s[4]).S(s[5]).S(s[6]).I(N(s[7])).S(s[8]).I(N(s[9]))));
				return null;
			}
			case 2001:
			{
				// EnemyNum enemies of the scene, of the kind named when the scene has it.
				List<string[]> all = Seed("enemy").Where(s => s[1] == q["SceneID"]).ToList();
				List<string[]> kind = all.Where(s => s[4] == q["EnemyName"]).ToList();
				if (kind.Count == 0) kind = all;
				a.Enemies = kind.Count == 0 ? new List<string[]>() : Enumerable.Range(0, N(q["EnemyNum"])).Select(i => kind[rnd.Next(kind.Count)]).ToList();
				o.I(a.Enemies.Count).Rec(r => a.Enemies.ForEach(s => r.I(N(s[2])).S(s[3]).S(s[4]).I(N(s[5])).I(N(s[6])).I(N(s[7])).I(N(s[8]))));
				// The search's boss event (mode 5) is the fights' type 0.
				o.I(q["MatchType"] == "5" ? 0 : N(q["MatchType"]));
				return null;
			}
			case 2002:
			{
				// A reported fight is the one drawn (2001) or the boss that 3001 found; a report without a new draw is Continue's
				// fight, one enemy of id 1 (the client's UpdateEnemy). It pays GoldRate times its enemies' attack; a won fight
				// with a boss gives a book.
				if (a.Enemies.Count == 0) return "no fight to report";
				int gold = N(q["GoldRate"]) * a.Enemies.Sum(s => N(s[6])), books = q["Result"] == "1" && a.Enemies.Exists(s => s[5] == "2") ? 1 : 0;
				a.Gold += gold;
				a.Bag["Book_D"] += books;
				a.Enemies = Seed("enemy").Where(s => s[2] == "1").ToList();
				o.I(gold).I(books);
				return null;
			}
			case 3001:
			{
				float la = float.Parse(q["La"], CI), lo = float.Parse(q["Lo"], CI);
				string[] boss = Seed("boss").FirstOrDefault(s => Math.Sqrt(Math.Pow(la - float.Parse(s[2], CI), 2) + Math.Pow(lo - float.Parse(s[3], CI), 2)) <= double.Parse(s[4], CI));
				if (boss != null) a.Enemies = new List<string[]> { Seed("enemy").First(s => s[3] == boss[1]) };
				o.B(boss != null).S(boss == null ? "" : boss[1]).F(boss == null ? 0 : float.Parse(boss[2], CI)).F(boss == null ? 0 : float.Parse(boss[3], CI));
				return null;
			}
			case 3002:
			{
				// One event the role has not had yet appears; the reply lists all of the role's events.
				List<string[]> fresh = Seed("event").Where(s => !a.Events.Contains(s)).ToList();
				if (fresh.Count > 0) a.Events.Add(fresh[rnd.Next(fresh.Count)]);
				o.I(a.Events.Count).Rec(r => a.Events.ForEach(s =>
				{
					string[] rewards = s[5].Split(',');
					r.I(N(s[1])).S(s[2]).S(s[3]).S(s[4]).I(rewards.Length);
					foreach (string w in rewards) r.S(w);
				}));
				return null;
			}
			case 4001:
			{
				// A friend with a session gets the text in the inbox, pushed to it at its next ask (0); otherwise it is not
				// delivered.
				int tid = N(q["TargetID"]);
				Account t = accounts.Find(x => x.Id == tid);
				string result = t == null || !a.Friends.Contains(tid) ? "fail" : t.Session == null ? "offline" : "success";
				if (result == "success") t.Inbox.Add(new[] { a.Id.ToString(CI), q["Text"] });
				o.S(result).S(q["Text"]);
				return null;
			}
		}
		return "unknown action " + id;
	}

	// plot fields: 1 scene, 2 id, 3 class, 4 icon, 5 name, 6 text, 7 left type, 8 right type, 9 pre, 10 next, 11 mode,
	// 12 num, 13 level.
	static string Search(NameValueCollection q, Account a, Reply o)
	{
		int execute = N(q["ExecuteID"]);
		if (execute == 0)
		{
			// A shuffled draw of at least half the scene's stops, then its last stops, then the finds drawn (the client places
			// them along the way), then the plots its choices lead to.
			List<string[]> plots = Seed("plot").Where(s => s[1] == q["Scene"]).ToList();
			List<string> led = plots.Where(s => s[3] == "1").SelectMany(s => new[] { s[9], s[10] }).ToList();
			List<string[]> free = plots.Where(s => s[3] != "2" && !led.Contains(s[2])).OrderBy(s => rnd.Next()).ToList();
			free = free.Take(rnd.Next((free.Count + 1) / 2, free.Count + 1)).ToList();
			a.Search = free.Where(s => s[3] != "4").Concat(plots.Where(s => s[3] == "2")).Concat(free.Where(s => s[3] == "4")).ToList();
			a.Search.AddRange(plots.Where(s => a.Search.Exists(c => c[3] == "1" && (c[9] == s[2] || c[10] == s[2]))).ToList());
			o.I(a.Search.Count).Rec(r => a.Search.ForEach(s =>
			{
				r.I(N(s[2])).I(N(s[3])).S(s[4]).S(s[5]).S(s[6]).I(N(s[7]));
				if (s[3] == "1") r.I(N(s[9]));
				r.I(N(s[8]));
				if (s[3] == "1") r.I(N(s[10]));
				r.I(N(s[11])).I(N(s[12])).I(N(s[13]));
			}));
		}
		else if (execute == 1)
		{
			a.Search.Clear();
		}
		else if (execute == 2)
		{
			// A find is taken once, and only one that this search drew.
			string[] find = a.Search.Find(s => s[4] == "item:" + q["Item"] && s[12] == q["Num"] && (s[7] == "4" || s[8] == "4"));
			if (find != null)
			{
				a.Search.Remove(find);
				if (q["Item"] == "gold") a.Gold += N(q["Num"]);
			}
		}
		return null;
	}
}
