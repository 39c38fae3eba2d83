using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using CefSharp;
using CefSharp.Wpf;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CefSharp.Wpf.Example.Tests
{
    /// <summary>
    /// A browser for a tab whose page is a real DOM: the scripts the tab hands over run in jsdom
    /// (tests/js/dom.js under node), and the events the page reports to boundEvent are kept.
    /// </summary>
    public sealed class PageDom : IWpfWebBrowser, IBrowser, IFrame, IDisposable
    {
        private readonly Process node;

        /// <summary>
        /// CallerFilePath fills in the calling source file's path at compile time. tests/js is
        /// therefore found in the source tree, not beside the build output. node must be on the
        /// PATH.
        /// </summary>
        public PageDom(string html, [CallerFilePath] string testsFile = "")
        {
            var dir = Path.Combine(Path.GetDirectoryName(testsFile), "js");
            node = Process.Start(new ProcessStartInfo("node", "dom.js")
            {
                WorkingDirectory = dir,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                StandardOutputEncoding = System.Text.Encoding.UTF8,
            });
            // The page is loaded by running its HTML as the first message to dom.js.
            Run(html);
        }

        public List<JObject> Events { get; } = new List<JObject>();

        public List<string> Scripts { get; } = new List<string>();

        /// <summary>
        /// The last page loaded into this frame as text (LoadStringForUrl).
        /// </summary>
        public string LoadedHtml { get; private set; }

        /// <summary>
        /// Runs a script in the page; the answer's result is the script's value as text.
        /// </summary>
        public JavascriptResponse Run(string script)
        {
            // One JSON string per line. JSON escapes newlines, and EscapeNonAscii keeps the line
            // ASCII, so the stdin encoding cannot alter the script.
            node.StandardInput.WriteLine(JsonConvert.SerializeObject(script, new JsonSerializerSettings { StringEscapeHandling = StringEscapeHandling.EscapeNonAscii }));
            node.StandardInput.Flush();
            // Each message gets exactly one answer line. null means node has exited.
            var line = node.StandardOutput.ReadLine() ?? throw new InvalidOperationException("node ended; is jsdom installed in tests/js (.ci/run)?");
            var answer = JObject.Parse(line);
            // Events pile up across every run. An answer without an "events" array makes this loop
            // throw.
            foreach (JObject e in answer["events"])
            {
                Events.Add(e);
            }
            var error = (string)answer["error"];
            // A missing or null "error" counts as success.
            return new JavascriptResponse { Success = error == null, Message = error, Result = (string)answer["result"] };
        }

        public void Dispose()
        {
            node.StandardInput.Close();
            // Closing stdin ends dom.js's input. It then gets up to 5 seconds to exit and is never
            // killed.
            node.WaitForExit(5000);
        }

        public Task<JavascriptResponse> EvaluateScriptAsync(string script)
        {
            // Keeps every script the tab sends, in order.
            Scripts.Add(script);
            // Runs synchronously, so the task is already complete when returned.
            return Task.FromResult(Run(script));
        }

        public void ExecuteJavaScriptAsync(string script)
        {
            Scripts.Add(script);
            Run(script);
        }

        public bool CanExecuteJavascriptInMainFrame => true;
        public IBrowser GetBrowser() => this;
        public bool IsPopup => false;
        public IFrame MainFrame => this;
        public string Url => "http://katalog.example/dodaj";
        public bool IsMain => true;

        /// <summary>
        /// These events are declared for the interfaces and never raised.
        /// </summary>
        public event EventHandler<LoadErrorEventArgs> LoadError;
        public event EventHandler<FrameLoadStartEventArgs> FrameLoadStart;
        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;
        public event EventHandler<ConsoleMessageEventArgs> ConsoleMessage;
        public event EventHandler<StatusMessageEventArgs> StatusMessage;
        public event EventHandler<LoadingStateChangedEventArgs> LoadingStateChanged;

        public ICommand BackCommand => null;
        public ICommand ForwardCommand => null;
        public ICommand ReloadCommand => null;
        public ICommand ZoomInCommand => null;
        public ICommand ZoomOutCommand => null;
        public ICommand ZoomResetCommand => null;

        public void LoadStringForUrl(string html, string url) => LoadedHtml = html;
        public IRequest CreateRequest() => throw new NotSupportedException();
        public void LoadRequest(IRequest request) => throw new NotSupportedException();
    }
}
