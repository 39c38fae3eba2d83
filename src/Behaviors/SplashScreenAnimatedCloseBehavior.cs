/*
 * Delays a window's close so a closing animation can play first. On Closing it looks up a
 * BeginStoryboard resource keyed by the chosen SplashScreenCloseAnimation value. If one is found,
 * the close is cancelled, this handler unhooks itself, and the storyboard's Completed event queues
 * a real Close on the dispatcher. Without a matching resource the window closes at once.
 */
using CefSharp.Wpf.Example.Enums;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Interactivity;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace CefSharp.Wpf.Example.Behaviors
{
    public class SplashScreenAnimatedCloseBehavior : Behavior<Window>
    {
        /// <summary>
        /// Defaults to DecreaseOpacity; the enum value itself is the resource key, so the window's
        /// resources must hold a BeginStoryboard under that key for any animation to run.
        /// </summary>
        public static readonly DependencyProperty BeginStoryboardResourceKeyProperty =
            DependencyProperty.Register(
                "BeginStoryboardResourceKey", //the property name
                typeof(SplashScreenCloseAnimation), //the property type
                typeof(SplashScreenAnimatedCloseBehavior), //the owner type
                new PropertyMetadata(SplashScreenCloseAnimation.DecreaseOpacity));

        public SplashScreenCloseAnimation BeginStoryboardResourceKey
        {
            get => (SplashScreenCloseAnimation)GetValue(BeginStoryboardResourceKeyProperty);
            set => SetValue(BeginStoryboardResourceKeyProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Closing += onWindowClosing;
        }

        private void onWindowClosing(object sender,
            CancelEventArgs e)
        {
            if (!(AssociatedObject.TryFindResource(BeginStoryboardResourceKey) is BeginStoryboard storyboard))
            {
                // no animation
                return;
            }

            // cancel the close and run the animation to close it
            e.Cancel = true;
            // Unhooked before the animation starts so the later Close call is not cancelled again,
            // which would restart the animation endlessly.
            AssociatedObject.Closing -= onWindowClosing;
            storyboard.Storyboard.Completed += (o,
                a) =>
            {
                // Close is posted to the dispatcher at Normal priority instead of being called
                // directly inside the Completed callback.
                AssociatedObject.Dispatcher.BeginInvoke(
                    DispatcherPriority
                        .Normal,
                    new Action(() => { AssociatedObject.Close(); }));
            };
            storyboard.Storyboard.Begin(AssociatedObject);
        }
    }
}
