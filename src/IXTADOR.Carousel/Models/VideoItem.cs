/*
 * Carousel entry for a video file whose Path is serialized, while the playable Uri is derived from
 * it.
 */
using System;
using System.Linq;
using System.Xml.Serialization;

namespace IXTADOR.Carousel.Models
{
    [Serializable]
    public class VideoItem : CarouselItem
    {
        private string _Path;

        public VideoItem() { }

        public VideoItem(string path)
        {
            this.Path = path;
        }

        public string Path
        {
            get { return _Path; }
            set
            {
                _Path = value;

                // A path containing a backslash is taken as absolute; any other path is resolved
                // against the current working directory, so clip.mp4 becomes <cwd>\clip.mp4. A
                // relative path containing a backslash makes new Uri throw UriFormatException.
                if (value.Contains("\\"))
                {
                    this.Uri = new Uri(_Path);
                }
                else
                {
                    this.Uri = new Uri(System.IO.Path.Combine(System.IO.Directory.GetCurrentDirectory(), value));
                }
            }
        }

        /// <summary>
        /// Not serialized; the Path setter rebuilds it when Path is deserialized.
        /// </summary>
        [XmlIgnore]
        public Uri Uri { get; set; }
    }
}
