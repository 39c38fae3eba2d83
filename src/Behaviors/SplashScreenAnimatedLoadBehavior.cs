/*
 * Plays an entrance animation when a window loads: on Loaded it looks up a BeginStoryboard
 * resource keyed by the chosen SplashScreenLoadAnimation value and begins its storyboard against
 * the window, doing nothing if no such resource is found.
 */
using CefSharp.Wpf.Example.Enums;
using System.Windows;
using System.Windows.Interactivity;
using System.Windows.Media.Animation;

namespace CefSharp.Wpf.Example.Behaviors
{
    public class SplashScreenAnimatedLoadBehavior : Behavior<Window>
    {
        /// <summary>
        /// Defaults to Number1AnimatedWings; the enum value is used directly as the resource key
        /// searched for.
        /// </summary>
        public static readonly DependencyProperty BeginStoryboardResourceKeyProperty =
            DependencyProperty.Register(
                "BeginStoryboardResourceKey", //the property name
                typeof(SplashScreenLoadAnimation), //the property type
                typeof(SplashScreenAnimatedLoadBehavior), //the owner type
                new PropertyMetadata(SplashScreenLoadAnimation.Number1AnimatedWings));

        public SplashScreenLoadAnimation BeginStoryboardResourceKey
        {
            get => (SplashScreenLoadAnimation)GetValue(BeginStoryboardResourceKeyProperty);
            set => SetValue(BeginStoryboardResourceKeyProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Loaded += onWindowLoaded;
        }

        private void onWindowLoaded(object sender,
            RoutedEventArgs e)
        {
            if (AssociatedObject.TryFindResource(BeginStoryboardResourceKey) is BeginStoryboard beginStoryboard)
            {
                // Passing the window as the containing object lets the storyboard resolve its
                // target names within the window's name scope.
                beginStoryboard.Storyboard.Begin(AssociatedObject);
            }
        }
    }
}
