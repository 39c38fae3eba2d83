// A small stand-in for CefSharp's start-up, scheme, request and script-binding types and its
// browser extension methods, not the real library: only the members the program calls.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CefSharp
{
    public static class Cef
    {
        /// <summary>
        /// Nothing is started: the plain renderer needs no browser process.
        /// </summary>
        public static bool Initialize(CefSettings settings, bool performDependencyCheck = true, IBrowserProcessHandler browserProcessHandler = null)
        {
            return true;
        }

        public static void Shutdown()
        {
        }
    }

    public class CefSettings
    {
        public string CachePath { get; set; }

        // Set by the program's start-up; the plain renderer draws nothing and has no message loop of its own.
        public bool WindowlessRenderingEnabled { get; set; }
        public bool MultiThreadedMessageLoop { get; set; }

        /// <summary>
        /// The plain renderer fetches nothing, so no scheme is served.
        /// </summary>
        public void RegisterScheme(CefCustomScheme scheme)
        {
        }
    }

    public class CefCustomScheme
    {
        public string SchemeName { get; set; }
        public ISchemeHandlerFactory SchemeHandlerFactory { get; set; }
    }

    public class ResourceHandler : IResourceHandler
    {
        /// <summary>
        /// The response body the handler would serve.
        /// </summary>
        public string Text { get; private set; }

        public static ResourceHandler FromString(string text, string fileExtension)
        {
            return new ResourceHandler { Text = text };
        }
    }

    public class BindingOptions
    {
        public static BindingOptions DefaultBinder { get; } = new BindingOptions();
    }

    public class Request : IRequest
    {
        public Request()
        {
            PostData = new PostData();
        }

        public string Url { get; set; }
        public string Method { get; set; }
        public IPostData PostData { get; private set; }
    }

    internal class PostData : IPostData
    {
        private readonly List<string> data = new List<string>();

        public void AddData(string data)
        {
            this.data.Add(data);
        }
    }

    public static class WebBrowserExtensions
    {
        public static IFrame GetMainFrame(this IWebBrowser browser)
        {
            return browser.GetBrowser().MainFrame;
        }

        public static void ExecuteScriptAsync(this IWebBrowser browser, string script)
        {
            browser.GetMainFrame().ExecuteJavaScriptAsync(script);
        }

        public static Task<JavascriptResponse> EvaluateScriptAsync(this IWebBrowser browser, string script)
        {
            return browser.GetMainFrame().EvaluateScriptAsync(script);
        }

        public static void LoadHtml(this IWebBrowser browser, string html, string url)
        {
            browser.GetMainFrame().LoadStringForUrl(html, url);
        }

        /// <summary>
        /// The plain renderer shows no page text, so there is nothing to find or to stop finding.
        /// </summary>
        public static void Find(this IWebBrowser browser, int identifier, string searchText, bool forward, bool matchCase, bool findNext)
        {
        }

        public static void StopFinding(this IWebBrowser browser, bool clearSelection)
        {
        }
    }
}
