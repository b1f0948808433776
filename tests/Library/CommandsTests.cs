using System;
using System.IO;
using Ixledor.Library;
using Xunit;

namespace Ixledor.Tests.Library
{
    public class CommandsTests
    {
        [Fact]
        public void OutputOfACommandThatEndsWithinTheWaitIsComplete()
        {
            // seq 3000 writes 3000 numbered lines. Checking the count and the last line catches
            // output cut short when the process ends before its stream is fully read.
            string output;
            Assert.Equal(0, Commands.ExecuteCommand("seq 3000", out output, false));
            string[] lines = output.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(3000, lines.Length);
            Assert.Equal("3000", lines[2999]);
        }

        [Fact]
        public void QuotedFileNameWithSpacesIsStartedWithItsArguments()
        {
            // The space in both the folder and the file name means only the quotes can tell the
            // program path from its arguments.
            string dir = Path.Combine(Path.GetTempPath(), "ixledor commands " + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                string echo = Path.Combine(dir, "my echo");
                File.Copy("/bin/echo", echo);
                string output;
                Assert.Equal(0, Commands.ExecuteCommand("\"" + echo + "\" hello world", out output, false));
                Assert.Equal("hello world" + Environment.NewLine, output);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
