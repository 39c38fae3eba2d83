namespace CefSharp.Wpf.Example.Views
{
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using CefSharp.Example;
    using CefSharp.Wpf.Example.Handlers;
    using CefSharp.Wpf.Example.ViewModels;
    using CefSharp.Wpf.Example.Views.DialogBoxes;
    using CefSharp.Wpf.Example.MessageInfrastructure;
    using GalaSoft.MvvmLight.Messaging;
    using Newtonsoft.Json;
    using CefSharp.Wpf.Example.Models;

    /// <summary>
    /// Interaction logic for BrowserTabView.xaml
    /// </summary>
    public partial class BrowserTabView : UserControl
    {
        #region Constants
        #endregion
        #region Private fields and services

        /// <summary>
        /// Set only from non-null regions in OnDragHandlerRegionsChanged. The mouse-down handler
        /// that reads it is attached only after it is set, so it is never null there.
        /// </summary>
        private Region region;

        /// <summary>
        /// Tracked only from the browser's own preview key events for either Ctrl key, and read
        /// only by the mouse-wheel zoom, together with the keyboard's state, as a Ctrl released
        /// outside the browser leaves it set.
        /// </summary>
        private bool isControlKeyPressed = false;
        #endregion

        #region Properties
        #endregion

        public BrowserTabView()
        {
            InitializeComponent();

            // The context menus are outside the view's tree: they take the tab's view model from the view.
            foreach (var contextMenuResourceName in new[] { "DefaultContextMenu", "FillElementContextMenu" })
            {
                ((FrameworkElement)Resources[contextMenuResourceName]).SetBinding(DataContextProperty, new System.Windows.Data.Binding("DataContext") { Source = this });
            }

            // Each zoom command step moves ZoomLevel by 0.5. The wheel handler's limits of 10 and
            // -10 are counted in these levels.
            browser.ZoomLevelIncrement = 0.5;

            browser.RequestHandler = new RequestHandler();

            //Manual RegisterJsObject examples
            browser.RegisterJsObject("bound", new BoundObject(), CefSharp.BindingOptions.DefaultBinder);
            // JavaScript objects are registered here in the constructor because CefSharp only
            // accepts them before the underlying browser is created.
            browser.RegisterAsyncJsObject("boundAsync", new AsyncBoundObject(), null);

            LifespanHandler lifespanHandler = new LifespanHandler();
            browser.LifeSpanHandler = lifespanHandler;
            lifespanHandler.OpenInNewTab += LifespanHandler_OpenInNewTab;

            browser.MenuHandler = new MenuHandler();
            browser.GeolocationHandler = new GeolocationHandler();

            DownloadHandler downloadHandler = new DownloadHandler();
            downloadHandler.OnBeforeDownloadFired += OnBeforeDownloadFired;
            downloadHandler.OnDownloadUpdatedFired += OnDownloadUpdatedFired;
            browser.DownloadHandler = downloadHandler;

            var eventObject = new ScriptedMethodsBoundObject();
            eventObject.EventArrived += OnJavascriptEventArrived;

            browser.RegisterJsObject("boundEvent", eventObject, CefSharp.BindingOptions.DefaultBinder);

            this.browser.PreviewKeyUp += BrowserPreviewKeyUp;
            this.browser.PreviewKeyDown += BrowserPreviewKeyDown;
            this.browser.PreviewMouseWheel += BrowserPreviewMouseWheel;

            var dragHandler = new DragHandler();
            dragHandler.RegionsChanged += OnDragHandlerRegionsChanged;
            this.browser.DragHandler = dragHandler;

            this.browser.RenderProcessMessageHandler = new RenderProcessMessageHandler();

            // Replaces a failed page with an error page shown under the failed URL. Aborted loads,
            // including downloads the user cancelled, are left untouched.
            browser.LoadError += (sender, args) =>
            {
                //Don't display an error for downloaded files where the user aborted the download
                if (args.ErrorCode == CefErrorCode.Aborted)
                {
                    return;
                }

                // The URL and error text are HTML-encoded, so any markup in them is shown as text
                // instead of being parsed into the error page.
                var errorMessage = $"<html><body bgcolor=\"white\"><h2>Failed to load URL {System.Net.WebUtility.HtmlEncode(args.FailedUrl)} with error {System.Net.WebUtility.HtmlEncode(args.ErrorText)} ({args.ErrorCode}).</h2></body></html>";

                args.Frame.LoadStringForUrl(errorMessage, args.FailedUrl);
            };
        }

        private void OnBeforeDownloadFired(object sender, DownloadItem e)
        {
            UpdateDownloadAction("OnBeforeDownload", e);
        }

        private void OnDownloadUpdatedFired(object sender, DownloadItem e)
        {
            UpdateDownloadAction("OnDownloadUpdated", e);
        }

        /// <summary>
        /// Both download events write the same two view-model properties, so the last queued event
        /// wins. InvokeAsync queues the work and returns without waiting.
        /// </summary>
        private void UpdateDownloadAction(string downloadAction, DownloadItem downloadItem)
        {
            //We get the Download Actions on a different thread
            //so we need to Invoke back onto the UI Thread before
            //modifying the BrowserTabViewModel instance.
            this.Dispatcher.InvokeAsync(() =>
            {
                // DataContext must be a BrowserTabViewModel when the queued call runs. Another
                // type makes this cast throw, and null makes the assignments throw.
                var vm = (BrowserTabViewModel)this.DataContext;

                vm.LastDownloadAction = downloadAction;
                vm.DownloadItem = downloadItem;
            });
        }

        /// <summary>
        /// Drags the window if the mouse is clicked inside a region that's marked as CefSharp.DragArea.
        /// In a real app it might be a good idea to throttle mousemovements to avoid lag.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnBrowserMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Point point = e.GetPosition(browser);
            if (region.IsVisible((float)point.X, (float)point.Y))
            {
                // DragMove requires the left button to be down, which holds inside this handler.
                // Marking the event handled keeps the click from reaching the page.
                Window.GetWindow(this).DragMove();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Handler for Drag Regions
        /// </summary>
        void OnDragHandlerRegionsChanged(Region region)
        {
            // A null region is ignored, so the previous drag area stays in effect.
            if (region != null)
            {
                // The mouse-down handler is attached only for the first non-null region. Later
                // updates just swap the region, so the handler runs once per click.
                if (this.region == null)
                {
                    browser.PreviewMouseLeftButtonDown += OnBrowserMouseLeftButtonDown;
                }
                this.region = region;
            }
        }

        /// <summary>
        /// Convenience event handler in case the textbox loses focus.
        /// Not the most elegant solution; in a real application more
        /// integration between the browser and the textbox would be
        /// a better idea.
        /// </summary>
        void OnTextBoxGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            textBox.SelectAll();
        }

        /// <summary>
        /// Convenience event handler in case the textbox loses focus.
        /// Not the most elegant solution; in a real application more
        /// integration between the browser and the textbox would be
        /// a better idea.
        /// </summary>
        void OnTextBoxGotMouseCapture(object sender, MouseEventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            textBox.SelectAll();
        }

        #region EventHandler

        /// <summary>
        /// Fired as the result of javascript present on the web page.
        /// </summary>
        /// <param name="eventName">A user defined event name</param>
        /// <param name="eventData">The event parameters, will be JSON serialized if it's not a simple
        /// type such as int/string/bool (HTML Elements for example are serialized to Dictionary&lt;string, string&gt;</param>
        private static void OnJavascriptEventArrived(string eventName, object eventData)
        {
            // eventData must not be null, because ToString on null throws before any event name is
            // checked.
            var str = eventData.ToString();
            if (eventName == "openUrlInDefaultBrowser")
            {
                Uri uri;
                // Only absolute http and https URLs reach Process.Start. Relative paths and other
                // schemes are dropped without notice.
                if (Uri.TryCreate(str, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                {
                    Process.Start(uri.AbsoluteUri);
                }
            }
            else
            {
                //For now we only handle messages from JS related to the selected Form Element
                //so convert string to Model.
                var msg = JsonConvert.DeserializeObject<HtmlFormElementInfo>(str);

                // JSON "null" gives null and sends nothing, while malformed JSON throws from
                // DeserializeObject. Event names other than the two below are parsed and then
                // dropped.
                if (msg != null)
                {
                    var msgToSend = new MessageFiredEventOnElementAtSite() { ElementInfo = msg };

                    // Recipients receive these messages only if they register with exactly these
                    // token strings.
                    switch (eventName)
                    {
                        case "selectChange":
                            Messenger.Default.Send(msgToSend, "SITE_ELEMENT-SELECT_SELECTION_CHANGED");
                            break;
                        case "doubleClicked":
                            Messenger.Default.Send(msgToSend, "SITE_ELEMENT-DOUBLE_CLICKED");
                            break;
                    }
                }
            }
        }

        #endregion
        #region private - Standard event handler LifespanHandler OpenInNewTab and BrowserKey(Up|Down) / BrowserPreviewMouseWheel

        private void LifespanHandler_OpenInNewTab(object sender, EventArgs e)
        {
            // The cast assumes the lifespan handler raises NewTabEventArgs. Any other EventArgs
            // throws here.
            var eventargs = (NewTabEventArgs)e;
            var targetUrl = eventargs.TargetUrl;

            // This is sent without a token, so only token-less registrations for MessageOpenUrl
            // receive it.
            Messenger.Default.Send(new MessageOpenUrl { Url = targetUrl });
        }
        private void BrowserPreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.RightCtrl || e.Key == Key.LeftCtrl)
                isControlKeyPressed = false;
        }

        private void BrowserPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.RightCtrl || e.Key == Key.LeftCtrl)
                isControlKeyPressed = true;
        }

        /// <summary>
        /// Zooms the page in or out with Ctrl + Mouse Wheel.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BrowserPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (isControlKeyPressed && Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
            {
                int zoomInLimit = 10;
                int zoomOutLimit = -10;
                // The limit is checked before each step, so with the 0.5 increment the level can
                // reach 10.5 (at 10 one more step passes) or -10.5. A zero Delta does nothing.
                if (e.Delta > 0 && browser.ZoomLevel <= zoomInLimit)
                    browser.ZoomInCommand.Execute(null);
                else
                {
                    if (e.Delta < 0 && browser.ZoomLevel >= zoomOutLimit)
                        browser.ZoomOutCommand.Execute(null);
                }
            }
        }
        private void BrowserPreviewMouseRightButton(object sender, MouseButtonEventArgs e)
        {

        }
    }
        #endregion Other event handler
}
