/*
 * Checks the packer's line format and clearing, and the hash format.
 */
using System.Collections.Generic;
using CommonUtilities;
using Xunit;

namespace ZenraRo.Tests
{
    public class MessagePackerTests
    {
        [Fact]
        public void PackedLinesAreEncodedOnceAndThenCleared()
        {
            var encoderDecoder = new EncoderDecoder();
            var packer = new MessagePacker(encoderDecoder);
            packer.AddMessage("title", "message");
            packer.AddListOfMessages("list", new List<string> { "a", "b" });
            packer.AddFileNameAndLineNumber("/site/Page.aspx", 7);

            // The three calls give five lines: one message, a count line with two indented items,
            // and a file line.
            Assert.Equal("title: message\nlist: 2\n  a\n  b\nfile: /site/Page.aspx:7", encoderDecoder.ConvertFrom64(packer.PopEncodedData()));
            // The first pop cleared the lines, and Base64 of an empty string is empty.
            Assert.Equal("", packer.PopEncodedData());
        }

        [Fact]
        public void MD5HashIsLowerCaseHex()
        {
            // Two lower-case hex digits per byte of the 16-byte digest give 32 characters.
            Assert.Equal("5d41402abc4b2a76b9719d911017c592", new EncoderDecoder().ConvertToMD5Hash("hello"));
        }
    }
}
