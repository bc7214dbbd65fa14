/*
 * Abstract base for carousel entries. The XmlInclude attributes let XML serialization read and
 * write each listed subclass through a CarouselItem reference.
 */
using System;
using System.Windows.Controls;
using System.Xml.Serialization;

namespace IXTADOR.Carousel.Models
{
    [XmlInclude(typeof(WebItem))]
    [XmlInclude(typeof(VideoItem))]
    [XmlInclude(typeof(BenzingaDashboardItem))]
    [Serializable]
    public abstract class CarouselItem
    {
        /// <summary>
        /// Seconds before the carousel advances; 0 or less starts no timer.
        /// </summary>
        public virtual int TransitionAfterXSeconds { get; set; } = 0;

        protected CarouselItem() { }

        public virtual void OnStart()
        {

        }

        public virtual void AfterCefInitialized()
        {

        }

        public virtual void OnEnd()
        {

        }
    }
}
