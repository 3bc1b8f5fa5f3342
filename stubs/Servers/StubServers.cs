// Stand-in for the game's web servers: one HTTP server on 127.0.0.1 that answers by path,
// whatever the host. The game reaches it through the setting http_proxy=http://127.0.0.1:PORT.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public class StubServers
{
	class Score
	{
		public string Name, Country;
		public int Points;
	}

	readonly Dictionary<string, List<Score>> mScores = new Dictionary<string, List<Score>>(StringComparer.OrdinalIgnoreCase);
	readonly string mData;
	TcpListener mListener;

	public int Port { get; private set; }
	/// <summary>The path and query of each request served, in order.</summary>
	public List<string> Requests = new List<string>();

	public StubServers(string dataFolder = null)
	{
		mData = dataFolder ?? Path.Combine(AppContext.BaseDirectory, "data");
		// Seed scores: one "gamecode#name#country#score" a line.
		foreach (string line in System.IO.File.ReadAllLines(Path.Combine(mData, "scores.txt")))
		{
			string[] p = line.Split('#');
			if (p.Length == 4) Add(p[0], p[1], p[2], int.Parse(p[3]));
		}
	}

	public static void Main(string[] args)
	{
		int port = int.Parse(Environment.GetEnvironmentVariable("SERVERS_PORT") ?? "8081");
		StubServers servers = new StubServers();
		servers.Start(port);
		Console.WriteLine("servers: listening on http://127.0.0.1:" + servers.Port + " (set http_proxy to this address)");
		Task.Delay(-1).Wait();
	}

	/// <summary>Starts listening; port 0 takes a free one.</summary>
	public void Start(int port)
	{
		mListener = new TcpListener(IPAddress.Loopback, port);
		mListener.Start();
		Port = ((IPEndPoint)mListener.LocalEndpoint).Port;
		Task.Run(async () =>
		{
			while (true)
			{
				TcpClient client;
				try { client = await mListener.AcceptTcpClientAsync(); }
				catch (Exception) { return; }
				_ = Task.Run(() => Serve(client));
			}
		});
	}

	public void Stop() { mListener?.Stop(); }

	void Serve(TcpClient client)
	{
		using (client)
		using (NetworkStream stream = client.GetStream())
		{
			StreamReader reader = new StreamReader(stream, Encoding.ASCII);
			string requestLine = reader.ReadLine();
			string host = "127.0.0.1:" + Port;
			string header;
			while (!string.IsNullOrEmpty(header = reader.ReadLine()))
				if (header.StartsWith("Host:", StringComparison.OrdinalIgnoreCase))
					host = header.Substring(5).Trim();
			if (requestLine == null) return;
			string target = requestLine.Split(' ')[1];
			Uri uri = target.StartsWith("http") ? new Uri(target) : new Uri("http://" + host + target);
			int status = 200;
			byte[] body;
			string type;
			lock (mScores)
			{
				Requests.Add(uri.PathAndQuery);
				body = Answer(uri, out type);
			}
			if (body == null)
			{
				status = 404;
				type = "text/plain";
				body = Encoding.ASCII.GetBytes("Not Found");
			}
			string head = "HTTP/1.1 " + status + (status == 200 ? " OK" : " Not Found") + "\r\nContent-Type: " + type
				+ "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
			byte[] headBytes = Encoding.ASCII.GetBytes(head);
			stream.Write(headBytes, 0, headBytes.Length);
			stream.Write(body, 0, body.Length);
		}
	}

	static Dictionary<string, string> Query(Uri uri)
	{
		Dictionary<string, string> q = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		foreach (string pair in uri.Query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			int eq = pair.IndexOf('=');
			q[eq < 0 ? pair : pair.Substring(0, eq)] = eq < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(eq + 1));
		}
		return q;
	}

	byte[] Text(string s, out string type)
	{
		type = "text/plain";
		return Encoding.UTF8.GetBytes(s);
	}

	byte[] File(string name, out string type)
	{
		type = name.EndsWith(".xml") ? "text/xml" : name.EndsWith(".txt") ? "text/plain" : "image/png";
		return System.IO.File.ReadAllBytes(Path.Combine(mData, name));
	}

	byte[] Answer(Uri uri, out string type)
	{
		string path = uri.AbsolutePath.ToLowerInvariant();
		Dictionary<string, string> q = Query(uri);
		type = null;
		if (path == "/score/toptenscore.aspx")
			return Text(Scores(q), out type);
		if (path == "/countryflag/getflag.aspx")
			return Text("http://" + uri.Authority + "/CountryFlag/flags/" + Uri.EscapeDataString(q.GetValueOrDefault("country", "")) + ".png", out type);
		if (path.StartsWith("/countryflag/flags/"))
			return File("flag.png", out type);
		if (path == "/app_content_v2/promotion/promotion.php")
			return Text(string.Join("#", System.IO.File.ReadAllLines(Path.Combine(mData, "promotion.txt")).Where(l => l.Trim().Length > 0)), out type);
		if (path.StartsWith("/app_content_v2/promotion/") && path.EndsWith(".jpg"))
			return File("banner.png", out type);
		if (path == "/app_content_v4/promotion/appsdialog/largeadspromo/getpromodetails.xml")
			return File("promo_details.xml", out type);
		if (path.StartsWith("/app_content_v4/promotion/appsdialog/largeadspromo/") && path.EndsWith(".png"))
			return File("banner.png", out type);
		if (path == "/promotion/promotion.php")
			return File("promotion.xml", out type);
		if (path.StartsWith("/promotion/images/"))
			return File("banner.png", out type);
		if (path == "/adsserver/get_ads_visibility_status.php")
			return Text("0", out type);
		return null;
	}

	void Add(string game, string name, string country, int points)
	{
		if (!mScores.TryGetValue(game, out List<Score> list))
			mScores[game] = list = new List<Score>();
		list.Add(new Score { Name = name, Country = country, Points = points });
		// Best first; an equal score stays behind those already there.
		mScores[game] = list.OrderByDescending(s => s.Points).ToList();
	}

	/// <summary>The top ten, or, with Name, Country and Score, the rank of the stored score.</summary>
	string Scores(Dictionary<string, string> q)
	{
		string game = q.GetValueOrDefault("Gamecode", "");
		if (q.ContainsKey("Name") && q.ContainsKey("Score"))
		{
			Score mine = new Score { Name = q["Name"], Country = q.GetValueOrDefault("Country", ""), Points = int.Parse(q["Score"]) };
			Add(game, mine.Name, mine.Country, mine.Points);
			int rank = mScores[game].FindLastIndex(s => s.Points == mine.Points && s.Name == mine.Name) + 1;
			return game + "#" + mine.Name + "#" + mine.Points + "#" + (rank <= 10 ? rank : 0) + "<br/>";
		}
		if (!mScores.TryGetValue(game, out List<Score> top)) return string.Empty;
		return string.Concat(top.Take(10).Select(s => s.Name.Replace(' ', '_') + "#" + s.Country.Replace(' ', '_') + "#" + s.Points + "<br/>"));
	}
}
