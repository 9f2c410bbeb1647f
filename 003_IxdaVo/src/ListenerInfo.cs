/*
 * Holds the callback, handler data, expiry time, originating request, proxy and personal flag for
 * one registered listener.
 */
using System;


namespace IxdaVo
{
	class ListenerInfo
	{
		public System.Action<Note> action;
		public object data; // handlerData on add_listener request
		public long expiryTime;
		public Note request;
		public IDirectorProxy proxy;
		public bool isPersonal;

		public ListenerInfo(System.Action<Note> a, object d, long e, Note req, IDirectorProxy p, bool i)
		{
			action = a;
			data = d;
			expiryTime = e;
			request = req;
			proxy = p;
			isPersonal = i;
		}
	}
}
