/*
 * Wraps one Silverlight client HTTP request, GET or POST, and reports its outcome once through a
 * RequestDoneCallback. A one-shot timer, the response callback, a failed body write and Close all
 * race to settle the request. They share _lock and a per-request CallbackState whose Active flag
 * lets only the first of them act. With readFully the runtime buffers the whole body and GetStream
 * hands it out; otherwise Read pulls the body through a fixed internal buffer, blocking on _lock
 * until ReadDone pulses it. Call SetPostData before BeginGetResponse, and call Close when done.
 */
using System;
using System.Net;
using System.Net.Browser;
using System.Threading;
using System.IO;

namespace Silverlight.Valrito
{
    public class PelveTra
    {
        /// <summary>
        /// The callee is invoked with _lock held and receives only Success or Error; Eof and
        /// TimedOut come from Read alone.
        /// </summary>
        public delegate void RequestDoneCallback(object state, Result result);
        public enum Result {
            Success, Error, Eof, TimedOut,
        };

        private void WriteLine(string msg) {}
        private void WriteLine(string format, params object[] arg) {}

        /// <summary>
        /// Defaults to Error with Count zero, which is exactly what Read returns when the request
        /// or a read has failed.
        /// </summary>
        public class ReadResult {
            public Result Result = Result.Error;
            public int Count = 0;
        };

        /// <summary>
        /// One is created per BeginGetResponse; whichever of the timer, the response callback or
        /// the body-write failure first finds Active true clears it and is the only one to act, and
        /// Close clears it too.
        /// </summary>
        private class CallbackState {
            public HttpWebRequest Request = null;
            public bool Active = true;
        };

        /// <summary>
        /// Capacity of _buffer in streaming mode; Read resets its counters once this many bytes
        /// have been consumed.
        /// </summary>
        const int READ_BUFFER_SIZE = 2256;
        /// <summary>
        /// Milliseconds before the one-shot timer fails the request; it covers only getting the
        /// response, while later reads use Read's own timeout.
        /// </summary>
        const int REQUEST_WAIT = 4000;

        /// <summary>
        /// Lifecycle: Created, then Requesting, then Completed directly in readFully mode, or
        /// Opened alternating with ReadRequested until end of stream sets Completed; any failure
        /// sets Error and Close sets Closed.
        /// </summary>
        private enum State {
            Created, Requesting, Opened, ReadRequested, Completed, Closed,
            Error,
        };

        private State _state = State.Created;
        private CallbackState _currentCallback;

        private object _lock = new Object();

        private Uri _uri;
        private byte[] _postData;
        private string _contentType;

        private bool _readFully = true;
        private byte[] _buffer = null;
        /// <summary>
        /// _haveBytes counts bytes filled into _buffer and _readBytes counts those already copied
        /// out, so 0 &lt;= _readBytes &lt;= _haveBytes &lt;= READ_BUFFER_SIZE.
        /// </summary>
        private int _haveBytes = 0;
        private int _readBytes = 0;

        private Timer _timer;
        private RequestDoneCallback _callee;
        private object _calleeState;
        private HttpWebResponse _response = null;

        public PelveTra(Uri uri, bool readFully)
        {
            CommonConstruct(uri, readFully);
        }

        public PelveTra(Uri uri) {
            CommonConstruct(uri, true);
        }

        private void CommonConstruct(Uri uri, bool readFully) {
            _uri = uri;
            _readFully = readFully;

            // Only streaming mode needs the internal buffer; in readFully mode it stays null, and
            // Read returns Eof before touching it because the state is already Completed.
            if (!_readFully) {
                _buffer = new byte[READ_BUFFER_SIZE];
            }

            _state = State.Created;

        }

        /// <summary>
        /// Takes effect only if called before BeginGetResponse; a non-null postData switches the
        /// request to POST.
        /// </summary>
        public void SetPostData(string contentType, byte[] postData) {
            _contentType = contentType;
            _postData = postData;
        }

