using System;
using System.Collections;
using System.Text.RegularExpressions;
namespace IxdaVo
{
	public class NoteUrlPath
	{
		public static string decode(string s, string enc)
		{
			bool needToChange = false;
			int numChars = s.Length;
			// Capacity is a guess only: escaped runs shrink three chars to one byte, so long
			// inputs reserve half their length.
			System.Text.StringBuilder sb = new System.Text.StringBuilder(numChars > 500 ? numChars / 2 : numChars);
			int i = 0;
			// Kept for the decoder's call shape; the bytes are always read as UTF-8, whatever enc
			// names.
			if (enc.Length == 0)
				throw new System.ArgumentException
					("URLDecoder: empty string enc parameter");
			System.Text.UTF8Encoding utf8 = new System.Text.UTF8Encoding();
			char c;

			byte[] bytes = null;

			while (i < numChars)
			{
				c = s[i];
				switch (c)
				{
					case '+':
						sb.Append(' ');
						i++;
						needToChange = true;
						break;

					case '*':
					{
						// handle escape(*) codes
						try
						{
							if (bytes == null)
								bytes = new byte[(numChars - i) / 3];
							int pos = 0;
							// Gathers a whole run of "*hh" triples first so multi-byte UTF-8
							// sequences split across triples decode as one character.
							while (((i + 2) < numChars) &&
							       (c == '*'))
							{
								bytes[pos++] = (byte) Convert.ToInt32
									(s.Substring(i + 1, (i + 3) - (i + 1)), 16);
								i += 3;
								if (i < numChars)
									c = s[i];
							}
							// A trailing, incomplete byte encoding such as
							// "*x" will cause an exception to be thrown
							if ((i < numChars) && (c == '*'))
								throw new System.ArgumentException
									("URLDecoder: Incomplete trailing escape (*) pattern");

							// Example: "*C3*A9" gives bytes C3 A9, which decode to the single
							// character 'é'.
							sb.Append(utf8.GetString(bytes, 0, pos));
						}
						catch (FormatException e)
						{
							throw new System.ArgumentException
								("URLDecoder: Illegal hex characters in escape (*) pattern - " +
								 e.Message);
						}

						needToChange = true;
						break;
					}

					default:
						sb.Append(c);
						i++;
						break;
				}
			}

			// Returns the input itself when nothing was decoded, avoiding a new string.
			return (needToChange ? sb.ToString() : s);
		}

		private static System.Collections.BitArray dontNeedEncoding;

		/// <summary>
		/// Letters, digits, space, '-', '_' and '.' pass through encode unescaped; all else becomes
		/// "*hh" per UTF-8 byte.
		/// </summary>
		static NoteUrlPath()
		{
			dontNeedEncoding = new System.Collections.BitArray(256);

			int i;
			for (i = 'a'; i <= 'z'; i++)
			{
				dontNeedEncoding[i] = true;
			}
			for (i = 'A'; i <= 'Z'; i++)
			{
				dontNeedEncoding[i] = true;
			}
			for (i = '0'; i <= '9'; i++)
			{
				dontNeedEncoding[i] = true;
			}
			// Special encoding for space
			dontNeedEncoding[(int) ' '] = true;
			dontNeedEncoding[(int) '-'] = true;
			dontNeedEncoding[(int) '_'] = true;
			dontNeedEncoding[(int) '.'] = true;

		}
		private static char[] writeCharToArray(char[] arr, char c, int pos)
		{
			if (pos >= arr.Length)
			{
				// Doubles the buffer when full; a run of unsafe characters may be longer than the
				// first 16 slots.
				char[] newArr = new char[arr.Length*2];
				System.Array.Copy(arr, 0, newArr, 0, arr.Length);
				arr = newArr;
			}
			arr[pos] = c;
			return arr;
		}

		private static char toHexChar(byte b)
		{
			// Only the low nibble is used, so callers pass each half of a byte separately.
			b = (byte) (b & 0xF);
			if (b <= 9)
			{
				return (char) (b + '0');
			}
			else
			{
				return (char) (b-10 + 'A');
			}
		}

