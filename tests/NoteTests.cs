/*
 * Tests Note, a typed record mapping names to ordered lists of values. Getters convert by name and
 * index. The ...Or getters return the default only when the name or index is absent, and still
 * throw on a value of the wrong kind. Equality ignores name order but not value order, and reaches
 * into child notes. makeImmutable freezes a note together with its children, while
 * deepCopyIfImmutable gives a separate mutable copy.
 */
using System;
using IxdaVo;
using Xunit;

namespace Tests
{
    public class NoteTests
    {
        [Fact]
        public void TypedValuesComeBackByName()
        {
            var when = new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc);
            var n = new Note("t");
            n.add("s", "text");
            n.add("i", 42);
            n.add("b", true);
            n.add("d", 1.5m);
            n.add("f", 2.25);
            n.add("w", when);
            n.add("s", "second");

            Assert.Equal("t", n.getType());
            // Seven adds but six names, because the second "s" appends a value to the existing
            // name instead of adding a name.
            Assert.Equal(6, n.getNumNames());
            Assert.Equal(new[] { "text", "second" }, n.getStrings("s"));
            Assert.Equal(42, n.getInt("i", 0));
            Assert.True(n.getBool("b", 0));
            Assert.Equal(1.5m, n.getDecimal("d", 0));
            Assert.Equal(2.25, n.getDouble("f", 0));
            Assert.Equal(when, n.getDateTime("w", 0));
            Assert.True(n.contains("i", 42));
        }

        [Fact]
        public void GetOrGivesTheDefaultOnlyWhenTheValueIsMissing()
        {
            var n = new Note();
            n.add("i", 7);
            n.add("child", new Note("c"));

            Assert.Equal(9, n.getIntOr("missing", 0, 9));
            // Index 1 is past the only value of "i", which counts as missing, so the default comes
            // back.
            Assert.Equal(9, n.getIntOr("i", 1, 9));
            Assert.Equal(7, n.getIntOr("i", 0, 9));
            // Index 5 of "i" is absent, so the default is returned without the stored int being
            // looked at.
            Assert.Equal("dflt", n.getStringOr("i", 5, "dflt"));
            Assert.False(n.getBoolOr("missing", 0, false));
            Assert.Null(n.getNoteOr("child", 1, null));
            // The value exists but is a child note, so the wrong kind throws instead of falling
            // back to the default.
            Assert.Throws<NoteException>(() => n.getStringOr("child", 0, "dflt"));
            Assert.Throws<NoteException>(() => n.getBoolOr("i", 0, false));
            // The plain getters take no default, so a missing name or a missing index throws.
            Assert.Throws<NoteException>(() => n.getInt("missing", 0));
            Assert.Throws<NoteException>(() => n.getInt("i", 1));
        }

        [Fact]
        public void IntsReadHexAndRejectText()
        {
            var n = new Note();
            n.add("h", "0x1F");
            n.add("bad", "twelve");

            // "0x1F" is read as hex: 1×16 + 15 = 31.
            Assert.Equal(31, n.getInt("h", 0));
            // contains does not parse, so the stored string "0x1F" does not match the int 31.
            Assert.False(n.contains("h", 31));
            Assert.Throws<NoteException>(() => n.getInt("bad", 0));
        }

        [Fact]
        public void EqualsIgnoresNameOrderButNotValueOrder()
        {
            var a = new Note("t");
            a.add("x", "1");
            a.add("y", "2");
            a.add("y", "3");
            var b = new Note("t");
            b.add("y", "2");
            b.add("y", "3");
            b.add("x", "1");
            var c = new Note("t");
            c.add("x", "1");
            c.add("y", "3");
            c.add("y", "2");

            Assert.Equal(a, b);
            // Equal notes must hash alike, so the hash also ignores the order in which names were
            // added.
            Assert.Equal(a.GetHashCode(), b.GetHashCode());
            // c holds y's values as "3" then "2", so the order of values within a name counts.
            Assert.NotEqual(a, c);
            Assert.NotEqual(a, new Note("u"));

            var pa = new Note();
            pa.add("n", a);
            var pb = new Note();
            pb.add("n", b);
            var pc = new Note();
            pc.add("n", c);
            // Equality recurses into child notes under the same rules, so the parents differ only
            // where a and c differ.
            Assert.Equal(pa, pb);
            Assert.NotEqual(pa, pc);
        }

        [Fact]
        public void DeepCopyHasItsOwnStorage()
        {
            var child = new Note("c");
            child.add("v", "1");
            var n = new Note("p");
            n.add("child", child);
            n.makeImmutable();

            // n is immutable, so a new note comes back; a mutable note is returned as itself, as
            // the last assertion shows.
            Note copy = n.deepCopyIfImmutable();
            Assert.NotSame(n, copy);
            Assert.Equal(n, copy);
            Assert.False(copy.isImmutable());
            copy.getNote("child", 0).add("v", "2");
            // The copy's child is a separate note: adding to it leaves the original child with its
            // single value.
            Assert.Equal(1, child.getNumValues("v"));

            var mutable = new Note();
            Assert.Same(mutable, mutable.deepCopyIfImmutable());
        }

        [Fact]
        public void ImmutableNotesRefuseChangesDownToTheirChildren()
        {
            var child = new Note();
            child.add("v", "1");
            var n = new Note();
            n.add("h", "0x10");
            n.add("child", child);
            n.makeImmutable();

            // Freezing reaches the child that was added before makeImmutable was called.
            Assert.True(child.isImmutable());
            Assert.Throws<NoteException>(() => n.add("x", "1"));
            Assert.Throws<NoteException>(() => child.add("x", "1"));
            Assert.Throws<NoteException>(() => n.setType("other"));
            Assert.Throws<NoteException>(() => n.remove("h"));
            Assert.Throws<NoteException>(() => n.clear());

            // changeIntToDecimal is still allowed on the frozen note: "0x10" becomes its decimal
            // text "16" (1×16 + 0), and the note stays immutable, so set is still refused.
            n.changeIntToDecimal("h", 0);
            Assert.Equal("16", n.getString("h", 0));
            Assert.True(n.isImmutable());
            Assert.Throws<NoteException>(() => n.set("h", 0, 1));
        }

        [Fact]
        public void SetAndRemoveAtTheirBounds()
        {
            var n = new Note();
            n.add("a", "0");
            // Index 1 equals the current count of values, so set appends; index 3 lies beyond the
            // end and throws, and a null string is refused.
            n.set("a", 1, "1");
            n.set("a", 0, "zero");
            Assert.Equal(new[] { "zero", "1" }, n.getStrings("a"));
            Assert.Throws<NoteException>(() => n.set("a", 3, "3"));
            Assert.Throws<NoteException>(() => n.set("a", 0, (string)null));

            // Removing at an index past the values, or under an absent name, throws.
            Assert.Throws<NoteException>(() => n.remove("a", 2));
            Assert.Throws<NoteException>(() => n.remove("none", 0));
            n.remove("a", 0);
            Assert.Equal(new[] { "1" }, n.getStrings("a"));
            // Removing the last value of a name removes the name itself, leaving the note empty.
            n.remove("a", 0);
            Assert.Equal(0, n.getNumNames());
            Assert.True(n.isEmpty());
        }
    }
}