        // starts the web request
        // calls back the user with Result.Success if the request succeeded, and Result.Error
        // if the request failed or timed out.
        public void BeginGetResponse(RequestDoneCallback callee, object calleeState) {
            // Holding _lock for the whole setup means a response or timer that fires early waits
            // until _currentCallback and _timer are assigned.
            lock(_lock) {
                _callee = callee;
                _calleeState = calleeState;

                _state = State.Requesting;

                try {
                    HttpWebRequest request = (HttpWebRequest)WebRequestCreator.ClientHttp.Create(_uri);

                    // True makes the runtime buffer the entire body before the response callback,
                    // which is why RequestDone can go straight to Completed; false lets Read
                    // stream the body.
                    request.AllowReadStreamBuffering = _readFully;

                    _currentCallback = new CallbackState();
                    _currentCallback.Request = request;
                    // Fires once after REQUEST_WAIT ms because the period is Infinite; it carries
                    // this request's CallbackState and acts only while that object is still
                    // Active.
                    _timer = new Timer(new TimerCallback(RequestTimedout), _currentCallback, REQUEST_WAIT, Timeout.Infinite);

                    if (_postData != null) {
                        request.Method = "POST";
                        request.ContentType = _contentType;

                        // The body is written from the request-stream callback, and only after
                        // that is the response requested. The response callback receives the
                        // CallbackState captured when the request was sent, even if the timer or
                        // Close has cleared _currentCallback since. A failure while the body is
                        // sent is reported like a failed response.
                        request.BeginGetRequestStream(delegate(IAsyncResult cb) {
                            try {
                                using (Stream stream = request.EndGetRequestStream(cb)) {
                                    stream.Write(_postData, 0, _postData.Length);
                                }

                                request.BeginGetResponse(new AsyncCallback(RequestDone), cb.AsyncState);
                            } catch (Exception ex) {
                                // The lock is taken again because this callback runs on another
                                // thread after BeginGetResponse has released it.
                                lock(_lock) {
                                    CallbackState stateCallback = (CallbackState)cb.AsyncState;
                                    if (stateCallback.Active) {
                                        stateCallback.Active = false;
                                        _currentCallback = null;
                                        _timer = null;

                                        RequestFailed(ex);
                                    }
                                }
                            }
                        }, _currentCallback);

                    } else {
                        request.BeginGetResponse(new AsyncCallback(RequestDone), _currentCallback);
                    }
                } catch (Exception ex) {
                    // The timer must not report this failure a second time.
                    if (_currentCallback != null) {
                        _currentCallback.Active = false;
                        _currentCallback = null;
                    }
                    RequestFailed(ex);
                }
            } // lock
        }

        /// <summary>
        /// Timer thread entry point: if the response or Close has already cleared Active it only
        /// logs, otherwise it settles the request as an error.
        /// </summary>
        private void RequestTimedout(object stateInfo) {
            lock(_lock) {
                CallbackState stateCallback = (CallbackState)stateInfo;

                if (stateCallback.Active) {

                    WriteLine("HTTP web request timed out!");

                    stateCallback.Active = false;
                    _currentCallback = null;
                    _timer = null;

                    RequestFailed(new TimeoutException());
                } else {
                    WriteLine("Timer callback received on inactive timer! Ignoring");
                }
            }
        }

