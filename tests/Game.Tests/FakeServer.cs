using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>
/// Plays the game server's part in a test: a listener on 127.0.0.1 that takes one client at a
/// time, queues the lines it sends and writes lines back.
/// </summary>
public sealed class FakeServer : IDisposable
{
	public const char SEP = GameSdkConfig.SEPARAT_CHAR;
	private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
	private readonly BlockingCollection<string> lines = new BlockingCollection<string>();
	private TcpClient client;
	private StreamWriter writer;
	public int Connections;

	public FakeServer()
	{
		listener.Start();
		new Thread(Accept) { IsBackground = true }.Start();
	}

	public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

	private void Accept()
	{
		try
		{
			while (true)
			{
				TcpClient c = listener.AcceptTcpClient();
				var reader = new StreamReader(c.GetStream(), new UTF8Encoding(false));
				lock (this)
				{
					client = c;
					writer = new StreamWriter(c.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
					Connections++;
				}
				new Thread(() =>
				{
					try
					{
						string line;
						while ((line = reader.ReadLine()) != null)
						{
							lines.Add(line);
						}
					}
					catch (Exception)
					{
					}
				}) { IsBackground = true }.Start();
			}
		}
		catch (Exception)
		{
		}
	}

	/// <summary>The next line the client sent that starts with prefix, running frames while waiting.</summary>
	public string Expect(string prefix, double seconds = 10)
	{
		DateTime end = DateTime.Now.AddSeconds(seconds);
		while (DateTime.Now < end)
		{
			Game.Frames(0.05);
			string line;
			while (lines.TryTake(out line))
			{
				if (line.StartsWith(prefix))
				{
					return line;
				}
			}
		}
		throw new TimeoutException("no client line starting with " + prefix);
	}

	public void Send(string line)
	{
		DateTime end = DateTime.Now.AddSeconds(10);
		while (writer == null && DateTime.Now < end)
		{
			Thread.Sleep(10);
		}
		lock (this)
		{
			writer.WriteLine(line);
		}
	}

	/// <summary>Closes the client's connection, as a network loss would.</summary>
	public void Drop()
	{
		lock (this)
		{
			client.Close();
			writer = null;
		}
	}

	public void Dispose()
	{
		listener.Stop();
		lock (this)
		{
			client?.Close();
		}
	}
}
