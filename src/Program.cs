/*
 * Starts a single-instance WPF application: the first instance shows a splash screen, creates
 * folders and initializes the embedded browser before normal startup. Unhandled UI-thread
 * exceptions are appended to a log file and reported to the user with a short key.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows;

using CefSharp;
using CefSharp.Example.Handlers;

using CefSharp.Wpf.Example.Helpers;
using CefSharp.Wpf.Example._CefSharp;

namespace CefSharp.Wpf.Example
{
	public static class Program
	{
		/// <summary>
		/// WPF requires the UI thread to be single-threaded apartment.
		/// </summary>
		[STAThread]
		public static int Main(string[] args)
		{
			var app = new App();
			app.InitializeComponent();
			return app.Run();
		}
	}

	public partial class SimpleMainWindow : Window
	{
		public SimpleMainWindow()
		{
			InitializeComponent();
		}
	}

	public partial class App : Application
	{
		private void Application_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
		{
			// The six-character key, taken from an MD5 of the current time, appears in both the
			// log entry and the message box, linking a user report to its log record.
			var strGuidKey = Crypto.MD5forString(DateTime.Now.ToString()).Substring(0, 6);
			var excInnerExcInfo = e.Exception.InnerException != null ? e.Exception.InnerException.ToString() : string.Empty;
			var strExcShortInfo = e.Exception.StackTrace;

			var sb = new StringBuilder(strGuidKey);
			sb.Append(" [");
			sb.Append(DateTime.Now.ToString("yyyy'-'MM'-'dd H':'mm':'ss"));
			sb.Append("] ");
			sb.Append('#', 20);
			sb.Append(Environment.NewLine);
			sb.Append(excInnerExcInfo);
			sb.Append(Environment.NewLine);
			sb.Append('#', 20);
			sb.Append(Environment.NewLine);
			sb.Append(strExcShortInfo);
			sb.Append(Environment.NewLine);

			try
			{
				// Write failures are swallowed so the user still sees the message.
				System.IO.File.AppendAllText(Paths.FileExceptionLog, sb.ToString(), Encoding.UTF8);
			}
			catch { }

			MessageBox.Show(string.Format(LangTexts.GetTranslateText("LNG_INFO/ERROR_NO"), strGuidKey),
					LangTexts.GetTranslateText("LNG_INFO/ERROR"),
					MessageBoxButton.OK,
					MessageBoxImage.Warning);

			// Marking it handled keeps the application running.
			e.Handled = true;
		}

		protected override void OnStartup(StartupEventArgs e)
		{
			// For a later instance, the callback brings the existing main window forward and this
			// instance skips startup.
			if (ExtensionApplication.IsItFirstInstance(this, () => AppWindow.BringToForeground(this.MainWindow), "97BAACBCCB"))
			{
				SplashScreenAnimated.Show();

				IBrowserProcessHandler browserProcessHandler = new BrowserProcessHandler();

				Paths.CreateDirectories();

				CefSharpInit.Init(true, true, browserProcessHandler);

				base.OnStartup(e);
			}
		}
	}
}
