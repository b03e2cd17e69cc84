/*
 * Tests how Comm.Message cuts input into frames: Receive feeds one string to a new Message and
 * collects each field array that Received raises, so a test sees the frames that one input gives.
 */
using System.Collections.Generic;
using Xunit;

namespace JetCode.Tests
{
    public class MessageTests
    {
        private static List<Comm.Message.Field[]> Receive(string input)
        {
            var frames = new List<Comm.Message.Field[]>();
            var message = new Comm.Message();
            message.Received += fields => frames.Add(fields);
            message.ProcessInput(input);
            return frames;
        }

        [Fact]
        public void FrameRunsFromHashToReturnAndDropsTheTextAfterTheLastSemicolon()
        {
            // Text before '#' is skipped, names and values are trimmed of spaces, the first field
            // has no name, and "tail" after the last ';' is lost.
            var frames = Receive("noise#ABOUT; TITLE = X ;VERSION=1.2;tail\rafter");

            var fields = Assert.Single(frames);
            Assert.Equal(3, fields.Length);
            Assert.Null(fields[0].Name);
            Assert.Equal("ABOUT", fields[0].Value);
            Assert.Equal("TITLE", fields[1].Name);
            Assert.Equal("X", fields[1].Value);
            Assert.Equal("VERSION", fields[2].Name);
            Assert.Equal("1.2", fields[2].Value);
        }

        [Fact]
        public void HashRestartsTheFrame()
        {
            var fields = Assert.Single(Receive("#STAT#RESULT;A=1;\r"));
            Assert.Equal("RESULT", fields[0].Value);
            Assert.Equal("1", fields[1].Value);
        }

        [Fact]
        public void FrameOf255BytesWithoutReturnIsDropped()
        {
            // With the '#', 254 letters make 255 bytes before the return and the frame is dropped,
            // while 252 letters and a ';' make 254 bytes and the frame is kept.
            Assert.Empty(Receive("#" + new string('A', 254) + "\r"));
            // Bytes after a dropped frame are ignored until the next '#'.
            Assert.Empty(Receive("#" + new string('A', 260) + ";B;\r"));
            Assert.Single(Receive("#" + new string('A', 252) + ";\r"));
            Assert.Single(Receive("#" + new string('A', 300) + "#OK;\r"));
        }
    }
}
