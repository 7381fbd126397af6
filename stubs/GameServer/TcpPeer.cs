// Stand-in for the game's servers, not the real one: the TCP side, one client at a time.
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
	/// <summary>
	/// Listens on 127.0.0.1 and keeps one client: a new connection takes the place of the current
	/// one. Every line a client sends is printed as "&lt; line" and queued for the script.
	/// </summary>
	internal class TcpPeer
	{
		private static readonly UTF8Encoding utf8 = new UTF8Encoding(false);

		private readonly object sync = new object();
		private TcpListener listener;
		private TcpClient client;
		private Queue<string> received = new Queue<string>();

		public TcpPeer(int port)
		{
			listener = new TcpListener(IPAddress.Loopback, port);
		}

		public void Start()
		{
			listener.Start();
			Thread th = new Thread(AcceptLoop);
			th.IsBackground = true;
			th.Start();
		}

		private void AcceptLoop()
		{
			while (true)
			{
				TcpClient c = listener.AcceptTcpClient();
				c.NoDelay = true;
				TcpClient old;
				lock (sync)
				{
					old = client;
					client = c;
					Monitor.PulseAll(sync);
				}
				if (old != null)
				{
					old.Close();
				}
				Program.Print("# client connected");
				Thread th = new Thread(() => ReadLoop(c));
				th.IsBackground = true;
				th.Start();
			}
		}

		private void ReadLoop(TcpClient c)
		{
			try
			{
				StreamReader reader = new StreamReader(c.GetStream(), utf8, false);
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					Program.Print("< " + line);
					lock (sync)
					{
						if (client == c)
						{
							received.Enqueue(line);
							Monitor.PulseAll(sync);
						}
					}
				}
			}
			catch
			{
			}
			bool current;
			lock (sync)
			{
				current = client == c;
				if (current)
				{
					client = null;
				}
			}
			c.Close();
			if (current)
			{
				Program.Print("# client closed");
			}
		}

		/// <summary>Waits for a client line starting with prefix; earlier lines are passed over.</summary>
		public void WaitFor(string prefix)
		{
			lock (sync)
			{
				while (true)
				{
					while (received.Count == 0)
					{
						Monitor.Wait(sync);
					}
					if (received.Dequeue().StartsWith(prefix))
					{
						return;
					}
				}
			}
		}

		/// <summary>Sends one line, waiting for a client if there is none.</summary>
		public void Send(string line)
		{
			TcpClient c;
			lock (sync)
			{
				while (client == null)
				{
					Monitor.Wait(sync);
				}
				c = client;
			}
			try
			{
				byte[] bts = utf8.GetBytes(line + "\n");
				c.GetStream().Write(bts, 0, bts.Length);
				Program.Print("> " + line);
			}
			catch
			{
				Program.Print("# could not send: " + line);
			}
		}

		/// <summary>Closes the client's connection; lines it sent and nobody waited for are dropped.</summary>
		public void CloseClient()
		{
			TcpClient c;
			lock (sync)
			{
				c = client;
				client = null;
				received.Clear();
			}
			if (c != null)
			{
				c.Close();
				Program.Print("# closed the client");
			}
		}
	}
}
