using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Director;

namespace Tests
{
    /// <summary>
    /// Loopback peers for the tests: free ports, the Director stand-in, and raw TCP servers whose
    /// bytes the test writes itself.
    /// </summary>
    static class Loopback
    {
        public static TcpListener Listen()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            return listener;
        }

        public static string Url(TcpListener listener)
        {
            return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
        }

        /// <summary>a URL on which nothing listens, so connections are refused</summary>
        public static string ClosedUrl()
        {
            TcpListener listener = Listen();
            string url = Url(listener);
            listener.Stop();
            return url;
        }

        public static DirectorServer StartDirector(out string url)
        {
            url = ClosedUrl();
            var director = new DirectorServer(url);
            director.Start();
            return director;
        }

        /// <summary>accepts one connection and reads the request's head</summary>
        public static NetworkStream AcceptRequest(TcpListener listener)
        {
            NetworkStream stream = listener.AcceptTcpClient().GetStream();
            var head = new StringBuilder();
            while (!head.ToString().EndsWith("\r\n\r\n"))
                head.Append((char)stream.ReadByte());
            return stream;
        }

        public static void Write(NetworkStream stream, string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
