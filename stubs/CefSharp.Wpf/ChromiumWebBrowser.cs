// A small stand-in for CefSharp's WPF browser control, not the real library: a plain renderer that
// runs no JavaScript and fetches nothing. Setting Address raises the load events for its main frame.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace CefSharp.Wpf
{
    public class ChromiumWebBrowser : ContentControl, IWpfWebBrowser, IDisposable
    {
        public static readonly DependencyProperty AddressProperty = DependencyProperty.Register(
            "Address", typeof(string), typeof(ChromiumWebBrowser),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnAddressChanged));

        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
            "Title", typeof(string), typeof(ChromiumWebBrowser), new PropertyMetadata(null));

        public static readonly DependencyProperty ZoomLevelProperty = DependencyProperty.Register(
            "ZoomLevel", typeof(double), typeof(ChromiumWebBrowser), new PropertyMetadata(0.0));

        public static readonly DependencyProperty WebBrowserProperty = DependencyProperty.Register(
            "WebBrowser", typeof(IWpfWebBrowser), typeof(ChromiumWebBrowser), new PropertyMetadata(null));

        private readonly Page mainFrame;
        private readonly List<string> history = new List<string>();
        private int historyIndex = -1;
        private bool movingInHistory;

        public ChromiumWebBrowser()
        {
            mainFrame = new Page(this);
            ZoomLevelIncrement = 0.1;

            BackCommand = new Command(() => MoveInHistory(-1), () => historyIndex > 0);
            ForwardCommand = new Command(() => MoveInHistory(1), () => historyIndex < history.Count - 1);
            ReloadCommand = new Command(() => Load(Address), () => !string.IsNullOrEmpty(Address));
            ZoomInCommand = new Command(() => ZoomLevel += ZoomLevelIncrement, () => true);
            ZoomOutCommand = new Command(() => ZoomLevel -= ZoomLevelIncrement, () => true);
            ZoomResetCommand = new Command(() => ZoomLevel = 0, () => true);

            // Views bind WebBrowser one way to the source; it is set again once the bindings are live.
            WebBrowser = this;
            Loaded += (s, e) =>
            {
                if (WebBrowser != this)
                {
                    SetCurrentValue(WebBrowserProperty, this);
                }
            };
        }

        public event EventHandler<LoadErrorEventArgs> LoadError;
        public event EventHandler<FrameLoadStartEventArgs> FrameLoadStart;
        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;
        public event EventHandler<ConsoleMessageEventArgs> ConsoleMessage;
        public event EventHandler<StatusMessageEventArgs> StatusMessage;
        public event EventHandler<LoadingStateChangedEventArgs> LoadingStateChanged;

        public string Address
        {
            get { return (string)GetValue(AddressProperty); }
            set { SetValue(AddressProperty, value); }
        }

        /// <summary>
        /// The plain renderer reads no page, so a loaded page's title is its address.
        /// </summary>
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public double ZoomLevel
        {
            get { return (double)GetValue(ZoomLevelProperty); }
            set { SetValue(ZoomLevelProperty, value); }
        }

        public double ZoomLevelIncrement { get; set; }

        public IWpfWebBrowser WebBrowser
        {
            get { return (IWpfWebBrowser)GetValue(WebBrowserProperty); }
            set { SetValue(WebBrowserProperty, value); }
        }

        public ICommand BackCommand { get; private set; }
        public ICommand ForwardCommand { get; private set; }
        public ICommand ReloadCommand { get; private set; }
        public ICommand ZoomInCommand { get; private set; }
        public ICommand ZoomOutCommand { get; private set; }
        public ICommand ZoomResetCommand { get; private set; }

        public IRequestHandler RequestHandler { get; set; }
        public ILifeSpanHandler LifeSpanHandler { get; set; }
        public IContextMenuHandler MenuHandler { get; set; }
        public IGeolocationHandler GeolocationHandler { get; set; }
        public IDownloadHandler DownloadHandler { get; set; }
        public IDragHandler DragHandler { get; set; }
        public IRenderProcessMessageHandler RenderProcessMessageHandler { get; set; }

        /// <summary>
        /// True once a page has loaded: scripts are then accepted.
        /// </summary>
        public bool CanExecuteJavascriptInMainFrame { get; private set; }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// The plain renderer runs no page scripts, so nothing is bound for them.
        /// </summary>
        public void RegisterJsObject(string name, object objectToBind, BindingOptions options = null)
        {
        }

        public void RegisterAsyncJsObject(string name, object objectToBind, BindingOptions options = null)
        {
        }

        public IBrowser GetBrowser()
        {
            return mainFrame;
        }

        public void Dispose()
        {
            // Only sets the flag, and later loads are skipped; CefSharp's Dispose also closes the
            // browser.
            IsDisposed = true;
        }

        private static void OnAddressChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var browser = (ChromiumWebBrowser)d;
            var url = (string)e.NewValue;
            if (string.IsNullOrEmpty(url))
            {
                return;
            }
            if (!browser.movingInHistory)
            {
                browser.history.RemoveRange(browser.historyIndex + 1, browser.history.Count - browser.historyIndex - 1);
                browser.history.Add(url);
                browser.historyIndex = browser.history.Count - 1;
            }
            browser.Load(url);
        }

        private void MoveInHistory(int step)
        {
            historyIndex += step;
            movingInHistory = true;
            try
            {
                SetCurrentValue(AddressProperty, history[historyIndex]);
            }
            finally
            {
                movingInHistory = false;
            }
        }

        /// <summary>
        /// The load runs after the current work on the dispatcher, as a real page load finishes later.
        /// </summary>
        private void Load(string url)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (IsDisposed)
                {
                    return;
                }
                // These events run on the WPF dispatcher, and LoadError never fires; CefSharp
                // raises load events on its own thread.
                LoadingStateChanged?.Invoke(this, new LoadingStateChangedEventArgs(true));
                mainFrame.Url = url;
                FrameLoadStart?.Invoke(this, new FrameLoadStartEventArgs(mainFrame));
                CanExecuteJavascriptInMainFrame = true;
                Title = url;
                FrameLoadEnd?.Invoke(this, new FrameLoadEndEventArgs(mainFrame));
                LoadingStateChanged?.Invoke(this, new LoadingStateChangedEventArgs(false));
            }), DispatcherPriority.Background);
        }

        /// <summary>
        /// The one frame (and browser) of the plain renderer.
        /// </summary>
        private sealed class Page : IBrowser, IFrame
        {
            private readonly ChromiumWebBrowser owner;

            public Page(ChromiumWebBrowser owner)
            {
                this.owner = owner;
            }

            public bool IsPopup { get { return false; } }
            public IFrame MainFrame { get { return this; } }
            public string Url { get; set; }
            public bool IsMain { get { return true; } }

            /// <summary>
            /// The script is dropped, while CefSharp runs it in the frame.
            /// </summary>
            public void ExecuteJavaScriptAsync(string script)
            {
            }

            public Task<JavascriptResponse> EvaluateScriptAsync(string script)
            {
                return Task.FromResult(new JavascriptResponse { Success = false, Message = "No JavaScript engine: this browser stand-in runs no scripts." });
            }

            public void LoadStringForUrl(string html, string url)
            {
                // Only the frame's Url changes, with no load events and Address left as it was,
                // unlike CefSharp, which loads the html.
                Url = url;
            }

            public IRequest CreateRequest()
            {
                return new Request();
            }

            public void LoadRequest(IRequest request)
            {
                // The method and post data are ignored, so only the Url is loaded.
                owner.SetCurrentValue(AddressProperty, request.Url);
            }
        }

        private sealed class Command : ICommand
        {
            private readonly Action execute;
            private readonly Func<bool> canExecute;

            public Command(Action execute, Func<bool> canExecute)
            {
                this.execute = execute;
                this.canExecute = canExecute;
            }

            public event EventHandler CanExecuteChanged
            {
                add { CommandManager.RequerySuggested += value; }
                remove { CommandManager.RequerySuggested -= value; }
            }

            public bool CanExecute(object parameter)
            {
                return canExecute();
            }

            public void Execute(object parameter)
            {
                execute();
            }
        }
    }
}
