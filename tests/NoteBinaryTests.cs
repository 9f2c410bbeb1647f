/*
 * Tests NoteBinary's stream form. Two Notes written back to back must read back equal, leaving the
 * stream at its end, so each read consumes exactly one note. Every proper prefix of an encoding
 * must throw EndOfStreamException, and an unknown value type tag must throw NoteException.
 */
using System.IO;
using IxdaVo;
using Xunit;

namespace Tests
{
    public class NoteBinaryTests
    {
        [Fact]
        public void NestedNoteRoundTripsThroughTheBinaryForm()
        {
            var child = new Note("child");
            child.add("v", "é");
            var n = new Note("parent");
            n.add("s", "");
            n.add("kids", child);
            n.add("kids", new Note());
            var next = new Note("next");

            var ms = new MemoryStream();
            NoteBinary.toStream(n, ms);
            NoteBinary.toStream(next, ms);
            ms.Position = 0;

            Assert.Equal(n, NoteBinary.fromStream(ms));
            Assert.Equal(next, NoteBinary.fromStream(ms));
            // Position equals Length only if the two reads took every byte written, with none left
            // over.
            Assert.Equal(ms.Length, ms.Position);
        }

        [Fact]
        public void TruncatedOrMalformedStreamsThrow()
        {
            var n = new Note("t");
            n.add("k", "value");
            var ms = new MemoryStream();
            NoteBinary.toStream(n, ms);
            byte[] bytes = ms.ToArray();

            for (int len = 0; len < bytes.Length; len++)
            {
                // len runs from 0 to one byte short, so every truncation, the empty stream
                // included, must fail as end of stream rather than return a partial note.
                Assert.Throws<EndOfStreamException>(() => NoteBinary.fromStream(new MemoryStream(bytes, 0, len)));
            }
            bytes[bytes.Length - 7] = 9;   // the value's type tag
            Assert.Throws<NoteException>(() => NoteBinary.fromStream(new MemoryStream(bytes)));
        }
    }
}
