/*
 * Runs a splash window on its own STA thread with its own dispatcher loop, so it stays responsive
 * while the main thread starts up. Close activates the main window and queues the splash's closing
 * on that dispatcher, and the Closed handler then ends the thread's loop.
 */
using CefSharp.Wpf.Example.Views;
using System.Threading;
using System.Windows.Threading;

namespace CefSharp.Wpf.Example.Helpers
{
	class SplashScreenAnimated
	{
		public static ViewSplashScreen viewSplashScreen { get; set; }

		public static void Show()
		{
			Thread thread = new Thread(() =>
			{
				viewSplashScreen = new ViewSplashScreen();
				viewSplashScreen.Show();
				viewSplashScreen.Closed += (sender2, e2) => viewSplashScreen.Dispatcher.InvokeShutdown();
				Dispatcher.Run();
			});

			thread.SetApartmentState(ApartmentState.STA);

			// Start the thread
			thread.Start();
		}

		public static void Close()
		{
			if (viewSplashScreen != null)
			{
				System.Windows.Application.Current.MainWindow.Activate();
				viewSplashScreen.Dispatcher.BeginInvoke(DispatcherPriority.Input, new System.Action(delegate
				{
					viewSplashScreen.Close();
				}));
			}
		}
	}
}
