using CefSharp.Wpf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace IXTADOR.Carousel.Models.Configuration
{
    public class ConfigurationFile
    {
        public static string file = "configuration.xml";

        /// <summary>
        /// Allows us to load / store each type of configuration item
        /// </summary>
        public List<Item> Carousel { get; set; }

        public static ConfigurationFile Load()
        {
            // A missing file yields a config whose Carousel is null; callers must check for that.
            if (File.Exists(file))
            {
                var serializer = new XmlSerializer(typeof(ConfigurationFile));

                using (var strm = new FileStream(file, FileMode.Open))
                    return (ConfigurationFile)serializer.Deserialize(strm);
            }

            return new ConfigurationFile();
        }

        public void Save()
        {
            var serializer = new XmlSerializer(typeof(ConfigurationFile));

            // FileMode.Create truncates an existing file, so the old content is replaced rather
            // than overlaid.
            using (var strm = new FileStream(file, FileMode.Create))
                serializer.Serialize(strm, this);
        }

        public void LoadList(List<CarouselItem> carouselItems)
        {
            this.Carousel = new List<Item>();

            foreach (var item in carouselItems)
            {
                if (item is VideoItem video)
                {
                    this.Carousel.Add(new Item()
                    {
                        ItemType = "Video",
                        Path = video.Path
                    });
                }

                if (item is WebItem web)
                {
                    // Checked before the plain web case because BenzingaDashboardItem is a
                    // WebItem.
                    if (web is BenzingaDashboardItem benzinga)
                    {
                        // No Url is stored because this item always uses its fixed dashboard
                        // address.
                        this.Carousel.Add(new Item()
                        {
                            ItemType = "Benzinga",
                            TransitionAfterXSeconds = benzinga.TransitionAfterXSeconds
                        });
                    }
                    else
                    {
                        this.Carousel.Add(new Item()
                        {
                            ItemType = "Web",
                            TransitionAfterXSeconds = web.TransitionAfterXSeconds,
                            Url = web.Url
                        });
                    }

                }
            }
        }

        public List<CarouselItem> InitializeCarouselItems(
            ChromiumWebBrowser cefBrowser, ChromiumWebBrowser cefBrowserBenzinga)
        {
            var carouselItems = new List<CarouselItem>();

            BenzingaDashboardItem benzinga = null;

            // Carousel must be non-null. Entries with an unknown Type are skipped silently.
            foreach (var item in this.Carousel)
            {
                if (item.ItemType == "Video")
                {
                    carouselItems.Add(new VideoItem(item.Path)
                    {
                        TransitionAfterXSeconds = item.TransitionAfterXSeconds
                    });
                }
                else if (item.ItemType == "Benzinga")
                {
                    // Every Benzinga entry reuses one instance and its login state, and only the
                    // first entry's duration counts.
                    if (benzinga == null)
                    {
                        benzinga = new BenzingaDashboardItem(cefBrowserBenzinga)
                        {
                            TransitionAfterXSeconds = item.TransitionAfterXSeconds
                        };
                    }

                    carouselItems.Add(benzinga);
                }
                else if (item.ItemType == "Web")
                {
                    // All plain web items share one browser control, so only the current one's
                    // page is kept.
                    carouselItems.Add(new WebItem(cefBrowser, item.Url)
                    {
                        TransitionAfterXSeconds = item.TransitionAfterXSeconds
                    });
                }
            }

            return carouselItems;
        }
    }

    public class Item
    {
        /// <summary>
        /// Serialized as the Type attribute; the values read are Video, Benzinga and Web.
        /// </summary>
        [XmlAttribute("Type")]
        public string ItemType { get; set; }
        [XmlAttribute]
        public string Url { get; set; }
        [XmlAttribute]
        public string Path { get; set; }

        [XmlAttribute]
        public int TransitionAfterXSeconds { get; set; }
    }
}
