/*
 * Tests Util's hex and AES helpers and NoteException.toNote. StringToByteArray accepts mixed-case
 * hex, and ByteArrayToString writes it back in lowercase. EncryptAES pads its input, so one
 * 16-byte block becomes 32 bytes, and a null IV must behave as sixteen zero bytes. toNote turns an
 * exception into an "error" note carrying code, text and debug fields.
 */
using System;
using IxdaVo;
using Xunit;

namespace Tests
{
    public class UtilTests
    {
        [Fact]
        public void HexConvertsBothWays()
        {
            byte[] bytes = Util.StringToByteArray("00ff7Fa0");
            Assert.Equal(new byte[] { 0x00, 0xff, 0x7f, 0xa0 }, bytes);
            // The round trip turns "7F" into lowercase "7f".
            Assert.Equal("00ff7fa0", Util.ByteArrayToString(bytes));
        }

        [Fact]
        public void AesMatchesThePublishedCbcVector()
        {
            // NIST SP 800-38A, F.2.1 CBC-AES128, first block.
            byte[] key = Util.StringToByteArray("2b7e151628aed2a6abf7158809cf4f3c");
            byte[] iv = Util.StringToByteArray("000102030405060708090a0b0c0d0e0f");
            byte[] plain = Util.StringToByteArray("6bc1bee22e409f96e93d7e117393172a");

            byte[] cipher = Util.EncryptAES(plain, key, iv);

            Assert.Equal(32, cipher.Length);    // one block, then a whole block of PKCS#7 padding
            // Only the first 32 hex digits, the first cipher block, are compared; the rest is the
            // padding block.
            Assert.Equal("7649abac8119b246cee98e9b12e9197d", Util.ByteArrayToString(cipher).Substring(0, 32));
            Assert.Equal(plain, Util.DecryptAES(cipher, key, iv));
        }

        [Fact]
        public void NullIvIsZeros()
        {
            byte[] key = Util.StringToByteArray("2b7e151628aed2a6abf7158809cf4f3c");
            byte[] plain = { 1, 2, 3 };

            byte[] cipher = Util.EncryptAES(plain, key, null);

            // AES-CBC is deterministic for a given key, plain text and IV, so equal output shows
            // that a null IV encrypts as a zeroed 16-byte one.
            Assert.Equal(Util.EncryptAES(plain, key, new byte[16]), cipher);
            Assert.Equal(plain, Util.DecryptAES(cipher, key, new byte[16]));
        }

        [Fact]
        public void ExceptionBecomesAnErrorNote()
        {
            Exception caught = null;
            try { throw new InvalidOperationException("broken"); }
            catch (Exception e) { caught = e; }

            Note n = NoteException.toNote(caught);

            Assert.Equal("error", n.getType());
            Assert.Equal("internalError", n.getString("code", 0));
            // The message appears in text after a fixed "ne: " prefix, and debug includes this
            // method's name.
            Assert.Equal("ne: broken", n.getString("text", 0));
            Assert.Contains(nameof(ExceptionBecomesAnErrorNote), n.getString("debug", 0));
        }
    }
}
