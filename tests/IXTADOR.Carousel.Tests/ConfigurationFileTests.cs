/*
 * Round-trips carousel settings through ConfigurationFile by pointing its static file path at a
 * fresh temporary folder before each test. xUnit builds a new instance for every test and calls
 * Dispose after it, so each test starts with an empty folder and the path is restored afterwards.
 */
using IXTADOR.Carousel.Models.Configuration;
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace IXTADOR.Carousel.Tests
{
    public class ConfigurationFileTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public ConfigurationFileTests()
        {
            Directory.CreateDirectory(this.folder);
            // Redirects the static path so saving never writes the configuration.xml in the
            // working folder.
            ConfigurationFile.file = Path.Combine(this.folder, "configuration.xml");
        }

        public void Dispose()
        {
            ConfigurationFile.file = "configuration.xml";
            // The recursive delete removes the saved file along with the folder.
            Directory.Delete(this.folder, true);
        }

        [Fact]
        public void SavedCarouselLoadsBack()
        {
            var saved = new ConfigurationFile
            {
                Carousel = new List<Item>
                {
                    new Item { ItemType = "Video", Path = "ClientWealthSuitePpt.mp4" },
                    new Item { ItemType = "Web", Url = "https://dashboard.example/page.php", TransitionAfterXSeconds = 30 },
                    new Item { ItemType = "Benzinga", TransitionAfterXSeconds = 60 }
                }
            };

            saved.Save();
            // Order, type, Path, Url and seconds must all survive the save and load.
            var loaded = ConfigurationFile.Load();

            Assert.Equal(3, loaded.Carousel.Count);
            Assert.Equal("Video", loaded.Carousel[0].ItemType);
            Assert.Equal("ClientWealthSuitePpt.mp4", loaded.Carousel[0].Path);
            Assert.Equal("Web", loaded.Carousel[1].ItemType);
            Assert.Equal("https://dashboard.example/page.php", loaded.Carousel[1].Url);
            Assert.Equal(30, loaded.Carousel[1].TransitionAfterXSeconds);
            Assert.Equal("Benzinga", loaded.Carousel[2].ItemType);
            Assert.Equal(60, loaded.Carousel[2].TransitionAfterXSeconds);
        }

        [Fact]
        public void LoadWithoutFileHasNoCarousel()
        {
            // The folder is still empty here, so a missing file is expected to give a result whose
            // Carousel is null, not an exception.
            Assert.Null(ConfigurationFile.Load().Carousel);
        }
    }
}