		public static string encode(string s, string enc)
		{
			bool needToChange = false;
			System.Text.StringBuilder sb = new System.Text.StringBuilder(s.Length);
			System.Text.Encoding charEncoding;
			char[] charArrayWriter = new char[16];
			int bufLen = 0;
			// Checked before GetEncoding so a null name fails with its own message.
			if (enc == null)
				throw new System.NullReferenceException("charsetName");
			try
			{
				charEncoding = System.Text.Encoding.GetEncoding(enc);
			}
			catch (System.ArgumentException uee)
			{
				throw new System.ArgumentException(enc);
			}
			int i = 0;
			while (i < s.Length)
			{
				int c = s[i];
				// Characters at or above 256 fall outside the table and are always escaped.
				if (c < 256 && dontNeedEncoding[c])
				{
					// Special encoding for space
					if (c == ' ')
					{
						// Space becomes '+', which decode turns back into space; a literal '+' is
						// not in the table, so it is escaped as "*2B".
						c = '+';
						needToChange = true;
					}

					sb.Append((char) c);
					i++;
				}
				else
				{
					//
					// loop over all unsafe chars until we reach a safe char.
					// for each one encode using UTF-8.
					//

					do
					{
						charArrayWriter = writeCharToArray(charArrayWriter, (char) c, bufLen++);

						// If this character represents the start of 
						// a Unicode surrogate pair, then pass in 
						// two characters. 
						if (c >= 0xD800 && c <= 0xDBFF)
						{
							if ((i + 1) < s.Length)
							{
								int d = (int) s[i + 1];
								if (d >= 0xDC00 && d <= 0xDFFF)
								{
									charArrayWriter = writeCharToArray(charArrayWriter, (char)d, bufLen++);
									i++;
								}
							}
						}

						i++;
						if (i >= s.Length)
							break;

						c = s[i];
					}
					while (s[i] >= 256 || !dontNeedEncoding[s[i]]);

					//
					// Get the UTF-8 encoding and then hex encode
					//
					byte[] bytes = charEncoding.GetBytes(charArrayWriter, 0, bufLen);
					// Example: 'é' gives UTF-8 bytes C3 A9 and is written "*C3*A9", upper-case
					// hex.
					for (int j = 0; j < bytes.Length; j++)
					{
						sb.Append('*');
						char ch = toHexChar((byte) ((bytes[j] >> 4) & 0xF));
						sb.Append(ch);
						ch = toHexChar((byte) (bytes[j] & 0xF));
						sb.Append(ch);
					}
					bufLen = 0;
					needToChange = true;
				}
			}

			return (needToChange ? sb.ToString() : s);
		}

		/**
		* Given a "path" from the URL, create a Note by decoding the path.
		* The path consists of zero or more
		* key / value pairs seperated by a "/".  No leading slash.
		* The key is a list of names and indexes seperated by a ".",
		* ending with the value name.
		* Values are strings.
		*   An "" value is specified as "*00"
		*    where "*" can never occur as a literal character in the string (it's reserved for URL escaping -
		*    see encode()).  "" would translate to a missing value in the URL if the key is the last key in the URL.
		* key_parts are decoded with decode() so that key_parts and values can be
		* any string in UNICODE.
		*/
		public static Note fromString(string urlPath)
		{
			Note n = new Note();

			if (urlPath.Length == 0)
				return n;
			string[] kvParts = urlPath.Split('/');
			// Keys and values alternate, so an odd part count means a key with no value, such as
			// "a/1/b".
			if (kvParts.Length % 2 != 0)
				throw new NoteException("badly formatted URL path. Number of key/value pairs is not even. got '" + urlPath + "'");
			for (int i = 0; i < kvParts.Length; i += 2)
			{
				string k = kvParts[i];
				string v = kvParts[i + 1];
				try
				{
					if (k.Length == 0)
						throw new NoteException("badly formatted URL path in url '" + urlPath +
						                        "': key cannot be an empty string for value '" + v + "'.");
					k = decode(k, "UTF-8");
				}
				catch (System.ArgumentException uee)
				{
					throw new NoteException("can't urlDecode name '" + k + "' in url '" + urlPath + "': " + uee.Message);
				}
				Note.checkString(k);
				try
				{
					if (v.Length == 0)
						throw new NoteException("badly formatted URL path in url '" + urlPath +
						                        "': value cannot be an empty string for key '" + k + "' use *00 instead.");
					else if (v.Equals("*00"))
						v = "";
					else
						v = decode(v, "UTF-8");
				}
				catch (System.ArgumentException uee)
				{
					throw new NoteException("can't urlDecode value '" + v + "' in url '" + urlPath + "': " + uee.Message);
				}
				Note.checkString(v);

				Note thisNote;
				int nameloc = k.IndexOf('.');
				String path = k;
				if (nameloc == -1) // no path separator
				{
					thisNote = n; // put value in root
				}
				else
				{
					if (k[k.Length - 1] == '.')
						throw new NoteException("path '" + path + "' ends with a dot!");
					string[] pathParts = path.Split('.');
					int nPathParts = pathParts.Length;
					// Paths like "list.0" name only a note slot and carry no value; "list.0.name"
					// sets a value in that note.
					if (nPathParts % 2 == 0)
					{
						if (v.Length > 0)
							throw new NoteException("even-length path '" + path + "' in url '"
							                        + urlPath + "' has a value, but even-length paths just create a note.");
						else // just create path
							continue; // do nothing
					}
					// The last part is the value name, so only the leading name/index pairs are
					// walked.
					thisNote = findNoteByPath(n, pathParts, pathParts.Length - 1, path);
					k = pathParts[pathParts.Length - 1];
				}
				if (k.Length == 0)
					throw new NoteException("missing name in key/value pair in url '"
					                        + urlPath + "'");
				// "_type" is reserved: it sets the note's type, and only once per note.
				if (k.Equals("_type"))
				{
					if (thisNote.hasType())
						throw new NoteException("more than one _type '" + path + "' in url '" + urlPath + "'");
					thisNote.setType(v);
				}
				else
					thisNote.add(k, v);
			}
			return n;
		}

