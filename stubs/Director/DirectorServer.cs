// Stand-in for the Director server, the backend that answers notes. It listens on loopback only
// and answers each request with the note that it decoded from it (an echo), as a binary note:
// a GET's path after the prefix is a note in URL-path form, a POST's body is a binary note.
// A request that it cannot decode gets 400.
using System;
using System.IO;
using System.Net;
using System.Threading;
using IxdaVo;

namespace Director
{
	public class DirectorServer
	{
		private readonly HttpListener _listener = new HttpListener();
		private readonly string _path;

		public DirectorServer(string prefix)
		{
			Uri uri = new Uri(prefix);
			if (!uri.IsLoopback)
				throw new ArgumentException("the Director stand-in listens on loopback only, not on " + prefix);
			_path = uri.AbsolutePath;
			_listener.Prefixes.Add(prefix);
		}

		public void Start()
		{
			_listener.Start();
			new Thread(delegate() {
				while (true)
				{
					HttpListenerContext context;
					try
					{
						context = _listener.GetContext();
					}
					catch (Exception)
					{
						return;	// stopped
					}
					ThreadPool.QueueUserWorkItem(delegate { answer(context); });
				}
			}) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			_listener.Close();
		}

		private void answer(HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			HttpListenerResponse response = context.Response;
			MemoryStream body = new MemoryStream();
			try
			{
				Note note;
				if (request.HttpMethod == "POST")
					note = NoteBinary.fromStream(request.InputStream);
				else
					note = NoteUrlPath.fromString(request.RawUrl.Substring(_path.Length));
				NoteBinary.toStream(note, body);
				response.ContentType = "application/x-valrito-bin-note";
			}
			catch (Exception)
			{
				response.StatusCode = 400;
			}
			try
			{
				response.ContentLength64 = body.Length;
				response.OutputStream.Write(body.GetBuffer(), 0, (int)body.Length);
				response.Close();
			}
			catch (HttpListenerException)
			{
				response.Abort();	// the client went away
			}
		}

		public static int Main(string[] args)
		{
			if (args.Length != 1)
			{
				Console.Error.WriteLine("usage: Director <http prefix on loopback, e.g. http://127.0.0.1:8080/>");
				return 2;
			}
			new DirectorServer(args[0]).Start();
			Console.WriteLine("Director stand-in listening on " + args[0] + " (Ctrl+C stops it)");
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}
}
