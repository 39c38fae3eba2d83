/*
 * Splash window whose properties return fixed values: an empty version suffix, the Standard
 * application type and logo Number1. The load and close animation keys are chosen from that logo.
 * Window_MouseDown lets a left-button press drag the window around.
 */
using System.Windows;
using System.Windows.Input;
using CefSharp.Wpf.Example.Enums;

namespace CefSharp.Wpf.Example.Views
{
    public partial class ViewSplashScreen : Window
    {
        public string AppVersionSuffixNameDisplay { get { return ""; } }

        public ApplicationType Apptype { get { return ApplicationType.Standard; } }
        public ApplicationLogo Applogo { get { return ApplicationLogo.Number1; } }
       
        /// <summary>
        /// Since Applogo returns Number1, this yields Number1AnimatedWings; GrowingWindow is
        /// returned for any other logo.
        /// </summary>
        public SplashScreenLoadAnimation BeginStoryBoardLoadResourceKey { get 
            {
                if (Applogo == ApplicationLogo.Number1)
                    return SplashScreenLoadAnimation.Number1AnimatedWings;
                return SplashScreenLoadAnimation.GrowingWindow;
            } }
        /// <summary>
        /// Same choice for closing: Number1 gives DecreaseOpacity, any other logo gives
        /// DecreaseWindow.
        /// </summary>
        public SplashScreenCloseAnimation BeginStoryBoardCloseResourceKey { get 
            {
                if (Applogo == ApplicationLogo.Number1)
                    return SplashScreenCloseAnimation.DecreaseOpacity;
                return SplashScreenCloseAnimation.DecreaseWindow;
            } }

        public ViewSplashScreen()
        {
           InitializeComponent();
        }
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is pressed, so only left-button presses start
            // it.
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove();
        }
    }
}
