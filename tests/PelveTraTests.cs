/*
 * Tests PelveTra, an HTTP request with a callback-based BeginGetResponse and timed reads, against
 * a DirectorServer on a free loopback port and against raw TCP peers. Begin turns the callback
 * into a Task, and Wait bounds it at 15 seconds. With the one-argument constructor the whole body
 * is available through GetStream once the callback reports Success. With false as the second
 * argument GetStream throws, and the body comes through Read, which returns a Result and a byte
 * count: TimedOut when no data has arrived yet, Eof at the end, and Error after a failed request.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Director;
using IxdaVo;
using Silverlight.Valrito;
using Xunit;

namespace Tests
{
    public class PelveTraTests : IDisposable
    {
        private readonly string _url;
        private readonly DirectorServer _director;

        public PelveTraTests()
        {
            _director = Loopback.StartDirector(out _url);
        }

        public void Dispose()
        {
            _director.Stop();
        }

        private static Task<PelveTra.Result> Begin(PelveTra request)
        {
            var done = new TaskCompletionSource<PelveTra.Result>();
            // TrySetResult ignores any later callback, so only the first result counts.
            request.BeginGetResponse(delegate(object state, PelveTra.Result result) { done.TrySetResult(result); }, null);
            return done.Task;
        }

        private static PelveTra.Result Wait(Task<PelveTra.Result> result)
        {
            Assert.True(result.Wait(15000), "no callback");
            return result.Result;
        }

        [Fact]
        public void GetReadsTheWholeBody()
        {
            // The reply body must be the binary form of the Note that this path encodes, as the
            // assertion on it shows.
            var request = new PelveTra(new Uri(_url + "_type/hi/k/v"));

            Assert.Equal(PelveTra.Result.Success, Wait(Begin(request)));

            Note reply = NoteBinary.fromStream(request.GetStream());
            Assert.Equal(NoteUrlPath.fromString("_type/hi/k/v"), reply);
            // GetStream has already consumed the whole body, so the next Read reports Eof.
            Assert.Equal(PelveTra.Result.Eof, request.Read(new byte[10], 0, 10, 100).Result);
            request.Close();
        }

        [Fact]
        public void PostSendsItsBody()
        {
            var note = new Note("posted");
            // A 3000-character value makes the posted body a few thousand bytes, and the reply
            // must carry the same note back.
            note.add("body", new string('x', 3000));
            var ms = new MemoryStream();
            NoteBinary.toStream(note, ms);
            var request = new PelveTra(new Uri(_url));
            request.SetPostData("application/x-valrito-bin-note", ms.ToArray());

            Assert.Equal(PelveTra.Result.Success, Wait(Begin(request)));

            Assert.Equal(note, NoteBinary.fromStream(request.GetStream()));
            request.Close();
        }

        [Fact]
        public void ChunkedReadsTimeOutThenDeliverUntilEof()
        {
            byte[] body = Enumerable.Range(0, 5000).Select(i => (byte)(i * 7)).ToArray();
            TcpListener server = Loopback.Listen();
            // false leaves the body on the socket, to be pulled through Read.
            var request = new PelveTra(new Uri(Loopback.Url(server)), false);
            Task<PelveTra.Result> opened = Begin(request);
            NetworkStream peer = Loopback.AcceptRequest(server);
            // Only the head is sent, with chunked encoding and no chunk yet, so the request can
            // succeed while no body bytes exist.
            Loopback.Write(peer, "HTTP/1.1 200 OK\r\nTransfer-Encoding: chunked\r\n\r\n");

            Assert.Equal(PelveTra.Result.Success, Wait(opened));
            Assert.Throws<InvalidOperationException>(() => request.GetStream());
            var buffer = new byte[body.Length + 1000];
            // With nothing sent yet, a 200 ms wait ends TimedOut with a count of 0, and the same
            // request can still be read from afterward.
            PelveTra.ReadResult first = request.Read(buffer, 0, 1000, 200);
            Assert.Equal(PelveTra.Result.TimedOut, first.Result);
            Assert.Equal(0, first.Count);

            // One chunk: its size in hex (5000 is "1388"), then the bytes, then the zero-size
            // chunk that ends the body.
            Loopback.Write(peer, body.Length.ToString("x") + "\r\n");
            peer.Write(body, 0, body.Length);
            Loopback.Write(peer, "\r\n0\r\n\r\n");
            int have = 0;
            PelveTra.ReadResult read;
            // Each Success copies between 1 and 1000 bytes to buffer at offset have, so 5000 bytes
            // take at least five reads; the loop stops at the first other result, which must be
            // Eof.
            while ((read = request.Read(buffer, have, 1000, 10000)).Result == PelveTra.Result.Success)
            {
                Assert.InRange(read.Count, 1, 1000);
                have += read.Count;
            }

            Assert.Equal(PelveTra.Result.Eof, read.Result);
            Assert.Equal(body, buffer.Take(have));
            request.Close();
            // After Close, Read reports TimedOut instead of throwing.
            Assert.Equal(PelveTra.Result.TimedOut, request.Read(buffer, 0, 10, 10000).Result);
            server.Stop();
        }

        [Fact]
        public void ReadBeforeTheRequestThrows()
        {
            var request = new PelveTra(new Uri(_url), false);
            // Both Read and GetStream need BeginGetResponse to have been called first.
            Assert.Throws<InvalidOperationException>(() => request.Read(new byte[10], 0, 10, 100));
            Assert.Throws<InvalidOperationException>(() => new PelveTra(new Uri(_url)).GetStream());
        }

        [Fact]
        public void RefusedConnectionReportsError()
        {
            var request = new PelveTra(new Uri(Loopback.ClosedUrl()), false);

            Assert.Equal(PelveTra.Result.Error, Wait(Begin(request)));

            // After a failed request, Read reports Error with 0 bytes.
            PelveTra.ReadResult read = request.Read(new byte[10], 0, 10, 100);
            Assert.Equal(PelveTra.Result.Error, read.Result);
            Assert.Equal(0, read.Count);
        }

        [Fact]
        public void PostClosedBeforeItsBodyIsSentFaultsNowhere()
        {
            var faults = new List<Exception>();
            EventHandler<UnobservedTaskExceptionEventArgs> record = delegate(object sender, UnobservedTaskExceptionEventArgs e)
            {
                // Only exceptions whose text mentions PelveTra are recorded, so faults left behind
                // by unrelated tasks don't fail this test.
                if (e.Exception.ToString().Contains(nameof(PelveTra))) lock (faults) faults.Add(e.Exception);
            };
            TaskScheduler.UnobservedTaskException += record;
            for (int i = 0; i < 5; i++)
            {
                var request = new PelveTra(new Uri(Loopback.ClosedUrl()));
                request.SetPostData("application/x-valrito-bin-note", new byte[] { 1, 2, 3 });
                // With no callback and an immediate Close, the post races a refused connection;
                // five rounds give that race more chances to show up.
                request.BeginGetResponse(null, null);
                request.Close();
            }

            // Sleeping, then collecting and running finalizers, lets unobserved task exceptions
            // reach the event before the handler is removed.
            Thread.Sleep(1000);
            GC.Collect();
            GC.WaitForPendingFinalizers();
            TaskScheduler.UnobservedTaskException -= record;

            Assert.Empty(faults);
        }

        [Fact]
        public void NoResponseWithinTheRequestWaitReportsError()
        {
            // The listener accepts connections but nothing ever replies, so the request can only
            // end through PelveTra's own wait, which the 3500–10000 ms range bounds.
            TcpListener silent = Loopback.Listen();
            var request = new PelveTra(new Uri(Loopback.Url(silent)));
            Stopwatch clock = Stopwatch.StartNew();

            Assert.Equal(PelveTra.Result.Error, Wait(Begin(request)));

            Assert.InRange(clock.ElapsedMilliseconds, 3500, 10000);
            request.Close();
            silent.Stop();
        }
    }
}
