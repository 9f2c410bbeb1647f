/*
 * Turns the command line into one request note, sends it through a DirectorProxy and blocks until
 * the proxy calls gotResponseToClient on a Program instance, then prints the reply. The static
 * Main keeps its state on that instance, which is why Program is also the listener. The exit code
 * is 2 for a usage error, 1 when the reply is null or its type is "timedOut", and 0 otherwise.
 */
using System;
using System.Threading;
using IxdaVo;

namespace DirectorClient
{
	/// <summary>
	/// Sends one note to the Director and prints its reply:
	/// DirectorClient &lt;directorUrl&gt; &lt;type&gt; [name=value ...] [--personal]
	/// </summary>
	public class Program : IResponseListener
	{
		private readonly ManualResetEvent _replied = new ManualResetEvent(false);
		private Note _reply;

		public void gotResponseToClient(UInt32 requestId, Note response)
		{
			// The reply is stored before the event is set, so Main finds it as soon as WaitOne
			// returns.
			_reply = response;
			_replied.Set();
		}

		public static int Main(string[] args)
		{
			if (args.Length < 2)
			{
				Console.Error.WriteLine("usage: DirectorClient <directorUrl> <type> [name=value ...] [--personal]");
				return 2;
			}
			Note request = new Note(args[1]);
			bool isPersonal = false;
			for (int i = 2; i < args.Length; i++)
			{
				// The check eq > 0 rejects an empty name such as "=x", and the split is at the
				// first '=': "a=b=c" gives the name "a" and the value "b=c".
				int eq = args[i].IndexOf('=');
				if (args[i] == "--personal")
					isPersonal = true;
				else if (eq > 0)
					request.add(args[i].Substring(0, eq), args[i].Substring(eq + 1));
				else
				{
					Console.Error.WriteLine("not name=value: " + args[i]);
					return 2;
				}
			}

			Program listener = new Program();
			DirectorProxy proxy = new DirectorProxy(args[0]);
			proxy.setResponseListener(listener);
			proxy.sendRequestFromClient(request, 30, 1, isPersonal);
			// The wait has no timeout, so the program stays here until the proxy calls back.
			listener._replied.WaitOne();

			if (listener._reply == null)
			{
				Console.WriteLine("the Director's reply could not be read");
				return 1;
			}
			Console.WriteLine(listener._reply.ToString());
			return listener._reply.getType() == "timedOut" ? 1 : 0;
		}
	}
}
