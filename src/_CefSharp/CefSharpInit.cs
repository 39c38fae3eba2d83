using System.Windows;
using CefSharp.Wpf.Example.Helpers;

namespace CefSharp.Wpf.Example._CefSharp
{
    /// <summary>
    /// Starts the browser engine once for the process: its cache in the program's folder, the
    /// info:// pages served by CefSharpSchemeHandlerFactory, and its shutdown when the program exits.
    /// </summary>
    public static class CefSharpInit
    {
        public static void Init(bool osr, bool multiThreadedMessageLoop, IBrowserProcessHandler browserProcessHandler)
        {
            var settings = new CefSettings
            {
                CachePath = Paths.DirBrowserCache,
                WindowlessRenderingEnabled = osr,
                MultiThreadedMessageLoop = multiThreadedMessageLoop
            };

            settings.RegisterScheme(new CefCustomScheme
            {
                SchemeName = CefSharpSchemeHandlerFactory.SchemeName,
                SchemeHandlerFactory = new CefSharpSchemeHandlerFactory()
            });

            Cef.Initialize(settings, true, browserProcessHandler);

            Application.Current.Exit += (sender, e) => Cef.Shutdown();
        }
    }
}
