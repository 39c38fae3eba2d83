// A small stand-in for CefSharp's interfaces, not the real library: only the members the program
// calls, plus those the stand-in's own extension methods go through.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

namespace CefSharp
{
    public interface IWebBrowser
    {
        event EventHandler<LoadErrorEventArgs> LoadError;
        event EventHandler<FrameLoadStartEventArgs> FrameLoadStart;
        event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;
        event EventHandler<ConsoleMessageEventArgs> ConsoleMessage;
        event EventHandler<StatusMessageEventArgs> StatusMessage;
        event EventHandler<LoadingStateChangedEventArgs> LoadingStateChanged;

        bool CanExecuteJavascriptInMainFrame { get; }

        IBrowser GetBrowser();
    }

    public interface IBrowser
    {
        bool IsPopup { get; }
        IFrame MainFrame { get; }
    }

    public interface IFrame
    {
        string Url { get; }
        bool IsMain { get; }

        void ExecuteJavaScriptAsync(string script);
        Task<JavascriptResponse> EvaluateScriptAsync(string script);
        void LoadStringForUrl(string html, string url);
        IRequest CreateRequest();
        void LoadRequest(IRequest request);
    }

    public interface IRequest
    {
        string Url { get; set; }
        string Method { get; set; }
        IPostData PostData { get; }
    }

    public interface IPostData
    {
        void AddData(string data);
    }

    public interface IJavascriptCallback
    {
        Task<JavascriptResponse> ExecuteAsync(params object[] parms);
    }

    public interface ISchemeHandlerFactory
    {
        IResourceHandler Create(IBrowser browser, IFrame frame, string schemeName, IRequest request);
    }

    public interface IResourceHandler
    {
    }

    public interface IDragData
    {
    }

    public interface IDragHandler
    {
        bool OnDragEnter(IWebBrowser browserControl, IBrowser browser, IDragData dragData, DragOperationsMask mask);
        void OnDraggableRegionsChanged(IWebBrowser browserControl, IBrowser browser, IList<DraggableRegion> regions);
    }

    public interface ILifeSpanHandler
    {
    }

    public interface IDownloadHandler
    {
    }

    public interface IRequestHandler
    {
    }

    public interface IContextMenuHandler
    {
    }

    public interface IGeolocationHandler
    {
    }

    public interface IRenderProcessMessageHandler
    {
    }

    public interface IBrowserProcessHandler
    {
    }
}

namespace CefSharp.Wpf
{
    public interface IWpfWebBrowser : IWebBrowser
    {
        ICommand BackCommand { get; }
        ICommand ForwardCommand { get; }
        ICommand ReloadCommand { get; }
        ICommand ZoomInCommand { get; }
        ICommand ZoomOutCommand { get; }
        ICommand ZoomResetCommand { get; }
    }
}
