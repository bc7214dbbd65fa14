/*
 * Extension methods that animate a FrameworkElement's opacity to 0 or 1 over fadeTime seconds.
 */
using System.Windows;
using System.Windows.Media.Animation;

namespace IXTADOR.Carousel.Models
{
    public static class FadeInOutExtensions
    {
        public static void FadeOut(this FrameworkElement element, double fadeTime = 2d)
        {
            Fade(element, fadeTime, 0);
        }

        public static void FadeIn(this FrameworkElement element, double fadeTime = 2d)
        {
            Fade(element, fadeTime, 1);
        }

        private static void Fade(FrameworkElement element, double fadeTime = 2d, int toOpacity = 1)
        {
            var fadeAnimation = new DoubleAnimation
            {
                To = toOpacity,
                BeginTime = System.TimeSpan.FromSeconds(0),
                Duration = System.TimeSpan.FromSeconds(fadeTime),
                FillBehavior = System.Windows.Media.Animation.FillBehavior.Stop
            };
            // FillBehavior.Stop drops the animated value when the animation ends, so this handler
            // writes the final opacity as a local value; without it the element would snap back to
            // its previous opacity.
            fadeAnimation.Completed += (s, a) => element.Opacity = toOpacity;

            element.BeginAnimation(FrameworkElement.OpacityProperty, fadeAnimation);
        }
    }
}
