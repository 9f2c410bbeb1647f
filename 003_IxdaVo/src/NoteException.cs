/*
 * toNote turns any exception into an "error" note carrying code "internalError", the message
 * prefixed with "ne: ", and the stack trace under "debug".
 */
using System;

namespace IxdaVo
{
	/**
	 * Exceptions thrown by all Silverlight code using one-dot-lib.
	 */
	public class NoteException : System.Exception
	{
		public NoteException(String message) : base(message)
		{
		}

		public NoteException(String message, System.Exception e) : base(message, e)
		{
		}

		public static Note toNote(System.Exception e)
		{
			Note n = new Note("error");
			n.add("code", "internalError");
			n.add("text", "ne: " + e.Message);
			n.add("debug", e.StackTrace);
			return n;
		}
	}
}
