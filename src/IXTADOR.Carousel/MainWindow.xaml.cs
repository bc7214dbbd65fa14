/*
 * Runs a full-window carousel that cycles through web pages and videos, showing one display
 * control at a time. The constructor sets up CEF once per process and registers the display
 * controls. It then builds the item list, either from defaults that it saves or from the loaded
 * configuration. Nothing plays until the main browser reports initialization; that handler
 * notifies every item and starts the rotation. From then on, PlayNextItem advances the list,
 * driven by the one-shot timer for items with a positive duration and by the video player's end or
 * failure events.
 */
using CefSharp;
using CefSharp.Wpf;
using CefSharp.Handler;

using IXTADOR.Carousel.Models;
using IXTADOR.Carousel.Models.Configuration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;

namespace IXTADOR.Carousel
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private ConfigurationFile configFile;

        public List<CarouselItem> CarouselItems { get; set; } = new List<CarouselItem>();
        public List<FrameworkElement> CarouselDisplayControls { get; set; } = new List<FrameworkElement>();

        

        public MainWindow()
        {
            InitializeComponent();

            // Registered as a class handler with handledEventsToo set to true, so Escape closes
            // the window even when a focused child such as a browser has already marked the key
            // event handled.
            EventManager.RegisterClassHandler(
                typeof(MainWindow), 
                Keyboard.KeyUpEvent, 
                new KeyEventHandler(hotKeyHandler), true);

            // CarouselTimer comes from a field initializer, so it already exists here although it
            // is declared further down.
            CarouselTimer.Tick += CarouselTimer_Tick;

            // CEF can be initialized only once per process, so setup is skipped if it has already
            // run.
            if (!Cef.IsInitialized)
            {
                Cef.EnableHighDPISupport();
                CefSettings settings = new CefSettings();

                // Lets pages in the browsers start media without a user click.
                settings.CefCommandLineArgs["autoplay-policy"] = "no-user-gesture-required";
                Cef.Initialize(settings);
            }

            cefBrowser.IsBrowserInitializedChanged += CefBrowser_IsBrowserInitializedChanged;

            // TransitionTo hides every control in this list except its target, so a new display
            // control must be added here or it will never be hidden.
            this.CarouselDisplayControls.Add(this.videoPlayer);
            this.CarouselDisplayControls.Add(this.cefBrowserBenzinga);
            this.CarouselDisplayControls.Add(this.cefBrowser);


            this.configFile = ConfigurationFile.Load();

            //New config
            if (this.configFile.Carousel == null || this.configFile.Carousel.Count == 0)
            {
                // With no saved items, a default set of three is built, copied into the
                // configuration and saved, so the next start takes the else branch.
                BenzingaDashboardItem benzinga = new BenzingaDashboardItem(this.cefBrowserBenzinga);

                this.CarouselItems.Add(new WebItem(cefBrowser, "https://192.168.168.10/TD/web/dashboard.php"));

                this.CarouselItems.Add(new VideoItem("ClientWealthSuitePpt.mp4"));

                this.CarouselItems.Add(benzinga);

                configFile.LoadList(this.CarouselItems);

                configFile.Save();
            }
            else
            {
                // Items are rebuilt from the saved configuration, with both browsers handed over
                // so that web items can be attached to them.
                this.CarouselItems = configFile.InitializeCarouselItems(cefBrowser, cefBrowserBenzinga);
            }

            // 'Events' to listen for when the playing videos are over, or cancelled in some way
            this.videoPlayer.MediaEnded += VideoPlayer_MediaEnded;
            this.videoPlayer.MediaFailed += VideoPlayer_MediaFailed;
        }

        /// <summary>
        /// Static because it is a class handler; the sender is the window that received the key.
        /// </summary>
        private static void hotKeyHandler(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (sender is MainWindow window)
                {
                    window.Close();
                }
            }
        }

        /// <summary>
        /// Used as a one-shot timer: the Tick handler stops it before advancing, and PlayNextItem
        /// restarts it only for items with a positive TransitionAfterXSeconds.
        /// </summary>
        public DispatcherTimer CarouselTimer = new System.Windows.Threading.DispatcherTimer();

        private void CarouselTimer_Tick(object sender, EventArgs e)
        {
            CarouselTimer.Stop();

            this.PlayNextItem();
        }

        private void VideoPlayer_MediaFailed(object sender, ExceptionRoutedEventArgs e)
        {
            // Let's go to the next one
            this.PlayNextItem();
        }

        private void VideoPlayer_MediaEnded(object sender, RoutedEventArgs e)
        {
            // Clearing Source releases the finished media before the next item sets its own.
            this.videoPlayer.Source = null;


            this.PlayNextItem();
        }

        

        /// <summary>
        /// Rotates the list by moving the first item to the end, then shows it; for [A, B, C] it
        /// plays A and leaves [B, C, A]. An empty list makes First() throw
        /// InvalidOperationException. Items with TransitionAfterXSeconds of 0 start no timer, so a
        /// web item with 0 stays on screen indefinitely, while a video advances on its end or
        /// failure event.
        /// </summary>
        public void PlayNextItem()
        {
            var item = this.CarouselItems.First();

            this.CarouselItems.Remove(item);
            this.CarouselItems.Add(item);

            if (item.TransitionAfterXSeconds > 0)
            {
                // The arguments are hours, minutes and seconds, so a value of 30 gives a 30-second
                // interval.
                CarouselTimer.Interval = new TimeSpan(0, 0, item.TransitionAfterXSeconds);
                CarouselTimer.Start();
            }


            if (item is VideoItem videoItem)
            {
                TransitionTo(this.videoPlayer);

                this.videoPlayer.Source = videoItem.Uri;
            }
            else if (item is WebItem webItem)
            {
                // The page load starts before the browser is made visible.
                webItem.Load();

                TransitionTo(webItem.Browser);
            }
        }

        /// <summary>
        /// Shows one control and hides the rest
        /// </summary>
        /// <param name="control"></param>
        private void TransitionTo(FrameworkElement control)
        {
            // The target is made visible first, then every other registered control is hidden.
            control.Visibility = System.Windows.Visibility.Visible;

            foreach (var c in this.CarouselDisplayControls)
            {
                if (c == control)
                    continue;

                c.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        private void CefBrowser_IsBrowserInitializedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.cefBrowser.IsInitialized)
            {
                // Unsubscribing makes this setup run only once, even if the property changes
                // again.
                cefBrowser.IsBrowserInitializedChanged -= CefBrowser_IsBrowserInitializedChanged;

                foreach (var item in this.CarouselItems)
                {
                    item.AfterCefInitialized();
                }

                // Starts the rotation only after every item has had its post-initialization hook.
                this.PlayNextItem();
            }
        }
    }
}
