// Stand-in for the game's stats server, which can't be had. It listens on 127.0.0.1 as the HTTPS
// proxy that the game posts its usage heartbeat through: it takes the CONNECT, answers for the stats
// address over TLS with a self-signed certificate that it makes at start, prints the time and the
// four headers, unescaped, and answers 200 with a `result` header that tells how many heartbeats it
// has had from that device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

public static class StatsServer
{
	static readonly string[] headers = { "deviceUuid", "appNm", "regNm", "bActive" };
	static Dictionary<string, int> counts = new Dictionary<string, int>();

	public static void Main(string[] args)
	{
		X509Certificate2 certificate = Certificate(args[1]);
		TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
		listener.Start();
		Console.WriteLine("stats server listening on 127.0.0.1:" + args[0] + ", its certificate in " + args[1]);
		Serve(listener, certificate, Console.Out);
	}

	/// <summary>Makes the certificate for the stats address and writes it, PEM-encoded, to pemPath.</summary>
	public static X509Certificate2 Certificate(string pemPath)
	{
		using (RSA key = RSA.Create(2048))
		{
			CertificateRequest request = new CertificateRequest("CN=stats.example", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
			SubjectAlternativeNameBuilder names = new SubjectAlternativeNameBuilder();
			names.AddDnsName("stats.example");
			request.CertificateExtensions.Add(names.Build());
			using (X509Certificate2 made = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1)))
			{
				File.WriteAllText(pemPath, made.ExportCertificatePem());
				return X509CertificateLoader.LoadPkcs12(made.Export(X509ContentType.Pfx), null);
			}
		}
	}

	/// <summary>Answers one request at a time, for as long as the listener runs.</summary>
	public static void Serve(TcpListener listener, X509Certificate2 certificate, TextWriter log)
	{
		while (true)
		{
			using (TcpClient client = listener.AcceptTcpClient())
			{
				try
				{
					NetworkStream stream = client.GetStream();
					string target = ReadHead(new StreamReader(stream, Encoding.Latin1), null);
					Write(stream, "HTTP/1.1 200 Connection established\r\n\r\n");
					using (SslStream tls = new SslStream(stream))
					{
						tls.AuthenticateAsServer(certificate);
						Answer(target.Split(' ')[1], tls, log);
					}
				}
				catch (Exception e) when (e is IOException || e is AuthenticationException)
				{
					log.WriteLine("request dropped: " + e.Message);
				}
			}
		}
	}

	/// <summary>Reads a request line and its header fields; returns the request line.</summary>
	static string ReadHead(StreamReader reader, Dictionary<string, string> fields)
	{
		string requestLine = reader.ReadLine();
		for (string line = reader.ReadLine(); !string.IsNullOrEmpty(line); line = reader.ReadLine())
		{
			int colon = line.IndexOf(':');
			if (colon > 0 && fields != null) fields[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
		}
		return requestLine;
	}

	static void Answer(string host, Stream stream, TextWriter log)
	{
		StreamReader reader = new StreamReader(stream, Encoding.Latin1);
		Dictionary<string, string> fields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		string requestLine = ReadHead(reader, fields);
		if (requestLine == null) throw new IOException("the connection closed before a request");
		string value;
		if (fields.TryGetValue("Expect", out value) && value.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
			Write(stream, "HTTP/1.1 100 Continue\r\n\r\n");
		if (fields.TryGetValue("Content-Length", out value)) reader.ReadBlock(new char[int.Parse(value)], 0, int.Parse(value));

		StringBuilder entry = new StringBuilder(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + host + " " + requestLine);
		foreach (string name in headers)
			entry.Append(" " + name + "=" + (fields.TryGetValue(name, out value) ? Uri.UnescapeDataString(value) : ""));
		fields.TryGetValue("deviceUuid", out value);
		string device = Uri.UnescapeDataString(value ?? "");
		int count;
		counts[device] = count = (counts.TryGetValue(device, out count) ? count : 0) + 1;
		log.WriteLine(entry + " (heartbeat " + count + " from this device)");
		Write(stream, "HTTP/1.1 200 OK\r\nresult: " + count + "\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
	}

	static void Write(Stream stream, string text)
	{
		byte[] bytes = Encoding.ASCII.GetBytes(text);
		stream.Write(bytes, 0, bytes.Length);
	}
}
