/*
 * Sends Note requests asynchronously over HTTP through PelveTra and hands each result to a single
 * response listener. sendRequestFromClient builds the URI and optional body, then stores the
 * request id, the PelveTra request and a retry counter in a ReqState that travels through the
 * callback. requestComplete decodes a successful reply, retries failures, and finally reports a
 * "timedOut" note. setResponseListener has to be called before any reply arrives.
 */
using System;
using System.IO;

using Silverlight.Valrito;

namespace IxdaVo
{
	public class DirectorProxy : IDirectorProxy
	{
		/// <summary>
		/// A failing request is reissued up to this many times, so there are at most four attempts
		/// before "timedOut" is reported.
		/// </summary>
		private const int MAX_RETRIES = 3;
		/// <summary>
		/// The same instance is passed back on every retry, which is how NumRetries accumulates
		/// across callbacks.
		/// </summary>
		private class ReqState
		{
			public uint RequestId;
			public Silverlight.Valrito.PelveTra Request;
			public uint NumRetries;
		}

		private string _baseUrl;
		private string _accountId;
		private string _cachingUrl;

		private IResponseListener _responseListener;

		//--------------------------------------------------------------------
		public DirectorProxy(string baseUrl)
		{
			_baseUrl = baseUrl;
			_cachingUrl = baseUrl;
		}

		//--------------------------------------------------------------------
		public string CachingUrl { set { _cachingUrl = value; } }
		//--------------------------------------------------------------------
		public bool sendRequestFromClient(Note request, uint timeout, uint requestId, bool isPersonal)
		{
			// The two flags are removed only when the caller gave no format and the flag is true.
			if (request.getNumValues("format") == 0)
			{
				request.add("format", "application/x-valrito-bin-note");
				if (request.getBoolOr("addDeviceInfo", 0, false)) request.remove("addDeviceInfo");
				if (request.getBoolOr("addUserConnectionInfo", 0, false)) request.remove("addUserConnectionInfo");
			}

			Uri reqUri = null;
			Byte[] postData = null;

			// Personal requests are POSTed as a binary note to the base URL. Other requests encode
			// the note into the URL path, so a note holding a="b" requests cachingUrl + "a/b".
			if (isPersonal)
			{
				reqUri = new Uri(_baseUrl);
				using (MemoryStream ms = new MemoryStream())
				{
					NoteBinary.toStream(request, ms);
					ms.Close();
					postData = ms.ToArray();	
				}
			}
			else
			{
				reqUri = new Uri(_cachingUrl + NoteUrlPath.toString(request));
			}

			ReqState reqState = new ReqState();
			reqState.RequestId = requestId;

			reqState.Request = new Silverlight.Valrito.PelveTra(reqUri);
			if (postData != null)
			{
				reqState.Request.SetPostData("application/x-valrito-bin-note", postData);
			}
			// The method returns before any reply exists, and the outcome arrives later in
			// requestComplete.
			reqState.Request.BeginGetResponse(new Silverlight.Valrito.PelveTra.RequestDoneCallback(requestComplete), reqState);

			return true;
		}

		//--------------------------------------------------------------------
		public bool sendResponseToDirector(UInt64 requestId, Note response)
		{
			return false;
		}
		//--------------------------------------------------------------------
		public void setResponseListener(IResponseListener listener)
		{
			_responseListener = listener;
		}
		//--------------------------------------------------------------------
		public void setRequestListener(IRequestListener listener)
		{
		}

		//--------------------------------------------------------------------
		public void accountId(String value)
		{
			_accountId = value;
		}

		//--------------------------------------------------------------------
		private void requestComplete(Object state, PelveTra.Result result)
		{
			ReqState reqData = (ReqState)state;

			if (result == Silverlight.Valrito.PelveTra.Result.Success)
			{
				System.IO.Stream responseStream = reqData.Request.GetStream();

				Note response;
				try
				{
					response = NoteBinary.fromStream(responseStream);
					// If decoding fails, the listener receives null instead of a note tagged with
					// its callback id.
					response.add("responseCallbackId", (int) reqData.RequestId);
				}
				catch (Exception)
				{
					response = null;
				}

				_responseListener.gotResponseToClient(reqData.RequestId, response);
			}
			else
			{
				if (reqData.NumRetries < MAX_RETRIES)
				{
					reqData.NumRetries++;
					// This resends the same PelveTra object with the same state.
					reqData.Request.BeginGetResponse(new Silverlight.Valrito.PelveTra.RequestDoneCallback(requestComplete), reqData);
				}
				else
					_responseListener.gotResponseToClient(reqData.RequestId, new Note("timedOut"));
			}
		}
	}
}
