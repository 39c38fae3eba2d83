using CefSharp.Wpf.Example.Helpers;

namespace CefSharp.Wpf.Example.Properties
{
    /// <summary>
    /// The html page templates embedded in the program.
    /// </summary>
    internal static class Resources
    {
        internal static string start_html => ResourcesManager.GetTextFromEmbededTextFile("Resources/start.html");

        internal static string error_html => ResourcesManager.GetTextFromEmbededTextFile("Resources/error.html");
    }
}
