// Stand-in for the game's stats server, which can't be had. It listens on 127.0.0.1 and takes the
// usage heartbeat as the game posts it through an HTTP proxy (the request line carries the whole
// address): it prints the time and the four headers, unescaped, and answers 200 with a `result`
// header that tells how many heartbeats it has had from that device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

public static class StatsServer
{
	static readonly string[] headers = { "deviceUuid", "appNm", "regNm", "bActive" };
	static Dictionary<string, int> counts = new Dictionary<string, int>();

	public static void Main(string[] args)
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
		listener.Start();
		Console.WriteLine("stats server listening on 127.0.0.1:" + args[0]);
		Serve(listener, Console.Out);
	}

	/// <summary>Answers one request at a time, for as long as the listener runs.</summary>
	public static void Serve(TcpListener listener, TextWriter log)
	{
		while (true)
		{
			using (TcpClient client = listener.AcceptTcpClient())
			{
				try
				{
					Answer(client.GetStream(), log);
				}
				catch (IOException e)
				{
					log.WriteLine("request dropped: " + e.Message);
				}
			}
		}
	}

	static void Answer(NetworkStream stream, TextWriter log)
	{
		StreamReader reader = new StreamReader(stream, Encoding.Latin1);
		string requestLine = reader.ReadLine();
		Dictionary<string, string> fields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		for (string line = reader.ReadLine(); !string.IsNullOrEmpty(line); line = reader.ReadLine())
		{
			int colon = line.IndexOf(':');
			if (colon > 0) fields[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
		}
		string value;
		if (fields.TryGetValue("Expect", out value) && value.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
			Write(stream, "HTTP/1.1 100 Continue\r\n\r\n");
		if (fields.TryGetValue("Content-Length", out value)) reader.ReadBlock(new char[int.Parse(value)], 0, int.Parse(value));

		StringBuilder entry = new StringBuilder(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + requestLine);
		foreach (string name in headers)
			entry.Append(" " + name + "=" + (fields.TryGetValue(name, out value) ? Uri.UnescapeDataString(value) : ""));
		fields.TryGetValue("deviceUuid", out value);
		string device = Uri.UnescapeDataString(value ?? "");
		int count;
		counts[device] = count = (counts.TryGetValue(device, out count) ? count : 0) + 1;
		log.WriteLine(entry + " (heartbeat " + count + " from this device)");
		Write(stream, "HTTP/1.1 200 OK\r\nresult: " + count + "\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
	}

	static void Write(NetworkStream stream, string text)
	{
		byte[] bytes = Encoding.ASCII.GetBytes(text);
		stream.Write(bytes, 0, bytes.Length);
	}
}
