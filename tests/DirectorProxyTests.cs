/*
 * Tests DirectorProxy against a DirectorServer started on a free loopback port for each test
 * instance, and against raw TCP peers that write fixed HTTP replies. The test class is itself the
 * proxy's response listener: Send registers it, sends the request, and then blocks for up to 20
 * seconds on a one-shot TaskCompletionSource that gotResponseToClient completes with the request
 * id and the reply Note. xUnit creates a new instance for each test, so each test gets its own
 * server and its own reply slot. Dispose stops that server.
 */
using System;
using System.Threading.Tasks;
using Director;
using IxdaVo;
using Xunit;

namespace Tests
{
    public class DirectorProxyTests : IDisposable, IResponseListener
    {
        private readonly string _url;
        private readonly DirectorServer _director;
        /// <summary>
        /// Completed once, by the listener callback; a proxy that answers the same request twice
        /// fails the assertion in that callback.
        /// </summary>
        private readonly TaskCompletionSource<Tuple<uint, Note>> _reply = new TaskCompletionSource<Tuple<uint, Note>>();

        public DirectorProxyTests()
        {
            _director = Loopback.StartDirector(out _url);
        }

        public void Dispose()
        {
            _director.Stop();
        }

        /// <summary>
        /// TrySetResult returns false when a reply already arrived for this instance, which the
        /// assertion reports as a second reply.
        /// </summary>
        void IResponseListener.gotResponseToClient(uint requestId, Note response)
        {
            Assert.True(_reply.TrySetResult(Tuple.Create(requestId, response)), "a second reply");
        }

        private Note Send(DirectorProxy proxy, Note request, uint requestId, bool isPersonal)
        {
            proxy.setResponseListener(this);
            // sendRequestFromClient must accept the request at once; the reply arrives later
            // through the listener, and its request id must equal the one sent.
            Assert.True(proxy.sendRequestFromClient(request, 30, requestId, isPersonal));
            Assert.True(_reply.Task.Wait(20000), "no reply");
            Assert.Equal(requestId, _reply.Task.Result.Item1);
            return _reply.Task.Result.Item2;
        }

        private static Note Greeting()
        {
            var request = new Note("greet");
            request.add("who", "world");
            request.add("n", 3);
            return request;
        }

        [Fact]
        public void GetAtTheCachingUrlComesBackWithFormatAndCallbackId()
        {
            // The base URL refuses connections, so a reply can only come from the server at
            // CachingUrl, which shows that a non-personal request goes to the caching URL.
            var proxy = new DirectorProxy(Loopback.ClosedUrl());
            proxy.CachingUrl = _url;

            Note reply = Send(proxy, Greeting(), 7, false);

            Assert.Equal("greet", reply.getType());
            Assert.Equal("world", reply.getString("who", 0));
            Assert.Equal(3, reply.getInt("n", 0));
            Assert.Equal("application/x-valrito-bin-note", reply.getString("format", 0));
            Assert.Equal(7, reply.getInt("responseCallbackId", 0));
        }

        [Fact]
        public void PersonalRequestIsPostedToTheBaseUrlWithItsOwnFormat()
        {
            // Here the caching URL is the closed one, so any reply proves the personal request
            // went to the base URL.
            var proxy = new DirectorProxy(_url);
            proxy.CachingUrl = Loopback.ClosedUrl();
            Note request = Greeting();
            request.add("format", "text/plain");

            Note reply = Send(proxy, request, 8, true);

            Assert.Equal("world", reply.getString("who", 0));
            // A single-element array shows the proxy kept the caller's format and added none of
            // its own beside it.
            Assert.Equal(new[] { "text/plain" }, reply.getStrings("format"));
            Assert.Equal(8, reply.getInt("responseCallbackId", 0));
        }

        [Fact]
        public void UnreadableReplyReachesTheListenerAsNull()
        {
            var server = Loopback.Listen();
            var proxy = new DirectorProxy(Loopback.Url(server));
            // The peer sends a 200 status whose three-byte body is not a readable Note; the proxy
            // must still call the listener, passing null.
            Task.Run(delegate {
                var peer = Loopback.AcceptRequest(server);
                Loopback.Write(peer, "HTTP/1.1 200 OK\r\nContent-Length: 3\r\nConnection: close\r\n\r\nbad");
                peer.Close();
            });

            Assert.Null(Send(proxy, Greeting(), 9, false));
            server.Stop();
        }

        [Fact]
        public void FailuresEndAfterTheRetriesInATimedOutNote()
        {
            var server = Loopback.Listen();
            int attempts = 0;
            // Every connection gets a 500 with an empty body; the loop ends only when server.Stop
            // makes the accept fail.
            Task.Run(delegate {
                while (true)
                {
                    var peer = Loopback.AcceptRequest(server);
                    attempts++;
                    Loopback.Write(peer, "HTTP/1.1 500 Internal Server Error\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                    peer.Close();
                }
            });
            var proxy = new DirectorProxy(Loopback.Url(server));

            Note reply = Send(proxy, Greeting(), 10, false);

            Assert.Equal(new Note("timedOut"), reply);
            // Four connections means the first attempt plus three retries before the proxy gives
            // up and reports a timedOut note.
            Assert.Equal(4, attempts);
            server.Stop();
        }
    }
}
