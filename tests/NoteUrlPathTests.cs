/*
 * Tests NoteUrlPath, the text form of a Note as slash-separated name/value pairs. The type is
 * written as "_type", a child's fields are prefixed with "name.index.", a space becomes "+", other
 * reserved bytes become "*" followed by two hex digits of their UTF-8 encoding, and an empty
 * string is written "*00". In the expected path the names appear in sorted order, and
 * Note.ToString yields the same text.
 */
using IxdaVo;
using Xunit;

namespace Tests
{
    public class NoteUrlPathTests
    {
        [Fact]
        public void NestedNoteRoundTripsThroughTheUrlPath()
        {
            var item = new Note("item");
            item.add("title", "a b");
            item.add("title", "é");
            var n = new Note("greet");
            n.add("who", "world");
            n.add("empty", "");
            n.add("list", item);
            n.add("list", new Note());

            string path = NoteUrlPath.toString(n);

            Assert.Equal("_type/greet/empty/*00/list.0._type/item/list.0.title/a+b/list.0.title/*C3*A9/list.1._type/*00/who/world", path);
            Assert.Equal(n, NoteUrlPath.fromString(path));
            Assert.Equal(path, n.ToString());
        }

        [Fact]
        public void StringsEncodeWithStarEscapes()
        {
            Assert.Equal("a+b*2B*2Fc.d", NoteUrlPath.encode("a b+/c.d", "UTF-8"));
            Assert.Equal("a b+/c.d", NoteUrlPath.decode("a+b*2B*2Fc.d", "UTF-8"));
            Assert.Equal("é", NoteUrlPath.decode("*C3*A9", "UTF-8"));
        }

        [Theory]
        [InlineData("a/1/b")]
        [InlineData("a/*ZZ")]
        [InlineData("a/b*4")]
        [InlineData("x.1.a/b")]
        [InlineData("x.0/v")]
        [InlineData("_type/t/_type/u")]
        [InlineData("a/")]
        [InlineData("x./v")]
        public void MalformedPathsThrow(string path)
        {
            Assert.Throws<NoteException>(() => NoteUrlPath.fromString(path));
        }

        [Fact]
        public void CleanPathUrlDropsOuterSlashes()
        {
            // Whitespace around the path is trimmed along with the outer slashes, and null gives
            // an empty string.
            Assert.Equal("a/b", NoteUrlPath.cleanPathUrl(" /a/b/ "));
            Assert.Equal("", NoteUrlPath.cleanPathUrl(" // "));
            Assert.Equal("", NoteUrlPath.cleanPathUrl(null));
        }
    }
}
