// Stand-in for the game's licence web service (/ws/activate.php, /ws/verify.php), which can't be had.
// It always refuses: every licence request gets "NOK_NOLICENCE". Nothing here makes a key, licence or device id.
// Usage: LicenceService [port]   (default 8088, listens on 127.0.0.1). Point the game at it with http_proxy.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

static class Program
{
	static int Main(string[] args)
	{
		int iPort = args.Length > 0 ? int.Parse(args[0]) : 8088;
		var cts = new CancellationTokenSource();
		Console.CancelKeyPress += (s, e) => { e.Cancel = true; cts.Cancel(); };
		using var sigTerm = PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; cts.Cancel(); });

		var listener = new TcpListener(IPAddress.Loopback, iPort);
		listener.Start();
		Console.WriteLine("LicenceService listening on 127.0.0.1:" + iPort);
		try
		{
			while (true)
			{
				TcpClient client = listener.AcceptTcpClientAsync(cts.Token).AsTask().GetAwaiter().GetResult();
				Task.Run(() => Handle(client));
			}
		}
		catch (OperationCanceledException) { }
		finally { listener.Stop(); }
		Console.WriteLine("LicenceService stopped");
		return 0;
	}

	//----------------------------------------------------------------
	static void Handle(TcpClient client)
	{
		using (client)
		{
			try
			{
				NetworkStream stream = client.GetStream();
				// Latin1: one char per byte, so Content-Length counts chars too
				var reader = new StreamReader(stream, Encoding.Latin1, false);
				string sRequestLine = reader.ReadLine();
				if (string.IsNullOrEmpty(sRequestLine)) return;
				string[] parts = sRequestLine.Split(' ');
				if (parts.Length < 2) return;
				string sMethod = parts[0], sTarget = parts[1];

				string sHost = "", sLine;
				int iLength = 0;
				while (!string.IsNullOrEmpty(sLine = reader.ReadLine()))
				{
					int i = sLine.IndexOf(':');
					if (i < 0) continue;
					string sName = sLine.Substring(0, i).Trim(), sValue = sLine.Substring(i + 1).Trim();
					if (sName.Equals("Host", StringComparison.OrdinalIgnoreCase)) sHost = sValue;
					else if (sName.Equals("Content-Length", StringComparison.OrdinalIgnoreCase)) iLength = int.Parse(sValue);
				}
				if (iLength > 0) reader.ReadBlock(new char[iLength], 0, iLength); // form body: ignored

				// proxy form "http://host/path?q" or origin form "/path?q"
				string sPath = sTarget;
				if (!sTarget.StartsWith("/") && Uri.TryCreate(sTarget, UriKind.Absolute, out Uri uri))
				{
					sHost = uri.Authority;
					sPath = uri.AbsolutePath;
				}
				int iQuery = sPath.IndexOf('?');
				if (iQuery >= 0) sPath = sPath.Substring(0, iQuery);
				Console.WriteLine(sMethod + " " + sHost + " " + sPath);

				bool bKnown = sPath == "/ws/activate.php" || sPath == "/ws/verify.php";
				byte[] body = Encoding.ASCII.GetBytes(bKnown ? "NOK_NOLICENCE" : "Not Found");
				string sHead = "HTTP/1.1 " + (bKnown ? "200 OK" : "404 Not Found") + "\r\n" +
					"Content-Type: text/plain\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
				byte[] head = Encoding.ASCII.GetBytes(sHead);
				stream.Write(head, 0, head.Length);
				stream.Write(body, 0, body.Length);
			}
			catch (Exception e) when (e is IOException || e is SocketException || e is FormatException) { }
		}
	}
}
