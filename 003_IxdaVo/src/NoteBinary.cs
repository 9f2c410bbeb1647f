using System;
using System.IO;
using System.Text;

namespace IxdaVo
{
	/// <summary>
	/// The binary form of a note (application/x-valrito-bin-note): the note's type, the number of
	/// names, then each name with the number of its values and the values in order. Each value is
	/// tagged with its Note.ValueType; strings are UTF-8 with their length, nested notes are
	/// written the same way as the root.
	/// </summary>
	public class NoteBinary
	{
		public static void toStream(Note n, Stream stream)
		{
			using (BinaryWriter writer = new BinaryWriter(stream, Encoding.UTF8, true))
			{
				write(n, writer);
			}
		}

		/// <summary>
		/// reads exactly one note from the stream, which may be a network stream.
		/// a truncated stream throws EndOfStreamException, a malformed one NoteException.
		/// </summary>
		public static Note fromStream(Stream stream)
		{
			using (BinaryReader reader = new BinaryReader(stream, Encoding.UTF8, true))
			{
				return read(reader);
			}
		}

		private static void write(Note n, BinaryWriter writer)
		{
			writer.Write(n.getType());
			writer.Write(n.getNumNames());
			foreach (string name in n.getNames())
			{
				int numValues = n.getNumValues(name);
				writer.Write(name);
				writer.Write(numValues);
				for (int i = 0; i < numValues; i++)
				{
					Note.ValueType vtype = n.getValueType(name, i);
					writer.Write((byte)vtype);
					if (vtype == Note.ValueType.STRING)
						writer.Write(n.getString(name, i));
					else
						write(n.getNote(name, i), writer);
				}
			}
		}

		private static Note read(BinaryReader reader)
		{
			Note n = new Note(reader.ReadString());
			int numNames = readCount(reader);
			for (int i = 0; i < numNames; i++)
			{
				string name = reader.ReadString();
				int numValues = readCount(reader);
				for (int j = 0; j < numValues; j++)
				{
					byte vtype = reader.ReadByte();
					if (vtype == (byte)Note.ValueType.STRING)
						n.add(name, reader.ReadString());
					else if (vtype == (byte)Note.ValueType.NOTE)
						n.add(name, read(reader));
					else
						throw new NoteException("unknown value type " + vtype + " for '" + name + "' in binary note");
				}
			}
			return n;
		}

		private static int readCount(BinaryReader reader)
		{
			int count = reader.ReadInt32();
			if (count < 0)
				throw new NoteException("negative count " + count + " in binary note");
			return count;
		}
	}
}