		/**
		* Create a URL path in the VALRITO web note url convention
		*/
		public static string toString(Note n)
		{
			System.Text.StringBuilder buf = new System.Text.StringBuilder();
			try
			{
				toStringAux(n, "", buf);
			}
			catch (System.Exception iee)
			{
				throw new NoteException
					("can't urlEncode something in note: " + iee.Message);
			}

			// toStringAux adds a separator before every pair, so the first one would give a
			// leading slash.
			if (buf.Length > 0 && buf[0] == '/')
				buf.Remove(0, 1);
			return buf.ToString();
		}

		/**
		* remove a leading / and a trailing /
		* and return an empty string if that's all there is
		**/
		public static string cleanPathUrl(string path)
		{
			// Input of only slashes and spaces, e.g. " // ", yields "".
			if (path == null || path.Trim().Length <= 0 || Regex.IsMatch(path.Trim(), "^(/)+$"))
				return "";
			path = path.Trim();
			if (path.StartsWith("/"))
				path = path.Substring(1);
			if (path.EndsWith("/"))
				path = path.Substring(0, path.Length - 1);
			return path;
		}

		public static Note findNoteByPath(Note n, string[] vParts, int nParts, string path)
		{
			Note thisNote = n;
			for (int i = 0; i < nParts; i += 2)
			{
				string name = vParts[i];
				string index = vParts[i + 1];
				if (name.Length == 0)
					throw new NoteException("empty part in path '" + path + "'");
				int thisNoteNumValues;
				try
				{
					thisNoteNumValues = Int32.Parse(index);
				}
				catch (System.FormatException nfe)
				{
					throw new NoteException("can't parse index part '" + index + "' as integer in path '" + path + "'");
				}
				int numValues = thisNote.getNumValues(name);
				// Indexes must be used in order: an existing index reuses that note, the next free
				// index makes a new one, and a gap is an error.
				if (thisNoteNumValues < numValues)
				{
					try
					{
						thisNote = thisNote.getNote(name, thisNoteNumValues);
					}
					catch (NoteException ne)
					{
						throw new NoteException("can't get " + name + "[" + thisNoteNumValues + "] as a note in path '" +
						                        path + "'");
					}
				}
				else if (thisNoteNumValues == numValues)
				{
					Note newNote = new Note();
					thisNote.add(name, newNote);
					thisNote = newNote;
				}
				else if (thisNoteNumValues > numValues)
				{
					throw new NoteException("index " + index +
					                        " is too big.  '" + name + "' only has " + numValues +
					                        " values so far, so index must be less than or equal to that in path '" +
					                        path + "'");
				}
			}
			return thisNote;
		}


		/**
		* _type names follow the pattern prefix._type
		* like Korg.gatekeeper._type to avoid Korg._type in root because
		* that would mean that root is an example of Korg.gatekeeper
		* We need to address root from time to time.
		*/
		private static void toStringAux(Note n, string prefix, System.Text.StringBuilder buf)
		{
			// Adds a separator only when earlier output exists and does not already end in one.
			if (buf.Length > 0 && buf[buf.Length - 1] != '/')
				buf.Append('/');
			string prefixWithDot = prefix.Length == 0 ? "" : prefix + ".";
			bool needSlash = false;
			if (n.hasType())
			{
				buf.Append(prefixWithDot + "_type/" + encode(n.getType(), "UTF-8"));
				needSlash = true;
			}
			else if (n.isEmpty() && prefix.Length > 0) // non root note with no _type and no elements
			{
				// A nested note with nothing in it would leave no trace in the path, so it is
				// written as an empty type to survive decoding.
				buf.Append(prefixWithDot + "_type/*00"); // represent it as having an empty type
				return;
			}

			// Names are sorted so the same note always gives the same path, which matters when the
			// path is a cache URL.
			foreach (string name in n.getNamesAlphabetically())
			{
				int num = n.getNumValues(name);
				string encname = prefixWithDot + encode(name, "UTF-8");
				for (int i = 0; i < num; i++)
				{
					Note.ValueType vt = n.getValueType(name, i);
					if (vt == Note.ValueType.STRING)
					{
						if (needSlash)
							buf.Append('/');
						buf.Append(encname);
						buf.Append('/');
						String v = n.getString(name, i);
						v = encode(v, "UTF-8");
						v = v.Length > 0 ? v : "*00"; // note path is unique even if trailing "" value is removed
						buf.Append(v);
					}
					else if (vt == Note.ValueType.NOTE)
					{
						// Nested notes get "name.index" prefixes, e.g. "item.0.title/abc".
						string prefix_ = encname + "." + i;
						toStringAux(n.getNote(name, i), prefix_, buf);
					}
					else
					{
						throw new NoteException("unexpected valueType " + vt);
					}
					needSlash = true;
				}
			}
		}
	}
}