        /// <summary>
        /// EndGetResponse is called even for an inactive request, so a response arriving after a
        /// timeout or Close can still be closed in the else branch.
        /// </summary>
        private void RequestDone(IAsyncResult result)
        {
            lock(_lock) {
                CallbackState stateCallback = (CallbackState)result.AsyncState;

                HttpWebResponse response = null;
                Exception exception = null;

                try {
                    // Exceptions thrown here are held in exception and reported only if this
                    // request is still active.
                    response = (HttpWebResponse)stateCallback.Request.EndGetResponse(result);
                    WriteLine("Got response callback. Active={0}, uri={1}, status={2}", stateCallback.Active, _uri.ToString(), response.StatusDescription);
                } catch(Exception e) {
                    exception = e;
                }

                if (stateCallback.Active) {
                    stateCallback.Active = false;
                    _currentCallback = null;
                    _timer = null;

                    if (exception == null) {

                        _state = State.Opened;
                        _response = response;
                        // For example, with readFully true, a successful response moves the state
                        // Requesting, then Opened, then Completed at once, so GetStream works
                        // inside the callee.
                        if (_readFully) {
                            _state = State.Completed;
                        }

                        // Close sets _callee to null, so nothing is reported after Close.
                        if (_callee != null) {
                            _callee(_calleeState, Result.Success);
                        }
                    } else {
                        RequestFailed(exception);
                    }
                }  else {
                    // if this was a successful request, then we need to close the stream.
                    if (exception == null) {
                        try {
                            if (response.GetResponseStream() != null) {
                                response.GetResponseStream().Close();
                            }

                            response.Close();
                        } catch(Exception e) {
                            WriteLine("Error while trying to close unwanted stream: {0}", e.ToString());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Takes no lock; valid only in readFully mode in state Completed, and because Close sets
        /// Closed, calling it after Close throws.
        /// </summary>
        public Stream GetStream() {
            if (!_readFully) {
                throw new InvalidOperationException("GetStream only works if _readFully is true");
            }

            if (_state != State.Completed) {
                throw new InvalidOperationException("get stream can only be called on a successfully completed request");
            }

            return _response.GetResponseStream();
        }

        /// <summary>
        /// Caller must hold _lock. Setting Error makes every later Read return the default Error
        /// result.
        /// </summary>
        private void RequestFailed(Exception e) {
            _state = State.Error;
            
            WriteLine("Request failed due to error {0}", e.ToString());

            if (_callee != null) {
                _callee(_calleeState, Result.Error);
            }
        }

        // start a a read on buffered data
        private void StartRead() {
            // Reached only from Read, with _lock held and all buffered bytes consumed.
            if (_state != State.Opened) {
                throw new InvalidOperationException("Can't read!");
            }

            try {
                // The state changes before BeginRead so that ReadDone, which accepts only
                // ReadRequested, is not dropped if the read completes before BeginRead returns.
                _state = State.ReadRequested;
                
                // Fills the free tail of _buffer: with _haveBytes at 1000 it reads at most 1256
                // bytes, at offset 1000.
                _response.GetResponseStream().BeginRead(_buffer, _haveBytes, READ_BUFFER_SIZE - _haveBytes, new AsyncCallback(ReadDone), null);
            } catch (Exception ex) {
                ReadFailed(ex);
            }
        }

        private void ReadDone(IAsyncResult result) {
            lock(_lock) {
                // Any other state, such as Closed after Close, makes the result be ignored.
                if (_state == State.ReadRequested) {
                    try {
                        int count = _response.GetResponseStream().EndRead(result);

                        // Zero bytes means end of stream; Completed then makes Read answer Eof
                        // once the buffered bytes are drained.
                        if (count == 0) {
                            WriteLine("Hit end of request");
                            _state = State.Completed;
                        } else {
                            _haveBytes += count;
                            _state = State.Opened;
                        }

                        // This wakes any Read blocked in Monitor.Wait. The pulse happens on end of
                        // stream as well as on data, and on a failed read, so the waiter sees the
                        // error at once.
                        Monitor.PulseAll(_lock);
                    } catch(Exception ex) {
                        ReadFailed(ex);
                        Monitor.PulseAll(_lock);
                    }
                } else {
                    WriteLine("Read done callback received in bad state!");
                }
            } //lock
        }

        /// <summary>
        /// Unlike RequestFailed it does not call the callee; the failure surfaces as an Error
        /// result from Read.
        /// </summary>
        private void ReadFailed(Exception e) {
            _state = State.Error;
            WriteLine("Read failed with error: {0}", e.ToString());
        }

        //
        // read the next count bytes from the underlying request, or until end of file
        //
        // This call is similar to the the Stream.BeginRead call, but different in one import way--
        // when no data is buffered it waits up to timeout milliseconds for data to arrive. This means
        // that you cannot use this method to check to see if a read would succeed without blocking,
        // or as a non-blocking poll.
        //
        public ReadResult Read(byte[] buffer, int offset, int count, int timeout) {
            lock (_lock) {
                ReadResult result = new ReadResult();

                // A failed request or read yields Result.Error with Count zero.
                if (_state == State.Error) {
                    return result;
                }

                if (_state == State.Created || _state == State.Requesting) {
                    throw new InvalidOperationException("Trying to read before opening");
                }

                // Only an empty buffer triggers a network read; otherwise the buffered bytes are
                // served at once without waiting.
                if (_readBytes == _haveBytes) {
                    if (_state == State.Completed) {
                        result.Result = Result.Eof;
                        return result;
                    }

                    if (_state == State.Opened) {
                        StartRead();
                    }

                    // This also covers a read still outstanding from an earlier call that timed
                    // out: no second BeginRead is issued, and the call just waits again.
                    if (_state == State.ReadRequested) {
                        // Wait releases _lock so ReadDone can take it, and returns on its pulse or
                        // after timeout ms.
                        Monitor.Wait(_lock, timeout);
                    }
                }

                // check to see if there was an error while trying to read...
                if (_state == State.Error) {
                    return result;
                }

                // if we had no more bytes to read, and we were still waiting for data...
                // then we timed out!
                if (_readBytes == _haveBytes) {
                    // After Close the state is Closed, so an empty buffer gives TimedOut at once,
                    // without waiting.
                    if (_state != State.Completed) {
                        result.Result = Result.TimedOut;
                    } else {
                        result.Result = Result.Eof;
                    }

                    return result;
                }

                // Copies at most count bytes: with 600 buffered and count 1000, Count is 600; with
                // 1000 buffered and count 600, Count is 600 and 400 remain.
                if ((_haveBytes - _readBytes) > count) {
                    result.Count = count;
                } else {
                    result.Count = (_haveBytes - _readBytes);
                }
                
                Buffer.BlockCopy(_buffer, _readBytes, buffer, offset, result.Count);
                _readBytes += result.Count;
                result.Result = Result.Success;

                // Rewinds only when the whole buffer has been consumed; a partly used buffer keeps
                // its position, and the next StartRead appends after _haveBytes.
                if (_readBytes == READ_BUFFER_SIZE) {
                    _readBytes = 0;
                    _haveBytes = 0;
                }

                return result;
            }
        }

        // close the connection...
        public void Close() {
            // Marking the pending callback inactive makes RequestDone close a late response and
            // the timer ignore a late firing. Clearing _callee stops further notifications, and a
            // second Close does nothing.
            lock(_lock) {
                if (_state != State.Closed) {
                    if (_currentCallback != null) {
                        _currentCallback.Active = false;
                        _currentCallback = null;
                    }

                    if (_response != null) {
                        if (_response.GetResponseStream() != null) {
                            _response.GetResponseStream().Close();
                        }

                        _response.Close();
                        _response = null;
                    }

                    _callee = null;
                    _state = State.Closed;
                }
            }
        }
    }
}
