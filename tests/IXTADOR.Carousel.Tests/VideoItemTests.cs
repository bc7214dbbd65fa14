/*
 * Checks how VideoItem builds its Uri: a bare file name resolves against the current directory,
 * while a full path with backslashes becomes a file URI as it stands.
 */
using IXTADOR.Carousel.Models;
using System.IO;
using Xunit;

namespace IXTADOR.Carousel.Tests
{
    public class VideoItemTests
    {
        [Fact]
        public void PlainFileNameIsTakenFromCurrentFolder()
        {
            var item = new VideoItem("ClientWealthSuitePpt.mp4");

            Assert.Equal(Path.Combine(Directory.GetCurrentDirectory(), "ClientWealthSuitePpt.mp4"), item.Uri.LocalPath);
        }

        [Fact]
        public void PathWithBackslashIsTakenAsItIs()
        {
            var item = new VideoItem(@"C:\Videos\intro.mp4");

            Assert.Equal("file:///C:/Videos/intro.mp4", item.Uri.AbsoluteUri);
        }
    }
}
