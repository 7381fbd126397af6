// Stand-in for the game's servers, not the real one: a scripted peer on TCP for the client
// library, and the bank, exchange and recharge pages on HTTP, on in-memory accounts.
using System;
using System.IO;
using System.Text;
using System.Threading;

namespace GameServer
{
	/// <summary>
	/// gameserver [--port N] [--web N] [--script FILE] [--beans N] [--crabs N]
	/// Runs the script (from FILE, else typed on stdin), then keeps serving until stopped.
	/// </summary>
	internal static class Program
	{
		private static readonly object outlock = new object();

		/// <summary>Prints one line; the separator char shows as \2.</summary>
		internal static void Print(string line)
		{
			lock (outlock)
			{
				Console.WriteLine(line.Replace("\u0002", "\\2"));
			}
		}

		private static int Main(string[] args)
		{
			int port = 8587;
			int web = 0;
			string script = null;
			int beans = 10000;
			int crabs = 1000;
			try
			{
				for (int i = 0; i < args.Length; i++)
				{
					switch (args[i])
					{
					case "--port":
						port = int.Parse(args[++i]);
						break;
					case "--web":
						web = int.Parse(args[++i]);
						break;
					case "--script":
						script = args[++i];
						break;
					case "--beans":
						beans = int.Parse(args[++i]);
						break;
					case "--crabs":
						crabs = int.Parse(args[++i]);
						break;
					default:
						throw new ArgumentException(args[i]);
					}
				}
			}
			catch (Exception)
			{
				Console.Error.WriteLine("usage: GameServer [--port N] [--web N] [--script FILE] [--beans N] [--crabs N]");
				return 2;
			}

			Console.OutputEncoding = new UTF8Encoding(false);
			Console.InputEncoding = new UTF8Encoding(false);

			TcpPeer peer = new TcpPeer(port);
			peer.Start();
			Print("# game server stand-in on 127.0.0.1:" + port);
			if (web > 0)
			{
				WebPages pages = new WebPages(web, beans, crabs);
				pages.Start();
				Print("# web pages on http://127.0.0.1:" + web + "/");
			}

			TextReader input = script != null ? new StreamReader(script, Encoding.UTF8) : Console.In;
			Runner runner = new Runner(peer);
			string line;
			while ((line = input.ReadLine()) != null)
			{
				runner.Step(line);
			}
			Print("# script done; serving until stopped");
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}

	/// <summary>
	/// Runs script lines: "&lt; PREFIX" waits for a client line starting with PREFIX, "&gt; LINE"
	/// sends LINE, "!" closes the client's connection, "#" is a comment; "\2" stands for the
	/// separator char.
	/// </summary>
	internal class Runner
	{
		private TcpPeer peer;

		public Runner(TcpPeer peer)
		{
			this.peer = peer;
		}

		public void Step(string raw)
		{
			string line = raw.TrimEnd('\r');
			if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
			{
				return;
			}
			line = line.Replace("\\2", "\u0002");
			char op = line.TrimStart()[0];
			string arg = line.TrimStart().Substring(1);
			if (arg.StartsWith(" "))
			{
				arg = arg.Substring(1);
			}
			switch (op)
			{
			case '<':
				peer.WaitFor(arg);
				break;
			case '>':
				peer.Send(arg);
				break;
			case '!':
				peer.CloseClient();
				break;
			default:
				Program.Print("# ? " + raw);
				break;
			}
		}
	}
}
