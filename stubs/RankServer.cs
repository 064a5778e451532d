// Stand-in for the game's rank server: an HTTP/1.1 server on 127.0.0.1 at a free port that
// takes the game's requests sent to it as an HTTP proxy (the request line holds the game's own
// URL). upload_rank.php keeps each user's best score; get_rank_info.php answers the list, best
// first, at most 100.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

public class RankServer
{
	readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
	readonly Dictionary<string, int> best = new Dictionary<string, int>();

	public RankServer()
	{
		listener.Start();
		Task.Run(async () => {
			while (true) {
				TcpClient client = await listener.AcceptTcpClientAsync();
				_ = Task.Run(() => Serve(client));
			}
		});
	}

	public Uri Url => new Uri("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);

	void Serve(TcpClient client)
	{
		using (client)
		using (NetworkStream stream = client.GetStream()) {
			StreamReader reader = new StreamReader(stream, Encoding.ASCII);
			string[] request = reader.ReadLine().Split(' ');
			int length = 0;
			for (string line = reader.ReadLine(); !string.IsNullOrEmpty(line); line = reader.ReadLine())
				if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(line.Substring(15).Trim());
			char[] body = new char[length];
			for (int read = 0; read < length;) read += reader.Read(body, read, length - read);
			string path = new Uri(request[1]).AbsolutePath;
			string answer = null;
			lock (best) {
				if (path.EndsWith("/upload_rank.php")) {
					Dictionary<string, string> form = new string(body).Split('&').Select(p => p.Split('='))
						.ToDictionary(p => WebUtility.UrlDecode(p[0]), p => WebUtility.UrlDecode(p[1]));
					int score = int.Parse(form["score"]);
					if (!best.TryGetValue(form["user_id"], out int old) || score > old) best[form["user_id"]] = score;
					answer = "ok";
				} else if (path.EndsWith("/get_rank_info.php")) {
					answer = JsonSerializer.Serialize(best.OrderByDescending(p => p.Value).Take(100)
						.Select(p => new { user_id = p.Key, score = p.Value }));
				}
			}
			byte[] content = Encoding.UTF8.GetBytes(answer ?? "not found");
			string head = (answer == null ? "HTTP/1.1 404 Not Found" : "HTTP/1.1 200 OK") +
				"\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n";
			stream.Write(Encoding.ASCII.GetBytes(head));
			stream.Write(content);
		}
	}
}
